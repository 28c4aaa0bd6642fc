using UnityEngine;
using Xunit;

// The engine stand-in keeps its scene in static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	// The scene as the start program builds it; with tstart, a new game from the main menu.
	public static General Load(bool tstart = true)
	{
		Engine.Reset();
		UnityEngine.Random.InitState(7);
		MainScene.Load();
		if (tstart)
		{
			Engine.Press("Start");
		}
		return GameObject.Find("Manager").GetComponent<General>();
	}

	public static Thing NewThing(General general, int ttypeId, Circle tcircle, int tplayerId)
	{
		return general.generateMap.CreateThing(tcircle.currentPos.x, tcircle.currentPos.y, general.manageContent.thingTypes[ttypeId], tcircle, general.players[tplayerId], null, 0);
	}

	public static Circle NewCircle(General general, float x, float y)
	{
		return Object.Instantiate(general.generateMap.circlePrefab, new Vector3(x, y, 0), Quaternion.identity).GetComponent<Circle>();
	}
}
