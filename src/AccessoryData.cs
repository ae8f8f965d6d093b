using System.Xml.Serialization;

/// <summary>
/// An accessory row: AccessoryType 0 a crystal, 1 a booster, 2 a body.
/// </summary>
public class AccessoryData
{
	[XmlAttribute] public int ID;
	[XmlAttribute] public int AccessoryType;
	[XmlAttribute] public string Name;
	[XmlAttribute] public string Description = "";
	[XmlAttribute] public int CoinPrice;
	[XmlAttribute] public int StonePrice;
}
