using System.Collections.Generic;
using UnityEngine;

public class mPlayerConstantData : MonoBehaviour { // will be singleton script to house data related to player some is private but others should be made public as singleton instance.

    public static mPlayerConstantData instance;

	public List<GameObject> Player_Data = new List<GameObject>(); // prefabs with data, use to instantiate player for game,
	public Dictionary<string, mPlayerEntry> Player_IDs = new Dictionary<string, mPlayerEntry>(); // keys lead to the prefab's entry
    public List<mPlayerEntry> player_Entrys = new List<mPlayerEntry>();

    public List<Sprite> Character_Portraits = new List<Sprite>();
	public Dictionary<string, Sprite> Portraits = new Dictionary<string, Sprite> (); // reference to portraits use the 3 letter id as the key to find the sprite.

    public List<Sprite> Item_Portraits = new List<Sprite>();
    public Dictionary<string, Sprite> item_Portrait_Dictionary = new Dictionary<string, Sprite>();

	/// <summary>
	/// Must run before any lookup below. Dictionary.Add throws on a duplicate player ID or sprite
	/// name, which stops the remaining entries from loading. Calling this a second time also
	/// throws, since the dictionaries are never cleared.
	/// </summary>
	public void ManualAwake (){
		instance = this;

		for( int i = 0; i < Player_Data.Count; i ++)
		{
			// Every Player_Data object must carry an mPlayerEntry, or this line throws.
			Player_IDs.Add(Player_Data[i].GetComponent<mPlayerEntry>().mID, Player_Data[i].GetComponent<mPlayerEntry>());	
            player_Entrys.Add(Player_Data[i].GetComponent<mPlayerEntry>());
		}

		for(int i = 0; i < Character_Portraits.Count; i++){
			// set up the portraits
			Portraits.Add(Character_Portraits[i].name, Character_Portraits[i]);
		}

        for (int i = 0; i < Item_Portraits.Count; i++)
        {
            item_Portrait_Dictionary.Add(Item_Portraits[i].name, Item_Portraits[i]);
        }
	}

    /// <summary>
    /// An unknown id throws KeyNotFoundException. GeneratePlayerPrefab instead logs and returns
    /// null.
    /// </summary>
    public Sprite GetPortrait(string id)
    {
        return Portraits[id];
    }

    public Sprite GetItemPortrait(string id)
    {
        return item_Portrait_Dictionary[id];
    }

	public mPlayerData GetPlayerData(string id){
		return Player_IDs[id].GetAsPlayer();
	}

	public mPlayerControl GeneratePlayerPrefab(string id, Vector3 pos)
	{
        if (!Player_IDs.ContainsKey(id))
        {
            Debug.Log(id + " not found");
            return null;
        }



        GameObject player;
        // Spawns over the network only in scene index 1 with the Online competition setting. PUN
        // instantiates by prefab name, loading the prefab from a Resources folder.
        if (Application.loadedLevel == 1 && PlayerPrefs.GetString("KindCompetition") == "Online" )
        {
            player = PhotonNetwork.Instantiate(Player_IDs[id].mPlayerPrefab.name, pos, Quaternion.identity, 0);
            // Remote copies receive the id by RPC because the material assignment below only
            // affects this client.
            player.GetComponent<mPlayerControl>().photonView.RPC("Multiplayer_SetTexture",PhotonTargets.Others,id);
        }
        else
        {
            player = Instantiate(Player_IDs[id].mPlayerPrefab, pos, Quaternion.identity) as GameObject;
        }

        mPlayerControl p = player.GetComponent<mPlayerControl>();

        p.meshRend.material = Player_IDs[id].mMaterial;
        

		return p;
	}
}
