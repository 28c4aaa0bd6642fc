/*
 * Writes the running game to save.xml under the persistent data path and rebuilds it from that
 * file. Save copies General's settings, the indexes of the start and boss circles, the built thing
 * types, and one record per player, circle and thing into a SavedGame, which XmlSerializer writes
 * whole. Load works in a fixed order: players and unlocks, then circles, links and connections,
 * then circle settings and things, then discovery and owners, and player counters last. Circles
 * and players are referred to by list index, so the rebuilt lists must keep the saved order.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class Saving : MonoBehaviour {

	/// <summary>
	/// Set to 1 only while Load is rebuilding the game.
	/// </summary>
	public int loadingIsInProgress;

	General general;
	ManageContent manageContent;
	ManageUI manageUI;
	GenerateMap generateMap;

	// What save.xml holds.
	public class SavedGame
	{
		public float difficulty;
		public float levelDuration;
		/// <summary>
		/// Both ids are indexes into general.circles at the time of saving.
		/// </summary>
		public int startCircleId;
		public int bossCircleId;
		/// <summary>
		/// The ids of types with hasBeenBuiltInThisMap set, so Load can redo the unlocks they
		/// caused.
		/// </summary>
		public List<int> builtThingTypeIds = new List<int>();
		public List<PlayerData> players = new List<PlayerData>();
		public List<CircleData> circles = new List<CircleData>();
		public List<ThingData> things = new List<ThingData>();
	}

	void Awake()
	{
		general = GetComponent<General>();
		manageContent = GetComponent<ManageContent>();
		manageUI = GetComponent<ManageUI>();
		generateMap = GetComponent<GenerateMap>();
		loadingIsInProgress = 0;
	}

	string SavePath()
	{
		return Path.Combine(Application.persistentDataPath, "save.xml");
	}

	public void Save()
	{
		SavedGame game = new SavedGame();
		game.difficulty = general.difficulty;
		game.levelDuration = general.levelDuration;
		game.startCircleId = general.circles.IndexOf(general.playerStartCircle);
		game.bossCircleId = general.circles.IndexOf(general.bossCircle);
		foreach (ThingType thingType in manageContent.thingTypes)
		{
			if (thingType.hasBeenBuiltInThisMap == 1)
			{
				game.builtThingTypeIds.Add(thingType.id);
			}
		}
		for (int i = 0; i < general.players.Count; i++)
		{
			// Each record is built from its list index and then filled by its own Refresh.
			game.players.Add(new PlayerData(i));
			game.players[i].Refresh();
		}
		for (int i = 0; i < general.circles.Count; i++)
		{
			game.circles.Add(new CircleData(i));
			game.circles[i].Refresh();
		}
		for (int i = 0; i < general.allThings.Count; i++)
		{
			game.things.Add(new ThingData(i));
			game.things[i].Refresh();
		}

		// StreamWriter replaces any earlier save at this path.
		using (StreamWriter writer = new StreamWriter(SavePath()))
		{
			new XmlSerializer(typeof(SavedGame)).Serialize(writer, game);
		}
		Debug.Log("Game saved");
	}

	/// <summary>
	/// Rebuilds the saved game: its circles, links, owners and discovered state, players and things,
	/// without spawning content or bases again.
	/// </summary>
	public void Load()
	{
		// With no file, the game being played is left as it is.
		if (!File.Exists(SavePath()))
		{
			Debug.Log("No saved game");
			return;
		}
		SavedGame game;
		using (StreamReader reader = new StreamReader(SavePath()))
		{
			// The file is fully read before CleanLastGameStuff, so a read that throws leaves the
			// current game in place.
			game = (SavedGame)new XmlSerializer(typeof(SavedGame)).Deserialize(reader);
		}

		loadingIsInProgress = 1;
		general.CleanLastGameStuff();
		general.difficulty = game.difficulty;
		general.levelDuration = game.levelDuration;
		general.levelIsFinished = 0;
		general.levelFinishResult = 0;
		// Players are made before things because CreateThing looks owners up in general.players by
		// index.
		general.CreatePlayers();
		general.LockThingTypes();
		manageUI.CreateInGameButtons();
		// The built flags are restored before UnLockThingsFromNewThing(null), so the unlocks those
		// types gave are applied again.
		foreach (int id in game.builtThingTypeIds)
		{
			manageContent.thingTypes[id].hasBeenBuiltInThisMap = 1;
		}
		general.UnLockThingsFromNewThing(null);

		// Every circle is created before any link, because links name circles by index; this needs
		// each data.id to match its position in the saved list.
		foreach (CircleData data in game.circles)
		{
			GameObject circleObject = Instantiate(generateMap.circlePrefab, new Vector3(data.x, data.y, 0), Quaternion.identity);
			general.circles.Add(circleObject.GetComponent<Circle>());
		}
		foreach (CircleData data in game.circles)
		{
			for (int i = 0; i < data.connectedCirclesIds.Count; i++)
			{
				// Each link is stored in both circles; it is made once, from its right or upper side.
				if (data.connectedCircleDirections[i] < 2)
				{
					generateMap.Link(general.circles[data.id], general.circles[data.connectedCirclesIds[i]], data.connectedCircleDirections[i]);
				}
			}
		}
		// Connections are made only after every link exists, since CreateConnections reads both
		// circles' link lists.
		generateMap.CreateConnections();
		foreach (CircleData data in game.circles)
		{
			Circle circle = general.circles[data.id];
			circle.Init(manageContent.terrainTypes[data.terrainTypeId], data.difficulty, data.richness);
			circle.HideNonExistingConnectionVisuals();
			circle.contentIsCreated = data.contentIsCreated;
			circle.hasBeenOwnedMyPlayer1 = data.hasBeenOwnedMyPlayer1;
			circle.poisonDurationMultiplier = data.poisonDurationMultiplier;
			circle.poisonEffectMultiplier = data.poisonEffectMultiplier;
			circle.burnDurationMultiplier = data.burnDurationMultiplier;
			circle.burnEffectMultiplier = data.burnEffectMultiplier;
			circle.freezeDurationMultiplier = data.freezeDurationMultiplier;
			circle.freezeEffectMultiplier = data.freezeEffectMultiplier;
		}
		general.playerStartCircle = general.circles[game.startCircleId];
		general.bossCircle = general.circles[game.bossCircleId];
		general.startPos = general.playerStartCircle.currentPos;

		// hp and xp are set after CreateThing because Init resets hp to the type's maximum and xp
		// to 0. A player-1 thing also discovers its circle as it enters.
		foreach (ThingData data in game.things)
		{
			Thing thing = generateMap.CreateThing(data.x, data.y, manageContent.thingTypes[data.thingTypeId], general.circles[data.circleId], general.players[data.playerId], null, 0);
			thing.hp = data.hp;
			thing.xp = data.xp;
		}
		// The circles' bonus factors come back with the things that give them.
		foreach (CircleData data in game.circles)
		{
			Circle circle = general.circles[data.id];
			if (data.isDiscovered == 1)
			{
				circle.Discover(0);
			}
			// The timer is assigned after Discover, so the saved value is the one that remains.
			circle.reUnDiscoverTimer = data.reUnDiscoverTimer;
			circle.RefreshOwnerAndTheAIValue(general.players[data.ownerId]);
		}
		// Player data comes last: recreating things raised thingsOfTypeCreatedEver, and this
		// replaces it with the saved counters.
		foreach (PlayerData data in game.players)
		{
			Player player = general.players[data.id];
			player.levelsGainedEver = data.levelsGainedEver;
			player.resources = data.resources;
			player.resourcesHarvestedEver = data.resourcesHarvestedEver;
			player.thingsOfTypeCreatedEver = data.thingsOfTypeCreatedEver;
			player.thingsOfTypeFraggedEver = data.thingsOfTypeFraggedEver;
		}

		manageUI.HideAllMenus();
		manageUI.inGameUI.SetActive(true);
		manageUI.CameraDistanceReset();
		// The difficulty name is derived again from the saved multiplier.
		manageUI.difficultyNameAtGameStart = general.DifficultyNameFromMultiplier(general.difficulty);
		general.UnPause();
		loadingIsInProgress = 0;
		Debug.Log("Game loaded");
	}
}
