/*
 * Inspector data for one challenge: three players, a goalie, IDs, a money reward and a training
 * flag.
 */
using UnityEngine;

public class mCampeignChallenge : MonoBehaviour 
{
	public string _Challenge_Name;
	public mPlayerEntry _P1;
	public mPlayerEntry _P2;
	public mPlayerEntry _P3;
	public mPlayerEntry _Goalie;
	public string mRequiredID;
	public string mChallengeeID;
	public int moneyReward = 0; 
	public bool isTraining = false;
}
