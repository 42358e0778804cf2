/*
 * Builds delivery missions when the player stops inside this point's zone. It either reshows the
 * current goals or clears them and fills the list with six random goals at levels derived from the
 * player level. It then sorts the goals and opens the quest log. The account's last mission point
 * decides which of these happens.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionPoint : PointOfInterest
{

    public Parameters parameters;

    public override void InZone()
    {
        base.InZone();
        if (this.poiType == POIType.Mission)
        {
            // A new list is built when the player arrives at a different point than last time, or
            // at this same point once no goals remain; otherwise the existing goals are only shown
            // again.
            if (Account.instance.lastMissionPoint != this || (Account.instance.lastMissionPoint == this && gameManager.Goals.Count <= 0))
            {
                SetMissionList();
            }
            else if (Account.instance.lastMissionPoint == this && gameManager.Goals.Count > 0)
            {
                InterfaceManager.instance.QuestLogSet();
                InterfaceManager.instance.QuestLogOpen();
            }
        }
    }

    public void SetMissionList()
    {
        gameManager.Goals.Clear();

		Account.instance.lastMissionPoint = this;

        int PlayerLevel = Account.instance.playerLevel;
        PlayerLevel -= 2;
        if (PlayerLevel < 0)
        {
            PlayerLevel = 0;
        }
        // Levels per slot are max(level-2,0) first, then the player level for slots 1 to 3,
        // level+2 for slot 4 and level+6 for slot 5, because the additions accumulate; a player
        // level of 5 gives 3, 5, 5, 5, 7, 11.
        for (int i = 0; i < 6; i++)
        {
            if (i == 1)
            {
                PlayerLevel = Account.instance.playerLevel;
            }
            if (i == 4)
            {
                PlayerLevel += 2;
            }
            if (i == 5)
            {
                PlayerLevel += 4;
            }
            ConstructMision(PlayerLevel);

        }
        gameManager.SortGoals();
        InterfaceManager.instance.QuestLogSet();
        InterfaceManager.instance.QuestLogOpen();
    }

    public void ConstructMision(int level)
    {
        Goal.thisGoal goal = new Goal.thisGoal();

        int cargoIndex = Random.Range(0, parameters.cargoTypes.Count);

        goal.Cargo = parameters.cargoTypes[cargoIndex];
        goal.CargoName = goal.Cargo.GetComponent<CargoType>().cargo.goods[UnityEngine.Random.Range(0, goal.Cargo.GetComponent<CargoType>().cargo.goods.Count)];
        goal.Start = transform;



        // The index is fixed at 0, so pickup always uses the first other mission point and the
        // level subtraction below changes nothing.
        int otherMissionPointIndex = 0;
        level -= 1 * otherMissionPointIndex;
        if (level < 0)
            level = 0;

        goal.CargoPickup = parameters.otherMissionPoints[otherMissionPointIndex].parameters.cargoSpawn;

        // Integer Random.Range excludes its upper bound, so the level limits how far into that
        // point's list the destination can lie; level 0 yields 0, and large values are clamped to
        // the last entry.
        int endmissionindex = Random.Range(0, level);
        if (endmissionindex >= parameters.otherMissionPoints[otherMissionPointIndex].parameters.otherMissionPoints.Count)
        {
            endmissionindex = parameters.otherMissionPoints[otherMissionPointIndex].parameters.otherMissionPoints.Count - 1;
        }
        // Moves one entry over so the destination is not the pickup point itself.
        if (parameters.otherMissionPoints[otherMissionPointIndex] == parameters.otherMissionPoints[otherMissionPointIndex].parameters.otherMissionPoints[endmissionindex])
        {
            if (endmissionindex <= 0)
            {
                endmissionindex += 1;
            }
            else

            {
                endmissionindex -= 1;
            }
        }
        goal.End = parameters.otherMissionPoints[otherMissionPointIndex].parameters.otherMissionPoints[endmissionindex].parameters.cargoSpawn;

        goal.Distance = Mathf.RoundToInt((transform.position - goal.CargoPickup.position).sqrMagnitude + (goal.CargoPickup.position - goal.End.position).sqrMagnitude);
        // Distance is a sum of squared lengths, so the reward grows fast with range; a Distance of
        // 300000 gives 75 + 100 = 175 after integer division.
        goal.Reward = 75L + goal.Distance / 3000L;

        goal.NameStart = parameters.otherMissionPoints[otherMissionPointIndex].gameObject.name;
        goal.NameEnd = parameters.otherMissionPoints[otherMissionPointIndex].parameters.otherMissionPoints[endmissionindex].gameObject.name;

        gameManager.Goals.Add(goal);

    }

    [System.Serializable]
    public class Parameters
    {
        public Transform cargoSpawn;
        public List<MissionPoint> otherMissionPoints = new List<MissionPoint>();
        public List<GameObject> cargoTypes = new List<GameObject>();
    }

}
