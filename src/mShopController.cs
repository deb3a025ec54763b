/*
 * Runs the shop screen. Open points the main camera at shopTransform, fills three booster elements
 * with sets 0 to 2 and shows the saved money. ClickLeft and ClickRight flip between that page and
 * sets 3 to 5. Entering and leaving go through TweentMenus, which fades mTransitionFade to opaque,
 * runs the queued mCameraTransition callbacks while the screen is covered, then fades back and
 * clears the queue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class mShopController : MonoBehaviour
{
    public static mShopController instance;

    public GameObject container;

    public Transform shopTransform;

    /// <summary>
    /// A multicast list built by either transition method and run once by TweentMenus at full
    /// opacity. Starting a transition replaces whatever list is pending.
    /// </summary>
    delegate void CameraTransition(); CameraTransition mCameraTransition;

    public bool isPopupVisable;

    public GameObject Left_Arrow;
    public GameObject Right_Arrow;

    public Text Money_Label;

    void Awake()
    {
        instance = this;
        Close();
    }

    public void Open()
    {
        container.SetActive(true);

        // Copying the shop pose makes the camera jump; when Open runs through OpenShopTransition,
        // the fade covers the cut.
        Camera.main.transform.position = shopTransform.position;
        Camera.main.transform.eulerAngles = shopTransform.eulerAngles;

        _SE_1.SetBoosterData(mDataManager.instance.GetBoosterSet(0));
        _SE_2.SetBoosterData(mDataManager.instance.GetBoosterSet(1));
        _SE_3.SetBoosterData(mDataManager.instance.GetBoosterSet(2));

        Left_Arrow.SetActive(false);
        Right_Arrow.SetActive(true);

        RefreshMoney();
    }
    public void RefreshMoney()
    {
        // Reads money from PlayerPrefs, using 0 when the key is absent. mShopPopup calls this
        // again after charging for a purchase.
        Money_Label.text = PlayerPrefs.GetInt(mConstants.PLAYER_MONEY_ID, 0).ToString();
    }
    public void Close()
    {
        container.SetActive(false);
    }

    /// <summary>
    /// Seconds per fade half, so a whole transition takes about 0.4 s.
    /// </summary>
    float transitionTime = 0.2f;
    public void OpenShopTransition()
    {
        mCameraTransition = new CameraTransition(this.Open);
        // Callbacks run in the order added: this shop's Open first, then mLockerRoomUI.CloseMain.
        mCameraTransition += new CameraTransition(mLockerRoomUI.instance.CloseMain);
        StartCoroutine(TweentMenus());
    }
    public mShopBoosterElement _SE_1;
    public mShopBoosterElement _SE_2;
    public mShopBoosterElement _SE_3;
    public void ClickLeft()
    {
        _SE_1.SetBoosterData(mDataManager.instance.GetBoosterSet(0));
        _SE_2.SetBoosterData(mDataManager.instance.GetBoosterSet(1));
        _SE_3.SetBoosterData(mDataManager.instance.GetBoosterSet(2));

        Left_Arrow.SetActive(false);
        Right_Arrow.SetActive(true);
    }
    public void ClickRight()
    {
        _SE_1.SetBoosterData(mDataManager.instance.GetBoosterSet(3));
        _SE_2.SetBoosterData(mDataManager.instance.GetBoosterSet(4));
        _SE_3.SetBoosterData(mDataManager.instance.GetBoosterSet(5));

        Left_Arrow.SetActive(true);
        Right_Arrow.SetActive(false);
    }
    public void CloseShopTransition()
    {
        mCameraTransition = new CameraTransition(this.Close);
        mCameraTransition += new CameraTransition(mLockerRoomUI.instance.MakeMain);

        mCameraTransition += new CameraTransition(mMainMenuController.instance.SetLockerRoomCamera);
        mCameraTransition += new CameraTransition(mLockerRoomUI.instance.CloseTeamDisplay);
        StartCoroutine(TweentMenus());
    }

    /// <summary>
    /// Each frame t grows by deltaTime / 0.2. At 60 fps that is about 0.083 per frame, so each fade
    /// half lasts about 12 frames. The callbacks run between the two halves, while the overlay is
    /// at its most opaque.
    /// </summary>
    IEnumerator TweentMenus()
    {
        // Every swipe and hold delegate is cleared before the fade, so screens shown afterwards
        // must register their own.
        SwipeScript.instance.ClearInput();
        mMainMenuController.instance.mTransitionFade.gameObject.SetActive(true);
        float t = 0.0f;
        while (t < 1.0f)
        {
            Color newColor = new Color(mMainMenuController.instance.mTransitionFade.color.r, mMainMenuController.instance.mTransitionFade.color.g, mMainMenuController.instance.mTransitionFade.color.b, Mathf.Lerp(0.0f, 1.0f, t));
            mMainMenuController.instance.mTransitionFade.color = newColor;
            yield return null;
            t += Time.deltaTime / transitionTime;
        }

        if (mCameraTransition != null)
        {
            mCameraTransition();
        }

        t = 0.0f;
        while (t < 1.0f)
        {
            Color newColor = new Color(mMainMenuController.instance.mTransitionFade.color.r, mMainMenuController.instance.mTransitionFade.color.g, mMainMenuController.instance.mTransitionFade.color.b, Mathf.Lerp(1.0f, 0.0f, t));
            mMainMenuController.instance.mTransitionFade.color = newColor;
            yield return null;
            t += Time.deltaTime / transitionTime;
        }
        mCameraTransition = null;
        mMainMenuController.instance.mTransitionFade.gameObject.SetActive(false);
    }
}
