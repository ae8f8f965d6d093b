/// <summary>
/// Holds the string keys for tutorial prompts. ControlManager uses them to index its ShopData
/// tutorial dictionary and passes them to ShopData, so each value must match a key ShopData
/// returns. The fields are static but not readonly, so they can be reassigned while the game runs.
/// </summary>
public static class TutorialName
{
	public static string FirstShop = "FirstShop";
	public static string FirstSkill = "FirstSkill";
	public static string FirstGun = "FirstGun";
	public static string FirstAccessory = "FirstAccessory"; 
	public static string FirstPowerUp = "FirstPowerUp";
	public static string FirstBank = "FirstBank";
	
	public static string WhenFirstGoFight = "WhenFirstGoFight"; 
	public static string WhenPlayerUpgrade2Level = "WhenPlayerUpgrade2Level"; 
	public static string WhenFirstBossFound = "WhenFirstBossFound"; 
	public static string WhenFirstBossShield = "WhenFirstBossShield";
	public static string WhenGate3BossShield = "WhenGate3BossShield";
	public static string WhenFirstPlayerDieBefore = "WhenFirstPlayerDieBefore"; 
	public static string WhenFirstUseEnergyBar = "WhenFirstUseEnergyBar";
	public static string WhenFirstCamera = "WhenFirstCamera";
	public static string WhenFirstOpenBox = "WhenFirstOpenBox";
	public static string WhenFirstGift = "WhenFirstGift"; 
		
}
