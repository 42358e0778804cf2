/*
 * Holds one delivery mission's data, which GameManager builds, sorts by Distance and runs from
 * pickup through hitching to payout.
 */
using UnityEngine;

public class Goal : MonoBehaviour {

	[System.Serializable]
	public class thisGoal {
		public string NameStart;
		public string NameEnd;
		public Transform Start;
		public Transform CargoPickup;
		public GameObject Cargo;
		public string CargoName;
		public GameObject CargoInstance;
		public Transform End;

		public long Distance;
		public float Reward;
		public float Penalty = 0;
		public float TimeToComplete = 300;
    
	}

	public thisGoal goal;

}
