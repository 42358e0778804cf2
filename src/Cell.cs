using UnityEngine;

/// <summary>
/// One cell of the world grid; when the truck enters it, the grid is laid out around it.
/// </summary>
public class Cell : MonoBehaviour
{
	void OnTriggerEnter (Collider other) {
		if(other.gameObject.tag == "Player"){
			GameManager.instance.SetCells();
		}
	}
}
