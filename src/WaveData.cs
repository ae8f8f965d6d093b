using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The monsters of one wave.
/// </summary>
public class WaveData
{
	[XmlElement("Monster")] public List<Monster> Monsters;
}
