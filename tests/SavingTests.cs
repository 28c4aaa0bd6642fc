/*
 * Checks that saving and loading restore a game exactly. State turns circles, players and things
 * into strings, with circles given as indexes into general.circles, so snapshots from different
 * objects can be compared. Each test first points Application.persistentDataPath at an empty
 * temporary folder, so loading only sees saves made in that test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class SavingTests
{
	static List<string> State(General general)
	{
		List<string> state = new List<string>();
		foreach (Circle c in general.circles)
		{
			// Links are sorted indexes, so the order of connectedCircles does not change the
			// snapshot.
			List<int> links = c.connectedCircles.ConvertAll(o => general.circles.IndexOf(o));
			links.Sort();
			state.Add(c.currentPos + " " + c.isDiscovered + " " + c.contentIsCreated + " " + c.owner.id + " " + c.terrainType.id + " " + string.Join(",", links));
		}
		foreach (Player p in general.players)
		{
			state.Add(string.Join(",", p.resources) + " " + string.Join(",", p.thingsOfType) + " " + string.Join(",", p.thingsOfTypeCreatedEver) + " " + string.Join(",", p.thingsOfTypeFraggedEver) + " " + p.levelsGainedEver);
		}
		foreach (Thing t in general.allThings)
		{
			state.Add(t.thingType.id + " " + t.player.id + " " + general.circles.IndexOf(t.circle) + " " + t.currentPos + " " + t.hp + " " + t.xp);
		}
		return state;
	}

	static void LoadSavedGame(General general)
	{
		Engine.Press("Menu");
		Engine.Press("Load");
		// Loading runs over several engine steps; it counts as done when loadingDelay reaches
		// -999f.
		while (general.loadingDelay != -999f)
		{
			Engine.Step();
		}
	}

	static string NewSaveFolder()
	{
		// A new GUID per call gives each test its own folder.
		string folder = Path.Combine(Path.GetTempPath(), "CirclesTest" + Guid.NewGuid());
		Directory.CreateDirectory(folder);
		Application.persistentDataPath = folder;
		return folder;
	}

	[Fact]
	public void ASavedGameComesBackAsItWas()
	{
		NewSaveFolder();
		General general = Game.Load();
		Engine.Press("Barracks");
		Engine.Click(2, -2, 0);
		Engine.Wait(10);
		// Changes the start circle through player 2 after building and waiting, so the save
		// differs from a newly started map.
		general.playerStartCircle.RefreshOwnerAndTheAIValue(general.players[2]);
		Engine.Press("Save");
		List<string> saved = State(general);

		Engine.Press("Menu");
		// A new game is started before loading, so a matching state can only come from the saved
		// file.
		Engine.Press("Start");
		LoadSavedGame(general);

		Assert.Equal(saved, State(general));
		Assert.NotNull(GameObject.Find("Knight"));
		Assert.NotNull(GameObject.Find("Resources"));
		Assert.Equal(0, general.isPaused);
	}

	[Fact]
	public void LoadingWithoutASavedGameChangesNothing()
	{
		NewSaveFolder();
		General general = Game.Load();
		List<string> before = State(general);
		StringWriter output = new StringWriter();
		// Console output is captured to check the message, then standard output is restored.
		Console.SetOut(output);

		LoadSavedGame(general);

		Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
		Assert.Contains("No saved game", output.ToString());
		Assert.Equal(before, State(general));
	}
}
