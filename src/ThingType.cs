using System.Collections.Generic;
using UnityEngine;

public class ThingType {

	public int id;
	public string name;
	public Sprite sprite;

	// Flags are ints used as booleans: 1 is true, 0 is false.
	public int isDummy, isMobile, isBuilding, isWall, canAttack, canBeAttacked;
	public int isAutoSpawnThing, isBuildable, multiBuild, locked, hasBeenBuiltInThisMap;

	public int hp;
	public int damage;
	public float coolDown;
	public float speed;
	public float regen;

	public int aiValue;
	public int richnessValue;
	// -1 for a thing that gives no resource when it dies.
	public int resourceTypeId = -1;

	public int xpToLevelUp;
	public ThingType nextLevelThingType;

	public ThingType fragCreateThingType;
	public int fragCreateThingAmount;

	// Multiplied into the circle's factors for the owner while the thing stands there; never 0.
	public float circleCoolDownFactor = 1f;
	public float circleRegenFactor = 1f;

	// One price a resource type.
	public List<int> prices = new List<int>();
	public List<ThingType> unlockRequirements = new List<ThingType>();
}
