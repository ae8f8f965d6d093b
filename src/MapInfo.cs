using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// A map: Name is its prefab, placed at MapPos, with the player spawned at PlayerSpawnPos, and its
/// ten floors.
/// </summary>
public class MapInfo
{
	[XmlAttribute] public int ID;
	[XmlAttribute] public string Name;
	[XmlAttribute] public float MapX;
	[XmlAttribute] public float MapY;
	[XmlAttribute] public float MapZ;
	[XmlAttribute] public float SpawnX;
	[XmlAttribute] public float SpawnY;
	[XmlAttribute] public float SpawnZ;
	[XmlElement("Floor")] public List<FloorData> Floors;

	public Vector3 MapPos
	{
		get { return new Vector3(MapX, MapY, MapZ); }
	}

	public Vector3 PlayerSpawnPos
	{
		get { return new Vector3(SpawnX, SpawnY, SpawnZ); }
	}
}
