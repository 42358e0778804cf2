using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests
{
	[Fact]
	public void StartMenuThenPlay()
	{
		// This setup leaves the start menu up, so the interface stays hidden until PlayGame is
		// pressed.
		using (Play p = new Play(null, false))
		{
			Assert.True(p.UI.startMenu.enabled && p.UI.houseAd.GetComponent<MeshRenderer>().enabled);
			Assert.False(p.UI.Interface.enabled);
			p.Do("press InterfaceManager PlayGame");
			Assert.Equal(p.Account.currentGarage.spawnPoint.position, p.Game.player.transform.position);
			Assert.Equal(p.Game.player.transform.position, p.Game.cellManager.currentCell.transform.position);
			Assert.Equal("$1,000", p.UI.Cash.Text);
			Assert.Contains("GameStarted/Load", p.log.ToString());
			// The start menu stays up through the fake load and gives way only after the 3 second
			// wait.
			Assert.True(p.UI.startMenu.enabled);
			p.Do("wait 3");
			Assert.True(p.UI.Interface.enabled);
			Assert.False(p.UI.startMenu.enabled);
		}
	}

	[Fact]
	public void MissionBoardNearestFirstAtLevelsAroundThePlayers()
	{
		using (Play p = new Play())
		{
			MissionPoint harbour = p.Mission("Harbour");
			p.StopAt(harbour.transform);
			List<Goal.thisGoal> board = p.Game.Goals.ToList();
			Assert.Equal(6, board.Count);
			// Jobs are sorted nearest first, and the quest log lists them in the same order.
			Assert.Equal(board.OrderBy(g => g.Distance), board);
			Assert.Equal(board, p.UI.QuestEntries.Select(e => e.goal));
			Assert.True(p.UI.QuestLogScreen.enabled && !p.UI.Interface.enabled);
			// At level 0 the first four jobs are level 0, which always ends at the pickup's first link.
			MissionPoint pickup = harbour.parameters.otherMissionPoints[0];
			Assert.True(board.Count(g => g.End == pickup.parameters.otherMissionPoints[0].parameters.cargoSpawn) >= 4);
			// Leaving and coming back to the same point gives the same board. Another point gives
			// a fresh board that shares no job with it.
			p.Do("press InterfaceManager QuestLogClose", "drive 300 80");
			p.StopAt(harbour.transform);
			Assert.Equal(board, p.Game.Goals);
			Assert.True(p.UI.QuestLogScreen.enabled);
			p.StopAt(p.Mission("Sawmill").transform);
			Assert.Empty(board.Intersect(p.Game.Goals));
		}
	}

	[Fact]
	public void ChooseAndTakeAJob()
	{
		using (Play p = new Play())
		{
			p.StopAt(p.Mission("Harbour").transform);
			// Accepting with nothing selected takes no job and keeps the log open.
			p.Do("press InterfaceManager AcceptQuest");
			Assert.Null(p.Game.currentGoal);
			Assert.True(p.UI.QuestLogScreen.enabled);
			p.Do("press QuestEntry2 OnClick");
			// QuestEntry2 is the second entry, so its index is 1.
			Goal.thisGoal goal = p.UI.QuestEntries[1].goal;
			Assert.Same(p.UI.QuestEntries[1], p.UI.selectedQuest);
			Assert.True(p.UI.QuestMarkers.FindChild(goal.NameStart).GetComponent<dfSprite>().enabled);
			Assert.True(p.UI.QuestMarkers.FindChild(goal.NameEnd).GetComponent<dfSprite>().enabled);
			p.Do("press InterfaceManager AcceptQuest");
			Assert.Same(goal, p.Game.currentGoal);
			Assert.Equal(goal.CargoPickup.position, goal.CargoInstance.transform.position);
			Assert.True(p.Game.endZone.activeSelf);
			Assert.Equal(goal.CargoPickup.position, p.Game.endZone.transform.position);
			Assert.Same(p.Game.endZone.transform, p.Game.ArrowTarget);
			Assert.False(p.UI.QuestLogScreen.enabled || p.Game.missionContainer.gameObject.activeSelf);
		}
	}

	[Fact]
	public void QuitAJobFromThePauseScreen()
	{
		using (Play p = new Play())
		{
			GameObject cargo = p.TakeJob().CargoInstance;
			p.Do("key Escape");
			Assert.True(p.UI.PauseScreen.enabled);
			// Pausing sets the time scale to 0, and quitting the job restores it to 1.
			Assert.Equal(0, Time.timeScale);
			p.Do("press InterfaceManager QuitMission");
			Assert.True(cargo == null);
			Assert.Null(GameObject.Find("CounterWeight"));
			Assert.Null(p.Game.currentGoal);
			Assert.False(p.Game.endZone.activeSelf || p.UI.PauseScreen.enabled);
			Assert.Equal(1, Time.timeScale);
			// Quitting the job makes Cells[4] the current cell again.
			Assert.Same(p.Game.cellManager.Cells[4], p.Game.cellManager.currentCell);
		}
	}

	[Fact]
	public void TrafficCrashesAndGoesBackToThePool()
	{
		using (Play p = new Play())
		{
			Assert.Equal(2, MyWaypointManager.instance.NPCsPresent);
			Goal.thisGoal goal = p.TakeJob();
			p.StopAt(MyWaypointManager.instance.NPCs[0]);
			NPC[] crashed = MyWaypointManager.instance.NPCs.Select(n => n.GetComponent<NPC>()).Where(n => n.stopMovement).ToArray();
			Assert.NotEmpty(crashed);
			// Each crashed car adds 50 to the penalty, so two crashes give 100.
			Assert.Equal(50 * crashed.Length, goal.Penalty);
			// A crashed car becomes a solid body under gravity. Once it is 900 units away it goes
			// back to the pool as a trigger without gravity.
			Assert.True(crashed[0].rigidbody.useGravity && !crashed[0].collider.isTrigger);
			Assert.True(p.UI.collisionScreen.enabled);
			p.Do("wait 2");
			Assert.False(p.UI.collisionScreen.enabled);
			p.Do("drive 0 900");
			Assert.True(MyWaypointManager.instance.NPCsPresent < 2);
			Assert.True(!crashed[0].stopMovement && crashed[0].collider.isTrigger && !crashed[0].rigidbody.useGravity);
		}
	}

	[Fact]
	public void RefuelPaysForTheMissingFuelButNotWithoutCash()
	{
		using (Play p = new Play())
		{
			p.StopAt(GameObject.Find("FuelStation1").transform);
			// The tank holds 100 and fuel costs 2 a unit. At 40 fuel, the missing 60 cost 120.
			float missing = 100 - p.Tank.currentFuel;
			Assert.True(p.UI.RefuelScreen.enabled);
			Assert.Equal(p.UI.IntToCash(missing * 2) + "?", p.UI.RefuelPrice.Text);
			p.Do("press InterfaceManager Refuel");
			Assert.Equal(1000 - missing * 2, p.Account.cash, 3);
			Assert.Equal(100, p.Tank.currentFuel);
			Assert.False(p.UI.RefuelScreen.enabled);
			p.Account.cash = 0;
			p.Do("drive 0 0", "press GameManager Refuel", "press InterfaceManager Refuel");
			// With no cash, refuelling does nothing and the screen stays open.
			Assert.True(p.Tank.currentFuel < 100 && p.UI.RefuelScreen.enabled);
			p.Do("press InterfaceManager CloseRefuelScreen");
			Assert.False(p.UI.RefuelScreen.enabled);
		}
	}

	[Fact]
	public void SleepPaysForTheFatigueButNotWithoutCash()
	{
		using (Play p = new Play())
		{
			p.StopAt(GameObject.Find("Motel1").transform);
			float fatigue = p.Account.fatigue;
			Assert.True(fatigue > 0 && p.UI.SleepScreen.enabled);
			// The price shown is the fatigue itself, at 1 a point, so 40 fatigue costs 40.
			Assert.Equal(p.UI.IntToCash(fatigue / 100 * 100) + "?", p.UI.SleepPrice.Text);
			p.Do("press InterfaceManager Sleep");
			Assert.Equal(1000 - fatigue, p.Account.cash, 3);
			Assert.Equal(0, p.Account.fatigue);
			Assert.False(p.UI.SleepScreen.enabled);
			p.Account.cash = 0;
			p.Do("drive 0 0", "press GameManager Sleep", "press InterfaceManager Sleep");
			Assert.True(p.Account.fatigue > 0 && p.UI.SleepScreen.enabled);
			p.Do("press InterfaceManager CloseSleepScreen");
			Assert.False(p.UI.SleepScreen.enabled);
		}
	}

	[Fact]
	public void HudBarsFollowAndWarnUnderAFifth()
	{
		using (Play p = new Play())
		{
			// Fuel starts just above a fifth of 100, so the drive takes it below. A fatigue of 85
			// leaves 15 on the bar, which is also below a fifth.
			p.Tank.currentFuel = 21;
			p.Account.fatigue = 85;
			p.Do("drive 0 40");
			Assert.Equal(p.Tank.currentFuel, p.UI.Fuel.Value);
			Assert.Equal(100 - p.Account.fatigue, p.UI.Fatigue.Value);
			Assert.True(p.Game.lowFuel && p.Game.lowFatigue);
			Color before = p.UI.FuelIcon.Color;
			p.Do("wait 0.5");
			// While a bar is low its icon flashes. It returns to white once both bars recover.
			Assert.NotEqual(before, p.UI.FuelIcon.Color);
			p.Do("press InterfaceManager Refuel", "press InterfaceManager WatchAdForCoffee", "wait 1");
			Assert.False(p.Game.lowFuel || p.Game.lowFatigue);
			Assert.Equal(Color.white, p.UI.FuelIcon.Color);
		}
	}

	[Fact]
	public void OutOfFuelOffersRoadsideFuelOnce()
	{
		using (Play p = new Play())
		{
			p.Tank.currentFuel = 2;
			p.Do("drive 0 100");
			Assert.Contains("out of fuel", p.log.ToString());
			Assert.True(p.UI.AAAFuel.enabled && p.UI.AAAFuelHalfButton.enabled);
			// Roadside fuel costs 4 a unit: 400 for a full tank and 200 for half. The two buys
			// take cash from 1000 to 800, then to 600.
			Assert.Equal(p.UI.IntToCash(100 * 4) + "?", p.UI.AAAFuelPrice.Text);
			Assert.Equal(p.UI.IntToCash(50 * 4) + "?", p.UI.AAAFuelHalfPrice.Text);
			p.Do("press InterfaceManager CloseAAAFuel", "wait 1");
			// Once closed, the offer does not come back by itself, but its buy buttons still work.
			Assert.False(p.UI.AAAFuel.enabled);
			p.Do("press InterfaceManager BuyHalfAAAFuel");
			Assert.Equal(800, p.Account.cash);
			Assert.Equal(50, p.Tank.currentFuel);
			p.Do("press InterfaceManager BuyAAAFuel");
			Assert.Equal(600, p.Account.cash);
			Assert.Equal(100, p.Tank.currentFuel);
		}
	}

	[Fact]
	public void RoadsideTowRestartsTheJob()
	{
		using (Play p = new Play())
		{
			p.TakeJob();
			p.Do("press InterfaceManager OpenAAACrash");
			// The tow costs 300 and drops the current job.
			Assert.Equal("$300?", p.UI.AAACrashPrice.Text);
			p.Do("press InterfaceManager BuyAAACrash");
			Assert.Equal(700, p.Account.cash);
			Assert.Null(p.Game.currentGoal);
			Assert.False(p.UI.AAACrash.enabled || p.Game.endZone.activeSelf);
			p.Do("press InterfaceManager OpenAAACrash", "press InterfaceManager CloseAAACrash");
			Assert.False(p.UI.AAACrash.enabled);
		}
	}

	[Fact]
	public void VideoRewardsAreGivenOnce()
	{
		using (Play p = new Play())
		{
			p.Tank.currentFuel = 10;
			p.Do("press InterfaceManager WatchAdForFuel");
			Assert.Equal(100, p.Tank.currentFuel);
			p.Account.fatigue = 60;
			p.Do("press InterfaceManager WatchAdForCoffee");
			Assert.Equal(0, p.Account.fatigue);
			p.Account.fatigue = 60;
			// With no ad watched, the reward call grants nothing, so each watched ad pays only
			// once.
			p.Do("press InterfaceManager giveVideoReward");
			Assert.Equal(60, p.Account.fatigue);
		}
	}

	[Fact]
	public void StoreAnswersUnpaidAndGrantsOnlyWhenPaid()
	{
		string[] buys = { "BuyPack1", "BuyPack2", "BuyPack3", "BuyPack4", "BuyPack5", "BuyPack6", "BuyFuel", "BuyCoffee", "BuyAAAFuel", "BuyAAATow" };
		using (Play p = new Play())
		{
			p.Tank.currentFuel = 10;
			foreach (string buy in buys) p.Do("press UnibillManager " + buy);
			// Until answerPaid is set, each of the 10 purchases fails and grants nothing.
			Assert.Equal(10, p.log.ToString().Split("Purchase failed").Length - 1);
			Assert.Equal(1000, p.Account.cash);
			Assert.Equal(10, p.Tank.currentFuel);
			Unibill.Unibiller.answerPaid = true;
			p.Do(buys.Take(6).Select(b => "press UnibillManager " + b).ToArray());
			// The six packs pay 47325 in total, so cash ends at 48325.
			Assert.Equal(1000 + 750 + 1575 + 4125 + 8625 + 13500 + 18750, p.Account.cash);
			p.Do("press UnibillManager BuyFuel");
			Assert.Equal(100, p.Tank.currentFuel);
			p.Tank.currentFuel = 10;
			p.Account.fatigue = 50;
			p.Do("press UnibillManager BuyAAAFuel", "press UnibillManager BuyCoffee");
			Assert.Equal((100f, 0f), (p.Tank.currentFuel, p.Account.fatigue));
			p.TakeJob();
			p.Do("press UnibillManager BuyAAATow");
			Assert.Null(p.Game.currentGoal);
		}
	}

	[Fact]
	public void PauseQuitAndGoOnFromTheSavedGame()
	{
		using (Play p = new Play())
		{
			p.Do("key Escape");
			float time = Time.time;
			p.Do("wait 1");
			// Time.time does not advance while paused.
			Assert.True(p.UI.PauseScreen.enabled && Time.time == time);
			p.Do("press InterfaceManager ClosePauseScreen");
			Assert.False(p.UI.PauseScreen.enabled);
			Assert.Equal(1, Time.timeScale);
			p.Account.cash = 1234;
			p.Account.playerLevel = 3;
			p.Game.tutorialState = GameManager.TutorialState.Done;
			p.Do("press InterfaceManager QuitGame");
			Assert.True(Engine.quit);
			// A new Host on the same log and save file must restart from the saved cash, level and
			// tutorial state.
			p.host = new Host(p.log, p.saved);
			p.host.Start();
			Assert.Equal((1234f, 3, GameManager.TutorialState.Done), (p.Account.cash, p.Account.playerLevel, p.Game.tutorialState));
		}
	}

	[Fact]
	public void MapsZoomWithinBoundsAndToggle()
	{
		using (Play p = new Play())
		{
			// Three zoom-ins reach the maximum and six zoom-outs reach the minimum. Further
			// presses stay clamped.
			p.Do("press InterfaceManager ZoomIn", "press InterfaceManager ZoomIn", "press InterfaceManager ZoomIn");
			Assert.Equal(p.UI.MiniMapBase.maxZoom, p.UI.MiniMapBase.zoom);
			for (int i = 0; i < 6; i++) p.Do("press InterfaceManager ZoomOut");
			Assert.Equal(p.UI.MiniMapBase.minZoom, p.UI.MiniMapBase.zoom);
			p.Do("press InterfaceManager OpenWorldmap");
			Assert.True(p.UI.worldMap.activeSelf);
			p.Do("press InterfaceManager OpenWorldmap");
			Assert.False(p.UI.worldMap.activeSelf);
		}
	}

	[Fact]
	public void DrivingButtonsSetTheControllerInputs()
	{
		using (Play p = new Play())
		{
			AxisCarController car = p.Game.player.GetComponent<AxisCarController>();
			p.Do("press InterfaceManager ThrottlePressed", "press InterfaceManager BrakePressed", "press InterfaceManager LeftPressed");
			// Left steers at -1 and right at +1, and releasing sets the input back to 0.
			Assert.Equal((1f, 1f, -1f), (car.throttleButtonInput, car.brakeButtonInput, car.steerAxisInput));
			p.Do("press InterfaceManager ThrottleReleased", "press InterfaceManager BrakeReleased", "press InterfaceManager LeftReleased", "press InterfaceManager RightPressed");
			Assert.Equal((0f, 0f, 1f), (car.throttleButtonInput, car.brakeButtonInput, car.steerAxisInput));
			p.Do("press InterfaceManager RightReleased");
			Assert.Equal(0, car.steerAxisInput);
		}
	}

	[Fact]
	public void GuideArrowTurnsToItsTargetAndHidesWithIt()
	{
		using (Play p = new Play())
		{
			p.TakeJob();
			p.Do("drive 0 0", "wait 0.1");
			Vector3 way = p.Game.ArrowTarget.position - p.Game.Arrow.transform.position;
			// A yaw of θ has quaternion y = sin(θ/2), and θ = atan2(x, z) is the heading to the
			// target.
			Assert.Equal(Math.Sin(Math.Atan2(way.x, way.z) / 2), p.Game.Arrow.transform.rotation.y, 4);
			p.Do("press InterfaceManager QuitMission");
			Assert.False(p.Game.Arrow.activeSelf);
		}
	}

	[Fact]
	public void WorldGridStaysCentredOnTheTrucksCell()
	{
		using (Play p = new Play())
		{
			CellManager cells = p.Game.cellManager;
			p.Do("drive 250 -20");
			// Cells are 200 units wide, so x 250 and z -20 fall in the cell at (200, 0). The nine
			// cells cover x 0 to 400 and z -200 to 200.
			Assert.Equal(new Vector3(200, 0, 0), cells.currentCell.transform.position);
			Assert.Equal(new Vector3(0, 0, 0), cells.Cells[4].transform.position);
			var expected = from x in new[] { 0, 200, 400 } from z in new[] { -200, 0, 200 } select (x, z);
			Assert.Equal(expected.OrderBy(c => c), cells.Cells.Select(c => ((int)c.transform.position.x, (int)c.transform.position.z)).OrderBy(c => c));
		}
	}

	[Fact]
	public void NewVehicleStartsAtTheGarage()
	{
		using (Play p = new Play())
		{
			p.Do("drive 50 50", "press GameManager NewVehicle");
			Assert.Equal(p.Account.currentGarage.spawnPoint.position, p.Game.player.transform.position);
			Assert.True(p.Game.player.gameObject.activeSelf);
			Assert.Same(p.Account.currentCar.TruckObject, p.Game.player.gameObject);
		}
	}

	[Fact]
	public void LeaveTheGarageAndOpenTheShop()
	{
		using (Play p = new Play())
		{
			p.Do("press InterfaceManager DoFakeLoadingScreen");
			Assert.True(p.UI.Garage.activeSelf && !p.UI.mainCam.activeSelf);
			p.Do("wait 3");
			Assert.True(!p.UI.Garage.activeSelf && p.UI.mainCam.activeSelf && p.UI.skyDome.activeSelf && p.UI.Interface.enabled);
			p.Do("press InterfaceManager OpenShop");
			Assert.True(p.UI.garageInterface.GetComponent<dfSprite>().enabled);
			p.Do("press garageInterface Close");
			Assert.False(p.UI.garageInterface.GetComponent<dfSprite>().enabled);
		}
	}

	[Fact]
	public void LinksOpenTheirAddresses()
	{
		using (Play p = new Play())
		{
			p.Do("press InterfaceManager ClickHouseAd", "press InterfaceManager MoreGames");
			Assert.Contains("Open URL: " + p.UI.houseAd.link, p.log.ToString());
			Assert.Contains("Open URL: market://search?q=pub:ZenmerexGames", p.log.ToString());
		}
	}

	[Fact]
	public void MapCameraIsHalfTheScreenHigh()
	{
		using (Play p = new Play(play: false))
		{
			// The orthographic size is half the view height, so a 720 pixel high screen gives 360.
			Assert.Equal(360, GameObject.Find("MapCamera").GetComponent<Camera>().orthographicSize);
		}
	}

	[Fact]
	public void HeadlightsTurnOnAndOff()
	{
		using (Play p = new Play())
		{
			p.Do("press GameManager TurnLightsOn");
			Assert.True(p.Game.LightsOn);
			p.Do("press GameManager TurnLightsOff");
			Assert.False(p.Game.LightsOn);
		}
	}
}
