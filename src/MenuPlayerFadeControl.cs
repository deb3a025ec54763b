/*
 * Cycles a menu player model through team kits every five seconds. From 3 to 4 s, the front figure
 * fades out while a back figure, wearing the next team's texture, slides forward and fades in.
 * From 4 s, the front figure takes that texture once and fades back in. After 5 s, the shaders,
 * alpha, back figure and timer all reset, and the team index advances.
 */
using UnityEngine;

public class MenuPlayerFadeControl : MonoBehaviour 
{
	public GameObject backGuy;
	private float alpha = 1;
	private float timeToFade = 0;
	private Material matCarne, matTraje, matCarneBack, matTrajeBack;
	private const float periodTimeFade = 5;
	private readonly string[] teamNames = new string[] {"Argentina", "EEUU", "England", "France", "Germany", "Italy", "Spain", "Brazil"};
	/// <summary>
	/// Starts at 1, so the first swap shows teamNames[1]; the reset wraps it to 0 after the last of
	/// the eight names.
	/// </summary>
	private int indexTeam = 1; 
	private bool onlyOneTick = true;

	void Start ()
	{
		matTraje = GetComponentInChildren <SkinnedMeshRenderer>().materials[0];
		matCarne = GetComponentInChildren <SkinnedMeshRenderer>().materials[1];
		
		// The back figure sits one unit behind this object along its forward axis, fully
		// transparent, until the fade phase.
		backGuy.transform.position = this.transform.position - this.transform.forward*1;
		
		matTrajeBack = backGuy.GetComponentInChildren <SkinnedMeshRenderer>().materials[0];
		matCarneBack = backGuy.GetComponentInChildren <SkinnedMeshRenderer>().materials[1];
		
		matTrajeBack.color = new Color(1, 1, 1, 0);
		matCarneBack.color = new Color(1, 1, 1, 0);
	}
	
	void Update ()
	{
		timeToFade += Time.deltaTime; 
		
		if(timeToFade > 3 && timeToFade < 4) // fade out
		{
			matTrajeBack.mainTexture = Resources.Load ("Textures/player_" + teamNames [indexTeam] + "_texture") as Texture2D;
			matTraje.shader = Shader.Find ("Transparent/Diffuse");
			matCarne.shader = Shader.Find ("Transparent/Diffuse");
			matTraje.color = new Color(1, 1, 1, alpha);
			matCarne.color = new Color(1, 1, 1, alpha);
			
			// Over the one-second window, alpha falls by about 1, and the back figure's 1-alpha
			// rises to match.
			alpha -= Time.deltaTime; 
			
			backGuy.transform.position += backGuy.transform.forward*Time.deltaTime;
			matTrajeBack.shader = Shader.Find ("Transparent/Diffuse");
			matCarneBack.shader = Shader.Find ("Transparent/Diffuse");
			matTrajeBack.color = new Color(1, 1, 1, 1-alpha);
			matCarneBack.color = new Color(1, 1, 1, 1-alpha);
		}
		
		if(timeToFade > 4) // change texture and fade revert
		{
			// The flag makes the texture load run only on the first frame past 4 s; the reset sets
			// it back to true.
			if(onlyOneTick)
			{
				matTraje.mainTexture = Resources.Load("Textures/player_" + teamNames[indexTeam] + "_texture") as Texture2D;
				onlyOneTick = false;
			}
			
			matCarne.color = new Color(1, 1, 1, alpha);
			matTraje.color = new Color(1, 1, 1, alpha);
			alpha += Time.deltaTime; 
		}
		
		// On this frame the block above has already run too; here the timer resets to 0 and
		// indexTeam advances, e.g. from 7 back to 0.
		if (timeToFade > 5)  // restart
		{
			matTraje.shader = Shader.Find ("Mobile/Diffuse");
			matCarne.shader = Shader.Find ("Mobile/Diffuse");
			
			timeToFade = 0;
			
			alpha = 1;
			
			onlyOneTick = true;
			indexTeam++;
			
			backGuy.transform.position = this.transform.position - this.transform.forward*1;
			matTrajeBack.color = new Color(1, 1, 1, 0);
			matCarneBack.color = new Color(1, 1, 1, 0);
			
			if(indexTeam > (teamNames.Length-1))
			{
				indexTeam = 0;
			}
		}
	}
}
