/*
 * An xUnit test plays the whole tutorial through the Play driver. It closes each tutorial panel
 * with pressed UI commands and drives to each target with StopAt, checking cargo, quest bonus,
 * fuel and final reward along the way.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
	[Fact]
	public void TheTutorialRunsToItsRewardPaidOnce()
	{
		using (Play p = new Play(null))
		{
			Assert.True(p.UI.TutorialDeliverCargo.enabled);
			p.Do("press InterfaceManager CloseTutorialDeliverCargo");
			Goal.thisGoal goal = p.Game.currentGoal;
			Assert.Same(p.Game.TutorialStart.parameters.cargoSpawn, goal.CargoPickup);
			// The cargo is expected to hang on the player by a CharacterJoint whose connected body
			// is the cargo's rigidbody.
			Assert.Contains(p.Game.player.gameObject.GetComponents<CharacterJoint>(), j => j.connectedBody == goal.CargoInstance.rigidbody);
			p.StopAt(goal.End);
			Assert.True(p.UI.TutorialGetMission.enabled);
			p.Do("press InterfaceManager CloseTutorialGetMission");
			MissionPoint second = p.Game.TutorialStart.parameters.otherMissionPoints[1];
			Assert.Same(second.transform, p.Game.ArrowTarget);
			p.StopAt(second.transform);
			goal = p.UI.QuestEntries[0].goal;
			float reward = goal.Reward;
			p.Do("press QuestEntry1 OnClick", "press InterfaceManager AcceptQuest");
			// Accepting the quest during the tutorial is expected to add 200 to its reward.
			Assert.Equal(reward + 200, p.Game.currentGoal.Reward);
			Assert.True(p.UI.TutorialConnectCargo.enabled);
			p.Do("press InterfaceManager CloseTutorialConnectCargo");
			p.StopAt(goal.CargoPickup);
			Assert.True(p.UI.TutorialDeliverAgain.enabled);
			p.Do("press InterfaceManager CloseTutorialDeliverAgain");
			p.StopAt(goal.End);
			Assert.True(p.UI.TutorialDriveToFuel.enabled);
			p.Do("press InterfaceManager CloseTutorialDriveToFuel");
			Assert.Equal("FuelStation1", p.Game.ArrowTarget.name);
			float cash = p.Account.cash;
			p.StopAt(p.Game.ArrowTarget);
			p.Do("press InterfaceManager Refuel", "press InterfaceManager CloseRefuelScreen");
			// Refuelling here fills the tank to 100 without changing cash.
			Assert.Equal((100f, cash), (p.Tank.currentFuel, p.Account.cash));
			Assert.True(p.UI.TutorialDriveToSleep.enabled);
			p.Do("press InterfaceManager CloseTutorialDriveToSleep");
			Assert.Equal("Motel1", p.Game.ArrowTarget.name);
			p.StopAt(p.Game.ArrowTarget);
			p.Do("press InterfaceManager Sleep");
			Assert.True(p.UI.TutorialComplete.enabled);
			// The completion panel is closed twice, yet the 500 reward must be paid only once and
			// the state must end at GotReward.
			p.Do("press InterfaceManager CloseTutorialCompleted", "press InterfaceManager CloseTutorialCompleted");
			Assert.Equal(cash + 500, p.Account.cash);
			Assert.Equal(GameManager.TutorialState.GotReward, p.Game.tutorialState);
		}
	}
}
