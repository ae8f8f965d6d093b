using UnityEngine;

/// <summary>
/// The move joystick: Position is where the stick is pushed, each axis from -1 to 1.
/// </summary>
public class Joystick : MonoBehaviour
{
	public Vector2 Position;
}
