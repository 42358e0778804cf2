using System.Linq;
using UnityEngine;
using Xunit;

public class DeliveryTests
{
	[Fact]
	public void StoppingInThePickupZoneHitchesTheCargoButDrivingThroughDoesNot()
	{
		using (Play p = new Play())
		{
			Goal.thisGoal goal = p.TakeJob();
			Vector3 pickup = goal.CargoPickup.position;
			// Passing 40 units beyond the pickup before stopping must not hitch the cargo, so the
			// end zone still sits on the pickup.
			p.Do("drive " + pickup.x + " " + pickup.z, "drive " + (pickup.x + 40) + " " + pickup.z, "stop", "wait 1");
			Assert.Equal(pickup, p.Game.endZone.transform.position);
			Assert.DoesNotContain(p.Game.player.gameObject.GetComponents<CharacterJoint>(), j => j.connectedBody == goal.CargoInstance.rigidbody);
			p.Game.player.transform.rotation = Quaternion.Euler(0, 90, 0);
			p.StopAt(goal.CargoPickup);
			Quaternion trailer = goal.CargoInstance.transform.rotation;
			// The truck faces 90 degrees, and a 90 degree yaw is the quaternion (0, 0.7071, 0,
			// 0.7071), so the hitched trailer takes the truck's heading.
			Assert.Equal(0.7071f, trailer.y, 3);
			Assert.Equal(0.7071f, trailer.w, 3);
			Assert.Contains(p.Game.player.gameObject.GetComponents<CharacterJoint>(), j => j.connectedBody == goal.CargoInstance.rigidbody);
			Assert.Null(GameObject.Find("CounterWeight"));
			Assert.False(p.Game.player.trailerProtectionCollider.activeSelf);
			Assert.Equal(goal.End.position, p.Game.endZone.transform.position);
		}
	}

	[Fact]
	public void DeliveringPaysTheRewardLessPenaltiesAndSaves()
	{
		using (Play p = new Play())
		{
			p.Game.player.experience = 250;
			Goal.thisGoal goal = p.TakeJob();
			p.StopAt(goal.CargoPickup);
			goal.Penalty = 50;
			p.StopAt(goal.End);
			Assert.True(p.UI.rewardScreen.GetComponent<dfSprite>().enabled);
			Assert.Equal(p.UI.IntToCash(goal.Reward), p.UI.rewardScreen.rewardLabel.Text);
			// Starting cash is 1000, and the 50 penalty comes off the reward.
			Assert.Equal(1000 + goal.Reward - 50, p.Account.cash);
			Assert.Equal(p.UI.IntToCash(p.Account.cash), p.UI.Cash.Text);
			// A delivery adds 100 experience here, so 250 becomes 350, which is level 1.
			Assert.Equal((350, 1), (p.Game.player.experience, p.Account.playerLevel));
			Assert.True(goal.CargoInstance == null);
			Assert.True(p.Game.currentGoal == null && p.Game.missionContainer.gameObject.activeSelf && !p.Game.endZone.activeSelf);
			PlayerPrefs.UseFile(p.saved);
			Assert.Equal(p.Account.cash, PlayerPrefs.GetFloat("cash"));
			p.Do("press rewardScreen Close");
			Assert.False(p.UI.rewardScreen.GetComponent<dfSprite>().enabled);
		}
	}

	[Fact]
	public void PenaltiesThatReachTheRewardPayAQuarter()
	{
		using (Play p = new Play())
		{
			Goal.thisGoal goal = p.TakeJob();
			p.StopAt(goal.CargoPickup);
			goal.Penalty = goal.Reward;
			p.StopAt(goal.End);
			// When the penalty reaches the reward, a quarter is paid instead. A reward of 400 pays
			// 100.
			Assert.Equal(1000 + goal.Reward / 4, p.Account.cash);
		}
	}
}
