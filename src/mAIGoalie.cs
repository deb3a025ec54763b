/*
 * Drives a goalkeeper that stays out of the physics simulation and slides along the goal zone's
 * fixed x line. While the ball is loose or carried, it tracks the ball's z. While the ball is
 * shot, it tracks a point on the shot line. The constructor turns off the collider, the trigger,
 * gravity and, when online, network sync, so ControlUpdate moves the goalie by writing to the
 * transform through HandleBallChase. While the goalie owns the ball, HandleHasBallCase waits a
 * little over a second and then passes to a random teammate slot. mState marks when possession
 * began, so the wait restarts on each new catch.
 */
using System;
using UnityEngine;

public class mAIGoalie : mAIInterface 
{
    private enum GOALIE_State { HAS_BALL, DOESNT_HAVE_BALL };
    private GOALIE_State mState = GOALIE_State.DOESNT_HAVE_BALL;
    private BoxCollider _goalZone;

    public mAIGoalie(mPlayerControl control, BoxCollider goalZone) : base (control)
    {
        _goalZone = goalZone;

        // Set Random Reaction Time
        nextReactionTime = GetRandomReactionTime();

        if (mArenaStateManager.instance.isOnline)
        {
            control.networkCharacter.SetSync(false);
        }
        control.GetComponent<CapsuleCollider>().enabled = false;
        control.playerTrigger.gameObject.SetActive(false);

        // Off the Field
        control.rBody.useGravity = false;
        // Kinematic and gravity-free, so forces do not move the body and the transform writes in
        // HandleBallChase are its only movement.
        control.rBody.isKinematic = true;
    }

    /// <summary>
    /// Seconds the goalie holds the ball before passing, compared with nextPssTimer in
    /// HandleHasBallCase.
    /// </summary>
    static float PASS_MIN = 1;
    float nextReactionTime;
    float reactionTimer = 0;
    private float GetRandomReactionTime()
    {
        return UnityEngine.Random.Range(mAIManager.ai_Reaction_Delay_Min, mAIManager.ai_Reaction_Delay_Max);
    }

    float nextPssTimer = 0;

    public override void ControlUpdate()
    {
        if (mArenaController.instance.Ball.owner == mControl.gameObject)
        {
            HandleHasBallCase();
            return;
        }

        // This is reset on every frame without the ball, so regaining possession re-enters the
        // first-frame branch of HandleHasBallCase and restarts the pass wait.
        mState = GOALIE_State.DOESNT_HAVE_BALL;

        // if the ball is not shot
        if (mBallStateManager.instance.GetState() != mBallStateManager.Ball_State.Shot)
        {
            // We need to find the closest ball location relative to the goalie.
            // Clamp the ball (or its owner's) z position to the goal zone.
            Vector3 closestBallPosInBounds = mArenaController.instance.Ball.transform.position;
            // A carried ball is tracked through its owner's position instead of the ball
            // transform.
            if (mArenaController.instance.Ball.owner != null)
            {
                closestBallPosInBounds = mArenaController.instance.Ball.owner.transform.position;
            }
            // Only extents are compared, so the clamp treats the goal zone as centred on z = 0. A
            // zone 10 deep allows z from -5 to 5, and a ball at z = 7 gives (zoneX, 0, 5).
            if (closestBallPosInBounds.z > _goalZone.bounds.extents.z)
            {
                closestBallPosInBounds = new Vector3(_goalZone.transform.position.x, 0, _goalZone.bounds.extents.z);
            }
            else if (closestBallPosInBounds.z < -_goalZone.bounds.extents.z)
            {
                closestBallPosInBounds = new Vector3(_goalZone.transform.position.x, 0, -_goalZone.bounds.extents.z);
            }
            else
            {
                closestBallPosInBounds = new Vector3(_goalZone.transform.position.x, 0, closestBallPosInBounds.z);
            }

            HandleBallChase(closestBallPosInBounds);
        }
        // If the ball is shot
        if (mBallStateManager.instance.GetState() == mBallStateManager.Ball_State.Shot)
        {
            // Find the closest point to their x position
            Vector3 closestBallPosInBounds = mMathConstants.LerpByDistance(mArenaController.instance.Ball.GetLastOwner().transform.position, mArenaController.instance.Ball.shootingDest, Mathf.Abs(mControl.transform.position.x - mArenaController.instance.Ball.GetLastOwner().transform.position.x) / Mathf.Abs(mArenaController.instance.Ball.shootingDest.x - mArenaController.instance.Ball.GetLastOwner().transform.position.x));
            // If they are off of that point, then swap them to the goal z bounds
            if (closestBallPosInBounds.z > _goalZone.bounds.extents.z)
            {
                // The shot point above passes the fraction |goalieX - shooterX| / |destX -
                // shooterX| as its third argument. A shooter at x 0, a destination at x 15 and the
                // goalie at x 12 give 0.8. Its z is then clamped as in the loose-ball case.
                closestBallPosInBounds = new Vector3(_goalZone.transform.position.x, 0, _goalZone.bounds.extents.z);
            }
            else if (closestBallPosInBounds.z < -_goalZone.bounds.extents.z)
            {
                closestBallPosInBounds = new Vector3(_goalZone.transform.position.x, 0, -_goalZone.bounds.extents.z);
            }
            else
            {
                closestBallPosInBounds = new Vector3(_goalZone.transform.position.x, 0, closestBallPosInBounds.z);
            }
            HandleBallChase(closestBallPosInBounds);
        }
    }
    public override bool isGoalie()
    {
        return true;
    }
    private bool CheckIfInBounds()
    {
        Bounds zoneBounds = _goalZone.bounds;
        // Height is flattened to 0, so only x and z decide containment, and the zone's bounds must
        // span y = 0.
        if (zoneBounds.Contains(new Vector3(mControl.transform.position.x, 0, mControl.transform.position.z)))
        {
            return true;
        }
        return false;
    }
    private void HandleBallChase(Vector3 closestBallPosInBounds)
    {
        if (mBallStateManager.instance.GetState() == mBallStateManager.Ball_State.Shot)
        {
            float a = mArenaController.instance.Ball.shootingDest.z;
            a += (mArenaController.instance.Ball.GetLastOwner().transform.position - mArenaController.instance.Ball.shootingDest).normalized.z;
            closestBallPosInBounds = new Vector3(closestBallPosInBounds.x, 0, closestBallPosInBounds.z);
        }
        
        // Moves 10 units per second until within 0.2, then snaps. At 60 fps a step is about 0.17,
        // so the approach ends inside the 0.2 radius without passing far beyond the point.
        if (Vector3.Distance(closestBallPosInBounds, mControl.transform.position) > 0.2f)
        {
            mControl.transform.position += (closestBallPosInBounds - mControl.transform.position).normalized * 10 * Time.deltaTime;
        }
        else
        {
            mControl.transform.position = closestBallPosInBounds;
        }
        // Faces the world origin after every move.
        mControl.transform.LookAt(Vector3.zero);
    }
    private void HandleHasBallCase()
    {
        // On the first frame with the ball the timer is cleared, so the pass waits a full PASS_MIN
        // from the catch.
        if (mState != GOALIE_State.HAS_BALL)
        {
            nextPssTimer = 0;
            mState = GOALIE_State.HAS_BALL;
        }
        if (nextPssTimer > PASS_MIN)
        {
            // The integer Range excludes its maximum, so index is 0, 1 or 2, and each team list
            // needs three entries.
            int index = UnityEngine.Random.Range(0, 3);
            if (mControl.teamID == 0)
            {
                mControl.eventManager.ReleasePass(mArenaController.instance.playersLocal[index]);
            }
            else
            {
                mControl.eventManager.ReleasePass(mArenaController.instance.playersVisit[index]);
            }
            nextPssTimer = 0;
        }
        // The timer is incremented after the check, so the pass fires on the first frame after
        // more than one second has accumulated.
        nextPssTimer += Time.deltaTime;
    }
}
