using UnityEngine;

/// <summary>
/// A car of the traffic: the truck running into it crashes it, and far from the truck it goes back
/// to the pool.
/// </summary>
public class NPC : MonoBehaviour
{

	public Transform instance;
	public bool stopMovement;
	public float despawnDistance = 500f;

	void OnEnable () {
		instance = transform;
	}

	void OnTriggerEnter (Collider other) {
		if(other.gameObject.tag == "Player"){
			stopMovement = true;
			rigidbody.useGravity = true;
			GetComponent<BoxCollider>().isTrigger = false;
			GameManager.instance.PlayerCollision();
		}
	}

	void Update () {
		Player player = GameManager.instance.player;
		if(player != null && Vector3.Distance(transform.position, player.transform.position) > despawnDistance){
			PrefabPoolManager.instance.DespawnNPC(this);
		}
	}
}
