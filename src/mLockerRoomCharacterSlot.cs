/*
 * Shows one of the team's four slots. When a roster card is dropped on it, it swaps that card's
 * player with the slot's player in the UI, in the 3D locker room and in the active team.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;
public class mLockerRoomCharacterSlot : MonoBehaviour,IDropHandler
{
    public Text name_Slot;
    public Image portraitSlot;
    private mPlayerData curData;
    public int SlotID = 1;
    public mLockerRoomAnimationSlot animationSlot;
    private Color defaultColor = new Color(1f, 1f, 0f);
    private Color colorSelected = new Color(0f, 0.8f, 0.2f);

    public void SetData(mPlayerData character)
    {
        curData = character;
        if(character == null)
        {
            ClearSlot();
            return;
        }
        name_Slot.text = character.GetName();
        portraitSlot.sprite = mPlayerConstantData.instance.GetPortrait(character.GetPlayerID());
    }
    public void ClearSlot()
    {
        curData = null;
        name_Slot.text = "Add Player";
    }
    public mPlayerData GetData()
    {
        return curData;
    }
    public void CharacterClicked()
    {
        if(mLockerRoomUI.instance.GetState() == mLockerRoomUI.LockerRoomState.Team)
        {
            mLockerRoomUI.instance.SelectPlayer(this);
        }else if(mLockerRoomUI.instance.GetState() == mLockerRoomUI.LockerRoomState.Roster)
        {
            
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        StartCoroutine(WaitThenSwap());
    }

    IEnumerator WaitThenSwap()
    {
        // Waits at least 0.05 s of frame time, about three frames at 60 fps, before reading the
        // dragged card.
        float t = 0f;
        while(t < 0.05f)
        {
            t += Time.deltaTime;
            yield return 0;
        }
        mLockerRoomUICard nCard = mLockerRoomRosterPanel.instance.GetDragTarget();
        mPlayerData tempData = nCard.GetData();
        // Runs while curData is still the outgoing player, so the controller can find that
        // player's model.
        mLockerRoomAnimationController.instance.ChangeCharacter(curData, tempData);
        nCard.SetData(curData);
        this.SetData(tempData);
        // ClearDrag also resets isMoving, so the roster can swipe again.
        mLockerRoomRosterPanel.instance.ClearDrag();
        // curData now holds the incoming player, because SetData above replaced it.
        mDataManager.instance.GetActiveTeam().SetPlayerAtIndex(this.SlotID, curData);
    }
}
