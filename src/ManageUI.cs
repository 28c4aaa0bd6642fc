/*
 * Runs the interface. Each frame it finds the circle under the mouse and writes player 1's
 * resources, and it switches between the main, in-game and finished menus, pausing and unpausing
 * through General. The badges, flying labels and thing buttons it instantiates are kept in one
 * list, so RemoveAllCreatedUI can destroy them all at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ManageUI : MonoBehaviour {

	public List<Color> playerColors = new List<Color>();
	public Circle currentCircle;
	public Vector2 mouseWorldPos;
	public string difficultyNameAtGameStart;

	public GameObject mainMenu;
	public GameObject inGameUI;
	public GameObject finishedMenu;
	public Text resourcesText;
	public Text resultText;
	public CreatingThing creatingThing;

	public GameObject circleBadgePrefab;
	public GameObject flyingLabelPrefab;
	public GameObject thingButtonPrefab;

	// Badges, flying labels and thing buttons made for the current game.
	List<GameObject> createdUI = new List<GameObject>();

	General general;
	ManageContent manageContent;

	void Awake()
	{
		general = GetComponent<General>();
		manageContent = GetComponent<ManageContent>();

		playerColors.Add(Color.grey);
		playerColors.Add(Color.blue);
		playerColors.Add(Color.red);
	}

	void Update()
	{
		mouseWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		currentCircle = general.CircleWithPoint(mouseWorldPos.x, mouseWorldPos.y);

		// Player 1 only exists once there are at least two players; the text then reads, for
		// example, "Wood 120, Food 50, Gold 0, Diamonds 0".
		if (general.players.Count > 1)
		{
			string str = "";
			for (int i = 0; i < manageContent.resourceTypes.Count; i++)
			{
				str += (i > 0 ? ", " : "") + manageContent.resourceTypes[i].name + " " + general.players[1].resources[i];
			}
			resourcesText.text = str;
		}
	}

	public void CreateInGameButtons()
	{
		foreach (ThingType thingType in manageContent.thingTypes)
		{
			// Only buildable, unlocked types get a button here; a type unlocked later needs its
			// own CreateThingButton call.
			if (thingType.isBuildable == 1 && thingType.locked == 0)
			{
				CreateThingButton(thingType);
			}
		}
	}

	/// <summary>
	/// A button named after the type; its click hands the type to CreatingThing.
	/// </summary>
	public void CreateThingButton(ThingType tthingType)
	{
		GameObject button = Instantiate(thingButtonPrefab, inGameUI.transform.position, Quaternion.identity);
		button.name = tthingType.name;
		button.transform.SetParent(inGameUI.transform);
		button.transform.FindChild("Text").GetComponent<Text>().text = tthingType.name;
		// The lambda captures this call's parameter, so each button hands over its own type.
		button.GetComponent<Button>().onClick.AddListener(() => creatingThing.thingType = tthingType);
		createdUI.Add(button);
	}

	public CircleBadge CreateCircleBadge(Circle tcircle)
	{
		// The badge is placed 3 units above the circle's centre.
		GameObject badge = Instantiate(circleBadgePrefab, tcircle.currentPos + new Vector2(0, 3), Quaternion.identity);
		createdUI.Add(badge);
		CircleBadge circleBadge = badge.GetComponent<CircleBadge>();
		circleBadge.Init(tcircle);
		return circleBadge;
	}

	public void CreateFlyingLabel(Vector2 tpos, string ttext, Color tcolor)
	{
		GameObject label = Instantiate(flyingLabelPrefab, tpos, Quaternion.identity);
		createdUI.Add(label);
		label.GetComponent<FlyingLabel>().Init(ttext, tcolor);
	}

	public void RemoveAllCreatedUI()
	{
		foreach (GameObject created in createdUI)
		{
			Destroy(created);
		}
		createdUI.Clear();
	}

	public void HideAllMenus()
	{
		mainMenu.SetActive(false);
		inGameUI.SetActive(false);
		finishedMenu.SetActive(false);
	}

	public void ShowMainMenu()
	{
		HideAllMenus();
		mainMenu.SetActive(true);
		general.Pause();
	}

	/// <summary>
	/// Back to the game from the main menu; with no game started there is nothing to resume.
	/// </summary>
	public void Resume()
	{
		// There are no players before a game has started or been loaded.
		if (general.players.Count == 0)
		{
			return;
		}
		HideAllMenus();
		inGameUI.SetActive(true);
		general.UnPause();
	}

	public void ShowFinished()
	{
		HideAllMenus();
		finishedMenu.SetActive(true);
		// Any result other than 1 is shown as a defeat.
		string str = general.levelFinishResult == 1 ? "Victory!" : "Defeat!";
		str += "\nDifficulty: " + difficultyNameAtGameStart;
		// The duration is rounded to whole seconds, so 12.6 shows as "13 s".
		str += "\nTime: " + Mathf.RoundToInt(general.levelDuration) + " s";
		str += "\nCircles discovered: " + general.CountDiscoveredCircles() + " of " + general.circles.Count;
		str += "\nUnits created: " + general.PlayerTotalCreatedUnits(general.players[1]);
		str += "\nUnits fragged: " + general.PlayerTotalFraggedUnits(general.players[1]);
		resultText.text = str;
	}

	public void CameraDistanceReset()
	{
		// A z of -10 keeps the camera in front of the z 0 plane where map objects are placed.
		// Orthographic size is half the visible height, and MainScene sets it to 20.
		Camera.main.transform.position = new Vector3(general.startPos.x, general.startPos.y, -10);
		Camera.main.orthographicSize = general.cameraDistance;
	}
}
