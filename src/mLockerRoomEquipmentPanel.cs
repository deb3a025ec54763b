using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Singleton panel for picking gear. It browses the owned list for one item type and equips the
/// chosen item on the active character slot.
/// </summary>
public class mLockerRoomEquipmentPanel : MonoBehaviour
{
    public enum Equipment_UI_State
    {
        STICK,
        JERSEY,
        SHOES
    }

    public GameObject container;

    public static mLockerRoomEquipmentPanel instance;

    public Text item_Name_Label, item_Description_Label;
    public Image item_Icon;

    private int equipment_Index;

    public mEquipmentUICharacterSlot stickSlot;
    public mEquipmentUICharacterSlot jerseySlot;
    public mEquipmentUICharacterSlot shoeSlot;

    public List<mItemData> selectedItemList;

    public Text button_text;
    public Button equipButton;

    private mLockerRoomCharacterSlot active_Slot;

    private Equipment_UI_State mState;

    public Equipment_UI_State GetState()
    {
        return mState;
    }

    private void Awake()
    {
        instance = this;
        // Hidden on load, so the panel only shows after Open is called.
        Close();
    }

    public void Open(Equipment_UI_State n_State, mLockerRoomCharacterSlot slot)
    {
        mState = n_State;
        container.SetActive( true );

        active_Slot = slot;

        // All three gear cards are refreshed on every open, so the active slot's player must have
        // a stick, jersey and shoes set or these reads fail.
        stickSlot.SetData( active_Slot.GetData().GetStick().mName,
                            active_Slot.GetData().GetStick().GetDescription(),
                            active_Slot.GetData().GetStick().mRarity );

        jerseySlot.SetData( active_Slot.GetData().GetJersey().mName,
                            active_Slot.GetData().GetJersey().GetDescription(),
                            active_Slot.GetData().GetJersey().mRarity );

        shoeSlot.SetData( active_Slot.GetData().GetShoes().mName,
                            active_Slot.GetData().GetShoes().GetDescription(),
                            active_Slot.GetData().GetShoes().mRarity );

        switch( mState )
        {
            case Equipment_UI_State.STICK:
                selectedItemList = mDataManager.instance.GetSticksOwned();

                item_Icon.sprite = mItemConstantData.instance.stick_Icon_Ref;
                break;

            case Equipment_UI_State.JERSEY:
                selectedItemList = mDataManager.instance.GetJerseysOwned();

                item_Icon.sprite = mItemConstantData.instance.jersey_Icon_Ref;
                break;

            case Equipment_UI_State.SHOES:
                selectedItemList = mDataManager.instance.GetShoesOwned();

                item_Icon.sprite = mItemConstantData.instance.shoes_Icon_Ref;
                break;
        }

        // Browsing always restarts at the first owned item when the panel opens or switches type.
        equipment_Index = 0;

        if ( selectedItemList.Count > 0)
        {
            SetActiveData(selectedItemList[equipment_Index]);
        }else
        {
            // With no owned items nothing is selected, and the equip button is turned off because
            // OnClickEquip would index an empty list.
            SetActiveToEmpty();
        }
    }

    //When we click the chevron button to the left, we move up 1 in the equipment list and update our
    //ui elements accordingly. If we go below 0, we wrap around to the last item.
    public void OnClickLeft()
    {
        if ( selectedItemList.Count == 0 )
        {
            return;
        }

        equipment_Index--;

        if ( equipment_Index < 0)
        {
            // Wraps from the first item to the last. For example, with 3 items, going left from
            // index 0 lands on index 2.
            equipment_Index = selectedItemList.Count - 1;
        }

        SetActiveData(selectedItemList[equipment_Index]);
    }

    //When we click the chevron button to the right, we move down 1 in the equipment list and update our
    //ui elements accordingly. 
    public void OnClickRight()
    {
        if ( selectedItemList.Count == 0 )
        {
            return;
        }

        equipment_Index++;

        if (equipment_Index >= selectedItemList.Count)
        {
            // Wraps from the last item to the first. For example, with 3 items, going right from
            // index 2 lands on index 0.
            equipment_Index = 0;
        }

        SetActiveData(selectedItemList[ equipment_Index ]);
    }

    /*
     * Called when we press on the equip button.
     * We will change our active slots data and inform the stats
     * control of the change.
     */
    public void OnClickEquip()
    {
        switch (mState)
        {
            case Equipment_UI_State.STICK:
                // The item instance from the owned list is handed to the player directly, and the
                // card is then rebuilt from the player's data.
                active_Slot.GetData().SetStick( selectedItemList[ equipment_Index ] );
                stickSlot.SetData(active_Slot.GetData().GetStick().mName,
                                    active_Slot.GetData().GetStick().GetDescription(),
                                    active_Slot.GetData().GetStick().mRarity);
                break;

            case Equipment_UI_State.JERSEY:
                Debug.Log("Equipping jersey: " + selectedItemList[equipment_Index].mName);
                active_Slot.GetData().SetJersey( selectedItemList[ equipment_Index ] );
                jerseySlot.SetData(active_Slot.GetData().GetJersey().mName,
                                    active_Slot.GetData().GetJersey().GetDescription(),
                                    active_Slot.GetData().GetJersey().mRarity);
                break;

            case Equipment_UI_State.SHOES:
                active_Slot.GetData().SetShoes( selectedItemList[ equipment_Index ] );
                shoeSlot.SetData(active_Slot.GetData().GetShoes().mName,
                                    active_Slot.GetData().GetShoes().GetDescription(),
                                    active_Slot.GetData().GetShoes().mRarity);
                break;
        }

        // After equipping, the shown item is the worn one, so the button is locked until browsing
        // moves to a different item.
        button_text.text = "Currently Equipped";
        equipButton.interactable = false;
    }

    public void Open(mLockerRoomCharacterSlot slot)
    {
        // Reopens with the last chosen item type, used when the active character changes but the
        // panel should stay on the same type.
        Open(mState, slot);
    }

    public void Close()
    {
        container.SetActive( false );
    }

    private void SetActiveToEmpty()
    {
        item_Name_Label.text = "No item";
        item_Description_Label.text = string.Empty;
        item_Icon.sprite = null;
        equipButton.interactable = false;
    }

    private void SetActiveData(mItemData itemData)
    {
        item_Name_Label.text = itemData.mName;
        item_Description_Label.text = itemData.GetDescription();

        //check if the item is the same as the one we currently have. If so
        //we should not be able to hit the equip button and see that we are currently
        //wearing it
        if(active_Slot.GetData().GetStick().mID == itemData.mID ||
            active_Slot.GetData().GetShoes().mID == itemData.mID ||
            active_Slot.GetData().GetJersey().mID == itemData.mID)
        {
            button_text.text = "Currently Equipped";
            equipButton.interactable = false;
        }else
        {
            button_text.text = "Equip";
            equipButton.interactable = true;
        }
    }
}
