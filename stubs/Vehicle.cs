// Stand-in for the vehicle package: the car controller's button inputs, the drag worked out from
// the speed, the car camera's target and the setup's fuel tanks. Nothing drives or is drawn.
using UnityEngine;

public class AxisCarController : MonoBehaviour
{
	public float throttleButtonInput;
	public float brakeButtonInput;
	public float steerAxisInput;
}

public class AerodynamicResistance : MonoBehaviour
{
	public float dragForce;

	// Drag grows with the square of the speed: 0 at rest, 8 at 20 units a second.
	void FixedUpdate()
	{
		dragForce = 0.02f * rigidbody.velocity.sqrMagnitude;
	}
}

public class CarCameras : MonoBehaviour
{
	public Transform target;
}

[System.Serializable]
public class FuelTank
{
	public float currentFuel;
	public float tankCapacity;
}

public class Setup : MonoBehaviour
{
	public FuelTank[] fuelTanks;
}
