/*
 * Component whose Start and Update methods both have empty bodies.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class JoystickDisabler : MonoBehaviour
{
	void Start () 
	{
	}

	void Update () 
	{	
	}
}
