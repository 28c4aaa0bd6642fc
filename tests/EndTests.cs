/*
 * Runs whole games through Engine to check how a level ends. One test checks victory, the result
 * text and a restart that builds a fresh map. One checks defeat after the start circle is wiped
 * out. One checks that a pause freezes positions and levelDuration until Resume.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EndTests
{
	[Fact]
	public void HoldingEveryCircleFreeOfHostilesIsAVictoryAndRestartMakesAFreshMap()
	{
		General general = Game.Load(false);
		// mapSize is set before Start is pressed, and the result text expects one circle in all.
		general.mapSize = 1;
		Engine.Press("Start");
		Circle oldStart = general.playerStartCircle;

		// Wait(5.1f) runs frames while t < 5.09, which is 256 steps of 0.02 s, and the result text
		// reports this as 5 s.
		Engine.Wait(5.1f);

		Assert.Equal(1, general.levelFinishResult);
		Assert.Equal(1, general.isPaused);
		Assert.Equal("Victory!\nDifficulty: Beginner\nTime: 5 s\nCircles discovered: 1 of 1\nUnits created: 8\nUnits fragged: 0", GameObject.Find("Result").GetComponent<Text>().text);

		Engine.Press("Restart");
		// The old start circle now equals null, so Restart destroyed the old map.
		Assert.True(oldStart == null);
		Assert.Equal(0, general.levelIsFinished);
		Assert.Equal(0, general.isPaused);
		Assert.Null(GameObject.Find("Result"));
	}

	[Fact]
	public void LosingEverythingIsADefeatOnceTheCirclesHide()
	{
		General general = Game.Load();
		// With nothing left in the start circle, 11 seconds, or 550 frames, are enough for the
		// defeat to be shown.
		general.playerStartCircle.WipeOutEverything();

		Engine.Wait(11);

		Assert.Equal(1, general.levelIsFinished);
		Assert.Equal(0, general.levelFinishResult);
		Assert.StartsWith("Defeat!", GameObject.Find("Result").GetComponent<Text>().text);
	}

	[Fact]
	public void APausedGameDoesNotMoveUntilResumed()
	{
		General general = Game.Load();
		Engine.Wait(1);
		Engine.Press("Menu");
		// Positions and duration are taken after the pause, so 30 seconds of frames must leave
		// both unchanged.
		List<Vector2> positions = general.allThings.ConvertAll(t => t.currentPos);
		float duration = general.levelDuration;

		Engine.Wait(30);

		Assert.Equal(positions, general.allThings.ConvertAll(t => t.currentPos));
		Assert.Equal(duration, general.levelDuration);
		Engine.Press("Resume");
		Engine.Wait(1);
		// One second after Resume at least one thing has moved and levelDuration has grown again.
		Assert.NotEqual(positions, general.allThings.ConvertAll(t => t.currentPos));
		Assert.True(general.levelDuration > duration);
	}
}
