/*
 * Serializable snapshot of one circle, filled by Refresh from the live Circle at
 * general.circles[id]. Links to other circles and connections are stored as their indexes in
 * General's circles and connections lists, and the owner is stored as its player id. This lets the
 * data be written without object references. The parameterless constructor leaves id at 0, and
 * Refresh reads whatever id holds.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;

[Serializable]
public class CircleData  {

	public int id;

	//Prefab
	public float x;
	public float y;
	//circle
	public int isDiscovered;
	public int contentIsCreated;
	public float reUnDiscoverTimer;

	//connect
	public List<int> connectedCirclesIds = new List<int>();
	public List<int> connectedCircleDirections = new List<int>();
	public List<int> connectionsIds = new List<int>();

	//terrain type
	public int terrainTypeId;
	public float difficulty;
	public float richness;

	public float poisonDurationMultiplier;
	public float poisonEffectMultiplier;
	public float burnDurationMultiplier;
	public float burnEffectMultiplier;
	public float freezeDurationMultiplier;
	public float freezeEffectMultiplier;

	public int hasBeenOwnedMyPlayer1;
	public List<float> realSpeedFactors = new List<float>();
	public List<float> realRegenFactors = new List<float>();
	public List<float> realCoolDownFactors = new List<float>();

	public int ownerId;

	public CircleData()
	{
	}

	public CircleData(int tid)
	{
		id = tid;
	}

	public void Refresh()
	{
		General general = GameObject.Find("Manager").GetComponent<General>();
		// id must be a valid index into general.circles, or the lookup throws.
		Circle circle = general.circles[id];

		x = general.circles[id].transform.position.x;
		y = general.circles[id].transform.position.y;

		isDiscovered = circle.isDiscovered;
		contentIsCreated = circle.contentIsCreated;
		reUnDiscoverTimer = circle.reUnDiscoverTimer;

		foreach (Circle circl in circle.connectedCircles)
		{
			// IndexOf gives -1 for a circle that is not in general.circles.
			connectedCirclesIds.Add(general.circles.IndexOf(circl));
		}
		// List is a reference type, so this and the factor lists below share the same List objects
		// with the live circle instead of copying them.
		connectedCircleDirections = circle.connectedCircleDirections;

		foreach (Connection con in circle.connections)
		{
			connectionsIds.Add(general.connections.IndexOf(con));
		}

		terrainTypeId = circle.terrainType.id;
		difficulty = circle.difficulty;
		richness = circle.richness;

		poisonDurationMultiplier = circle.poisonDurationMultiplier;
		poisonEffectMultiplier = circle.poisonEffectMultiplier;
		burnDurationMultiplier = circle.burnDurationMultiplier;
		burnEffectMultiplier = circle.burnEffectMultiplier;
		freezeDurationMultiplier = circle.freezeDurationMultiplier;
		freezeEffectMultiplier = circle.freezeEffectMultiplier;
		hasBeenOwnedMyPlayer1 = circle.hasBeenOwnedMyPlayer1;
		realSpeedFactors = circle.realSpeedFactors;
		realCoolDownFactors = circle.realCoolDownFactors;
		realRegenFactors = circle.realRegenFactors;

		// owner must be set. Its id matches its index in general.players, because CreatePlayers
		// builds players with ids 0 to playersNr-1 in order.
		ownerId = circle.owner.id;

	}
}
