using UnityEngine;

/// <summary>
/// Field player of the Football_Match scene. CoreGame dresses it from the Teams files (type, name,
/// speed), sets its state on goals and kick-off, and puts it back at initialPosition, where it stood
/// at Start.
/// </summary>
public class Player : MonoBehaviour 
{
	public enum TypePlayer { ATTACKER, DEFENDER, MIDDLER };
	public enum Player_State { MOVE_AUTOMATIC, CELEBRATION, SAD };

	public TypePlayer type;
	public float Speed;
	public string Name;
	public bool temporallyUnselectable = false;
	[HideInInspector]
	public Vector3 initialPosition;

	[HideInInspector]
	public Player_State state = Player_State.MOVE_AUTOMATIC;

	void Start () 
	{
		initialPosition = transform.position;
	}

	public void SetState(Player_State _state)
	{
		state = _state;
	}
}
