using UnityEngine;

/// <summary>
/// A door of the map: set OPEN, it opens over openSeconds, then the camera goes back to the player.
/// </summary>
public class DoorInScene : MonoBehaviour
{
	public EnemyStatic.DoorState state = EnemyStatic.DoorState.CLOSE;
	public float openSeconds = 2f;
	public bool opened;
	private float timer;

	void Update()
	{
		if(state != EnemyStatic.DoorState.OPEN || opened)
		{
			return;
		}
		timer += Time.deltaTime;
		if(timer >= openSeconds)
		{
			opened = true;
			transform.localPosition = transform.localPosition + new Vector3(0, -10, 0);
			GameObject.FindGameObjectWithTag("CameraInScene").GetComponent<FollowTransform>().targetTransform = PlayerLogicManager.Instance().transform;
		}
	}
}
