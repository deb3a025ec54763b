/*
 * Forwards a UI click to the assigned SelectTeamManager's Down method.
 */
using UnityEngine;

public class OnClickDown : MonoBehaviour 
{
	public SelectTeamManager selectTeamManager;
	
	void Start () 
	{
	}
	
	void Update () 
	{
	}

	public void OnClick()
	{
		selectTeamManager.Down();
	}
}
