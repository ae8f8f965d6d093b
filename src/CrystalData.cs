/// <summary>
/// A crystal the player owns; Equipped is 1 or 0.
/// </summary>
public class CrystalData
{
	public int CrystalID;
	public int Equipped;
}
