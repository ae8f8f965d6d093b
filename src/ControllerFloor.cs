using UnityEngine;
using System.Linq;

/// <summary>
/// Shows what the chosen floor can bring: the coins its monsters drop in all.
/// </summary>
public class ControllerFloor : MonoBehaviour
{
	public SpriteText LblGoodItem;

	public void LoadGoodItem(int map, int floor)
	{
		FloorData f = ShopData.Instance.GetFloorData(map, floor);
		LblGoodItem.Text = f.Waves.SelectMany(w => w.Monsters).Sum(m => m.CoinDropNum).ToString();
	}
}
