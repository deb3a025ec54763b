/*
 * Turns raw touch input into direction callbacks. Each frame, Update walks every touch and records
 * where and when a touch began. When the touch ends, it classifies the movement into one of four
 * swipe directions and invokes the matching public delegate if one is assigned. While a finger
 * moves or rests, horizontal drift of at least 15 pixels sets a move direction, and
 * HandleHeldInput turns that into hold-left or hold-right calls. Awake sets the static instance,
 * through which other components assign these delegates and wipe them with ClearInput. All gesture
 * state lives in fields shared by every touch in the loop.
 */
using UnityEngine;

public class SwipeScript : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to whichever SwipeScript ran Awake last.
    /// </summary>
    public static SwipeScript instance;
    //Detect if a click occurs
    private float fingerStartTime;
    /// <summary>
    /// Seconds accumulated while any touch is down. It is reset to zero whenever a touch ends or is
    /// cancelled.
    /// </summary>
    public float DragTime;
    private Vector2 fingerStartPos = Vector2.zero;
    private Vector2 lastFingerPos = Vector2.zero;
    /// <summary>
    /// Normalized direction of the last horizontal step of at least 15 pixels. Zero means there is
    /// no held direction, and then HandleHeldInput does nothing.
    /// </summary>
    private Vector2 _MoveDir = Vector2.zero;
    //Is there a swipe occuring     
    private bool isSwipe = false;
    //The smallest swipe to be counted                                    
    private float minSwipeDist = 35f;
    //The max time allowed for our swipe.
    private float maxSwipeTime = 2.5f;
    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Removes every swipe and hold callback, so listeners must assign their delegates again
    /// afterwards. mShopController calls this at the start of each menu fade.
    /// </summary>
    public void ClearInput()
    {
        mLAction = null;
        mRAction = null;
        mUAction = null;
        mDAction = null;
        mHoldLAction = null;
        mHoldRightAction = null;
    }
    //Our variables for our Delegate Functions and Event Listener Queu calls.
    public delegate void SwipeLeftAction();

    public delegate void SwipeRightAction();

    public delegate void SwipeUpAction();

    public delegate void SwipeDownAction();

    public delegate void HoldLeftAction();

    public delegate void HoldRightAction();

    public SwipeLeftAction mLAction;
    public SwipeRightAction mRAction;
    public SwipeUpAction mUAction;
    public SwipeDownAction mDAction;

    public HoldLeftAction mHoldLAction;
    public HoldRightAction mHoldRightAction;
    //Update will constantly check if you are swiping. 
    void Update()
    {
        //	While Running need to loop through	
        if (Input.touchCount > 0)
        {
            // Added once per frame rather than once per touch, so two fingers don't double the
            // count.
            DragTime += Time.deltaTime;
            foreach (Touch touch in Input.touches)
            {
                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        // The start position and time feed the distance and time test on Ended.
                        // The start position also serves as the first reference for the 15 pixel
                        // hold threshold.
                        isSwipe = true;
                        fingerStartTime = Time.time;
                        fingerStartPos = touch.position;
                        lastFingerPos = fingerStartPos;
                        break;

                    case TouchPhase.Canceled:
                        isSwipe = false;
                        DragTime = 0.0f;
                        _MoveDir = Vector2.zero;
                        lastFingerPos = Vector2.zero;
                        break;

                    case TouchPhase.Ended:
                        float gestureTime = Time.time - fingerStartTime;
                        float gestureDist = (touch.position - fingerStartPos).magnitude;

                        // A swipe needs all three conditions: the flag set by Began, under 2.5
                        // seconds, and more than 35 pixels of straight-line travel. Example: from
                        // (100,200) to (160,180) in 0.4 s, travel is (60,-20) with length about
                        // 63, so it passes. Since |60| > |-20|, swipeType is (1,0) and only
                        // mRAction fires.
                        if (isSwipe && gestureTime < maxSwipeTime && gestureDist > minSwipeDist)
                        {
                            Vector2 swipe = touch.position - fingerStartPos;
                            Vector2 swipeType = Vector2.zero;

                            // The larger axis wins, and a tie goes to the vertical branch. Exactly
                            // one axis of swipeType is non-zero, so at most one delegate fires per
                            // ended touch.
                            if (Mathf.Abs(swipe.x) > Mathf.Abs(swipe.y))
                                swipeType = Vector2.right * Mathf.Sign(swipe.x);
                            else
                                swipeType = Vector2.up * Mathf.Sign(swipe.y);

                            if (swipeType.x != 0.0f)
                            {
                                if (swipeType.x > 0.0f)
                                {
                                    if (mRAction != null) { mRAction(); }
                                }
                                else
                                {
                                    if (mLAction != null) { mLAction(); }
                                }
                            }
                            if (swipeType.y != 0.0f)
                            {
                                if (swipeType.y > 0.0f)
                                {
                                    if (mUAction != null) { mUAction(); }
                                }
                                else
                                {
                                    if (mDAction != null) { mDAction(); }
                                }
                            }
                        }
                        // The reset runs whether or not the swipe qualified, so a short tap leaves
                        // no held direction behind.
                        isSwipe = false;
                        DragTime = 0.0f;
                        _MoveDir = Vector2.zero;
                        lastFingerPos = Vector2.zero;
                        break;
                    default:
                        // Moved and Stationary are the phases left after the three cases above.
                        if (touch.phase == TouchPhase.Moved)
                        {
                            // Only horizontal change against the last recorded position counts.
                            // Example: with lastFingerPos.x at 100, a finger at 112 differs by 12,
                            // which is under 15, so the previous direction is held. At 118 this
                            // frame's step becomes the direction and 118 becomes the new
                            // reference.
                            float deltaMagnitude = Mathf.Abs(lastFingerPos.x - touch.position.x);
                            if (deltaMagnitude >= 15.0f)
                            {
                                // deltaPosition is only this frame's movement, so the held
                                // direction follows the latest step rather than the whole drag.
                                _MoveDir = touch.deltaPosition.normalized;
                                lastFingerPos = touch.position;
                            }
                            else
                            {
                                HandleHeldInput();
                            }
                        }
                        else if (touch.phase == TouchPhase.Stationary)
                        {
                            HandleHeldInput();
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Fires a hold callback on every call while _MoveDir is set. When vertical motion dominates,
    /// neither hold delegate runs, since only left and right hold delegates exist.
    /// </summary>
    void HandleHeldInput()
    {
        if (_MoveDir != Vector2.zero)
        {
            Vector2 swipeType = Vector2.zero;
            if (Mathf.Abs(_MoveDir.x) > Mathf.Abs(_MoveDir.y))
                swipeType = Vector2.right * Mathf.Sign(_MoveDir.x);
            else
                swipeType = Vector2.up * Mathf.Sign(_MoveDir.y);

            if (swipeType.x != 0.0f)
            {
                if (swipeType.x > 0.0f)
                {
                    if (mHoldRightAction != null) { mHoldRightAction(); }
                }
                else
                {
                    if (mHoldLAction != null) { mHoldLAction(); }
                }
            }
        }
    }
}
