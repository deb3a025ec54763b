/*
 * On click, leaves any Photon room and disconnects, then loads MainMenu after one second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HomeButtonHUD : MonoBehaviour 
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

	public void OnClick() 
	{
		if (PhotonNetwork.connected)
        {
			PhotonNetwork.LeaveRoom();
			PhotonNetwork.Disconnect();
        }
	 
		// WaitForSeconds runs on scaled time, so timeScale must be 1 before the coroutine starts.
		Time.timeScale = 1;
		StartCoroutine (LoadScene ("MainMenu"));
	}

	IEnumerator LoadScene(string _name) 
	{
		yield return new WaitForSeconds(1f);
		Application.LoadLevel (_name);
	}

	void Nothing () {}
}
