using UnityEngine;

/// <summary>
/// The player's account: cash, level, the driver's fatigue, the prices, the current truck and
/// garage. It saves the game and reads it back when it wakes.
/// </summary>
public class Account : MonoBehaviour
{

	public static Account instance;
	public GameManager gameManager;

	public float cash;
	public int playerLevel;
	public float fatigue;
	public float maxFatigue = 100f;

	public float fuelPrice;
	public float sleepPrice;
	public float crashPrice;

	public CarSetups currentCar;
	public Garage currentGarage;
	public MissionPoint lastMissionPoint;

	void Awake () {
		instance = this;
		if(gameManager == null){
			gameManager = (GameManager)FindObjectOfType(typeof(GameManager));
		}
		// A started program goes on from the last save.
		if(PlayerPrefs.HasKey("cash")){
			cash = PlayerPrefs.GetFloat("cash");
			playerLevel = PlayerPrefs.GetInt("playerLevel");
			fatigue = PlayerPrefs.GetFloat("fatigue");
			currentCar.TruckObject.GetComponent<Player>().experience = PlayerPrefs.GetInt("experience");
			gameManager.tutorialState = (GameManager.TutorialState)PlayerPrefs.GetInt("tutorialState");
		}
	}

	public void SetGame () {
		gameManager.SetGame();
	}

	public void SaveGame () {
		PlayerPrefs.SetFloat("cash", cash);
		PlayerPrefs.SetInt("playerLevel", playerLevel);
		PlayerPrefs.SetInt("experience", currentCar.TruckObject.GetComponent<Player>().experience);
		PlayerPrefs.SetFloat("fatigue", fatigue);
		PlayerPrefs.SetInt("tutorialState", (int)gameManager.tutorialState);
		PlayerPrefs.Save();
	}

	public void BuyFuel () {
		currentCar.carSetup.fuel = currentCar.carSetup.maxFuel;
		gameManager.player.setValues();
	}

	public void BuyCoffee () {
		fatigue = 0;
	}

	public void BuyMoney (int amount) {
		cash += amount;
		InterfaceManager.instance.UpdateCash();
		SaveGame();
	}
}
