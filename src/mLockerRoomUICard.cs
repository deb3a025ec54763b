/*
 * A draggable player card for the roster panel, which shows a player's name, description, portrait
 * and rarity art. A drag only starts when the roster panel names this card as its active card and
 * no other move is running. The card then follows the pointer on the main menu canvas. If the drop
 * leaves its parent unchanged, it snaps back after a short delay and releases the panel's move
 * lock.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class mLockerRoomUICard : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler 
{
	public Image portrait_Ref;
	public Text _name;
	public Text _description;
	
	private Vector3 startPosition;
	private Transform startParent;

	public mPlayerData mData;
	private Image cardImage;
	private bool engagedInMove;

	public Image Background;
	public Image Foil;

	void Awake()
	{
		// Starts with raycasts off, so the card ignores the pointer until SetActiveCard(true).
		cardImage = gameObject.GetComponent<Image>();
		cardImage.raycastTarget = false;
	}

	public void SetData(mPlayerData nData)
	{
		mData = nData;
		
		_name.text = mData.GetName();
		_description.text = mData.GetDescription();

		Background.sprite = mCardConstantData.instance.Common_Card_Front;

		portrait_Ref.sprite = mPlayerConstantData.instance.GetPortrait(mData.GetPlayerID());

		// Common hides the foil; Uncommon and Rare set both front and foil sprites. Any other
		// rarity keeps the Common front and the foil's earlier state.
		switch (mData.mRarity)
		{
		case Card_Rarity.Common:
			Background.sprite = mCardConstantData.instance.Common_Card_Front;
			Foil.gameObject.SetActive(false);
			break;
		case Card_Rarity.Uncommon:
			Background.sprite = mCardConstantData.instance.Uncommon_Card_Front;
			Foil.sprite = mCardConstantData.instance.Uncommon_Card_Foil;
			Foil.gameObject.SetActive(true);
			break;
		case Card_Rarity.Rare:
			Background.sprite = mCardConstantData.instance.Rare_Card_Front;
			Foil.sprite = mCardConstantData.instance.Rare_Card_Foil;
			Foil.gameObject.SetActive(true);
			break;
		}
	}
	
	public mPlayerData GetData()
	{
		return mData;
	}
	
	public void SetActiveCard(bool b)
	{
		cardImage.raycastTarget = b;
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		// The shared isMoving flag lets only one card be dragged at a time.
		if (mLockerRoomRosterPanel.instance.isMoving || mLockerRoomRosterPanel.instance.activeCard != this)
		{
			return;
		}
		
		engagedInMove = true;

		mLockerRoomRosterPanel.instance.isMoving = true;
		
		startPosition = transform.position;
		startParent = transform.parent;
		// Raycasts are turned off while dragging so the drop target under the pointer receives the
		// events, not this card.
		cardImage.raycastTarget = false;
		
		mLockerRoomRosterPanel.instance.SetCardDrag(this);
	}
	
	public void OnDrag(PointerEventData eventData)
	{
		if (!engagedInMove)
		{
			return;
		}

		Vector2 pos;
		
		// Converts the mouse position into canvas-local space and back to world space, so the card
		// tracks the pointer with the canvas camera.
		RectTransformUtility.ScreenPointToLocalPointInRectangle(mMainMenuController.instance.mCanvas.transform as RectTransform, 
		                                                        Input.mousePosition, mMainMenuController.instance.mCanvas.worldCamera, out pos);
		transform.position = mMainMenuController.instance.mCanvas.transform.TransformPoint(pos);
	}
	
	public void OnEndDrag(PointerEventData eventData)
	{
		if (!engagedInMove)
		{
			return;
		}
		
		// A changed parent means the card was dropped into a new place, so it isn't reset here.
		if (transform.parent == startParent)
		{
			StartCoroutine(WaitThenReset());
		}
	}
	
	IEnumerator WaitThenReset()
	{
		float t = 0;
		// Waits about 0.05 s before resetting and freeing isMoving for the next drag.
		while (t < 0.05f)
		{
			t += Time.deltaTime;
			yield return 0;
		}
		
		transform.position = startPosition;
		cardImage.raycastTarget = true;
		mLockerRoomRosterPanel.instance.ClearDrag();
		
		mLockerRoomRosterPanel.instance.isMoving = false;
		engagedInMove = false;
	}
}
