using System.Xml.Serialization;

/// <summary>
/// A power-up row: PowerupType 0 a bar, 1 a booster bought once per fight, 2 a skin.
/// </summary>
public class PowerupData
{
	[XmlAttribute] public int ID;
	[XmlAttribute] public string Name;
	[XmlAttribute] public int PowerupType;
	[XmlAttribute] public int BuyLimit;
	[XmlAttribute] public string DesRow1 = "";
	[XmlAttribute] public string DesRow2 = "";
	[XmlAttribute] public int UnlockLevel;
	[XmlAttribute] public int CoinPrice;
	[XmlAttribute] public int StonePrice;
}
