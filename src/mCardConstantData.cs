/*
 * Holds the per-rarity card sprites and the root whose children carry booster pack content;
 * instance is set in Awake and again by ManualAwake.
 */
using UnityEngine;

public class mCardConstantData : MonoBehaviour { // attach to card prefab
    
	public static mCardConstantData instance;

	private void Awake(){
		instance = this;
	}

	public  GameObject booster_Root;


    // Back should match the rarity of the card
    public Sprite Common_Card_Front;
    public Sprite Common_Card_Back;

    public Sprite Uncommon_Card_Front;
    public Sprite Uncommon_Card_Back;

    public Sprite Rare_Card_Front;
    public Sprite Rare_Card_Back;

    public Sprite Uncommon_Card_Foil;
    public Sprite Rare_Card_Foil;

	public void ManualAwake(){
		instance = this;
	}

	public mContentBoosterPack[] GetBoosterContent(){
		// Searches the root and its active descendants anew on each call, in hierarchy order.
		return booster_Root.GetComponentsInChildren<mContentBoosterPack>();
	}
}
