using System.Xml.Serialization;

/// <summary>
/// A player skill: its cooldown in seconds, energy cost, damage at level 1 and the coins each
/// upgrade costs per level reached.
/// </summary>
public class SkillData
{
	[XmlAttribute] public int ID;
	[XmlAttribute] public string Name;
	[XmlAttribute] public float CD;
	[XmlAttribute] public float Energy;
	[XmlAttribute] public float Damage;
	[XmlAttribute] public int UpgradePrice;
}
