/*
 * Spawns 3D models for the active team's three players and goalie, each in a free, randomly chosen
 * animation slot, and replaces or removes them as the team changes. Each spawn runs as a coroutine
 * that claims its slot at once but finishes placing the model a frame later. player_Objects holds
 * the finished models so ChangeCharacter can find one by its player data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class mLockerRoomAnimationController : MonoBehaviour
{
    public static mLockerRoomAnimationController instance;
    public List<mLockerRoomAnimationSlot> slots = new List<mLockerRoomAnimationSlot>();
    public List<mPlayerControl> player_Objects = new List<mPlayerControl>();
    void Awake()
    {
        instance = this;
    }

    public void GenerateCharacters()
    {
        BuildCharacterAtRandomSlot(mDataManager.instance.GetActiveTeam().GetPlayer1());
        BuildCharacterAtRandomSlot(mDataManager.instance.GetActiveTeam().GetPlayer2());
        BuildCharacterAtRandomSlot(mDataManager.instance.GetActiveTeam().GetPlayer3());
        BuildCharacterAtRandomSlot(mDataManager.instance.GetActiveTeam().GetGoalie());
    }

    public void ChangeCharacter(mPlayerData target, mPlayerData nPlayer)
    {
        mPlayerControl active_Player = null;
        // player_Objects and m_Data are only filled a frame after a spawn starts, so a model
        // spawned in this frame is not found yet.
        for (int i = 0; i < player_Objects.Count; i++)
        {
            if (player_Objects[i].m_Data == target)
            {
                active_Player = player_Objects[i];
                break;
            }
        }
        if (active_Player == null)
        {
            Debug.Log("No player found "+target.GetName()+" "+nPlayer.GetName());
            return;
        }
        player_Objects.Remove(active_Player);
        // Destroy takes effect at the end of the frame, so the old slot still counts as in use
        // when the replacement picks its slot below.
        Destroy(active_Player.gameObject);
        BuildCharacterAtRandomSlot(nPlayer);
    }

    mLockerRoomAnimationSlot GetRandomSlot()
    {
        mLockerRoomAnimationSlot cSlot = null;
        // With fewer than three slots this returns null; otherwise Random.Range, whose upper bound
        // is exclusive, tries indices 0 to Count-1 until one has no playerUsing.
        if (slots.Count < 3)
        {
            return null;
        }
        while (cSlot == null)
        {
            int rand = Random.Range(0, slots.Count);
            if (slots[rand].playerUsing == null)
            {
                cSlot = slots[rand];
            }
        }
        return cSlot;
    }

    void BuildCharacterAtRandomSlot(mPlayerData playerData)
    {
        StartCoroutine(InstantiateWithDelay(playerData,GetRandomSlot()));
    }

    IEnumerator InstantiateWithDelay(mPlayerData playerData,mLockerRoomAnimationSlot slot)
    {
        playerData.SetAnimationSlot(slot);
        // Spawned far away at -999 on every axis and moved onto the slot one frame later.
        mPlayerControl tPlayer = mPlayerConstantData.instance.GeneratePlayerPrefab(playerData.GetPlayerID(), new Vector3(-999f, -999f, -999f));
        tPlayer.transform.eulerAngles = slot.transform.eulerAngles;
        tPlayer.mAnimator.SetInteger("RandomState", slot.GetAnimationStateID());
        // Claimed before the first yield, so the four calls in GenerateCharacters, which all reach
        // this point in the same frame, each get a different slot.
        slot.playerUsing = tPlayer.gameObject;
        yield return 1;
        tPlayer.transform.position = slot.transform.position;
        tPlayer.m_Data = playerData;
        player_Objects.Add(tPlayer);
        tPlayer.transform.parent = slot.gameObject.transform;
    }

    public void DestroyCharacters()
    {
        for (int i = 0; i < player_Objects.Count; i++)
        {
            Destroy(player_Objects[i].gameObject);
        }
        player_Objects.Clear();
    }
}
