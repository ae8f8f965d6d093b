using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// One floor of a map and its waves, in order.
/// </summary>
public class FloorData
{
	[XmlAttribute] public int ID;
	[XmlElement("Wave")] public List<WaveData> Waves;
}
