using UnityEngine;

/// <summary>
/// A truck the player owns and its fuel; the truck object also carries the hitch joint that
/// GameManager.ConnectCargo copies.
/// </summary>
public class CarSetups : MonoBehaviour
{

	public static CarSetups instance;
	public GameObject TruckObject;
	public CarSetup carSetup;

	[System.Serializable]
	public class CarSetup {
		public float maxFuel = 100f;
		public float fuel = 100f;
	}

	void Awake () {
		instance = this;
	}
}
