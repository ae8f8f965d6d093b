/// <summary>
/// A skin the player owns.
/// </summary>
public class SkinData
{
	public int SkinID;
}
