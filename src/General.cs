/*
 * Central game state on the Manager object. It holds the lists of things, circles, players,
 * connections and corpses, the tuning values set in Awake, and references to the sibling
 * components. StartGame clears the last game, creates players, relocks thing types, generates the
 * map and unpauses. Update advances level time, runs a delayed save load, and checks for victory
 * every 5 seconds. Resource checks, unlocks, difficulty names and small geometry helpers serve the
 * other components, with players[1] treated as the human side and players[0] as the monsters.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class General : MonoBehaviour {

	public List<Thing> allThings = new List<Thing>();
	public List<Circle> circles = new List<Circle>();
	public List<Arrow> arrows = new List<Arrow>();
	public List<Player> players = new List<Player>();
	public List<Connection> connections = new List<Connection>();
	public List<DeadThing> deadThings = new List<DeadThing>();

	public int debug;
	public int cheatMode;

	public int nodeSize;
	public int circleSizeInNodes;
	public int halfConnectionLength;
	public int vspeedLimit;
	public int levelInitDone;
	public int roomWidth;
	public int playersNr;
	public int startWood;
	public int startFood;
	public int startGold;
	public int startDiamonds;
	public int testResources;

	public float workdDistance;
	public float gravityConstant;
	public float circleRefreshTimer;


	public int layerNrBuildings;
	public int layerNrMobiles;

	public float meleeRange;

	public float moveAgainToTargetTimer;
	public float timeBeforeCircleUnDiscoversItself;
	public float difficultyVariationMin;
	public float difficultyVariationMax;

	public int isPaused;


	public float difficultyProgressionPower;
	public float circleBaseDifficultyMin;
	public float circleBaseRichnessMin;

	public float speedMax;
	public float slowTimer;

	public int levelIsFinished;

	public int levelFinishResult;


	public int harvestingMultiplier;

	public float bossDifficultyMultiplier;

	public float knockBackMultiplier;

	public List<float> difficultyLevelMultipliers;
	public List<string> difficultyLevelNames;


	public float loadingDelay;

	public ManageUI manageUI;
	public ManageContent manageContent;
	public GenerateMap generateMap;
	public AStar aStar;
	public Saving saving;


	public float levelDuration;
	public float difficulty;

	public int mapSize;

	public Vector2 startPos;
	public Circle playerStartCircle;
	public Circle bossCircle;

	public float cameraDistance;

	void Awake()
	{
		Debug.Log("Notes");

		debug = 1;
		testResources = 0;
		cheatMode = 0;

		nodeSize = 128;
		circleSizeInNodes = 10;
		halfConnectionLength = 1;
		// With nodeSize 128, this gives 32.
		vspeedLimit = nodeSize / 4; 
		levelInitDone = 0;

		gravityConstant = 0.01f;
		roomWidth = 500;
		workdDistance = 1.2f;

		playersNr = 3;
		// testResources adds the same amount to every starting resource. With 0, each player
		// starts with 500 wood and 500 food and no gold or diamonds.
		startWood = 500 + testResources;
		startFood = 500 + testResources;
		startGold = 000 + testResources;
		startDiamonds = 0 + testResources;

		circleRefreshTimer = 0.1f;

		layerNrBuildings = 23;
		layerNrMobiles = 26;

		meleeRange = 1.2f;

		moveAgainToTargetTimer = 1f;
		timeBeforeCircleUnDiscoversItself = 10;

		levelDuration = 0;

		// This must run before the next line, which reads index 1, the Beginner multiplier 1.
		ListDifficultyLevels();

		difficulty = difficultyLevelMultipliers[1];
		difficultyProgressionPower = 4;
		circleBaseDifficultyMin = 50f;
		circleBaseRichnessMin = 250f;
		difficultyVariationMin = 0.5f;
		difficultyVariationMax = 1f;

		// The game starts paused; StartGame sets isPaused to 0.
		isPaused = 1;
		mapSize = 5;

		speedMax = 1f;


		slowTimer = 0;

		harvestingMultiplier = 5;
		bossDifficultyMultiplier = 7f;
		knockBackMultiplier = 1f;

		// -999 means no load is pending; StartLoading sets a 0.5 second countdown.
		loadingDelay = -999f;

		manageUI = GetComponent<ManageUI>();
		manageContent = GetComponent<ManageContent>();
		generateMap = GetComponent<GenerateMap>();
		aStar = GetComponent<AStar>();
		saving = GetComponent<Saving>();
	}

	public void StartGame()
	{
		// Old UI, objects and players are removed before new players are created, so players then
		// holds exactly playersNr fresh entries.
		CleanLastGameStuff();



		levelDuration = 0f;
		levelIsFinished = 0;
		levelFinishResult = 0;
		CreatePlayers();

		LockThingTypes();
		generateMap.GenerationProcess();
		manageUI.CreateInGameButtons();

		manageUI.HideAllMenus();
		manageUI.inGameUI.SetActive(true);

		manageUI.CameraDistanceReset();
		isPaused = 0;

		
		// Stores the name of the difficulty in force at start; a multiplier not in the list gives
		// "Not known".
		manageUI.difficultyNameAtGameStart = DifficultyNameFromMultiplier(difficulty);
	}
	public void CleanLastGameStuff()
	{
		manageUI.RemoveAllCreatedUI();
		generateMap.RemoveAllGameObjects();
		RemovePlayers();
	}

	void Update () {

		// The load countdown runs even while paused, because this check comes before the pause
		// return.
		if (loadingDelay != -999f)
		{
			loadingDelay -= Time.deltaTime;
			if (loadingDelay <= 0)
			{
				loadingDelay = -999f;
				saving.Load();
			}
		}


		if (isPaused != 0)
		{
			return;
		}

		levelDuration += Time.deltaTime;

		slowTimer += Time.deltaTime;
		// Victory is checked once per 5 seconds of unpaused time, not every frame.
		if (slowTimer > 5f)
		{
			slowTimer = 0;
			CheckVictoryCondition();
		}
	}

	void OnDrawGizmos()
	{
		foreach (Connection con in connections)
		{
			Gizmos.color = Color.blue;
			Gizmos.DrawWireSphere(con.rectC1.center, 0.5f);
			Gizmos.color = Color.green;
			Gizmos.DrawWireSphere(con.rectC2.center, 0.5f);
		}
		foreach (Circle circ in circles)
		{
			for (int i = 0; i < circ.connectedCircleRects.Count; i++)
			{
				Gizmos.color = circ.terrainType.color;
				Rect r = circ.connectedCircleRects[i];
				Gizmos.DrawSphere(r.min, 0.1f);
				Gizmos.DrawSphere(circ.connectedCircleRects[i].max, 0.1f);
			}
		}
	}

	/// <summary>
	/// Mathf.RoundToInt rounds halves to the even integer, so 2.5 gives 2 and 3.5 gives 4.
	/// </summary>
	public int ToGrid(float t)
	{
		return Mathf.RoundToInt(t);
	}


	/// <summary>
	/// Returns the first circle in list order whose PointIsInCircle check with 0.5 returns 1, or
	/// null if none does.
	/// </summary>
	public Circle CircleWithPoint(float xx, float yy)
	{
		foreach(Circle circ in circles)
		{
			if (circ.PointIsInCircle(xx, yy, 0.5f) == 1)
			{
				return circ;
			}
		}
		return null;
	}

	public void CreatePlayers()
	{
		for (int i = 0; i < playersNr; i++)
		{
			players.Add(new Player (i));
		}
	}
	public void RemovePlayers()
	{
		if (players.Count > 0)
		{

			// This loops to playersNr, not players.Count, so players must hold at least playersNr
			// entries when it is not empty.
			for (int i = 0; i < playersNr; i++)
			{
				for (int j = 0; j < manageContent.resourceTypes.Count; j++)
				{
					players[i].resources.Clear();
				}

				for (int j = 0; j < manageContent.thingTypes.Count; j++)
				{
					players[i].thingsOfType.Clear();
					players[i].thingsOfTypeCreatedEver.Clear();
					players[i].thingsOfTypeFraggedEver.Clear();
				}
			}
			players.Clear();
		}
	}
	public int HasResourcesToBuy(Player tplayer, ThingType tthingType)
	{
		// Price i is compared with resource i by index. Any single shortfall returns 0, so an
		// empty price list returns 1.
		for (int i = 0; i < tthingType.prices.Count; i++)
		{
			if (tplayer.resources[i] < tthingType.prices[i])
			{
				return 0;
			}
		}
		return 1;
	}
	public void RemoveResourcesForBuying(Player tplayer, ThingType tthingType)
	{
		// This does not check funds, so callers check HasResourcesToBuy first or resources can go
		// negative.
		for (int i = 0; i < tthingType.prices.Count; i++)
		{
			tplayer.resources[i] -= tthingType.prices[i];
		}
	}
	/// <summary>
	/// Every type is marked as not built on this map, and any type with unlock requirements is
	/// locked. Types without requirements keep whatever locked value they had.
	/// </summary>
	public void LockThingTypes()
	{
		foreach (ThingType thingType in manageContent.thingTypes)
		{
			thingType.hasBeenBuiltInThisMap = 0;
			if (thingType.unlockRequirements.Count > 0)
			{
				thingType.locked = 1;
			}
		}
	}
	/// <summary>
	/// A locked type unlocks once every one of its requirements has hasBeenBuiltInThisMap not 0,
	/// and it gets a build button only if isBuildable is 1. For example, a type needing A and B
	/// stays locked while only A is built.
	/// </summary>
	public void UnLockThingsFromNewThing(ThingType tthingType)
	{
		foreach (ThingType thingType in manageContent.thingTypes)
		{
			if (thingType.locked == 1)
			{
				if (thingType.unlockRequirements.Count > 0)
				{
					int aRequirementIsMissing = 0;
					foreach (ThingType reqType in thingType.unlockRequirements)
					{
						if (reqType.hasBeenBuiltInThisMap == 0)
						{
							aRequirementIsMissing = 1;
							break;
						}
					}
					if (aRequirementIsMissing == 0)
					{
						if (thingType.locked == 1 && thingType.isBuildable == 1)
						{
							manageUI.CreateThingButton(thingType);
						}
						thingType.locked = 0;

					}
				}
			}
		}
	}
	/// <summary>
	/// Returns an offset of the given length pointing from p1 towards p2, not a new point, and zero
	/// distance gives the zero vector. For example, p1 (0,0), p2 (3,4) and distance 10 give (6,8).
	/// </summary>
	public static Vector2 TranslateTowardsPoint(Vector2 p1, Vector2 p2, float distance)
	{
		if (distance == 0f)
		{
			return Vector2.zero;
		}
		Vector2 v = (p2 - p1);
		return v / v.magnitude * distance;
	}
	/// <summary>
	/// Direction code: 2 when p2 has a lower x, else 1 for higher y, 3 for lower y, and 0
	/// otherwise. A lower x always wins, so (0,0) to (-1,5) gives 2.
	/// </summary>
	public static int PointDirection(float x1, float y1, float x2, float y2)
	{
		int dir = 0;
		if (x2 < x1)
		{
			dir = 2;
		}
		else if (y2 > y1)
		{
			dir = 1;
		}
		else if (y2 < y1)
		{
			dir = 3;
		}
		return dir;
	}
	public List<Circle> DoAstar(Circle startCircle, Circle targetCircle)
	{
		return aStar.Search(startCircle, targetCircle);
	}
	public void CheckLossCondition()
	{

		// Skipped in the first 2 seconds, after the level has ended, and while a load runs. Loss
		// means no circle is discovered.
		if (levelDuration < 2)
		{
			return;
		}
		if (levelIsFinished == 1)
		{
			return;
		}
		if (saving.loadingIsInProgress == 1)
		{
			return;
		}
		int isHidden = 1;

		foreach (Circle circ in circles)
		{
			if (circ.isDiscovered == 1)
			{
				isHidden = 0;
				break;
			}
		}
		if (isHidden == 1)
		{
			levelIsFinished = 1;
			levelFinishResult = 0;
			Debug.Log("Loss!");
			Pause();
			manageUI.ShowFinished();
		}
	}

	public void CheckVictoryCondition()
	{
		if (levelIsFinished != 0)
		{
			return;
		}

		// Victory needs at least 5 seconds played, at least one circle, and every circle
		// discovered. Any thing of a player other than players[0] or players[1] blocks it, as does
		// any non-dummy players[0] thing that players[1] can fight.
		if (levelDuration < 5f)
		{
			return;
		}

		if (circles.Count <= 0)
		{
			return;
		}

		foreach (Circle circle in circles)
		{
			if (circle.isDiscovered == 0)
			{
				return;
			}
		}

		foreach (Thing thing in allThings)
		{
			if (thing.player == players[1])
			{

			}
			else if (thing.player == players[0])
			{
				if (thing.CanBeFoughtByPlayer(players[1]) == 1 && thing.thingType.isDummy == 0)
				{
					return;
				}
			}
			else
			{
				return;
			}
		}
		levelIsFinished = 1;
		levelFinishResult = 1;
		Debug.Log("Victory!");
		Pause();
		manageUI.ShowFinished();

	}
	public void RestartLevel()
	{
		Debug.Log("Restart level");
		StartGame();
	}
	public void Pause()
	{

		isPaused = 1;
	}
	public void UnPause()
	{

		isPaused = 0;
	}

	public List<Thing> ListThingShuffled(List<Thing> tthings)
	{
		for (int i = 0; i < tthings.Count; i++)
		{
			Thing temp = tthings[i];
			// With int arguments, Random.Range excludes the maximum, so the index lies between i
			// and Count-1. This gives an in-place Fisher–Yates shuffle, and the same list is
			// returned.
			int randomIndex = (Mathf.RoundToInt(UnityEngine.Random.Range(i, tthings.Count)));
			tthings[i] = tthings[randomIndex];
			tthings[randomIndex] = temp;
		}
		return tthings;
	}

	void ListDifficultyLevels()
	{
		// Names and multipliers are added in pairs, so the same index matches in both lists.
		difficultyLevelNames.Add("Easy");
		difficultyLevelMultipliers.Add(0.5f);

		difficultyLevelNames.Add("Beginner");
		difficultyLevelMultipliers.Add(1f);

		difficultyLevelNames.Add("Hard");
		difficultyLevelMultipliers.Add(2f);

		difficultyLevelNames.Add("Extreme");
		difficultyLevelMultipliers.Add(4f);

		difficultyLevelNames.Add("Nightmare");
		difficultyLevelMultipliers.Add(20f);

		difficultyLevelNames.Add("Impossible");
		difficultyLevelMultipliers.Add(100f);
	}
	public string DifficultyNameFromMultiplier(float m)
	{
		for (int i = 0; i < difficultyLevelMultipliers.Count; i++)
		{
			// Exact float equality is used, so only a value taken from this list matches; any
			// other value gives "Not known".
			if (difficultyLevelMultipliers[i] == m)
			{
				return difficultyLevelNames[i];
			}
		}
		return "Not known";
	}
	public void StartLoading()
	{
		loadingDelay = 0.5f;
	}
	public int CountDiscoveredCircles()
	{
		int x = 0;
		foreach (Circle circle in circles)
		{
			// Counts circles that are discovered or have hasBeenOwnedMyPlayer1 set to 1.
			if (circle.isDiscovered == 1 || circle.hasBeenOwnedMyPlayer1 == 1)
			{
				x += 1;
			}
		}
		return x;
	}
	public int PlayerTotalCreatedUnits(Player tplayer)
	{
		int x = 0;
		// Sums thingTypes.Count per-type counters, the same list size the Player constructor
		// builds.
		for (int i = 0; i < manageContent.thingTypes.Count; i++)
		{
			x += tplayer.thingsOfTypeCreatedEver[i];
		}
		return x;
	}
	public int PlayerTotalFraggedUnits(Player tplayer)
	{
		int x = 0;
		for (int i = 0; i < manageContent.thingTypes.Count; i++)
		{
			x += tplayer.thingsOfTypeFraggedEver[i];
		}
		return x;
	}
}
