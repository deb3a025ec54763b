/*
 * Turns two buttons, A and B, into actions for the player the ball marks as inputPlayer. When that
 * player owns the ball, A passes and B shoots. Otherwise releasing A switches control to another
 * field player and B sprints. Each button's flag latches, so a press or release acts only once per
 * transition, and Reset clears both flags.
 */
using UnityEngine;
using System.Collections.Generic;

public class mArenaInput : MonoBehaviour {
	public static mArenaInput instance;

	/// <summary>
	/// True from a handled press until the matching release.
	/// </summary>
	private bool isADown = false;
	private bool isBDown = false;

	private void Awake()
	{
		instance = this;
	}

	public void Reset()
	{
		isADown = false;
		isBDown = false;
	}

	public bool GetADown()
	{
		return isADown;
	}

	public bool GetBDown()
	{
		return isBDown;
	}

	public void PressA()
	{
		// A second press while the button is already down is ignored.
		if(isADown == false)
		{
			if (mArenaController.instance.Ball.owner == mArenaController.instance.Ball.inputPlayer)
			{
				mArenaController.instance.Ball.inputPlayer.GetComponent<mPlayerControl>().eventManager.StartPass();
			}

			isADown = true;
		}
	}

	public void ReleaseA()
	{
		// A release with no handled press only clears the flag.
		if(isADown == true)
		{
			if(mArenaController.instance.Ball.owner == mArenaController.instance.Ball.inputPlayer)
			{
				mArenaController.instance.Ball.inputPlayer.GetComponent<mPlayerControl>().eventManager.ReleasePass();
			}
			else
			{
				// Without the ball, releasing A passes false, so control may move to the
				// second-nearest player.
				RequestChangePlayer(false);
			}
		}

		isADown = false;
	}

	public void PressB()
	{
		if(isBDown == false)
		{
			if(mArenaController.instance.Ball.owner == mArenaController.instance.Ball.inputPlayer)
			{
				mArenaController.instance.Ball.inputPlayer.GetComponent<mPlayerControl>().eventManager.StartShoot(true);
			}
			else
			{
				mArenaController.instance.Ball.inputPlayer.GetComponent<mPlayerControl>().eventManager.PressSprint( true );
			}

			isBDown = true;
		}
	}

	public void ReleaseB()
	{
		if(isBDown == true)
		{
			if(mArenaController.instance.Ball.owner == mArenaController.instance.Ball.inputPlayer)
			{				
				mArenaController.instance.Ball.inputPlayer.GetComponent<mPlayerControl>().eventManager.ReleaseShoot(true);
			}
			else
			{
				mArenaController.instance.Ball.inputPlayer.GetComponent<mPlayerControl>().eventManager.ReleaseSprint( true );
			}
		}

		isBDown = false;
	}

	public void RequestChangePlayer(bool _Force_Select_Closest)
	{		
		// Only players closer than 99 units can become the nearest. When a new nearest is found,
		// the previous nearest shifts down to second place.
		float minDist = 99.0f;
		float minDist2 = 100.0f;
		mPlayerControl minPlayer = null;
		mPlayerControl minPlayer2 = null;

		List<mPlayerControl> players = mArenaController.instance.GetPlayersOnTeam(mArenaController.instance.mTeamID);

		for (int i = 0; i < players.Count; i++)
		{
			if (!(players[i].stateManager.ai.isGoalie()))
			{
				float tmpDist = Vector3.Distance(mArenaController.instance.Ball.transform.position, players[i].transform.position);

				if (tmpDist < minDist)
				{
					minPlayer2 = minPlayer;
					minDist2 = minDist;

					minPlayer = players[i];
					minDist = tmpDist;
				}
				else if(tmpDist < minDist2)
				{
					minPlayer2 = players[i];
					minDist2 = tmpDist;
				}
			}
		}

		// Example: if the controlled player is 3 units from the ball and teammates are at 5 and 8,
		// the player at 5 is chosen. With _Force_Select_Closest true, nothing changes in that
		// case.
		if (minPlayer.gameObject != mArenaController.instance.Ball.inputPlayer)
		{
			mArenaController.instance.Ball.SetNewInputPlayer(minPlayer.gameObject);
		}
		else if (_Force_Select_Closest == false)
			mArenaController.instance.Ball.SetNewInputPlayer(minPlayer2.gameObject);
	}
}
