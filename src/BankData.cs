using System.Xml.Serialization;

/// <summary>
/// A pack sold for real money: Count coins (packcoin_*) or gems (packgem_*), RmbPrice in
/// hundredths of a yuan.
/// </summary>
public class BankData
{
	[XmlAttribute] public string Name;
	[XmlAttribute] public string Detail = "";
	[XmlAttribute] public string ProductCode;
	[XmlAttribute] public int RmbPrice;
	[XmlAttribute] public int Count;
}
