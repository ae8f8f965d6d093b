/// <summary>
/// The weapon RecommendManager offers: its name key, id, type and price in coins or gems.
/// </summary>
public class RecommendWeapon
{
	public string indexName;
	public string id;
	public string weaponType;
	public string priceType;
	public int weaponPrice;
}
