using UnityEngine;

/// <summary>
/// One cell of the world grid; the grid is laid out around the cell that holds the truck. The
/// truck touches a cell before its centre is in it, so leaving a cell asks again.
/// </summary>
public class Cell : MonoBehaviour
{
	void OnTriggerEnter (Collider other) {
		if(other.gameObject.tag == "Player"){
			GameManager.instance.SetCells();
		}
	}

	void OnTriggerExit (Collider other) {
		OnTriggerEnter(other);
	}
}
