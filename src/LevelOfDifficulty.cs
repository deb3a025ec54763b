/*
 * Component whose lifecycle, click and change handlers all have empty bodies.
 */
using UnityEngine;

public class LevelOfDifficulty : MonoBehaviour 
{
	void Start () 
	{
	}
	
	void Update () 
	{
	}

	public void OnClick () 
	{
	}

	public void OnChange (string _selectedString) 
	{
	}
}
