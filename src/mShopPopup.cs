/*
 * Shows a booster pack's contents and sells one random locked entry from it. Open splits the
 * pack's items and players into locked and unlocked lists, lists their names, and sets the cost
 * line and Confirm button from those lists and the saved money. Confirm starts Purchase_Popup,
 * which shows a placeholder for a quarter second, then unlocks one random locked entry. It also
 * charges the pack cost and refreshes the shop's money label before ClickPopUp may close the
 * popup. The four lists are shared state, so SetBoosterData must run before ChooseItemOnBuy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class mShopPopup : MonoBehaviour
{
    public static mShopPopup instance;
    public GameObject container;

    public Text cost_Text;
    public Text descriptive_Text;
    public Text title_Text;
    public Image booster_Background;

    /// <summary>
    /// The pack last passed to Open; Purchase_Popup charges its cost.
    /// </summary>
    private mBoosterPackData _Data;

    public Button Confirm_Button;

    void Awake()
    {
        instance = this;
        Close();
    }
    public void Confirm()
    {
        StartCoroutine(Purchase_Popup());
    }

    public void Cancel()
    {
        Close();
    }

    public void Close()
    {
        container.SetActive(false);

        purchasePopUpContainer.SetActive(false);
    }

    public void Open(mBoosterPackData nData)
    {
        purchasePopUpContainer.SetActive(false);

        _Data = nData;
        SetBoosterData(nData);

        container.SetActive(true);

        string textToDisplay = string.Empty;
        // Locked names come first, then unlocked ones marked with [X], each on its own line.
        for (int i = 0; i < items_Locked.Count; i++)
        {
            textToDisplay += items_Locked[i].mName + "\n";
        }
        for (int i = 0; i < players_Locked.Count; i++)
        {
            textToDisplay += players_Locked[i].mName + "\n";
        }

        for (int i = 0; i < items_UnLocked.Count; i++)
        {
            textToDisplay += items_UnLocked[i].mName + " [X] " + "\n";
        }

        for (int i = 0; i < players_UnLocked.Count; i++)
        {
            textToDisplay += players_UnLocked[i].mName + " [X] " + "\n";
        }
        descriptive_Text.text = textToDisplay;

        // With nothing left to unlock, the popup shows Complete! and disables Confirm whatever the
        // balance. Otherwise Confirm is enabled only when saved money is at least the cost. For
        // example, 300 against a cost of 250 enables it, while 200 does not.
        if (items_Locked.Count == 0 && players_Locked.Count == 0)
        {
            cost_Text.text = "Complete!";
            Confirm_Button.interactable = false;
        }
        else if (PlayerPrefs.GetInt(mConstants.PLAYER_MONEY_ID, 0) >= _Data.GetCost())
        {
            cost_Text.text = nData.GetCost().ToString();
            Confirm_Button.interactable = true;
        }
        else
        {
            cost_Text.text = nData.GetCost().ToString();
            Confirm_Button.interactable = false;
        }
        title_Text.text = nData.GetName();
    }

    // contents
    private List<mContentItem> items_Locked = new List<mContentItem>();
    private List<mContentItem> items_UnLocked = new List<mContentItem>();
    private List<mPlayerEntry> players_Locked = new List<mPlayerEntry>();
    private List<mPlayerEntry> players_UnLocked = new List<mPlayerEntry>();

    /// <summary>
    /// Clears all four lists first, so repeated calls never mix in entries from an earlier pack.
    /// </summary>
    public void SetBoosterData(mBoosterPackData nData)
    {
        // setup the items to compare within
        players_Locked.Clear();
        players_UnLocked.Clear();
        items_Locked.Clear();
        items_UnLocked.Clear();

        List<mContentItem> nItems = nData.GetAllItems();
        List<mPlayerEntry> nPlayers = nData.GetAllPlayers();

        for (int i = 0; i < nItems.Count; i++)
        {
            if (mConstants.isIDUnlocked(nItems[i].mID))
            {
                items_UnLocked.Add(nItems[i]);
            }
            else
            {
                items_Locked.Add(nItems[i]);
            }
        }

        for (int i = 0; i < nPlayers.Count; i++)
        {
            if (mConstants.isIDUnlocked(nPlayers[i].mID))
            {
                players_UnLocked.Add(nPlayers[i]);
            }
            else
            {
                players_Locked.Add(nPlayers[i]);
            }
        }
    }
    public GameObject purchasePopUpContainer;
    public Image purchasePopUpSprite;
    public Text purchasePopUpName;
    public Sprite mysteryIcon;

    public void ChooseItemOnBuy()
    {
        // pick items to unlock
        int itemCounts = players_Locked.Count + items_Locked.Count;
        // Random.Range with int arguments excludes the upper bound, so each locked entry is
        // equally likely. Indices below items_Locked.Count pick an item and the rest pick a
        // player. With 2 locked items and 3 locked players, 3 gives players_Locked[1]. Open
        // disables Confirm when both lists are empty.
        int pickRandomNumber = Random.Range(0, itemCounts);

        // detect if item 
        if (pickRandomNumber >= items_Locked.Count)
        {
            UnlockPlayer(players_Locked[pickRandomNumber - items_Locked.Count]);
        }
        else
        {
            UnlockItem(items_Locked[pickRandomNumber]);
        }
    }

    void UnlockPlayer(mPlayerEntry entry)
    {
        mConstants.UnlockID(entry.mID);
        purchasePopUpName.text = entry.mName;
        purchasePopUpSprite.sprite = mPlayerConstantData.instance.GetPortrait(entry.mID);
    }

    void UnlockItem(mContentItem entry)
    {
        mConstants.UnlockID(entry.mID);
        purchasePopUpName.text = entry.mName;

        // Tags not listed leave the sprite as the mystery icon that Purchase_Popup set before
        // choosing.
        switch (entry.mTag)
        {
            case mItemData.ITEM_TYPE.STICK:
                purchasePopUpSprite.sprite = mItemConstantData.instance.stick_Icon_Ref;
                break;
            case mItemData.ITEM_TYPE.JERSEY:
                purchasePopUpSprite.sprite = mItemConstantData.instance.jersey_Icon_Ref;
                break;
            case mItemData.ITEM_TYPE.SHOES:
                purchasePopUpSprite.sprite = mItemConstantData.instance.shoes_Icon_Ref;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// False during the reveal delay, so ClickPopUp ignores taps until the unlock and payment are
    /// done.
    /// </summary>
    bool popUpReady;
    public void ClickPopUp()
    {
        if (popUpReady)
        {
            Debug.Log("clicked pop up");
            Close();
        }
    }

    IEnumerator Purchase_Popup()
    {
        popUpReady = false;
        purchasePopUpName.text = "?????";
        purchasePopUpSprite.sprite = mysteryIcon;
        purchasePopUpContainer.SetActive(true);

        float timer = 0;
        // Keeps the placeholder visible for about 0.25 s of frame time before an entry is picked.
        while (timer < 0.25f)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        ChooseItemOnBuy();

        // The cost is removed after the unlock through mConstants. The balance was checked in
        // Open, not here.
        mConstants.RemoveMoney(_Data.GetCost());
        mShopController.instance.RefreshMoney();

        popUpReady = true;
    }
}
