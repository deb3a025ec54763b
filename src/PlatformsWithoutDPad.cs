using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.SceneManagement;

/// <summary>
/// Start collects this object's Transform and those of all its children into gos; Update is empty.
/// </summary>
public class PlatformsWithoutDPad : MonoBehaviour 
{
	private Transform[] gos;
	
	void Start () 
	{
		gos = GetComponentsInChildren <Transform> ();
		foreach(Transform go in gos)
		{
		}
	}
	
	void Update () 
	{
	
	}
}
