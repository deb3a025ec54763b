/*
 * Marks a locker-room spot where one character model stands, with its pose and a camera view point
 * for close-ups, and records which model is using it.
 */
using UnityEngine;

public class mLockerRoomAnimationSlot : MonoBehaviour
{
    public enum AnimationID
    {
        Standing,Running,Idle,Sleep,Violin,Sit
    }
    public AnimationID mAnimation;
    [HideInInspector]
    public GameObject playerUsing;
    public Transform Camera_View_Point;
    public void AllignToView(Camera mCamera)
    {
        mCamera.transform.position = Camera_View_Point.position;
        mCamera.transform.eulerAngles = Camera_View_Point.eulerAngles;
    }

    public void FaceCamera()
    {
        // The target height is fixed at 0, so a model standing at ground level turns only about
        // the vertical axis.
        playerUsing.transform.LookAt(new Vector3(Camera_View_Point.position.x, 0f, Camera_View_Point.position.z));
    }
    public void ReturnToOriginalPosition()
    {
        playerUsing.transform.eulerAngles = transform.eulerAngles;
    }
    public int GetAnimationStateID()
    {
        // The result feeds the Animator's RandomState integer; Sit and any other value give -6.
        switch (mAnimation)
        {
            case AnimationID.Standing:
                return -1;
            case AnimationID.Running:
                return -2;
            case AnimationID.Idle:
                return -3;
            case AnimationID.Sleep:
                return -4;
            case AnimationID.Violin:
                return -5;
            default:
                return -6;
        }
    }
}
