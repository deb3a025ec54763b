/*
 * Starts Idle animation at a random 1–79% offset, desynchronizing identical animated objects.
 */
using UnityEngine;

public class mAnimationTweak : MonoBehaviour {
	// Use this for initialization
	void Start () {
        Animator _Animator = this.gameObject.GetComponent<Animator>();
        _Animator.Play("Idle", 0, Random.Range(1, 80) / 100.0f);
	}
}
