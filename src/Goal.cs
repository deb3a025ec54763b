/*
 * Handles the ball inside a goal's trigger during play. The side's keeper (player slot 3) either
 * deflects the ball, or misses and a goal is reported. A shot is blocked only when the block roll
 * succeeds and the ball's last owner is not this goal. A failed roll sets the keeper to MISS_BLOCK
 * and calls Score_Goal. Passes and loose or deflected balls are knocked away with an intercept
 * roll. Score_Goal reports offline always; online only the client whose mTeamID differs from the
 * goal's side reports it.
 */
using UnityEngine;

public class Goal : MonoBehaviour {
  public Ball Ball;
  public GameObject goalKeeper;
  public MeshFilter red;
  private UnityEngine.Vector3[] arrayOriginalVertices;
  
  public AudioClip goal_sound;
  /// <summary>
  /// 0 for a GoalLocal tag and 1 for GoalVisit. Any other tag leaves the default of 0.
  /// </summary>
  private int teamID;

  /// <summary>
  /// Links this goal to its keeper's GoalKeeper component and finds the scene's Ball by type.
  /// </summary>
  void Start() {
    if (this.gameObject.tag=="GoalLocal") {
      teamID = 0;
    }
    if (this.gameObject.tag=="GoalVisit") {
      teamID = 1;
    }

    if (goalKeeper) {
      goalKeeper.GetComponent<GoalKeeper>().goal = this;
    }
    Ball = (Ball)FindObjectOfType(typeof(Ball));
  }
    
  void Update() {  
  }

  /// <summary>
  /// While the ball sits free in the area the keeper keeps rolling to deflect it on every physics
  /// step; a shot released inside the area is judged once, as if it had just entered (not again
  /// while the keeper is beaten and the goal is on its way from the other client).
  /// </summary>
  void OnTriggerStay(Collider other) {
    // Outside PLAYING the trigger does nothing.
    if(mArenaStateManager.instance.GetState() != mArenaStateManager.InGameState.PLAYING)
      return;

    mPlayerControl goalkeeper;
    // Slot 3 of the side's player list is used as that side's goalkeeper.
    if (teamID == 0)
      goalkeeper = mArenaController.instance.playersLocal[3];
    else
      goalkeeper = mArenaController.instance.playersVisit[3];

    if (other.transform.tag == "Ball" && mBallStateManager.instance.GetState() == mBallStateManager.Ball_State.Shot
        && goalkeeper.stateManager.GetState() != mPlayerStateManager.Player_State.MISS_BLOCK)
      OnTriggerEnter(other);
    if (other.transform.tag == "Ball" && mBallStateManager.instance.GetState() == mBallStateManager.Ball_State.Free) {
      float blockValue = goalkeeper.eventManager.GetBlockRNG();

      goalkeeper.DeflectBall(blockValue);
    }
  }

  void OnTriggerEnter(Collider other) {
    // Nothing is judged unless the arena is in PLAYING.
    if(mArenaStateManager.instance.GetState() != mArenaStateManager.InGameState.PLAYING)
      return;

    if (other.transform.tag == "Ball") {
      Debug.Log("start check");
      mPlayerControl goalkeeper;
      if (teamID == 0)
        goalkeeper = mArenaController.instance.playersLocal[3];
      else
        goalkeeper = mArenaController.instance.playersVisit[3];

      if (mBallStateManager.instance.GetState() == mBallStateManager.Ball_State.Shot) {
        float blockValue = goalkeeper.eventManager.GetBlockRNG();

        // A shot is blocked only when both conditions hold; a failed roll, or a last owner equal
        // to this goal, goes to the goal branch.
        if (mArenaController.instance.Ball.GetLastOwner().gameObject != this.gameObject && mMathConstants.DoesGoalieBlockShot(goalkeeper, blockValue)) {
          Debug.Log("Shot blocked!" + Time.time + " " + goalkeeper.m_Data.GetName());
          goalkeeper.DeflectBall(blockValue);
        } else {
          // MISS_BLOCK is set before scoring so that OnTriggerStay does not judge the same shot
          // again.
          goalkeeper.stateManager.SetState(mPlayerStateManager.Player_State.MISS_BLOCK, false);
          Debug.Log("Missed the block!" + Time.time + " " + goalkeeper.m_Data.GetName() + " " + goalkeeper.m_Data.m_Stats.GetTotalShotBlocking());
          Score_Goal();
        }
      } else if (mBallStateManager.instance.GetState() == mBallStateManager.Ball_State.Passing || mBallStateManager.instance.GetState() == mBallStateManager.Ball_State.Deflected || mBallStateManager.instance.GetState() == mBallStateManager.Ball_State.Free || mBallStateManager.instance.GetState() == mBallStateManager.Ball_State.Deflected || mBallStateManager.instance.GetState() == mBallStateManager.Ball_State.Tackle_Drop) {
        Debug.Log(mBallStateManager.instance.GetState());
        float interceptValue = goalkeeper.eventManager.GetInterceptRNG();
        goalkeeper.DeflectBall(interceptValue);
        Debug.Log("deflected?");
      } else {
        // Any other ball state only logs the state and leaves the ball untouched.
        Debug.Log("ELSE CASE: " + mBallStateManager.instance.GetState());
      }
    }
  }

  /// <summary>
  /// Online, a goal on side 0 is reported by the client with team 1 and the reverse, so only one
  /// client calls Score_Goal on the controller.
  /// </summary>
  void Score_Goal() {
    if (teamID == 0 && (!mArenaStateManager.instance.isOnline || mArenaController.instance.mTeamID == 1)) {
      mArenaController.instance.Score_Goal(0, true);
    } else if (teamID == 1 && (!mArenaStateManager.instance.isOnline || mArenaController.instance.mTeamID == 0)) {
      mArenaController.instance.Score_Goal(1, true);
    }
  }
}
