using UnityEngine;

/// <summary>
/// Shows or hides the shop's preview figure.
/// </summary>
public class ShowPlayerManage : MonoBehaviour
{
	public GameObject player;

	public void SetPlayerVisible(bool visible)
	{
		player.SetActive(visible);
	}
}
