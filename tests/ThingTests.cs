/*
 * Checks unit behaviour in a started game: exploring, kills, frag spawns, experience levels, who
 * may fight whom, and enemy marches. Units are picked from the start circle by thing type id, and
 * extra ones are made with Game.NewThing on a chosen circle for player 0, 1 or 2 (Monsters, You,
 * Evil Kingdom). Engine.Wait advances game time so movement and fighting can happen.
 */
using UnityEngine;
using Xunit;

public class ThingTests
{
	[Fact]
	public void UnitsWalkIntoHiddenCirclesNextToTheStartAndDiscoverThem()
	{
		General general = Game.Load();
		Circle start = general.playerStartCircle;
		// Right after the start every neighbour is still hidden.
		Assert.All(start.connectedCircles, c => Assert.Equal(0, c.isDiscovered));

		Engine.Wait(10);

		// Ten seconds later at least one neighbour has been discovered, got its content and badge,
		// and holds a thing of player 1.
		Assert.Contains(start.connectedCircles, c => c.isDiscovered == 1 && c.contentIsCreated == 1 && c.circleBadge != null && c.ContainsPlayerThings(general.players[1]) == 1);
	}

	[Fact]
	public void AKillIsCountedPaysItsResourceAndLeavesADeadThing()
	{
		General general = Game.Load();
		Circle start = general.playerStartCircle;
		Player you = general.players[1];
		Thing soldier = start.things.Find(t => t.thingType.id == 10);
		Thing tree = Game.NewThing(general, 0, start, 0);

		// Damage equal to the full hp kills the tree outright.
		tree.TakeDamage(tree.hp, soldier);

		Assert.True(tree == null);
		Assert.Equal(1, you.thingsOfTypeFraggedEver[0]);
		// The kill adds 50 times harvestingMultiplier to resource 0, which started at 500.
		Assert.Equal(500 + 50 * general.harvestingMultiplier, you.resources[0]);
		Assert.Single(start.deadThings);
		// The dead thing is listed both on the circle and globally.
		Assert.Equal(start.deadThings, general.deadThings);
	}

	[Fact]
	public void AKillByAFragTypeLeavesNewThingsForTheKiller()
	{
		General general = Game.Load();
		Circle start = general.playerStartCircle;
		Player you = general.players[1];
		Thing necromancer = start.things.Find(t => t.thingType.id == 27);
		Thing wolf = Game.NewThing(general, 5, start, 0);

		wolf.TakeDamage(wolf.hp, necromancer);
		general.Pause();
		// After the kill by type 27, waiting 4.1 s leaves one type 28 thing for player 1; it is
		// not counted as created, and no dead thing remains.
		Engine.Wait(4.1f);

		Assert.Equal(1, you.thingsOfType[28]);
		Assert.Equal(0, you.thingsOfTypeCreatedEver[28]);
		Assert.Empty(general.deadThings);
	}

	[Fact]
	public void GainXpLevelsUpOnlyWhereThereIsANextLevel()
	{
		General general = Game.Load();
		Circle start = general.playerStartCircle;
		Player you = general.players[1];
		Thing soldier = start.things.Find(t => t.thingType.id == 10);

		Assert.Equal(0, soldier.GainXp(50));
		// The first 50 xp does not level up; the second does, replacing the soldier with a type 11
		// thing and counting one level.
		Assert.Equal(1, soldier.GainXp(50));
		Assert.True(soldier == null);
		Assert.Equal(1, start.HasThingOfPlayer(general.manageContent.thingTypes[11], you));
		Assert.Equal(1, you.levelsGainedEver);

		Thing hero = Game.NewThing(general, 12, start, 1);
		// Type 12 has no next level, so even 1000 xp returns 0 and the hero stays.
		Assert.Equal(0, hero.GainXp(1000));
		Assert.True(hero != null);
		Assert.Equal(1, you.levelsGainedEver);
	}

	[Fact]
	public void OnlyFightsWithPlayerOneCount()
	{
		General general = Game.Load();
		Circle start = general.playerStartCircle;
		Thing soldier = start.things.Find(t => t.thingType.id == 10);
		Thing wolf = Game.NewThing(general, 5, start, 0);
		Thing orc = Game.NewThing(general, 7, start, 2);

		// Only pairs with player 1 on one side can fight; Monsters and Evil Kingdom ignore each
		// other.
		Assert.Equal(0, wolf.CanBeFoughtByPlayer(general.players[0]));
		Assert.Equal(0, wolf.CanBeFoughtByPlayer(general.players[2]));
		Assert.Equal(0, orc.CanBeFoughtByPlayer(general.players[0]));
		Assert.Equal(1, wolf.CanBeFoughtByPlayer(general.players[1]));
		Assert.Equal(1, orc.CanBeFoughtByPlayer(general.players[1]));
		Assert.Equal(1, soldier.CanBeFoughtByPlayer(general.players[2]));
	}

	[Fact]
	public void EvilKingdomUnitsMarchOnPlayerOneAndFightThere()
	{
		General general = Game.Load();
		Circle start = general.playerStartCircle;
		Thing playerBase = start.things.Find(t => t.thingType.id == 23);
		// Mobile units are removed so only fixed things such as the base stay at the start.
		foreach (Thing unit in start.things.FindAll(t => t.thingType.isMobile == 1))
		{
			unit.DestroySimple();
		}
		Thing orc = Game.NewThing(general, 7, start.connectedCircles[0], 2);

		Engine.Wait(15);

		// After 15 s the orc has moved from a neighbour onto the start circle and damaged the
		// base.
		Assert.Same(start, orc.circle);
		Assert.True(playerBase.hp < playerBase.thingType.hp);
	}
}
