/*
 * Rescales a GUITexture's pixel inset, authored for an 800×600 screen, to the current resolution.
 */
using UnityEngine;

public class SetSizeResolution : MonoBehaviour 
{
	void Awake () 
	{
	}

	// Use this for initialization
	void Start () 
	{
		ResizeGUI ();
	}

	private void ResizeGUI () 
	{
		float width, xscl, yscl;

		float varw = GetComponent <GUITexture> ().pixelInset.width;
		float varx = GetComponent <GUITexture> ().pixelInset.x;
		float vary = GetComponent <GUITexture> ().pixelInset.y;

		// Width and x scale by Screen.width/800, and y by Screen.height/600; a width of 100 on a
		// 1600-wide screen becomes 200.
		float prop = varw/800;
		
		width = prop*Screen.width;
		xscl = varx/800*Screen.width;
		yscl = vary/600*Screen.height;

		// Height takes the scaled width, so the result is always square.
		GetComponent <GUITexture> ().pixelInset = new Rect (xscl, yscl, width, width);
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
