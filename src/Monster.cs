using System.Xml.Serialization;

/// <summary>
/// One monster of a wave: the "Enemy/"+Name prefab, its EnemyStatic types, hit points, damage,
/// exp, coin drop chance (0 to 1) and coins, and where it stands.
/// </summary>
public class Monster
{
	[XmlAttribute] public string Name;
	[XmlAttribute] public int OthersID;
	[XmlAttribute] public int EnemyType;
	[XmlAttribute] public int AttackType;
	[XmlAttribute] public int SkillType;
	[XmlAttribute] public int WeaponType;
	[XmlAttribute] public float BloodValue;
	[XmlAttribute] public float PowerValue;
	[XmlAttribute] public int ExpValue;
	[XmlAttribute] public float CoinDropPL;
	[XmlAttribute] public int CoinDropNum;
	[XmlAttribute] public float PositionX;
	[XmlAttribute] public float PositionY;
	[XmlAttribute] public float PositionZ;
}
