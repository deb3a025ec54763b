using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FriendlyMatch : MonoBehaviour 
{	
	void Awake () 
	{
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{	
	}

	public void OnClick() 
	{
		// The competition kind is stored before the scene load so the next scene can read it.
		PlayerPrefs.SetString ("KindCompetition", "Friendly");
		// Not a campaign challenge: no reward, and a copy of the player's team as opponent.
		mDataManager.instance.active_Challenge_Data = null;
		mDataManager.instance.SetOpposingTeam (new mTeamData (mDataManager.instance.GetActiveTeam ().GenerateTeamXMLNode (new System.Xml.XmlDocument ())));
		StartCoroutine (LoadScene ("Arena_Scene"));
	}

	IEnumerator LoadScene(string _name) 
	{
		yield return new WaitForSeconds(0.1f);
		Application.LoadLevel (_name);
	}
	
	void Nothing () {}
}
