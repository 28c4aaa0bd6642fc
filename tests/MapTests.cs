using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapTests
{
	[Fact]
	public void NewGameMakesAReachableMapWithPlayersBaseAndButtons()
	{
		General general = Game.Load();
		ManageContent content = general.manageContent;

		Assert.Equal(25, general.circles.Count);
		// A path is searched from the start circle to every circle, the start itself included, so
		// any circle cut off from the rest fails here.
		Assert.All(general.circles, c => Assert.NotEmpty(general.DoAstar(general.playerStartCircle, c)));
		Assert.Equal(new string[] { "Monsters", "You", "Evil Kingdom" }, general.players.ConvertAll(p => p.name).ToArray());
		Assert.Equal(new List<int> { 500, 500, 0, 0 }, general.players[1].resources);

		Circle start = general.playerStartCircle;
		Assert.Equal(Vector2.zero, start.currentPos);
		Assert.Equal(1, start.isDiscovered);
		Assert.Equal(1, start.HasThingOfPlayer(content.thingTypes[23], general.players[1]));
		Assert.Equal(0, start.ContainsHostilesToPlayer(general.players[1]));
		// Each thing type must have a button named after it exactly when it is buildable and
		// unlocked, and no button otherwise.
		foreach (ThingType thingType in content.thingTypes)
		{
			GameObject button = GameObject.Find(thingType.name);
			Assert.Equal(thingType.isBuildable == 1 && thingType.locked == 0, button != null && button.GetComponent<Button>() != null);
		}
	}

	[Fact]
	public void StartingAgainLeavesNothingOfTheLastMap()
	{
		General general = Game.Load();
		Circle oldStart = general.playerStartCircle;
		Thing oldThing = general.allThings[0];
		GameObject oldButton = GameObject.Find("Soldier");

		Engine.Press("Menu");
		Engine.Press("Start");

		// Unity objects compare equal to null once destroyed, so this checks that going back to
		// the menu destroyed the old start circle, thing and button.
		Assert.True(oldStart == null && oldThing == null && oldButton == null);
		Assert.Equal(25, general.circles.Count);
		// No thing may keep pointing at a circle of the previous map.
		Assert.All(general.allThings, t => Assert.Contains(t.circle, general.circles));
		Assert.NotNull(GameObject.Find("Soldier"));
	}

	[Fact]
	public void AStarFindsTheShortestPathOrNone()
	{
		General general = Game.Load(false);
		// A two-by-three grid twelve units apart; alone at (36, 36) is never linked.
		Circle a = Game.NewCircle(general, 0, 0), b = Game.NewCircle(general, 12, 0), c = Game.NewCircle(general, 24, 0);
		Circle d = Game.NewCircle(general, 0, 12), e = Game.NewCircle(general, 12, 12), f = Game.NewCircle(general, 24, 12);
		Circle alone = Game.NewCircle(general, 36, 36);
		general.generateMap.Link(a, d, 1);
		general.generateMap.Link(d, e, 0);
		general.generateMap.Link(e, f, 0);
		general.generateMap.Link(c, f, 1);
		general.generateMap.Link(a, b, 0);
		general.generateMap.Link(b, c, 0);

		// From a to c, a-b-c has three circles and a-d-e-f-c has five, so the shorter one must
		// win; the returned path holds both ends.
		Assert.Equal(new List<Circle> { a, b, c }, general.aStar.Search(a, c));
		Assert.Equal(new List<Circle> { d, e, f }, general.aStar.Search(d, f));
		// With no link to alone, the search gives an empty list.
		Assert.Empty(general.aStar.Search(a, alone));
	}

	[Fact]
	public void ARandomCutCanTakeTheLastLink()
	{
		General general = Game.Load(false);
		int lastCut = 0;
		// Thirty fresh three-link stars; middle links to a left circle, a right circle and last.
		for (int i = 0; i < 30; i++)
		{
			Circle middle = Game.NewCircle(general, 12, 12);
			Circle last = Game.NewCircle(general, 12, 24);
			general.generateMap.Link(Game.NewCircle(general, 0, 12), middle, 0);
			general.generateMap.Link(middle, Game.NewCircle(general, 24, 12), 0);
			general.generateMap.Link(middle, last, 1);

			middle.DisconnectARandomConnection(2);

			// One of middle's three links is removed, leaving two.
			Assert.Equal(2, middle.connectedCircles.Count);
			lastCut += last.connectedCircles.Count == 0 ? 1 : 0;
		}
		// The seeded cut must take last's link in at least one run and not in all thirty.
		Assert.InRange(lastCut, 1, 29);
	}

	[Fact]
	public void WipeOutEverythingRemovesAllThings()
	{
		General general = Game.Load();
		Circle start = general.playerStartCircle;
		Assert.True(start.things.Count > 2);

		start.WipeOutEverything();

		Assert.Empty(start.things);
		Assert.Empty(general.allThings);
	}
}
