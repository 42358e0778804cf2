using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On a cargo prefab: the goods it can carry.
/// </summary>
public class CargoType : MonoBehaviour
{

	public Cargo cargo;

	[System.Serializable]
	public class Cargo {
		public List<string> goods = new List<string>();
	}
}
