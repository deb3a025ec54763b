using UnityEngine;

public class AskVisitShield : MonoBehaviour 
{
	public Sprite[] shields = new Sprite[10];
	
	void Start () 
	{
		string visitTeam = PlayerPrefs.GetString("Visit");
		if(visitTeam == string.Empty)
		{
			visitTeam = "Brazil";
		}
		// The sprite whose asset name equals the stored "Visit" value, or "Brazil" when none is
		// stored, replaces the renderer's sprite. If no sprite matches, the sprite stays as it was.
		foreach(Sprite s in shields)
		{
			if(s.name == visitTeam)
			{
				GetComponent<SpriteRenderer>().sprite = s;
			}
		}
	}
	
	void Update () 
	{
	}
}
