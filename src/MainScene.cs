/*
 * Builds the whole scene in code and then hands control to Engine.Play, reading console input.
 * Load makes a camera and a Manager object holding General, ManageUI, ManageContent, GenerateMap,
 * AStar and Saving while it is inactive. It then builds the prefabs and menus and assigns them to
 * those components' fields, and only after that activates the manager, so each manager component's
 * Awake runs once every reference exists. Load ends with the main menu as the only visible menu.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity would load a scene; here the same objects are built in code. Prefabs are built inactive
/// and handed to the fields that use them, as the inspector would.
/// </summary>
public static class MainScene {

	public static void Main()
	{
		Load();
		Engine.Play(Console.In);
	}

	public static void Load()
	{
		new GameObject("Main Camera").AddComponent<Camera>();

		GameObject manager = new GameObject("Manager");
		// Inactive here so that no component added below runs Awake before its fields are filled
		// in.
		manager.SetActive(false);
		General general = manager.AddComponent<General>();
		ManageUI manageUI = manager.AddComponent<ManageUI>();
		manager.AddComponent<ManageContent>();
		GenerateMap generateMap = manager.AddComponent<GenerateMap>();
		manager.AddComponent<AStar>();
		Saving saving = manager.AddComponent<Saving>();
		// CameraDistanceReset uses this value as the camera's orthographic size.
		general.cameraDistance = 20;

		GameObject circle = Prefab("Circle");
		circle.AddComponent<Circle>();
		Child(circle, "VisualCircle").AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Circle");
		// The arms are listed in the order right, up, left, down, which matches Link's directions
		// 0 to 3.
		string[] arms = { "VisualConnectionRight", "VisualConnectionUp", "VisualConnectionLeft", "VisualConnectionDown" };
		Vector3[] armPositions = { new Vector3(6, 0, 0), new Vector3(0, 6, 0), new Vector3(-6, 0, 0), new Vector3(0, -6, 0) };
		for (int i = 0; i < arms.Length; i++)
		{
			GameObject arm = Child(circle, arms[i]);
			arm.transform.position = armPositions[i];
			arm.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Connection");
		}
		generateMap.circlePrefab = circle;

		generateMap.thingPrefab = Prefab("Thing");
		generateMap.thingPrefab.AddComponent<Thing>();
		// Thing.Awake finds "VisualGroup" and then "Visual" by name, so these child names must
		// stay as they are.
		Child(Child(generateMap.thingPrefab, "VisualGroup"), "Visual").AddComponent<SpriteRenderer>();

		generateMap.deadThingPrefab = Prefab("DeadThing");
		generateMap.deadThingPrefab.AddComponent<DeadThing>();
		Child(Child(generateMap.deadThingPrefab, "VisualGroup"), "Visual").AddComponent<SpriteRenderer>();

		manageUI.circleBadgePrefab = Prefab("CircleBadge");
		manageUI.circleBadgePrefab.AddComponent<CircleBadge>();
		manageUI.circleBadgePrefab.AddComponent<BoxCollider2D>().size = new Vector2(4, 2);
		Child(Child(manageUI.circleBadgePrefab, "Visual"), "Text").AddComponent<Text>();

		manageUI.flyingLabelPrefab = Prefab("FlyingLabel");
		manageUI.flyingLabelPrefab.AddComponent<FlyingLabel>();
		Child(manageUI.flyingLabelPrefab, "Text").AddComponent<Text>();
		Child(manageUI.flyingLabelPrefab, "TextShadow").AddComponent<Text>().color = new Color(0, 0, 0);

		manageUI.thingButtonPrefab = Prefab("ThingButton");
		manageUI.thingButtonPrefab.AddComponent<Button>();
		Child(manageUI.thingButtonPrefab, "Text").AddComponent<Text>();

		manageUI.mainMenu = new GameObject("MainMenu");
		// These listeners bind methods of the manager's components, which already exist even
		// though their Awake has not run yet.
		MenuButton(manageUI.mainMenu, "Start", general.StartGame);
		MenuButton(manageUI.mainMenu, "Load", general.StartLoading);
		MenuButton(manageUI.mainMenu, "Resume", manageUI.Resume);

		manageUI.inGameUI = new GameObject("InGameUI");
		manageUI.resourcesText = Child(manageUI.inGameUI, "Resources").AddComponent<Text>();
		MenuButton(manageUI.inGameUI, "Menu", manageUI.ShowMainMenu);
		MenuButton(manageUI.inGameUI, "Save", saving.Save);
		// The Help button gets no listener at creation; its label is then replaced through the
		// "Text" child that MenuButton made.
		GameObject help = MenuButton(manageUI.inGameUI, "Help", null);
		help.transform.FindChild("Text").GetComponent<Text>().text = "Help: press a thing button, then click in a discovered circle to place it; hold LeftShift to place more, rclick to stop. Click this note to close it.";
		// The DismissableButton component is added here, and its Click is what the button's click
		// calls.
		help.GetComponent<Button>().onClick.AddListener(help.AddComponent<DismissableButton>().Click);

		manageUI.finishedMenu = new GameObject("FinishedMenu");
		manageUI.resultText = Child(manageUI.finishedMenu, "Result").AddComponent<Text>();
		MenuButton(manageUI.finishedMenu, "Restart", general.RestartLevel);

		GameObject creatingThing = new GameObject("CreatingThing");
		// Kept inactive until the manager has been activated, so its components wake after the
		// manager's.
		creatingThing.SetActive(false);
		manageUI.creatingThing = creatingThing.AddComponent<CreatingThing>();
		creatingThing.AddComponent<Image>();
		creatingThing.AddComponent<BoxCollider2D>();
		creatingThing.AddComponent<RectTransform>();

		manager.SetActive(true);
		creatingThing.SetActive(true);
		// HideAllMenus needs all three menu objects assigned above, or it would fail on a null
		// reference.
		manageUI.HideAllMenus();
		manageUI.mainMenu.SetActive(true);
	}

	/// <summary>
	/// An inactive template does not run Awake or Update and stays out of play; only copies made
	/// from it are used.
	/// </summary>
	static GameObject Prefab(string tname)
	{
		GameObject prefab = new GameObject(tname);
		prefab.SetActive(false);
		return prefab;
	}

	static GameObject Child(GameObject tparent, string tname)
	{
		GameObject child = new GameObject(tname);
		child.transform.SetParent(tparent.transform);
		return child;
	}

	/// <summary>
	/// A button named like its label, with a Text that shows it.
	/// </summary>
	static GameObject MenuButton(GameObject tparent, string tlabel, Action tonClick)
	{
		// The child is named after the label, so a button can later be found under its parent by
		// that name.
		GameObject button = Child(tparent, tlabel);
		Button buttonComponent = button.AddComponent<Button>();
		if (tonClick != null)
		{
			buttonComponent.onClick.AddListener(tonClick);
		}
		Child(button, "Text").AddComponent<Text>().text = tlabel;
		return button;
	}
}
