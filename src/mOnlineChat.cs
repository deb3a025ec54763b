/*
 * Shows the chat toggle button only in online matches and opens or closes the chat panel from it.
 * The button shows back_Ref while the panel is open and chat_Ref while it is closed, and the panel
 * always starts hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class mOnlineChat : MonoBehaviour
{
	public static mOnlineChat instance;

	public Image chat_Button;
	public GameObject panel;

	public Sprite chat_Ref;
	public Sprite back_Ref;

	void Awake ()
	{

		instance = this;

	}

	void Start ()
	{
		panel.SetActive(false);

		if(!mArenaStateManager.instance.isOnline){
			chat_Button.gameObject.SetActive(false);
		}else{
			chat_Button.gameObject.SetActive(true);
		}


	}

	public void ClickChat(){

		if(panel.activeSelf){
			Chat_Down();
		}else{
			Chat_Up();
		}

	}

	void Chat_Down(){
		chat_Button.sprite = chat_Ref;
		panel.SetActive(false);
	}

	void Chat_Up(){
		chat_Button.sprite = back_Ref;
		panel.SetActive(true);
	}
}
