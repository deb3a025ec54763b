using UnityEngine;

/// <summary>
/// Team choice for the Football_Match scene. Up and Down step through the teams that have a
/// Teams/&lt;name&gt; file, wrapping at both ends, and store the choice as "Local" for CoreGame.
/// </summary>
public class SelectTeamManager : MonoBehaviour 
{
	private readonly string[] teamNames = new string[] {"Argentina", "EEUU", "England", "France", "Germany", "Italy", "Spain", "Brazil"};
	// EEUU, the team CoreGame loads when none is stored.
	private int indexTeam = 1;

	void Start () 
	{
		if (PlayerPrefs.HasKey("Local"))
		{
			int stored = System.Array.IndexOf(teamNames, PlayerPrefs.GetString("Local"));
			if (stored >= 0)
			{
				indexTeam = stored;
			}
		}
	}

	public void Up()
	{
		indexTeam++;
		if (indexTeam > (teamNames.Length - 1))
		{
			indexTeam = 0;
		}
		PlayerPrefs.SetString("Local", teamNames[indexTeam]);
	}

	public void Down()
	{
		indexTeam--;
		if (indexTeam < 0)
		{
			indexTeam = teamNames.Length - 1;
		}
		PlayerPrefs.SetString("Local", teamNames[indexTeam]);
	}
}
