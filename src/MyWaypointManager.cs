using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the traffic up to its maximum, spawning one car a frame from the pool.
/// </summary>
public class MyWaypointManager : MonoBehaviour
{

	public static MyWaypointManager instance;
	public int NPCsPresent;
	public List<Transform> NPCs = new List<Transform>();
	public int maxNPCs = 2;

	void Awake () {
		instance = this;
	}

	void Update () {
		if(NPCsPresent < maxNPCs && PrefabPoolManager.instance != null){
			PrefabPoolManager.instance.SpawnNPC();
		}
	}
}
