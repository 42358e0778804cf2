using UnityEngine;

/// <summary>
/// The screen that shows a finished goal's reward and penalty.
/// </summary>
public class RewardScreen : MonoBehaviour
{

	public dfLabel rewardLabel;
	public dfLabel penaltyLabel;

	public void SetRewardScreen (Goal.thisGoal goal) {
		GetComponent<dfSprite>().enabled = true;
		rewardLabel.Text = InterfaceManager.instance.IntToCash(goal.Reward);
		penaltyLabel.Text = InterfaceManager.instance.IntToCash(goal.Penalty);
	}

	public void Close () {
		GetComponent<dfSprite>().enabled = false;
	}
}
