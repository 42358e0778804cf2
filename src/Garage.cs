using UnityEngine;

/// <summary>
/// The garage the truck starts from.
/// </summary>
public class Garage : MonoBehaviour
{
	public Transform spawnPoint;
}
