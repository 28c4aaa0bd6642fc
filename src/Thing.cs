/*
 * A unit, building or natural object on the map. Each frame, unless paused, it regenerates; if it
 * can attack, it fights the nearest enemy in its own circle, and a mobile thing first walks into
 * melee range. With no enemy in its circle, a mobile thing not owned by players[0] follows an A*
 * path of circles towards a goal and changes circle when it arrives. Damage can lead to Die, which
 * pays the killer resources and xp and leaves a DeadThing. GainXp replaces a thing with its next
 * level, and DestroySimple undoes the bookkeeping CreateThing did.
 */
using System.Collections.Generic;
using UnityEngine;

public class Thing : MonoBehaviour {

	public ThingType thingType;
	public Player player;
	public Circle circle;
	public Vector2 currentPos;
	public float hp;
	public int xp;

	GameObject manager;
	General general;
	GenerateMap generateMap;
	ManageContent manageContent;
	GameObject visualGroup;
	SpriteRenderer spriteRenderer;

	float coolDownTimer;
	float moveAgainTimer;
	List<Circle> path = new List<Circle>();

	void Awake()
	{
		// Found by name; MainScene creates the object as "Manager".
		manager = GameObject.Find("Manager");
		general = manager.GetComponent<General>();
		generateMap = manager.GetComponent<GenerateMap>();
		manageContent = manager.GetComponent<ManageContent>();

		visualGroup = transform.FindChild("VisualGroup").gameObject;
		spriteRenderer = visualGroup.transform.FindChild("Visual").GetComponent<SpriteRenderer>();
	}

	public void Init(ThingType tthingType, Player tplayer)
	{
		thingType = tthingType;
		player = tplayer;
		hp = thingType.hp;
		xp = 0;
		// Taken from the transform at Init time, which is the position CreateThing instantiated it
		// at.
		currentPos = transform.position;
		spriteRenderer.sprite = thingType.sprite;
		spriteRenderer.color = player.color;
	}

	/// <summary>
	/// A player-1 thing discovers the circle before it is added; the visual shows only while the
	/// circle is discovered.
	/// </summary>
	public void EnterCircle(Circle tcircle)
	{
		circle = tcircle;
		if (player == general.players[1])
		{
			circle.Discover(0);
		}
		circle.AddThing(this);

		if (circle.isDiscovered == 1)
		{
			ShowVisual();
		}
		else
		{
			HideVisual();
		}
	}

	void Update()
	{
		if (general.isPaused != 0)
		{
			return;
		}

		// Example: regen 0.5, a circle factor of 1 and 0.02 s per frame add 0.01 hp, never going
		// above the type's hp.
		hp = Mathf.Min(thingType.hp, hp + thingType.regen * circle.realRegenFactors[player.id] * Time.deltaTime);
		if (thingType.canAttack == 0)
		{
			return;
		}

		// The timer keeps falling while there is no target, so a thing that has been idle strikes
		// at once when an enemy comes in range.
		coolDownTimer -= Time.deltaTime;
		Thing target = NearestTarget();
		if (target != null)
		{
			// A building hits from anywhere in its circle, a mobile walks into melee range first.
			if (thingType.isMobile == 1 && Vector2.Distance(currentPos, target.currentPos) > general.meleeRange)
			{
				MoveTowards(target.currentPos);
			}
			else if (coolDownTimer <= 0)
			{
				coolDownTimer = thingType.coolDown * circle.realCoolDownFactors[player.id];
				target.TakeDamage(thingType.damage, this);
			}
		}
		else if (thingType.isMobile == 1 && player != general.players[0])
		{
			// The path is rebuilt every moveAgainToTargetTimer seconds rather than every frame,
			// since PathToNearestGoal runs A* to each goal circle.
			moveAgainTimer -= Time.deltaTime;
			if (moveAgainTimer <= 0)
			{
				moveAgainTimer = general.moveAgainToTargetTimer;
				path = PathToNearestGoal();
			}
			// path[0] is the circle the thing is in, so a count above 1 means there is a next
			// circle to walk to.
			if (path.Count > 1)
			{
				MoveTowards(path[1].currentPos);
				if (path[1].PointIsInCircle(currentPos.x, currentPos.y, 0) == 1)
				{
					circle.RemoveThing(this);
					EnterCircle(path[1]);
					// Dropping the circle just left makes path[1] the next step again.
					path.RemoveAt(0);
				}
			}
		}
	}

	Thing NearestTarget()
	{
		Thing nearest = null;
		foreach (Thing t in circle.things)
		{
			if (t.thingType.isDummy == 0 && t.CanBeFoughtByPlayer(player) == 1)
			{
				// Only things in the same circle are considered, and on equal distance the one
				// found first is kept.
				if (nearest == null || Vector2.Distance(currentPos, t.currentPos) < Vector2.Distance(currentPos, nearest.currentPos))
				{
					nearest = t;
				}
			}
		}
		return nearest;
	}

	/// <summary>
	/// Player 1 heads for the nearest circle with hostiles to it or never discovered, Evil Kingdom
	/// for the nearest circle with player-1 things.
	/// </summary>
	List<Circle> PathToNearestGoal()
	{
		List<Circle> best = new List<Circle>();
		foreach (Circle circ in general.circles)
		{
			int isGoal;
			if (player == general.players[1])
			{
				isGoal = (circ.ContainsHostilesToPlayer(player) == 1 || circ.contentIsCreated == 0) ? 1 : 0;
			}
			else
			{
				isGoal = circ.ContainsPlayerThings(general.players[1]);
			}
			if (isGoal == 1 && circ != circle)
			{
				List<Circle> p = general.DoAstar(circle, circ);
				// The path with the fewest circles wins, not the shortest distance, and ties keep
				// the goal that comes earlier in general.circles. The result is empty when no goal
				// can be reached.
				if (p.Count > 0 && (best.Count == 0 || p.Count < best.Count))
				{
					best = p;
				}
			}
		}
		return best;
	}

	void MoveTowards(Vector2 point)
	{
		float step = thingType.speed * circle.realSpeedFactors[player.id] * Time.deltaTime;
		// Snapping stops an overshoot: with speed 2, factor 1 and 0.1 s, the step is 0.2, so a
		// point 0.15 away is reached exactly.
		if (Vector2.Distance(currentPos, point) <= step)
		{
			currentPos = point;
		}
		else
		{
			currentPos = currentPos + General.TranslateTowardsPoint(currentPos, point, step);
		}
		transform.position = currentPos;
	}

	/// <summary>
	/// Returns 1 when the thing can be attacked, belongs to another player, and one of the two is
	/// player 1: Monsters and Evil Kingdom do not fight each other.
	/// </summary>
	public int CanBeFoughtByPlayer(Player tplayer)
	{
		// Example: a players[0] thing checked against players[2] gives 0, but against players[1]
		// gives 1 as long as it can be attacked.
		if (thingType.canBeAttacked == 1 && player != tplayer && (player == general.players[1] || tplayer == general.players[1]))
		{
			return 1;
		}
		return 0;
	}

	public void TakeDamage(float tdamage, Thing tkiller)
	{
		// hp may go below zero; any result of 0 or less kills the thing.
		hp -= tdamage;
		if (hp <= 0)
		{
			Die(tkiller);
		}
	}

	void Die(Thing tkiller)
	{
		// The frag is counted for the killer's player under the dead thing's type id.
		tkiller.player.thingsOfTypeFraggedEver[thingType.id] += 1;
		if (thingType.resourceTypeId != -1)
		{
			// Example: a Tree with richness 50 and a harvestingMultiplier of 2 pays "+100 Wood".
			int amount = thingType.richnessValue * general.harvestingMultiplier;
			tkiller.player.GetResource(thingType.resourceTypeId, amount);
			general.manageUI.CreateFlyingLabel(currentPos, "+" + amount + " " + manageContent.resourceTypes[thingType.resourceTypeId].name, tkiller.player.color);
		}

		DeadThing deadThing = Instantiate(generateMap.deadThingPrefab, transform.position, Quaternion.identity).GetComponent<DeadThing>();
		general.deadThings.Add(deadThing);
		circle.deadThings.Add(deadThing);
		deadThing.Init(circle, thingType, tkiller);

		// The killer gains xp equal to the dead thing's aiValue before this thing is removed.
		tkiller.GainXp(thingType.aiValue);
		DestroySimple();
	}

	/// <summary>
	/// Returns 1 when the thing became its next level, 0 otherwise.
	/// </summary>
	public int GainXp(int amount)
	{
		// Types with no next level never build up xp.
		if (thingType.nextLevelThingType == null)
		{
			return 0;
		}
		xp += amount;
		if (xp < thingType.xpToLevelUp)
		{
			return 0;
		}
		// Example: a Soldier needs 100 xp, so five Orc kills at 20 each make it a Veteran. The new
		// thing starts with full hp and 0 xp, any surplus is lost, and it counts as created.
		generateMap.CreateThing(currentPos.x, currentPos.y, thingType.nextLevelThingType, circle, player, null, 0);
		player.levelsGainedEver += 1;
		DestroySimple();
		return 1;
	}

	/// <summary>
	/// Reverses the list entries and the thingsOfType count that CreateThing made, but not the
	/// created-ever counter. Unity carries out the Destroy at the end of the frame.
	/// </summary>
	public void DestroySimple()
	{
		circle.RemoveThing(this);
		general.allThings.Remove(this);
		player.things.Remove(this);
		player.thingsOfType[thingType.id] -= 1;
		Destroy(gameObject);
	}

	public void ShowVisual()
	{
		visualGroup.SetActive(true);
	}

	public void HideVisual()
	{
		visualGroup.SetActive(false);
	}
}
