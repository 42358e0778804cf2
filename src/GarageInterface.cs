using UnityEngine;

/// <summary>
/// The garage's shop screen.
/// </summary>
public class GarageInterface : MonoBehaviour
{
	public void ShowShop () {
		GetComponent<dfSprite>().enabled = true;
	}

	public void Close () {
		GetComponent<dfSprite>().enabled = false;
	}
}
