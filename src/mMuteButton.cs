/*
 * Restores and toggles the sound mute saved under the "Muted" PlayerPrefs key (1 muted, 0 not) and
 * forwards each change to mGameManager. While muted the button shows unmute_Sprite, otherwise
 * mute_Sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class mMuteButton : MonoBehaviour
{
	public Image mute_Image;
	public Sprite mute_Sprite;
	public Sprite unmute_Sprite;
	
	void Start ()
	{

		if(PlayerPrefs.GetInt("Muted", 0) == 1){
			mute_Image.sprite = unmute_Sprite;
			mGameManager.instance.Mute(true);
		}else{
			mute_Image.sprite = mute_Sprite;
			mGameManager.instance.Mute(false);
		}
	}

	public void Toggle(){
		if(PlayerPrefs.GetInt("Muted", 0) == 1){
			mute_Image.sprite = mute_Sprite;
			mGameManager.instance.Mute(false);
			PlayerPrefs.SetInt("Muted", 0);
		}else{
			mute_Image.sprite = unmute_Sprite;
			mGameManager.instance.Mute(true);
			PlayerPrefs.SetInt("Muted", 1);
		}
	}
}
