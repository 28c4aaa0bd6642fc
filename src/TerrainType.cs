using System.Collections.Generic;
using UnityEngine;

public class TerrainType {

	public int id;
	public string name;
	public Color color;
	public float speedFactor;
	public int canBeAiStart;

	// Natural content, spent in list order; the counts are index-aligned with thingTypes.
	public List<ThingType> thingTypes = new List<ThingType>();
	public List<float> thingTypeCountMin = new List<float>();
	public List<float> thingTypeCountMax = new List<float>();
}
