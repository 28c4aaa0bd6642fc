/*
 * Corpse left by a destroyed thing. Its sprite fades and, once nearly transparent, it removes
 * itself from General's and its circle's deadThings lists and is destroyed. If the killer's type
 * has a fragCreateThingType, after a 4 second delay the corpse instead spawns
 * fragCreateThingAmount things of that type for the killing player at its position. Init must run
 * after creation; Update only acts on timers once initDone is 1, though the fading starts at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeadThing : MonoBehaviour {

	SpriteRenderer spriteRenderer;

	ThingType killingThingType;
	Player killingPlayer;

	Circle circle;
	ThingType thingType;
	float fragCreateThingDelay;

	GameObject manager;
	General general;
	GenerateMap generateMap;
	int initDone;
	DeadThing deadThing;

	void Awake()
	{
		manager = GameObject.Find("Manager");
		generateMap = manager.GetComponent<GenerateMap>();
		general = manager.GetComponent<General>();

		visualGroup = this.transform.FindChild("VisualGroup").gameObject;
		spriteRenderer = visualGroup.transform.FindChild("Visual").GetComponent<SpriteRenderer>();

		deadThing = GetComponent<DeadThing>();

		fragCreateThingDelay = 4f;
		initDone = 0;
	}

	public void Init(Circle tcircle, ThingType tthingType, Thing killingThing)
	{
		thingType = tthingType;
		circle = tcircle;
		// A missing circle or type ends the corpse at once, and initDone stays 0.
		if (circle == null || thingType == null)
		{
			Debug.Log("Deadthing destroyed. Circle: " + circle + " thingtype: " + thingType);
			DestroyDetailed();
			return;
		}
		if (killingThing != null)
		{
			killingThingType = killingThing.thingType;
			killingPlayer = killingThing.player;
		}

		// Corpses in undiscovered circles start hidden; ShowVisual can reveal them later.
		if (circle.isDiscovered == 0)
		{
			HideVisual();
		}

		spriteRenderer.sprite = tthingType.sprite;

		initDone = 1;
	}
	
	void Update () 
	{
		// Alpha drops by 0.1 per second, so from alpha 1 it reaches 0.01 after about 9.9 seconds,
		// well after the 4 second spawn delay.
		spriteRenderer.color = new Vector4(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, spriteRenderer.color.a - 0.1f * Time.deltaTime);

		fragCreateThingDelay -= Time.deltaTime;

		if (initDone == 1)
		{
			if (fragCreateThingDelay <= 0f || spriteRenderer.color.a <= 0.01)
			{
				// Buildings leave no spawn, and neither does a thing that is already of the frag
				// type, so spawned things do not chain on their own kind.
				if (fragCreateThingDelay != -999f && killingThingType != null && killingThingType.fragCreateThingType != null && thingType.isBuilding == 0 && thingType != killingThingType.fragCreateThingType)
				{
					// -999 marks the spawn as done, so it cannot repeat before Destroy takes
					// effect at the end of the frame.
					fragCreateThingDelay = -999f;

					for (int i = 0; i < killingThingType.fragCreateThingAmount; i++)
					{
						generateMap.CreateThing(transform.position.x, transform.position.y, killingThingType.fragCreateThingType, circle, killingPlayer, null, 1);
					}
					DestroyDetailed();
				}
			}

			if (spriteRenderer.color.a <= 0.01)
			{
				DestroyDetailed();
			}
		}
	}

	void DestroyDetailed()
	{
		general.deadThings.Remove(deadThing);
		if (circle != null)
		{
			circle.deadThings.Remove(deadThing);
		}
		Destroy(this.gameObject);
	}

	GameObject visualGroup;

	public void HideVisual()
	{
		if (visualGroup != null)
		{
			visualGroup.SetActive(false);
		}
	}
	public void ShowVisual()
	{
		if (visualGroup != null)
		{
			visualGroup.SetActive(true);
		}
	}
}
