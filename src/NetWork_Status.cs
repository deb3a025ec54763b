/*
 * Writes the current Photon ping into this object's Text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class NetWork_Status : MonoBehaviour 
{
	void Start () 
	{
	
	}
	
	void Update () 
	{
		GetComponent<Text>().text = "PING: " + PhotonNetwork.GetPing ();
	}
}
