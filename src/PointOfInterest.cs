/*
 * A trigger zone that calls InZone once the player has nearly stopped inside it. Entering with the
 * Player tag starts a coroutine that checks the player's drag force every second. Leaving with the
 * Player or PlayerBack tag clears playerPresent, which ends those checks. The base InZone refuels
 * or sleeps by type, and subclasses override it.
 */
using System.Collections;
using UnityEngine;

public class PointOfInterest : MonoBehaviour 
{
    public GameManager gameManager;
    public bool playerPresent = false;
    private AerodynamicResistance playerSpeedCheck;

	public enum POIType {None, FuelStation, Garage, DistributionCenter, Sleep, Mission}
	public POIType poiType;

	// Use this for initialization
	void Start()
	{
		if(gameManager == null)
		{
			gameManager = (GameManager)FindObjectOfType(typeof(GameManager));
		}
	}
	public void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			playerSpeedCheck = gameManager.player.gameObject.GetComponent<AerodynamicResistance>();
			playerPresent = true;
			CheckZone();
		}
	}
    public void OnTriggerExit(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            playerPresent = false;
        }
        if(other.gameObject.tag == "PlayerBack")
        {
            playerPresent = false;
        }
    }
    public virtual void InZone()
    {
		if (this.poiType == POIType.FuelStation)
		{
			gameManager.Refuel();
		}
		if (this.poiType == POIType.DistributionCenter)
		{
			Debug.Log("DistributionCenter");
		}
        if(poiType == POIType.Sleep)
        {
            gameManager.Sleep();
        }
    }
    public void CheckZone()
    {
        StartCoroutine(checkSpeed());
    }
    public void checkPlayerSpeed()
    {
        if (playerSpeedCheck.dragForce < 3f)
        {
            // Clearing the flag before InZone ends the polling loop, so a stop fires InZone only
            // once per entry.
            playerPresent = false;
            InZone();
        }
    }
    IEnumerator checkSpeed()
    {
        while(playerPresent)
        {
            checkPlayerSpeed();
            yield return new WaitForSeconds(1.0f);
        }
        yield return 0;
    }
}
