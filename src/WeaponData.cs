using System.Xml.Serialization;

/// <summary>
/// A weapon or gun of the catalogue; WeaponType is 1 sword, 2 long, 3 double for weapons and 1
/// short, 2 long for guns. IsMine is filled by ShopData for the player.
/// </summary>
public class WeaponData
{
	[XmlAttribute] public int ID;
	[XmlAttribute] public string Name;
	[XmlAttribute] public string Detail = "";
	[XmlAttribute] public int WeaponType;
	[XmlAttribute] public int Damage;
	[XmlAttribute] public int CoinPrice;
	[XmlAttribute] public int StonePrice;
	[XmlAttribute] public int UnlockLevel;
	[XmlIgnore] public bool IsMine;
}
