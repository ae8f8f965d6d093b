using UnityEngine;

/// <summary>
/// The player's hit-point and energy bars, each of 12 blocks.
/// </summary>
public class HUD : MonoBehaviour
{
	public int currentHpBlockageNum;
	public int currenEnergyBlockageNum;

	void Update()
	{
		PlayerLogicManager player = PlayerLogicManager.Instance();
		if(player == null || player.HitPointMax <= 0f)
		{
			return;
		}
		currentHpBlockageNum = (int)System.Math.Ceiling(player.HitPoint / player.HitPointMax * 12f);
		currenEnergyBlockageNum = (int)System.Math.Ceiling(player.EnergyPoint / player.EnergyPointMax * 12f);
	}
}
