using UnityEngine;

/// <summary>
/// One row of the quest log; a click on it makes it the selected quest.
/// </summary>
public class QuestEntry : MonoBehaviour
{

	public Goal.thisGoal goal;
	public dfLabel label;

	public void SetQuest (Goal.thisGoal quest) {
		goal = quest;
		label.Text = quest.NameStart + " > " + quest.NameEnd + ", " + quest.CargoName + ", " + InterfaceManager.instance.IntToCash(quest.Reward);
	}

	public void OnClick () {
		InterfaceManager.instance.selectedQuest = this;
		InterfaceManager.instance.SetSelectedQuest();
	}
}
