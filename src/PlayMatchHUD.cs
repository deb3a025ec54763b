/*
 * On click, records a "Friendly" competition and loads Football_Match after a 0.1 second delay.
 */
using UnityEngine;
using System.Collections;

public class PlayMatchHUD : MonoBehaviour 
{
	void Awake () 
	{
	}
	
	void Start () 
	{
	}
	
	void Update () 
	{
	}

	public void OnClick ()
	{
		PlayerPrefs.SetString ("KindCompetition", "Friendly");
		StartCoroutine (LoadScene ("Football_Match"));
	}

	IEnumerator LoadScene(string _name) 
	{
		yield return new WaitForSeconds(0.1f);
		Application.LoadLevel (_name);
	}

	void Nothing () {}
}
