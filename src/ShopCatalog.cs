/*
 * Filled by XmlSerializer from the ShopCatalog text asset. The Start fields seed a new player's
 * PlayerPrefs, and AccessorySlots bounds how many crystals can be equipped at once.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The shop's catalogue as read from Resources/ShopCatalog.xml, with a new player's start.
/// </summary>
public class ShopCatalog
{
	public int StartCoin;
	public int StartStone;
	public int StartBars;
	public int StartWeapon;
	public int StartGun;
	public int StartSkin;
	public int AccessorySlots;
	/// <summary>
	/// Each list reads a wrapper element named after the field, with one child per row, e.g.
	/// Weapons holding Weapon elements.
	/// </summary>
	[XmlArrayItem("Weapon")] public List<WeaponData> Weapons;
	[XmlArrayItem("Gun")] public List<WeaponData> Guns;
	[XmlArrayItem("Pack")] public List<BankData> Bank;
	[XmlArrayItem("Powerup")] public List<PowerupData> Powerups;
	[XmlArrayItem("Accessory")] public List<AccessoryData> Accessories;
	[XmlArrayItem("Skill")] public List<SkillData> Skills;
	[XmlArrayItem("Achievement")] public List<AchievementData> Achievements;
}
