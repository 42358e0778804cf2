/*
 * Each test builds a Play, which sends console output to a log, can write a saved game with 1000
 * cash at a tutorial step into a new temporary file, starts the host on that file and, by default,
 * presses Play and waits out the loading screen. The helpers pass command lines to the host;
 * Dispose puts the console back, makes the store answer unpaid again and deletes the file. Tests
 * run one at a time because the console, the singletons and the saved preferences are shared.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game started from the host's scene, driven by the host's commands.</summary>
public class Play : IDisposable
{
	static readonly TextWriter console = Console.Out;
	public readonly StringWriter log = new StringWriter();
	public readonly string saved = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
	public Host host;

	/// <summary>A returning player's saved game at that tutorial step, or a new player when null.</summary>
	public Play(GameManager.TutorialState? step = GameManager.TutorialState.GotReward, bool play = true)
	{
		// The host's printed output is kept in log so tests can read it.
		Console.SetOut(log);
		if (step != null)
		{
			// The save is written before the host starts, so Account.Awake finds the cash key and
			// loads it.
			PlayerPrefs.UseFile(saved);
			PlayerPrefs.SetFloat("cash", 1000);
			PlayerPrefs.SetInt("tutorialState", (int)step);
			PlayerPrefs.Save();
		}
		host = new Host(log, saved);
		host.Start();
		// Three seconds match the loading screen's default time.
		if (play) Do("press InterfaceManager PlayGame", "wait 3");
	}

	public GameManager Game { get { return GameManager.instance; } }
	public InterfaceManager UI { get { return InterfaceManager.instance; } }
	public Account Account { get { return Account.instance; } }
	public FuelTank Tank { get { return Game.player.setup.fuelTanks[0]; } }

	public void Do(params string[] lines)
	{
		foreach (string line in lines) host.Do(line);
	}

	public void StopAt(Transform place)
	{
		Do("drive " + place.position.x + " " + place.position.z, "stop", "wait 1");
	}

	public MissionPoint Mission(string name)
	{
		return GameObject.Find(name).GetComponent<MissionPoint>();
	}

	/// <summary>Takes the first job of the Harbour's board.</summary>
	public Goal.thisGoal TakeJob()
	{
		StopAt(Mission("Harbour").transform);
		Do("press QuestEntry1 OnClick", "press InterfaceManager AcceptQuest");
		return Game.currentGoal;
	}

	public void Dispose()
	{
		// Resetting this makes the next test's purchases fail unless it asks otherwise.
		Unibill.Unibiller.answerPaid = false;
		Console.SetOut(console);
		File.Delete(saved);
	}
}
