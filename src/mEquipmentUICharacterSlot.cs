/*
 * Displays one piece of a character's equipment as a card and opens the equipment panel for it.
 * SetData writes the name and description and picks the card art by rarity. OnClick reads the
 * character currently selected in the stats panel and opens the equipment panel in the state that
 * matches this slot's item type. A drop on the slot starts a coroutine that only waits about 0.05
 * seconds of frame time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

public class mEquipmentUICharacterSlot : MonoBehaviour, IDropHandler
{
    public Image _Icon;
    public Text _Name;
    public Text _Description;

    /// <summary>
    /// Decides which equipment state OnClick opens; a type other than stick, jersey or shoes falls
    /// through the switch and opens nothing.
    /// </summary>
    public mItemData.ITEM_TYPE mType;

    public Image Background_Sprite;
    public Image Foil_Sprite;

    //On being clicked, setup the equipment page to swap equipment
    public void OnClick()
    {
        mLockerRoomCharacterSlot activeSlot = mLockerRoomStatsPanel.instance.GetActiveSlot();

        //Open the edit stat panel and setup the state to the respected item type
        //notify the equipment panel what our current index is, the stats panel
        switch (mType)
        {
            case mItemData.ITEM_TYPE.STICK:
                mLockerRoomEquipmentPanel.instance.Open( mLockerRoomEquipmentPanel.Equipment_UI_State.STICK, activeSlot );
                break;

            case mItemData.ITEM_TYPE.JERSEY:
                mLockerRoomEquipmentPanel.instance.Open( mLockerRoomEquipmentPanel.Equipment_UI_State.JERSEY, activeSlot );
                break;

            case mItemData.ITEM_TYPE.SHOES:
                mLockerRoomEquipmentPanel.instance.Open( mLockerRoomEquipmentPanel.Equipment_UI_State.SHOES, activeSlot );
                break;
        }
    }

    private void SetAsRare()
    {
        Background_Sprite.sprite = mCardConstantData.instance.Rare_Card_Front;
        Foil_Sprite.sprite = mCardConstantData.instance.Rare_Card_Foil;
        Foil_Sprite.gameObject.SetActive( true );
    }

    /// <summary>
    /// Common cards have no foil, so the foil image is hidden. The rare and uncommon setters turn
    /// it back on, which keeps a reused slot right when its rarity changes.
    /// </summary>
    private void SetAsCommon()
    {
        Background_Sprite.sprite = mCardConstantData.instance.Common_Card_Front;
        Foil_Sprite.gameObject.SetActive( false );
    }

    private void SetAsUncommon()
    {
        Background_Sprite.sprite = mCardConstantData.instance.Uncommon_Card_Front;
        Foil_Sprite.sprite = mCardConstantData.instance.Uncommon_Card_Foil;
        Foil_Sprite.gameObject.SetActive( true );
    }

    /*
     * Set the values of the display.
     */
    public void SetData(string nName, string nDescription, Card_Rarity rarity)
    {
        _Name.text = nName;
        _Description.text = nDescription;

        // A rarity other than the three handled here leaves the previous card art in place.
        switch (rarity)
        {
            case Card_Rarity.Common:
                SetAsCommon();
                break;

            case Card_Rarity.Uncommon:
                SetAsUncommon();
                break;

            case Card_Rarity.Rare:
                SetAsRare();
                break;
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        StartCoroutine( WaitThenReset() );
    }

    private IEnumerator WaitThenReset()
    {
        float t = 0;

        while( t < 0.05f)
        {
            t += Time.deltaTime;
            yield return 0;
        }
    }
}
