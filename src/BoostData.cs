/// <summary>
/// A booster the player has bought, and how many times.
/// </summary>
public class BoostData
{
	public int ID;
	public int BuyCount;
}
