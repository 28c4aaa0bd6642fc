/*
 * Build preview that follows the cursor. While thingType is set and the game is unpaused, it draws
 * the type's sprite at the mouse, and on left click it asks GenerateMap.Buy to place the thing in
 * the circle under the cursor. Clear ends placement. It runs when the type is unset, after a click
 * unless multiBuild is set or Shift is held, when resources run out, or on right click.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreatingThing : MonoBehaviour {

	public ThingType thingType;
	public Image image;
	public Circle currentCircle;
	public BoxCollider2D boxCollider2D;
	public RectTransform rectTransform;

	GameObject manager;
	public ManageContent manageContent;
	public GenerateMap generateMap;
	public ManageUI manageUI;
	public General general;


	void Awake()
	{
		image = GetComponent<Image>();
		boxCollider2D = GetComponent<BoxCollider2D>();
		rectTransform = GetComponent<RectTransform>();

		manager = GameObject.Find("Manager");
		manageContent = manager.GetComponent<ManageContent>();
		generateMap = manager.GetComponent<GenerateMap>();
		general = manager.GetComponent<General>();
		manageUI = manager.GetComponent<ManageUI>();

		Clear();

	}

	void Update () 
	{
		// While paused, the right-click cancel is skipped as well.
		if (general.isPaused != 0)
		{
			return;
		}
		

		if (thingType == null)
		{
			Clear();
		}
		else
		{
			image.enabled = true;
			image.sprite = thingType.sprite;
			boxCollider2D.enabled = true;
			// The preview shrinks as the camera zooms out: orthographicSize 3 gives scale 1, and
			// size 6 gives 0.5.
			rectTransform.localScale = Vector3.one * (3f / Camera.main.orthographicSize);
			transform.position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
			if (Input.GetMouseButtonDown(0))
			{
				if (thingType.isWall == 0)
				{
					if (manageUI.currentCircle != null)
					{
						// Buying needs the hovered circle to have no hostiles to players[1] or to
						// hold a building of players[1], and it must be discovered unless
						// cheatMode is 1. Types with isWall not 0 never reach Buy here.
						if (manageUI.currentCircle.HasNoHostiles(general.players[1]) == 1 || manageUI.currentCircle.ContainsBuilding(general.players[1]) == 1)
						{
							if (manageUI.currentCircle.isDiscovered == 1 || general.cheatMode == 1)
							{

								Thing thing = generateMap.Buy(manageUI.mouseWorldPos.x, manageUI.mouseWorldPos.y, thingType, manageUI.currentCircle);
								// A null result clears the preview. The next check then sees
								// thingType as null and does nothing.
								if (thing == null)
								{
									Clear();
								}
								if (thingType != null && thingType.multiBuild == 0 && !Input.GetKey(KeyCode.LeftShift) && !Input.GetKey(KeyCode.RightShift))
								{
									Clear();
								}
							}
						}
					}
				}

				// This runs after every left click, whether or not anything was placed, so the
				// preview drops as soon as players[1] cannot afford another one.
				if (thingType != null && general.HasResourcesToBuy (general.players[1], thingType) == 0)
				{
					Clear();
				}
			}
		}

		if (Input.GetMouseButtonDown(1))
		{
			Clear();
		}

	
	}

	public void Clear()
	{
		thingType = null;
		image.enabled = false;
		image.sprite = null;
		boxCollider2D.enabled = false;
	}
}
