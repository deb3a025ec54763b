/*
 * Unity component with one public GoalKeeper field, assignable in the Inspector or from code.
 */
using UnityEngine;

public class Area : MonoBehaviour {
    public GoalKeeper goalkeeper;
}
