/*
 * Component whose lifecycle methods and two public methods have empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoalHUD : MonoBehaviour
{
	void Start () 
	{
	}
	
	void Update () 
	{	
	}

	public void GoalFixed () {}
	public void GoalRestart () {}
}
