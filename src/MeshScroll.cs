/*
 * Uses iTween to move this object linearly to a fixed world point over 40 seconds, looping.
 */
using UnityEngine;

public class MeshScroll : MonoBehaviour 
{
	
	void Start () 
	{
		iTween.MoveTo(gameObject, iTween.Hash(
			"position", new Vector3(5.7f, -0.4f, -1.7f),
			"time", 40f, 
			"easetype", "linear",
			"looptype", "loop",
			"islocal", false));
	}
	
	void Update () {}
}
