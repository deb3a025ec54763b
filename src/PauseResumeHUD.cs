using UnityEngine;

/// <summary>
/// Pauses the offline match while the menu is open by stopping scaled time.
/// </summary>
public class PauseResumeHUD : MonoBehaviour 
{
	public static PauseResumeHUD instance;

	void Awake () 
	{
		instance = this;
	}

	public void OnClickMenuOpen()
	{
		Time.timeScale = 0;
	}

	public void OnClickMenuClosed()
	{
		Time.timeScale = 1;
	}
}
