/*
 * Drives a freshly loaded game through Engine's presses and clicks to check building. A thing
 * button arms General.manageUI.creatingThing, and a left click in the player's start circle places
 * the thing and sets the resources the test expects. Holding shift keeps placement armed until a
 * right click. Placement fails in an undiscovered or hostile circle and without resources, a
 * circle badge shows and hides by owner, and a bonus building changes its circle's regen only
 * while it stands.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class BuyingTests
{
	[Fact]
	public void AThingButtonAndAClickBuyTheThingAndUnlockWhatRequiredIt()
	{
		General general = Game.Load();
		Player you = general.players[1];
		// No active object named Knight exists before the purchase, so the later NotNull shows the
		// purchase made it appear.
		Assert.Null(GameObject.Find("Knight"));

		Engine.Press("Barracks");
		// World point (2, -2) is expected to fall inside the player's start circle, as the next
		// assert checks.
		Engine.Click(2, -2, 0);

		Assert.Equal(1, general.playerStartCircle.HasThingOfPlayer(general.manageContent.thingTypes[26], you));
		Assert.Equal(new List<int> { 300, 450, 0, 0 }, you.resources);
		Assert.NotNull(GameObject.Find("Knight"));
		// A plain click without shift ends placement, so creatingThing.thingType is null again.
		Assert.Null(general.manageUI.creatingThing.thingType);
	}

	[Fact]
	public void ShiftKeepsPlacingUntilARightClick()
	{
		General general = Game.Load();

		// Each line is one Engine command: with LeftShift held both clicks place a soldier and
		// stay armed, the right click disarms, so the last click adds nothing to the count.
		Engine.Play(new StringReader("press Soldier\nhold LeftShift\nclick -2 -2\nclick -3 -2\nrelease LeftShift\nrclick 0 0\nclick -2 -3"));

		Assert.Equal(6, general.players[1].thingsOfType[10]);
		Assert.Null(general.manageUI.creatingThing.thingType);
	}

	[Fact]
	public void NothingIsPlacedWithoutResourcesNorInAHostileOrUndiscoveredCircle()
	{
		General general = Game.Load();
		Player you = general.players[1];
		Circle hostile = general.playerStartCircle.connectedCircles[0];
		// A thing owned by player 0 in the neighbouring circle makes that circle hostile to the
		// player.
		Game.NewThing(general, 5, hostile, 0);
		hostile.Discover(0);
		int things = general.allThings.Count;

		Engine.Press("Soldier");
		// The boss circle and then the hostile circle are both refused, yet placement must still
		// be armed afterwards.
		Engine.Click(general.bossCircle.currentPos.x, general.bossCircle.currentPos.y, 0);
		Engine.Click(hostile.currentPos.x, hostile.currentPos.y, 0);
		Assert.NotNull(general.manageUI.creatingThing.thingType);
		// With resources[0] cut to 10, the click in the start circle places nothing, and placement
		// still ends, as the last two asserts check.
		you.resources[0] = 10;
		Engine.Click(-2, -2, 0);

		Assert.Equal(things, general.allThings.Count);
		Assert.Null(general.manageUI.creatingThing.thingType);
	}

	[Fact]
	public void ABadgeShowsOwnerAndStrengthHidesForPlayerOneAndGoesWhenClicked()
	{
		General general = Game.Load();
		Circle next = general.playerStartCircle.connectedCircles[0];
		Game.NewThing(general, 5, next, 0);
		next.Discover(0);
		CircleBadge badge = next.circleBadge;
		// The badge text is "Owner: " plus the owner's name, a newline, then "Strength: " plus the
		// owner's combined AI value.
		Assert.Equal("Owner: " + next.owner.name + "\nStrength: " + next.ownerCombinedAIValue, badge.text.text);
		Assert.True(next.ownerCombinedAIValue > 0);

		next.RefreshOwnerAndTheAIValue(general.players[1]);
		// One frame must pass after the owner changes to player 1 before the badge's visual object
		// is inactive.
		Engine.Step();
		Assert.False(badge.visualObject.activeSelf);

		Engine.Click(badge.transform.position.x, badge.transform.position.y, 0);
		Engine.Press("Help");
		// After the badge is clicked and Help is pressed, the badge compares equal to null, so it
		// has been destroyed, and no active Help object is left.
		Assert.True(badge == null);
		Assert.Null(GameObject.Find("Help"));
	}

	[Fact]
	public void ABonusBuildingChangesItsCircleForItsPlayerWhileItStands()
	{
		General general = Game.Load();
		Circle start = general.playerStartCircle;
		Thing soldier = start.things.Find(t => t.thingType.id == 10);
		Engine.Press("Shrine");
		Engine.Click(2, -2, 0);
		Thing shrine = start.things.Find(t => t.thingType.id == 2);
		// The shrine's factor applies only to player 1's entry; player 2's stays at 1.
		Assert.Equal(3f, start.realRegenFactors[1]);
		Assert.Equal(1f, start.realRegenFactors[2]);

		soldier.hp = 50;
		Engine.Wait(1);
		// Wait(1) runs 50 frames of 0.02 s, and hp from 50 is expected to rise by about 3, landing
		// between 52.9 and 53.1.
		Assert.InRange(soldier.hp, 52.9f, 53.1f);

		shrine.DestroySimple();
		// Once the shrine is gone the circle's factor for player 1 is back to 1.
		Assert.Equal(1f, start.realRegenFactors[1]);
	}
}
