/*
 * The truck keeps the vehicle's first fuel tank in step with the account's current car setup,
 * tires the driver while it moves, turns experience into levels and charges the account for fuel
 * and sleep. setValues copies the setup's capacity and fuel into tank 0, refreshes the progress
 * display and clears the game's fuel request. Fill writes the setup's fuel first and then calls
 * setValues, so the tank and the setup agree after every refuel. Each charge goes through Pay,
 * which lowers the account's cash and refreshes the shown amount.
 */
using UnityEngine;

/// <summary>
/// The truck: its fuel tank, the driver tiring while it moves, the experience it gains and the
/// services it pays for.
/// </summary>
public class Player : MonoBehaviour
{

	public Setup setup;
	public dfSprite dashBoard;
	public GameObject trailerProtectionCollider;

	public int experience;
	public int experiencePerLevel = 300;
	public float fatiguePerSecond = 0.5f;

	void FixedUpdate () {
		// Fatigue grows only above a speed of 0.1 units a second (squared speed over 0.01) and
		// stops at maxFatigue.
		if(rigidbody.velocity.sqrMagnitude > 0.01f){
			Account.instance.fatigue = Mathf.Min(Account.instance.fatigue + fatiguePerSecond * Time.deltaTime, Account.instance.maxFatigue);
		}
	}

	public void setValues () {
		setup.fuelTanks[0].tankCapacity = Account.instance.currentCar.carSetup.maxFuel;
		setup.fuelTanks[0].currentFuel = Account.instance.currentCar.carSetup.fuel;
		InterfaceManager.instance.SetProgressValues(this);
		GameManager.instance.askedForFuel = false;
	}

	public float getFuel () {
		return setup.fuelTanks[0].currentFuel;
	}

	public void Connect () {
		trailerProtectionCollider.SetActive(false);
	}

	public void GainExperience (int amount) {
		// Levels come from whole multiples of experiencePerLevel: at 300 a level, 250 plus 700
		// goes from 0 to 3 multiples and adds 3 levels.
		int levelsBefore = experience / experiencePerLevel;
		experience += amount;
		Account.instance.playerLevel += experience / experiencePerLevel - levelsBefore;
	}

	public void Refuel () {
		float maxFuel = Account.instance.currentCar.carSetup.maxFuel;
		// Only the missing fuel is charged: 40 of 100 at a price of 2 costs 120.
		Pay((maxFuel - getFuel()) * Account.instance.fuelPrice);
		Fill(maxFuel);
	}

	// The roadside service costs twice the fuel price; not full brings the tank to half.
	public void AAARefuel (bool full) {
		float target = full ? Account.instance.currentCar.carSetup.maxFuel : Account.instance.currentCar.carSetup.maxFuel / 2;
		Pay((target - getFuel()) * Account.instance.fuelPrice * 2);
		Fill(target);
	}

	public void Sleep () {
		// The charge is in proportion to fatigue: 50 of 100 with a sleep price of 20 costs 10.
		Pay((Account.instance.fatigue / Account.instance.maxFatigue) * Account.instance.sleepPrice);
		Account.instance.fatigue = 0;
	}

	void Pay (float price) {
		Account.instance.cash -= price;
		InterfaceManager.instance.UpdateCash();
	}

	void Fill (float fuel) {
		Account.instance.currentCar.carSetup.fuel = fuel;
		setValues();
	}
}
