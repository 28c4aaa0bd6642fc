/*
 * Plain serializable snapshot of one Thing, filled by Refresh from the live Thing that
 * General.allThings holds under id.
 */
using UnityEngine;
using System;

[Serializable]
public class ThingData {

	public int id;

	public int thingTypeId;
	public int playerId;
	public int circleId;
	public float x;
	public float y;
	public float hp;
	public int xp;

	public ThingData()
	{
	}

	public ThingData(int tid)
	{
		id = tid;
	}

	public void Refresh()
	{
		General general = GameObject.Find("Manager").GetComponent<General>();
		Thing thing = general.allThings[id];

		thingTypeId = thing.thingType.id;
		playerId = thing.player.id;
		// Stored as an index into general.circles, which is -1 if the thing's circle is not in
		// that list.
		circleId = general.circles.IndexOf(thing.circle);
		x = thing.currentPos.x;
		y = thing.currentPos.y;
		hp = thing.hp;
		xp = thing.xp;
	}
}
