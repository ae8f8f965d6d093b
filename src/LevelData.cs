using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The maps of the fight as read from Resources/LevelData.xml.
/// </summary>
public class LevelData
{
	[XmlElement("Map")] public List<MapInfo> Maps;
}
