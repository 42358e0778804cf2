/*
 * Spawns and despawns NPCs through a pool, keeping the NPC count and list in MyWaypointManager in
 * step with the pool. SpawnNPC adds to both and DespawnNPC removes from both, and other code
 * reaches this manager through the static instance, which is only set once Start has run.
 */
using UnityEngine;
using PathologicalGames;
using System.Collections.Generic;

public class PrefabPoolManager : MonoBehaviour
{
    public static PrefabPoolManager instance;

    public SpawnPool Environment;
    public SpawnPool NPCs;

    public void Start()
    {
        SetInstance();
    }

    public void SetInstance()
    {
        instance = this;
    }


    public Transform SpawnNPC()
    {
        MyWaypointManager.instance.NPCsPresent++;
        // The integer overload excludes the upper bound, so three prefab options give a variant of
        // 0, 1 or 2.
        int variant = UnityEngine.Random.Range(0, NPCs._perPrefabPoolOptions.Count);
        Transform spawnedNPC = NPCs.Spawn(NPCs._perPrefabPoolOptions[variant].prefab);
        spawnedNPC.position = NPCs._perPrefabPoolOptions[variant].prefab.position;
        spawnedNPC.rotation = NPCs._perPrefabPoolOptions[variant].prefab.rotation;
        MyWaypointManager.instance.NPCs.Add(spawnedNPC);
        return spawnedNPC;

    }
    public void DespawnNPC(NPC unit)
    {
        if (unit != null)
        {
            // A unit whose instance is already null has been despawned, so a repeat call changes
            // nothing and the count is not lowered twice.
            if(unit.instance != null){

            MyWaypointManager.instance.NPCsPresent--;
            MyWaypointManager.instance.NPCs.Remove(unit.instance);
            unit.gameObject.rigidbody.useGravity = false;
            unit.stopMovement = false;
            unit.gameObject.GetComponent<BoxCollider>().isTrigger = true;
            NPCs.Despawn(unit.instance);
            // Clearing the instance is what makes the check above skip any later call for this
            // unit.
            unit.instance = null;
        }
        }
    }

    public void SpawnEnvironmentObject(CellManager.ObjectInfo objectInfo)
    {
    }

    public void HideEnvironmentObject(CellManager.ObjectInfo objectInfo)
    {
    }


}
