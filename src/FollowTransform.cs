using UnityEngine;

/// <summary>
/// The fight camera: it follows its target, the player unless a door shot points it elsewhere.
/// </summary>
public class FollowTransform : MonoBehaviour
{
	public Transform targetTransform;
	public Vector3 offset = new Vector3(0, 20, -20);

	void Update()
	{
		if(targetTransform == null && PlayerLogicManager.Instance() != null)
		{
			targetTransform = PlayerLogicManager.Instance().transform;
		}
		if(targetTransform != null)
		{
			transform.position = targetTransform.position + offset;
		}
	}
}
