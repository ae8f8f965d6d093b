using System.Xml.Serialization;

/// <summary>
/// An achievement: Kind "KILL" counts the monsters killed in all, "GATE" the highest gate
/// reached. NowCount and IsGotIt are filled by ShopData.
/// </summary>
public class AchievementData
{
	[XmlAttribute] public string Name;
	[XmlAttribute] public string Target;
	[XmlAttribute] public string Kind;
	[XmlAttribute] public int TargetCount;
	[XmlAttribute] public int Points;
	[XmlIgnore] public int NowCount;
	[XmlIgnore] public int IsGotIt;
}
