using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GenerateMap : MonoBehaviour {

	public GameObject circlePrefab;
	public GameObject thingPrefab;
	public GameObject deadThingPrefab;

	General general;
	ManageContent manageContent;

	void Awake()
	{
		general = GetComponent<General>();
		manageContent = GetComponent<ManageContent>();
	}

	/// <summary>
	/// A mapSize x mapSize grid of linked circles with the start at the origin, made again until
	/// every circle can be reached from the start. Difficulty and richness grow with the path
	/// distance from the start; the farthest circle is the boss circle.
	/// </summary>
	public void GenerationProcess()
	{
		List<int> distances = new List<int>();
		while (distances.Count == 0)
		{
			RemoveAllGameObjects();
			CreateLinkedGrid();
			foreach (Circle circle in general.circles)
			{
				circle.DisconnectARandomConnection(2);
			}
			foreach (Circle circle in general.circles)
			{
				int steps = general.DoAstar(general.circles[0], circle).Count - 1;
				if (steps < 0)
				{
					distances.Clear();
					break;
				}
				distances.Add(steps);
			}
		}
		CreateConnections();

		general.playerStartCircle = general.circles[0];
		general.bossCircle = general.circles[distances.IndexOf(distances.Max())];
		for (int i = 0; i < general.circles.Count; i++)
		{
			Circle circle = general.circles[i];
			float growth = Mathf.Pow(distances[i], general.difficultyProgressionPower) * Random.Range(general.difficultyVariationMin, general.difficultyVariationMax) * general.difficulty;
			if (circle == general.bossCircle)
			{
				growth *= general.bossDifficultyMultiplier;
			}
			TerrainType terrainType = manageContent.terrainTypes[Random.Range(0, manageContent.terrainTypes.Count)];
			circle.Init(terrainType, general.circleBaseDifficultyMin * growth, general.circleBaseRichnessMin * growth);
			circle.HideNonExistingConnectionVisuals();
		}

		general.startPos = general.playerStartCircle.currentPos;
		general.playerStartCircle.Discover(0);
		general.playerStartCircle.RemoveHostiles();
		foreach (ThingType thingType in manageContent.startThingTypes)
		{
			CreateThing(general.startPos.x, general.startPos.y, thingType, general.playerStartCircle, general.players[1], null, 0);
		}
	}

	void CreateLinkedGrid()
	{
		float spacing = general.circleSizeInNodes + 2 * general.halfConnectionLength;
		for (int x = 0; x < general.mapSize; x++)
		{
			for (int y = 0; y < general.mapSize; y++)
			{
				GameObject circleObject = Instantiate(circlePrefab, new Vector3(x * spacing, y * spacing, 0), Quaternion.identity);
				general.circles.Add(circleObject.GetComponent<Circle>());
			}
		}
		for (int i = 0; i < general.circles.Count; i++)
		{
			if (i + general.mapSize < general.circles.Count)
			{
				Link(general.circles[i], general.circles[i + general.mapSize], 0);
			}
			if ((i + 1) % general.mapSize != 0)
			{
				Link(general.circles[i], general.circles[i + 1], 1);
			}
		}
	}

	/// <summary>
	/// Links two circles both ways; direction 0 is right and 1 is up, seen from the first circle,
	/// so the way back is 2 or 3.
	/// </summary>
	public void Link(Circle tcircle, Circle tother, int tdirection)
	{
		tcircle.connectedCircles.Add(tother);
		tcircle.connectedCircleDirections.Add(tdirection);
		tcircle.connectedCircleRects.Add(ConnectionRect(tcircle, tdirection));
		tother.connectedCircles.Add(tcircle);
		tother.connectedCircleDirections.Add(tdirection + 2);
		tother.connectedCircleRects.Add(ConnectionRect(tother, tdirection + 2));
	}

	/// <summary>
	/// A circle's half of the gap towards its neighbour in a direction: halfConnectionLength long,
	/// 2 units across.
	/// </summary>
	Rect ConnectionRect(Circle tcircle, int tdirection)
	{
		float radius = general.circleSizeInNodes / 2;
		float length = general.halfConnectionLength;
		Vector2 c = tcircle.currentPos;
		switch (tdirection)
		{
		case 0:
			return new Rect(c.x + radius, c.y - 1, length, 2);
		case 1:
			return new Rect(c.x - 1, c.y + radius, 2, length);
		case 2:
			return new Rect(c.x - radius - length, c.y - 1, length, 2);
		default:
			return new Rect(c.x - 1, c.y - radius - length, 2, length);
		}
	}

	/// <summary>
	/// One Connection for each remaining link, in both circles and in General.
	/// </summary>
	public void CreateConnections()
	{
		foreach (Circle circle in general.circles)
		{
			for (int i = 0; i < circle.connectedCircles.Count; i++)
			{
				Circle other = circle.connectedCircles[i];
				if (general.circles.IndexOf(other) > general.circles.IndexOf(circle))
				{
					Rect otherRect = other.connectedCircleRects[other.connectedCircles.IndexOf(circle)];
					Connection connection = new Connection(circle, other, circle.connectedCircleRects[i], otherRect);
					circle.connections.Add(connection);
					other.connections.Add(connection);
					general.connections.Add(connection);
				}
			}
		}
	}

	public Thing CreateThing(float x, float y, ThingType tthingType, Circle tcircle, Player tplayer, Connection tconnection, int tfromFrag)
	{
		Thing thing = Instantiate(thingPrefab, new Vector3(x, y, 0), Quaternion.identity).GetComponent<Thing>();
		thing.Init(tthingType, tplayer);
		if (tconnection != null)
		{
			tconnection.thing = thing;
		}

		general.allThings.Add(thing);
		tplayer.things.Add(thing);
		tplayer.thingsOfType[tthingType.id] += 1;
		if (tfromFrag == 0)
		{
			tplayer.thingsOfTypeCreatedEver[tthingType.id] += 1;
		}

		thing.EnterCircle(tcircle);
		return thing;
	}

	public Thing Buy(float x, float y, ThingType tthingType, Circle tcircle)
	{
		Player player = general.players[1];
		if (general.HasResourcesToBuy(player, tthingType) == 0)
		{
			return null;
		}
		general.RemoveResourcesForBuying(player, tthingType);
		Thing thing = CreateThing(x, y, tthingType, tcircle, player, null, 0);
		if (tthingType.hasBeenBuiltInThisMap == 0)
		{
			tthingType.hasBeenBuiltInThisMap = 1;
			general.UnLockThingsFromNewThing(tthingType);
		}
		return thing;
	}

	/// <summary>
	/// Destroys every circle, thing and dead thing object and empties General's lists, with no game
	/// rules run.
	/// </summary>
	public void RemoveAllGameObjects()
	{
		foreach (Circle circle in general.circles)
		{
			Destroy(circle.gameObject);
		}
		foreach (Thing thing in general.allThings)
		{
			Destroy(thing.gameObject);
		}
		foreach (DeadThing deadThing in general.deadThings)
		{
			Destroy(deadThing.gameObject);
		}
		general.circles.Clear();
		general.allThings.Clear();
		general.deadThings.Clear();
		general.connections.Clear();
	}
}
