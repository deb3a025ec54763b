/*
 * Holds the item roots, default items and icons; each Generate method collects the item components
 * found under one root, and ManualAwake sets the shared instance.
 */
using UnityEngine;

public class mItemConstantData : MonoBehaviour
{

    public static mItemConstantData instance;

    // root containers
    public GameObject Sticks_Root;
    public GameObject Jerseys_Root;
    public GameObject Shoes_Root;

    // default items
    public mContentItem Default_Stick;
    public mContentItem Default_Jersey;
    public mContentItem Default_Shoes;
    

    // icon sprites for each item type
    public Sprite stick_Icon_Ref;
    public Sprite jersey_Icon_Ref;
    public Sprite shoes_Icon_Ref;



    public void ManualAwake()
    {
        instance = this;
    }

   

    public mContentItem[] GenereateSticks()
    {
        // Each call searches the hierarchy anew and returns a fresh array; inactive children are
        // skipped.
        return Sticks_Root.GetComponentsInChildren<mContentItem>();
    }

    public mContentItem[] GenerateJerseys()
    {
        return Jerseys_Root.GetComponentsInChildren<mContentItem>();
    }

    public mContentItem[] GenerateShoes()
    {
        return Shoes_Root.GetComponentsInChildren<mContentItem>();
    }
}
