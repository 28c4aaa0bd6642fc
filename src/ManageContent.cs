/*
 * Builds the game's fixed content in Awake: four resource types, the thing types and seven
 * terrains. Every thing type goes through NewThingType, which gives it its position in thingTypes
 * as its id, and all later wiring refers to types by that index. After the types are made come
 * level-up chains, types made when a thing dies, unlock requirements and the starting set.
 * Terrains come last because they look up their content by id. Resource types must come first,
 * since prices are padded to their count.
 */
using System.Collections.Generic;
using UnityEngine;

public class ManageContent : MonoBehaviour {

	public List<ResourceType> resourceTypes = new List<ResourceType>();
	// The index of a thing type is its id.
	public List<ThingType> thingTypes = new List<ThingType>();
	public List<TerrainType> terrainTypes = new List<TerrainType>();
	// What player 1 gets in the start circle of a new map.
	public List<ThingType> startThingTypes = new List<ThingType>();

	void Awake()
	{
		// The order Player's constructor uses.
		resourceTypes.Add(new ResourceType(0, "Wood"));
		resourceTypes.Add(new ResourceType(1, "Food"));
		resourceTypes.Add(new ResourceType(2, "Gold"));
		resourceTypes.Add(new ResourceType(3, "Diamonds"));

		// Natural: hp, resource type, richness. Mobile: hp, damage, coolDown, speed, regen, aiValue,
		// xpToLevelUp, prices. Building: hp, damage, coolDown, aiValue, prices. Prices are Wood,
		// Food, Gold, Diamonds; a type with a price is buildable.
		Natural("Tree", 30, 0, 50);
		// Ids follow call order: Tree 0, Bush 1, Shrine 2, Gold Vein 3, Crystal 4, Wolf 5 and so
		// on. Inserting or moving a line renumbers every later type and quietly rewires the
		// index-based links and terrain lists below.
		Natural("Bush", 20, 1, 40);
		// Shrine has 200 hp and no damage, so it cannot attack; it is worth 10 aiValue and costs
		// 100 Wood and 50 Food. The factor is set on the type that Building returns.
		Building("Shrine", 200, 0, 0, 10, 100, 50, 0, 0).circleRegenFactor = 3f;
		Natural("Gold Vein", 60, 2, 30);
		Natural("Crystal", 80, 3, 20);
		// Wolf has 40 hp and deals 5 damage every 1 s. It moves 2.5 units a second, regains 0.5 hp
		// a second, gives its killer 15 xp, and needs 60 xp to level up. With no prices it is not
		// buildable.
		Mobile("Wolf", 40, 5, 1f, 2.5f, 0.5f, 15, 60);
		Mobile("Dire Wolf", 90, 10, 1f, 2.5f, 0.5f, 35, 0);
		Mobile("Orc", 60, 6, 1f, 2f, 0.5f, 20, 80);
		Mobile("Orc Chief", 130, 14, 1f, 2f, 0.5f, 50, 0);
		Mobile("Goblin Archer", 40, 7, 1.2f, 2.2f, 0.5f, 15, 0);
		// Soldier costs 50 Wood and 50 Food, so it becomes buildable; the trailing zeros for Gold
		// and Diamonds change nothing.
		Mobile("Soldier", 100, 10, 1f, 2f, 1f, 20, 100, 50, 50, 0, 0);
		Mobile("Veteran", 150, 15, 1f, 2f, 1f, 40, 200);
		Mobile("Hero", 250, 25, 1f, 2f, 2f, 80, 0);
		Mobile("Archer", 70, 12, 1.2f, 2.2f, 1f, 20, 100, 80, 30, 0, 0);
		Mobile("Orc Rider", 90, 9, 1f, 3f, 0.5f, 30, 0);
		Mobile("Ranger", 110, 18, 1.2f, 2.2f, 1f, 40, 0);
		Mobile("Spider", 45, 6, 1f, 2.5f, 0.5f, 20, 0);
		Mobile("Spiderling", 15, 2, 1f, 3f, 0.2f, 5, 0);
		Mobile("Bear", 120, 12, 1.2f, 2f, 1f, 40, 120);
		Mobile("Cave Bear", 220, 20, 1.2f, 2f, 1f, 80, 0);
		Mobile("Troll", 300, 25, 1.5f, 1.5f, 3f, 100, 0);
		Mobile("Dragon", 1200, 60, 2f, 2f, 5f, 400, 0);
		Building("Forge", 300, 0, 0, 10, 150, 0, 50, 0).circleCoolDownFactor = 0.7f;
		// Base has no price and zero damage, so it is neither buildable nor able to attack.
		Building("Base", 500, 0, 0, 50).isAutoSpawnThing = 1;
		Building("Tower", 250, 15, 1.5f, 30, 120, 0, 20, 0);
		Mobile("Knight", 220, 22, 1f, 3f, 1f, 60, 0, 100, 100, 50, 0);
		Building("Barracks", 300, 0, 0, 10, 200, 50, 0, 0);
		Mobile("Necromancer", 60, 8, 1.5f, 1.8f, 1f, 30, 0, 60, 120, 0, 0);
		Mobile("Skeleton", 40, 6, 1f, 1.8f, 0f, 10, 0);
		Natural("Big Tree", 70, 0, 120);
		Natural("Berry Bush", 40, 1, 90);
		Natural("Rich Vein", 120, 2, 80);
		Natural("Palm", 30, 0, 40);
		Natural("Cactus", 25, 1, 30);
		Mobile("Scorpion", 60, 8, 1f, 2f, 0.5f, 25, 0);
		Mobile("Snake", 30, 7, 0.8f, 2.5f, 0.5f, 15, 0);
		Mobile("Ghost", 50, 9, 1f, 2f, 1f, 30, 0);
		Mobile("Yeti", 180, 18, 1.2f, 2f, 1f, 60, 0);
		Natural("Ice Crystal", 100, 3, 50);
		Mobile("Lava Golem", 400, 30, 2f, 1.2f, 2f, 150, 0);
		Natural("Obsidian", 90, 2, 60);
		// The price list 200, 0, 80, 10 means 200 Wood, 80 Gold and 10 Diamonds.
		Mobile("Catapult", 150, 40, 3f, 1f, 0f, 50, 0, 200, 0, 80, 10);
		Mobile("Ogre", 200, 18, 1.5f, 1.5f, 1f, 60, 0);
		Mobile("Warlock", 80, 15, 2f, 2f, 1f, 50, 0);

		// The level chains are Wolf to Dire Wolf, Orc to Orc Chief, Soldier to Veteran to Hero,
		// Archer (13) to Ranger (15, skipping Orc Rider at 14), and Bear to Cave Bear.
		thingTypes[5].nextLevelThingType = thingTypes[6];
		thingTypes[7].nextLevelThingType = thingTypes[8];
		thingTypes[10].nextLevelThingType = thingTypes[11];
		thingTypes[11].nextLevelThingType = thingTypes[12];
		thingTypes[13].nextLevelThingType = thingTypes[15];
		thingTypes[18].nextLevelThingType = thingTypes[19];

		// Spider (16) is paired with two Spiderlings (17), and Necromancer (27) with one Skeleton
		// (28).
		thingTypes[16].fragCreateThingType = thingTypes[17];
		thingTypes[16].fragCreateThingAmount = 2;
		thingTypes[27].fragCreateThingType = thingTypes[28];
		thingTypes[27].fragCreateThingAmount = 1;

		// Knight (25) requires Barracks (26), Necromancer (27) requires Shrine (2), and Catapult
		// (41) requires both Barracks and Forge (22).
		thingTypes[25].unlockRequirements.Add(thingTypes[26]);
		thingTypes[27].unlockRequirements.Add(thingTypes[2]);
		thingTypes[41].unlockRequirements.Add(thingTypes[26]);
		thingTypes[41].unlockRequirements.Add(thingTypes[22]);

		// Four Soldiers, two Archers and one Necromancer; a type listed twice is placed twice.
		startThingTypes.AddRange(new ThingType[] { thingTypes[10], thingTypes[10], thingTypes[10], thingTypes[10], thingTypes[13], thingTypes[13], thingTypes[27] });

		// Name, colour, speed factor, can be an AI start, natural content with its counts.
		Terrain("Grassland", new Color(0.45f, 0.75f, 0.3f), 1f, 1, new int[] { 1, 0, 30, 5, 18 }, new float[] { 1, 1, 0, 1, 0 }, new float[] { 3, 3, 1, 3, 1 });
		Terrain("Forest", new Color(0.15f, 0.5f, 0.2f), 0.8f, 0, new int[] { 0, 29, 1, 16, 5, 18 }, new float[] { 2, 0, 0, 1, 0, 0 }, new float[] { 5, 2, 2, 3, 2, 1 });
		Terrain("Mountains", new Color(0.55f, 0.5f, 0.45f), 0.7f, 1, new int[] { 3, 31, 4, 18, 20 }, new float[] { 1, 0, 0, 0, 0 }, new float[] { 3, 1, 2, 2, 1 });
		Terrain("Desert", new Color(0.9f, 0.8f, 0.5f), 1.1f, 1, new int[] { 33, 32, 3, 34, 35 }, new float[] { 1, 0, 0, 1, 0 }, new float[] { 3, 2, 2, 3, 2 });
		Terrain("Swamp", new Color(0.35f, 0.4f, 0.25f), 0.6f, 0, new int[] { 30, 0, 35, 36, 16 }, new float[] { 1, 0, 1, 0, 0 }, new float[] { 2, 2, 3, 2, 2 });
		Terrain("Snow", new Color(0.9f, 0.95f, 1f), 0.7f, 0, new int[] { 38, 0, 37, 5 }, new float[] { 1, 0, 0, 0 }, new float[] { 2, 2, 2, 2 });
		Terrain("Volcano", new Color(0.5f, 0.15f, 0.1f), 0.9f, 1, new int[] { 40, 4, 39, 21 }, new float[] { 1, 0, 0, 0 }, new float[] { 2, 1, 2, 1 });
	}

	/// <summary>
	/// The id is the list count before adding, so it equals the type's index. The sprite is loaded
	/// from Resources under the type's name. Prices are padded with zeros to one per resource type,
	/// so Soldier becomes 50, 50, 0, 0; extra prices beyond that count are dropped.
	/// </summary>
	ThingType NewThingType(string tname, int thp, int[] tprices)
	{
		ThingType thingType = new ThingType();
		thingType.id = thingTypes.Count;
		thingType.name = tname;
		thingType.sprite = Resources.Load<Sprite>(tname);
		thingType.hp = thp;
		thingType.canBeAttacked = 1;
		for (int i = 0; i < resourceTypes.Count; i++)
		{
			thingType.prices.Add(i < tprices.Length ? tprices[i] : 0);
			if (thingType.prices[i] > 0)
			{
				thingType.isBuildable = 1;
			}
		}
		thingTypes.Add(thingType);
		return thingType;
	}

	/// <summary>
	/// Naturals get no price, so they are never buildable. resourceTypeId picks what Die pays out,
	/// and richnessValue sets how much.
	/// </summary>
	ThingType Natural(string tname, int thp, int tresourceTypeId, int trichnessValue)
	{
		ThingType thingType = NewThingType(tname, thp, new int[0]);
		thingType.resourceTypeId = tresourceTypeId;
		thingType.richnessValue = trichnessValue;
		return thingType;
	}

	ThingType Mobile(string tname, int thp, int tdamage, float tcoolDown, float tspeed, float tregen, int taiValue, int txpToLevelUp, params int[] tprices)
	{
		ThingType thingType = NewThingType(tname, thp, tprices);
		thingType.isMobile = 1;
		thingType.canAttack = 1;
		thingType.damage = tdamage;
		thingType.coolDown = tcoolDown;
		thingType.speed = tspeed;
		thingType.regen = tregen;
		thingType.aiValue = taiValue;
		thingType.xpToLevelUp = txpToLevelUp;
		return thingType;
	}

	/// <summary>
	/// canAttack follows from damage: Tower's 15 gives 1, while Forge's 0 gives 0.
	/// </summary>
	ThingType Building(string tname, int thp, int tdamage, float tcoolDown, int taiValue, params int[] tprices)
	{
		ThingType thingType = NewThingType(tname, thp, tprices);
		thingType.isBuilding = 1;
		thingType.canAttack = tdamage > 0 ? 1 : 0;
		thingType.damage = tdamage;
		thingType.coolDown = tcoolDown;
		thingType.aiValue = taiValue;
		return thingType;
	}

	/// <summary>
	/// The three lists are filled in step. Each count array must be at least as long as the id
	/// array or indexing throws; any extra counts are ignored.
	/// </summary>
	void Terrain(string tname, Color tcolor, float tspeedFactor, int tcanBeAiStart, int[] tthingTypeIds, float[] tcountMin, float[] tcountMax)
	{
		TerrainType terrainType = new TerrainType();
		terrainType.id = terrainTypes.Count;
		terrainType.name = tname;
		terrainType.color = tcolor;
		terrainType.speedFactor = tspeedFactor;
		terrainType.canBeAiStart = tcanBeAiStart;
		for (int i = 0; i < tthingTypeIds.Length; i++)
		{
			terrainType.thingTypes.Add(thingTypes[tthingTypeIds[i]]);
			terrainType.thingTypeCountMin.Add(tcountMin[i]);
			terrainType.thingTypeCountMax.Add(tcountMax[i]);
		}
		terrainTypes.Add(terrainType);
	}
}
