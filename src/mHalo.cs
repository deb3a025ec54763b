/*
 * Switches among three halo objects so that exactly one is active; each method sets all three, so
 * the calls work in any order.
 */
using UnityEngine;

public class mHalo : MonoBehaviour 
{
	public GameObject haloVisitor;
	public GameObject haloLocal;
	public GameObject haloFree;

	public void MakeVisitor()
	{
		haloFree.SetActive(false);
		haloVisitor.SetActive(true);
		haloLocal.SetActive(false);
	}

	public void MakeLocal()
	{
		haloFree.SetActive(false);
		haloVisitor.SetActive(false);
		haloLocal.SetActive(true);
	}
	
	public void MakeFree()
	{
		haloFree.SetActive(true);
		haloVisitor.SetActive(false);
		haloLocal.SetActive(false);
	}
}
