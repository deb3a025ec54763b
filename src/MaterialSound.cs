/*
 * Plays the assigned clip on its source when a collider tagged "Ball" hits faster than 2.
 */
using UnityEngine;

public class MaterialSound : MonoBehaviour
{
	public AudioClip clip;
	public AudioSource source;

	void Start ()
	{
	}

	void Update ()
	{
	}

	void OnCollisionEnter (Collision coll) 
	{
		if (coll.collider.tag == "Ball") 
		{
			if(coll.relativeVelocity.magnitude > 2)
			{
				source.clip = clip;
				source.Play();
			}
		}
	}
}
