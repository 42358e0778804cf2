using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps nine cells as a 3x3 grid around the cell the truck is in.
/// </summary>
public class CellManager : MonoBehaviour
{

	public Cell currentCell;
	public List<Cell> Cells = new List<Cell>();
	public Vector3 CellSize;

	public class ObjectInfo {
	}

	public void setCells (Cell centre) {
		List<Vector3> freeSlots = new List<Vector3>();
		for(int z = -1; z <= 1; z++){
			for(int x = -1; x <= 1; x++){
				freeSlots.Add(centre.transform.position + new Vector3(x * CellSize.x, 0, z * CellSize.z));
			}
		}
		// A cell already on a slot stays there; the others move to the free slots.
		List<Cell> moving = new List<Cell>();
		foreach(Cell cell in Cells){
			if(!freeSlots.Remove(cell.transform.position)){
				moving.Add(cell);
			}
		}
		for(int i = 0; i < moving.Count; i++){
			moving[i].transform.position = freeSlots[i];
		}
		currentCell = centre;
	}
}
