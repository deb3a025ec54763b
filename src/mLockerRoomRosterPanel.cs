/*
 * Runs the roster carousel in the locker room. It makes one card for each roster player who is
 * unlocked and not already in one of the four team slots, keeping the centre card active with its
 * neighbours beside it. The A/D keys or swipe actions move the carousel one card at a time through
 * a 0.25 s slide, and isMoving blocks new moves while a slide or a card drag runs. Opening and
 * closing go through TweentMenus, which fades the screen in fully and runs the queued
 * CameraTransition steps while it is covered.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class mLockerRoomRosterPanel : MonoBehaviour
{
    public static mLockerRoomRosterPanel instance;
    public GameObject container;
    public Transform roster_Primary_Card_pos;
    public Transform roster_Left_Card_pos;
    public Transform roster_Right_Card_pos;
    public GameObject card_Prefab;
    /// <summary>
    /// Index into cards of the centred card; it stays between 0 and cards.Count-1 because the swipe
    /// methods check the bounds before a shift starts.
    /// </summary>
    private int activeCardID = 0;
    /// <summary>
    /// Set by shifts and by SetCardDrag, and cleared when a shift ends or by ClearDrag; while it is
    /// true, swipes are ignored.
    /// </summary>
    public bool isMoving = false;
    public mLockerRoomUICard cardBeingDragged;
    public mLockerRoomUICard activeCard;
    public AudioClip card_Swipe_SFX;
    private List<mLockerRoomUICard> cards = new List<mLockerRoomUICard>();
    private float card_Transition_Time = 0.25f;
    public Transform camera_Move_Transform;
    private CameraTransition mCameraTransition;
    float transitionTime = 0.2f;
    /// <summary>
    /// Multicast delegate whose steps TweentMenus runs, in the order they were added, once the fade
    /// is fully opaque.
    /// </summary>
    private delegate void CameraTransition();
    public GameObject error_Message;
    void Awake()
    {
        instance = this;
    }
    void Update()
    {
        if(mLockerRoomUI.instance.GetState() == mLockerRoomUI.LockerRoomState.Roster)
        {
            if (Input.GetKeyDown(KeyCode.A))
            {
                SwipeCardsLeft();
            }
            if (Input.GetKeyDown(KeyCode.D))
            {
                SwipeCardsRight();
            }
        }
    }

    void SwipeCardsLeft()
    {
        // Brings the next card into the centre. The bound check stops at the last card, and an
        // empty list fails it because Count-1 is -1.
        if (isMoving == false && (activeCardID < (cards.Count-1)))
        {
            mGameManager.instance.PlayAudioFile(card_Swipe_SFX);
            StartCoroutine(ShiftCardLeft());
        }
    }
    void SwipeCardsRight()
    {
        if (isMoving == false && activeCardID > 0)
        {
            mGameManager.instance.PlayAudioFile(card_Swipe_SFX);
            StartCoroutine(ShiftCardRight());
        }
    }

    public void Open()
    {
        activeCardID = 0;
        cardBeingDragged = null;
        activeCard = null;
        isMoving = false;
        container.SetActive(true);
        CreateCards(mDataManager.instance.GetRoster());
        Camera.main.transform.position = camera_Move_Transform.position;
        Camera.main.transform.eulerAngles = camera_Move_Transform.eulerAngles;
        SwipeScript.instance.ClearInput();
        // Binds the swipe gestures to this panel after clearing any earlier input.
        SwipeScript.instance.mLAction = SwipeCardsLeft;
        SwipeScript.instance.mRAction = SwipeCardsRight;
        mLockerRoomUI.instance.OpenTeamDisplay();
        // No cards means every roster player is locked or already on the team, so the error
        // message shows instead.
        if(cards.Count > 0)
        {
            error_Message.SetActive(false);
        }else
        {
            error_Message.SetActive(true);
        }
    }

    public void Close()
    {
        container.SetActive(false);
        DestroyCards();
        mLockerRoomUI.instance.FocusWindow();
    }
    void CreateCards(List<mPlayerData> rosterList)
    {
        for(int i = 0; i < rosterList.Count; i++)
        {
            // Skips players who are locked or whose ID matches any of the four team slots, so a
            // player already on the team is never offered.
            if (!mConstants.isIDUnlocked(rosterList[i].GetPlayerID())
                || rosterList[i].GetPlayerID() == mLockerRoomUI.instance.slot1.GetData().GetPlayerID()
                || rosterList[i].GetPlayerID() == mLockerRoomUI.instance.slot2.GetData().GetPlayerID()
                || rosterList[i].GetPlayerID() == mLockerRoomUI.instance.slot3.GetData().GetPlayerID()
                || rosterList[i].GetPlayerID() == mLockerRoomUI.instance.slot4.GetData().GetPlayerID()
                )
            {
                continue;
            }
           
            GameObject cardObject = GameObject.Instantiate(card_Prefab) as GameObject;
            mLockerRoomUICard card = cardObject.GetComponent<mLockerRoomUICard>();
            card.SetData(rosterList[i]);
            this.cards.Add(card);
            cardObject.transform.SetParent(roster_Primary_Card_pos.transform);
            cardObject.transform.localScale = new Vector3(1, 1, 1);
        }
        // Card 0 starts centred, active and on top; every other card starts at the right position,
        // and only card 1 stays visible.
        for (int i = 0; i < cards.Count; i++)
        {
            if (i == 0)
            {
                cards[i].transform.position = roster_Primary_Card_pos.position;
                cards[i].transform.SetSiblingIndex(rosterList.Count);
                cards[i].SetActiveCard(true);
                activeCard = cards[i];
            }else
            {
                cards[i].transform.position = new Vector3(roster_Right_Card_pos.position.x, roster_Right_Card_pos.position.y, roster_Right_Card_pos.position.z);
                // Each later card goes behind the earlier ones in drawing order.
                cards[i].transform.SetAsFirstSibling();
                cards[i].SetActiveCard(false);
                if(i != 1)
                {
                    cards[i].gameObject.SetActive(false);
                }
            }
        }
    }

    void DestroyCards()
    {
        for (int i = 0; i < cards.Count; i++)
        {
            Destroy(cards[i].gameObject);
        }
        cards.Clear();
    }

    public mLockerRoomUICard GetDragTarget()
    {
        return cardBeingDragged;
    }

    public void SetCardDrag(mLockerRoomUICard card)
    {
        cardBeingDragged = card;
        // Blocks swipes while a card is dragged; the character slot's drop handler calls ClearDrag
        // after swapping.
        isMoving = true;
    }

    public void ClearDrag()
    {
        cardBeingDragged = null;
        isMoving = false;
    }

    /// <summary>
    /// Example with activeCardID 2: card 2 slides to the right position and card 1 to the centre,
    /// and card 0 is shown because 2-1 &gt; 0. Afterwards activeCardID is 1 and card 3, if any, is
    /// hidden.
    /// </summary>
    IEnumerator ShiftCardRight()
    {
        isMoving = true;
        Vector3 posStartPrimary = cards[activeCardID].transform.position;
        Vector3 posStartSecondary = cards[activeCardID-1].transform.position;
        Vector3 primaryTarget = new Vector3(roster_Right_Card_pos.position.x, roster_Right_Card_pos.position.y, roster_Right_Card_pos.position.z);
        activeCard = null;
        cards[activeCardID].SetActiveCard(false);
        // The outgoing card draws on top while it slides away.
        cards[activeCardID].transform.transform.SetAsLastSibling();
        if(activeCardID-1 > 0)
        {
            cards[activeCardID-2].gameObject.SetActive(true);
        }
        float t = 0f;
        // t grows by Time.deltaTime / 0.25 each frame, so the slide takes about 0.25 s, around 15
        // frames at 60 fps. Positions are snapped afterwards because the last frame drawn has t
        // below 1.
        while (t < 1f)
        {
            cards[activeCardID].transform.position = Vector3.Lerp(posStartPrimary, primaryTarget, t);
            cards[activeCardID-1].transform.position = Vector3.Lerp(posStartSecondary, roster_Primary_Card_pos.position, t);
            yield return null;
            t += Time.deltaTime / card_Transition_Time;
        }
        cards[activeCardID].transform.position = primaryTarget;
        cards[activeCardID-1].transform.position = roster_Primary_Card_pos.position;
        activeCardID -= 1;
        isMoving = false;
        cards[activeCardID].SetActiveCard(true);
        activeCard = cards[activeCardID];
        if (activeCardID + 2 < cards.Count)
        {
            cards[activeCardID+2].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Mirror of ShiftCardRight. With activeCardID 0, card 0 slides left, card 1 moves to the
    /// centre, card 2 is shown if it exists, and activeCardID ends at 1. Card activeCardID-2 is
    /// hidden only once activeCardID reaches 2.
    /// </summary>
    IEnumerator ShiftCardLeft()
    {
        isMoving = true;
        Vector3 posStartPrimary = cards[activeCardID].transform.position;
        Vector3 posStartSecondary = cards[activeCardID + 1].transform.position;
        Vector3 primaryTarget = new Vector3(roster_Left_Card_pos.position.x, roster_Left_Card_pos.position.y, roster_Left_Card_pos.position.z);
        cards[activeCardID].SetActiveCard(false);
        activeCard = null;
        cards[activeCardID].transform.SetAsLastSibling();
        if (activeCardID + 2 < cards.Count)
        {
            cards[activeCardID + 2].gameObject.SetActive(true);
        }
        float t = 0f;
        while (t < 1f)
        {
            cards[activeCardID].transform.position = Vector3.Lerp(posStartPrimary, primaryTarget, t);
            cards[activeCardID + 1].transform.position = Vector3.Lerp(posStartSecondary, roster_Primary_Card_pos.position, t);
            yield return null;
            t += Time.deltaTime / card_Transition_Time;
        }
        cards[activeCardID].transform.position = primaryTarget;
        cards[activeCardID + 1].transform.position = roster_Primary_Card_pos.position;
        activeCardID += 1;
        isMoving = false;
        cards[activeCardID].SetActiveCard(true);
        activeCard = cards[activeCardID];
        if (activeCardID - 1 > 0)
        {
            cards[activeCardID - 2].gameObject.SetActive(false);
        }
    }

    public void OpenRosterTransition()
    {
        // Open builds the cards and moves the camera while the screen is covered, then CloseMain
        // hides the main locker-room UI.
        mCameraTransition = Open;
        mCameraTransition += mLockerRoomUI.instance.CloseMain;
        StartCoroutine(TweentMenus());
    }

    public void CloseRosterTransition()
    {
        // Runs Close, MakeMain, SetLockerRoomCamera and CloseTeamDisplay, in that order, behind
        // the fade.
        mCameraTransition = Close;
        mCameraTransition += mLockerRoomUI.instance.MakeMain;
        mCameraTransition += mMainMenuController.instance.SetLockerRoomCamera;
        mCameraTransition += mLockerRoomUI.instance.CloseTeamDisplay;
        StartCoroutine(TweentMenus());
    }
    /// <summary>
    /// Only the fade image's alpha changes; its colour is kept. Each half lasts transitionTime (0.2
    /// s), so at t 0.5 the alpha is 0.5 and the whole tween takes about 0.4 s.
    /// </summary>
    IEnumerator TweentMenus()
    {
        SwipeScript.instance.ClearInput();
        mMainMenuController.instance.mTransitionFade.gameObject.SetActive(true);
        float t = 0f;
        while (t < 1f)
        {
            Color newColor = new Color(mMainMenuController.instance.mTransitionFade.color.r, mMainMenuController.instance.mTransitionFade.color.g, mMainMenuController.instance.mTransitionFade.color.b, Mathf.Lerp(0f, 1f, t));
            mMainMenuController.instance.mTransitionFade.color = newColor;
            yield return null;
            t += Time.deltaTime / transitionTime;
        }
        if (mCameraTransition != null)
        {
            mCameraTransition();
        }
        t = 0f;
        while (t < 1f)
        {
            Color newColor = new Color(mMainMenuController.instance.mTransitionFade.color.r, mMainMenuController.instance.mTransitionFade.color.g, mMainMenuController.instance.mTransitionFade.color.b, Mathf.Lerp(1f, 0f, t));
            mMainMenuController.instance.mTransitionFade.color = newColor;
            yield return null;
            t += Time.deltaTime / transitionTime;
        }
        mCameraTransition = null;
        mMainMenuController.instance.mTransitionFade.gameObject.SetActive(false);
    }
}
