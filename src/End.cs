using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class End : MonoBehaviour {
    

	public GameManager gameManager;
	public bool playerPresent;
	public bool hasStopped = true;

    private delegate void StoppedInZone();

	private AerodynamicResistance playerSpeedCheck;
	private StoppedInZone stoppedInZone;

	// Use this for initialization
	void Start () {
		gameManager = GameObject.FindObjectOfType(typeof(GameManager)) as GameManager;
	}


	/// <summary>
	/// Only the player tags count, and comparing the zone's position with the cargo pickup decides
	/// whether stopping here ends the goal or connects the cargo.
	/// </summary>
	public void OnTriggerEnter(Collider other) {
		//if it is the cargo shuttle and this is not the cargo zone
		if((other.gameObject.tag == "Player" || other.gameObject.tag == "PlayerBack") 
		   && gameManager.currentGoal.CargoPickup.position != transform.position)
		{	
			playerSpeedCheck = gameManager.player.gameObject.GetComponent<AerodynamicResistance>();
			stoppedInZone = InEnd;
			playerPresent = true;
			CheckEnd();
		}

		//if it is the cargo shuttle and this is the cargo zone
		if((other.gameObject.tag == "Player" || other.gameObject.tag == "PlayerBack") 
		   && gameManager.currentGoal.CargoPickup.position == transform.position)
		{	
			playerSpeedCheck = gameManager.player.gameObject.GetComponent<AerodynamicResistance>();
			stoppedInZone = InCargo;			
			playerPresent = true;
			CheckEnd();
		}
	}

	public void OnTriggerExit(Collider other) {
		// The exit rule differs per zone: a goal zone listens for "Player" leaving, the cargo zone
		// for "PlayerBack".
		if(other.gameObject.tag == "Player" &&  gameManager.currentGoal != null && gameManager.currentGoal.CargoPickup.position != transform.position)
		{
			playerPresent = false;
			stoppedInZone = null;
		}

		if (other.gameObject.tag == "PlayerBack" &&  gameManager.currentGoal != null && gameManager.currentGoal.CargoPickup.position == transform.position) 
		{
			playerPresent = false;
			stoppedInZone = null;
		}
	}


	public void InCargo(){
		gameManager.ConnectCargo ();
        stoppedInZone = null;
	}

	
	
	public void InEnd(){
		gameManager.endGoal ();
        stoppedInZone = null;
	}

    public void CheckEnd(){
        StartCoroutine(checkSpeed());
    }

 	//if the player is moving slowly in the zone, proceed with the game logic
	public void checkPlayerSpeed(){
	
	// Once slow enough, the zone's action runs in either zone: InCargo or InEnd.
	if(playerSpeedCheck.dragForce <2) {
            // Clearing playerPresent first stops the polling loop after this call.
            playerPresent = false;
            stoppedInZone();
	}
    }

    IEnumerator checkSpeed(){
        // The speed is checked once a second for as long as the player stays in the zone; each
        // entry starts another such loop.
        while(playerPresent){
            checkPlayerSpeed();
            yield return new WaitForSeconds(1.0f);
        }
        yield return 0;
    }
}
