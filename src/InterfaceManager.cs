/*
 * Drives the game's on-screen UI as a scene-wide singleton. Start hides every overlay and leaves
 * only the start menu, and PlayGame or the loading callbacks switch to the driving HUD. Once
 * SetProgressValues has run, FixedUpdate copies the player's fuel and fatigue into the progress
 * bars. Button handlers open and close the refuel, sleep, roadside-assistance, pause, quest log
 * and tutorial panels, price them from Account, and pass purchases and mission changes to
 * GameManager and the player. Touch buttons write throttle, brake and steering into the
 * AxisCarController cached by SetInterface, so SetInterface must run before any of those are
 * pressed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InterfaceManager : MonoBehaviour{

	/// <summary>
	/// Set in Awake and again in SetInterface; several methods here reach the panels and scene
	/// objects through it.
	/// </summary>
	public static InterfaceManager instance;

	private GameManager gameManager;
	/// <summary>
	/// Only assigned in SetInterface; the touch input handlers at the end of the class write into
	/// it.
	/// </summary>
	private AxisCarController player;
	public dfSprite Interface;
	public dfSprite DarkScreenOverlay;

	public dfSprite QuestLogScreen;
	public dfSprite QuestMap;
	public List<QuestEntry> QuestEntries = new List<QuestEntry>();
	public Transform QuestMarkers;
	public QuestEntry selectedQuest;
	private dfSprite startMarker;
	private dfSprite endMarker;
	public dfSprite startMenu;
	public dfSprite RefuelScreen;
	public dfLabel RefuelPrice;
	public dfSprite SleepScreen;
	public dfLabel SleepPrice;
	public dfSprite collisionScreen;
	public dfSprite PauseScreen;

	public dfSprite AAAFuel;
	public dfLabel AAAFuelPrice;
	public dfLabel AAAFuelHalfPrice;
	public dfButton AAAFuelHalfButton;

	public dfSprite AAACrash;
	public dfLabel AAACrashPrice;

	public RewardScreen rewardScreen;
	public GarageInterface garageInterface;
	
	/// <summary>
	/// Gate for FixedUpdate: it stays false until SetProgressValues has given the bars their
	/// ranges.
	/// </summary>
	private bool valuesSet;
	public dfProgressBar Fuel;
	public dfSprite FuelIcon;
	public dfProgressBar Fatigue;
	public dfSprite FatigueIcon;
	public dfSprite FatigueEffect;
	public dfLabel Cash;

	public GameObject miniMap;
	public MeshRenderer miniMapRenderer;
	public GameObject worldMap;
	public houseadnew houseAd;
	public GameObject mainCam;
	public GameObject skyDome;
	public GameObject Garage;

	public dfSprite FakeLoadingScreen;

	public dfSprite TutorialDeliverCargo;
	public dfSprite TutorialGetMission;
	public dfSprite TutorialConnectCargo;
	public dfSprite TutorialDeliverAgain;
	public dfSprite TutorialDriveToFuel;
	public dfSprite TutorialDriveToSleep;
	public dfSprite TutorialRefuel;
	public dfSprite TutorialSleep;
	public dfSprite TutorialComplete;

	public NJG.UIMapBase MiniMapBase;

	void Awake(){
		instance = this;
	}
	// Use this for initialization
	void Start () {
		// SetInterface may already have supplied the GameManager; otherwise the scene is searched
		// once here.
		if(gameManager == null){
			gameManager = (GameManager)FindObjectOfType(typeof(GameManager));
		}

		// Every panel starts hidden, so the start menu and the house ad are the only visible UI
		// until loading completes.
		Interface.enabled = false;
		QuestLogScreen.enabled = false;
		rewardScreen.GetComponent<dfSprite>().enabled = false;
		SleepScreen.enabled = false;
		RefuelScreen.enabled = false;
		collisionScreen.enabled = false;
		PauseScreen.enabled = false;
		AAAFuel.enabled = false;
		AAACrash.enabled = false;
		FatigueEffect.enabled = false;
		miniMap.SetActive(false);
		startMenu.enabled = true;
		houseAd.GetComponent<MeshRenderer>().enabled = true;
	}

	void miniMapActive(){
		miniMap.SetActive(false);
	}

	void FixedUpdate(){
		if(valuesSet){
			// With no player the whole HUD refresh is skipped for this step.
			if(gameManager.player == null){
				return;
			}
			Fuel.Value = gameManager.player.setup.fuelTanks[0].currentFuel;
			Fatigue.Value = Account.instance.maxFatigue - Account.instance.fatigue;
			// lowFuel stays true while a blink coroutine runs, which stops FixedUpdate from
			// starting a new one every physics step. The threshold is a fifth of the range: with
			// MaxValue 100, blinking starts once Value drops below 20.
			if(!gameManager.lowFuel){
				if(Fuel.Value < Fuel.MaxValue/5){
					StartCoroutine(BlinkFuel());
				}
			}
			if(!gameManager.lowFatigue){
				if(Fatigue.Value < Fatigue.MaxValue/5){
					StartCoroutine(BlinkFatigue());
				}
			}
		}
	}

	public void ZoomIn(){
		// Zoom moves one step per press and is clamped to the map's maxZoom; ZoomOut mirrors this
		// against minZoom.
		MiniMapBase.zoom ++;
		if(MiniMapBase.zoom > MiniMapBase.maxZoom){
			MiniMapBase.zoom = MiniMapBase.maxZoom;
		}
	}

	public void ZoomOut(){
		MiniMapBase.zoom --;
		if(MiniMapBase.zoom < MiniMapBase.minZoom){
			MiniMapBase.zoom = MiniMapBase.minZoom;
		}
	}

	/// <summary>
	/// Swaps the icon between red and white every half second while fuel stays under a fifth of
	/// capacity. Afterwards it restores white and clears the flag so FixedUpdate can start it
	/// again. WaitForSeconds uses scaled time, so the loop stalls while Time.timeScale is 0.
	/// </summary>
	IEnumerator BlinkFuel(){
		gameManager.lowFuel = true;
		while(Fuel.Value < Fuel.MaxValue/5){
			FuelIcon.Color = FuelIcon.Color == Color.red ? Color.white : Color.red ;
			yield return new WaitForSeconds(0.5f);
		}
		FuelIcon.Color = Color.white;
		gameManager.lowFuel = false;
		yield return 0;
	}

	/// <summary>
	/// Same pattern as BlinkFuel. Fatigue.Value is the remaining rest (max minus fatigue), so
	/// blinking starts once fatigue passes four fifths of the maximum.
	/// </summary>
	IEnumerator BlinkFatigue(){
		gameManager.lowFatigue = true;
		while(Fatigue.Value < Fatigue.MaxValue/5){
			FatigueIcon.Color = FatigueIcon.Color == Color.red ? Color.white : Color.red ;
			yield return new WaitForSeconds(0.5f);
		}
		FatigueIcon.Color = Color.white;
		gameManager.lowFatigue = false;
		yield return 0;
	}

	/// <summary>
	/// LoadingScreen calls LoadingCallBack when the fake load finishes, which leaves the garage for
	/// the driving view.
	/// </summary>
	public void DoFakeLoadingScreen(){
		LoadingScreen.Instance.LoadFake(LoadingCallBack);
	}

	IEnumerator DoFakeLoadingScreenIenumarator(){
		// After five seconds of scaled time it hides FakeLoadingScreen and makes the same
		// garage-to-driving switch as LoadingCallBack.
		yield return new WaitForSeconds(5);
		FakeLoadingScreen.enabled = false;
		instance.Garage.SetActive(false);
		instance.mainCam.SetActive(true);
		instance.skyDome.SetActive(true);
		instance.ShowInterface();
	}

	public void LoadingCallBack(){
		instance.Garage.SetActive(false);
		instance.mainCam.SetActive(true);
		instance.skyDome.SetActive(true);
		instance.ShowInterface();
	}

	public void SetLabels(){
		UpdateCash();
	}

	public void SetProgressValues(Player player){
		// The bars take their ranges from the first fuel tank's capacity and the account's maximum
		// fatigue. Fatigue is shown inverted, so a full bar means fully rested. valuesSet is set
		// last, which starts the FixedUpdate refresh.
		Fuel.MaxValue = player.setup.fuelTanks[0].tankCapacity;
		Fuel.Value = player.setup.fuelTanks[0].currentFuel;
		Fatigue.MaxValue = Account.instance.maxFatigue;
		Fatigue.Value = Account.instance.maxFatigue - Account.instance.fatigue;
		FatigueEffect.Opacity = 0;
		valuesSet = true;
	}

	public void SetInterface(GameManager gm){
		gameManager = gm;
		instance = this;
		// Caches the car controller the touch handlers drive; until this runs, player is null.
		player = gm.player.GetComponent<AxisCarController>();
	}

	/// <summary>
	/// Each tutorial close hides its own panel and then hands control back to
	/// GameManager.SetTutorial.
	/// </summary>
	public void CloseTutorialDeliverCargo(){
		TutorialDeliverCargo.enabled = false;
		gameManager.SetTutorial();
	}

	public void CloseTutorialGetMission(){
		TutorialGetMission.enabled = false;
		gameManager.SetTutorial();
	}

	public void CloseTutorialConnectCargo(){
		TutorialConnectCargo.enabled = false;
		gameManager.SetTutorial();
	}

	public void CloseTutorialDeliverAgain(){
		TutorialDeliverAgain.enabled = false;
		gameManager.SetTutorial();
	}

	public void CloseTutorialDriveToFuel(){
		TutorialDriveToFuel.enabled = false;
		gameManager.SetTutorial();
	}

	public void CloseTutorialDriveToSleep(){
		TutorialDriveToSleep.enabled = false;
		gameManager.SetTutorial();
	}

	public void CloseTutorialCompleted(){
		TutorialComplete.enabled = false;
		gameManager.SetTutorial();
	}

	public void OpenShop(){
		garageInterface.ShowShop();
	}

	public void OpenWorldmap(){
		// Toggle: a second press hides the map again.
		worldMap.SetActive(!worldMap.activeSelf);
	}

	public void UpdateCash(){
		string cashString;
		// Negative balances get a minus sign in front of the formatted absolute value, so the sign
		// looks the same whatever the culture's negative currency pattern.
		if(Account.instance.cash < 0){
			cashString = "-" + Mathf.Abs(Account.instance.cash).ToString("C");
		} else {
			cashString = Account.instance.cash.ToString("C");
		}
		// Only a literal ".00" is stripped. In a dollar-style culture 1500 formats as $1,500.00
		// and shows as $1,500, while 12.5 keeps $12.50.
		cashString = cashString.Replace(".00", string.Empty);
		Cash.Text = cashString;
	}

	public void ShowOfferWall(){
	}

	public void WatchAdForFuel(){
		// VideoReward is stored on GameManager before the ad starts; VideoAdHandler calls
		// giveVideoReward back when the video completes.
		gameManager.VideoReward = "Fuel";
		Analytics.gua.sendEventHit("VideoAd", "Started for Fuel", null, 0);
		VideoAdHandler.instance.ShowAdvertisement(giveVideoReward);
	}

	public void WatchAdForCoffee(){
		gameManager.VideoReward = "Coffee";
		Analytics.gua.sendEventHit("VideoAd", "Started for Coffee", null, 0);
		VideoAdHandler.instance.ShowAdvertisement(giveVideoReward);
	}

	public void giveVideoReward(){
		gameManager.giveVideoReward();
	}

	public void SetSelectedQuest(){
		// The previous quest's markers are hidden before the new pair is shown, so only the
		// selected quest is marked. Markers are found by child name under QuestMarkers from the
		// goal's start and end names, so selectedQuest must be set first.
		if(startMarker != null){
			startMarker.enabled = false;
		}
		if(endMarker != null){
			endMarker.enabled = false;
		}
		startMarker = QuestMarkers.FindChild(selectedQuest.goal.NameStart).GetComponent<dfSprite>();
		endMarker = QuestMarkers.FindChild(selectedQuest.goal.NameEnd).GetComponent<dfSprite>();
		startMarker.enabled = true;
		endMarker.enabled = true;
	}

	public void AcceptQuest(){
		// Does nothing until a quest entry has been selected.
		if(selectedQuest != null){
			GameManager.instance.SetGoal(selectedQuest.goal);
			instance.QuestLogClose();
		}
	}

	public void ClickHouseAd(){
		houseAd.Clicked();
	}


	public void PlayGame(){
		// SetGame runs before the fake load; LoadingComplete then drops the start menu and house
		// ad and shows the HUD.
		Account.instance.SetGame();
		LoadingScreen.Instance.LoadFake(LoadingComplete);
	}

	public void LoadingComplete(){
		startMenu.enabled = false;
		houseAd.GetComponent<MeshRenderer>().enabled = false;
		ShowInterface();
	}

	public void HideInterface(){
		// HideInterface and ShowInterface switch the same four pieces: HUD sprite, fatigue effect,
		// player dashboard and minimap.
		Interface.enabled = false;
		FatigueEffect.enabled = false;
		GameManager.instance.player.dashBoard.enabled = false;
		miniMap.SetActive(false);
	}

	public void ShowInterface(){
		Interface.enabled = true;
		FatigueEffect.enabled = true;
		GameManager.instance.player.dashBoard.enabled = true;
		miniMap.SetActive(true);
	}

	public void QuitGame(){
		Account.instance.SaveGame();
		Application.Quit();
	}

	public void QuitMission(){
		gameManager.Restart();
	}

	public void OpenAAAFuel(){
		AAACrash.enabled = false;
		AAAFuel.enabled = true;
		// Roadside fuel costs twice the station rate for the missing amount. With maxFuel 100,
		// fuel 40 and fuelPrice 1.5, the full fill is 60 × 3 = 180.
		AAAFuelPrice.Text = IntToCash((Account.instance.currentCar.carSetup.maxFuel - gameManager.player.getFuel()) * (Account.instance.fuelPrice * 2)) + "?";
		// The half-tank option is only offered below half capacity, and it prices only the gap up
		// to half.
		if(gameManager.player.getFuel() < Account.instance.currentCar.carSetup.maxFuel/2){
			AAAFuelHalfButton.enabled = true;
			AAAFuelHalfPrice.Text = IntToCash((Account.instance.currentCar.carSetup.maxFuel/2 - gameManager.player.getFuel()) * (Account.instance.fuelPrice * 2)) + "?";
		} else {
			AAAFuelHalfButton.enabled = false;
		}

	}

	public void BuyAAAFuel(){
		AAAFuel.enabled = false;
		gameManager.player.AAARefuel(true);
	}

	public void BuyHalfAAAFuel(){
		AAAFuel.enabled = false;
		gameManager.player.AAARefuel(false);
	}

	public void CloseAAAFuel(){
		AAAFuel.enabled = false;
		ClosePauseScreen();
	}

	public void OpenAAACrash(){
		AAAFuel.enabled = false;
		AAACrash.enabled = true;
		AAACrashPrice.Text = IntToCash(Account.instance.crashPrice) + "?";
	}

	public void BuyAAACrash(){
		AAACrash.enabled = false;
		// The tow price is taken from cash and the HUD refreshed before GameManager.Restart. A
		// negative result shows through UpdateCash with a leading minus.
		Account.instance.cash -= Account.instance.crashPrice;
		instance.UpdateCash();
		gameManager.Restart();
	}

	public void CloseAAACrash(){
		AAACrash.enabled = false;
		ClosePauseScreen();
	}

	public void OpenSleepScreen(){
		SleepScreen.enabled = true;
		// The price scales sleepPrice by the share of the fatigue maximum reached.
		SleepPrice.Text = IntToCash((Account.instance.fatigue/Account.instance.maxFatigue) * Account.instance.sleepPrice) + "?";
		if(gameManager.tutorialState == GameManager.TutorialState.DriveToSleep){
			TutorialSleep.enabled = true;
		}
	}

	public void Sleep(){
		// In the sleep tutorial step the player is rested for free and the tutorial advances.
		// Otherwise sleeping needs a positive balance, and with zero or negative cash the button
		// does nothing.
		if(gameManager.tutorialState == GameManager.TutorialState.DriveToSleep){
			TutorialSleep.enabled = false;
			Account.instance.fatigue = 0;
			gameManager.tutorialState ++;
			gameManager.ShowTutorial();
		} else if(Account.instance.cash > 0){
			gameManager.player.Sleep();
			CloseSleepScreen();
		}
	}

	public void CloseSleepScreen(){
		SleepScreen.enabled = false;
		Debug.Log ("close");
		// Closing during the sleep tutorial step also rests the player and advances the tutorial,
		// the same as Sleep in that step.
		if(gameManager.tutorialState == GameManager.TutorialState.DriveToSleep){
			TutorialSleep.enabled = false;
			Account.instance.fatigue = 0;
			gameManager.tutorialState ++;
			gameManager.ShowTutorial();
		}
	}

	public void OpenRefuelScreen(){
		RefuelScreen.enabled = true;
		// Station price is the missing fuel times fuelPrice, half the roadside rate.
		RefuelPrice.Text = IntToCash((Account.instance.currentCar.carSetup.maxFuel - gameManager.player.getFuel()) * (Account.instance.fuelPrice)) + "?";
		if(gameManager.tutorialState == GameManager.TutorialState.DriveToFuel){
			TutorialRefuel.enabled = true;
		}
	}

	public void Refuel(){
		// In the fuel tutorial step the tank is filled at no charge, and SetProgressValues resets
		// the bars before the tutorial advances.
		if(gameManager.tutorialState == GameManager.TutorialState.DriveToFuel){
			TutorialRefuel.enabled = false;
			Account.instance.currentCar.carSetup.fuel = Account.instance.currentCar.carSetup.maxFuel;
			gameManager.player.setValues();
			SetProgressValues(gameManager.player);
			gameManager.tutorialState ++;
			gameManager.ShowTutorial();
		} else if(Account.instance.cash > 0){
			gameManager.player.Refuel();
			CloseRefuelScreen();
		}
	}

	public void CloseRefuelScreen(){
		RefuelScreen.enabled = false;
		if(gameManager.tutorialState == GameManager.TutorialState.DriveToFuel){
			TutorialRefuel.enabled = false;
			Account.instance.currentCar.carSetup.fuel = Account.instance.currentCar.carSetup.maxFuel;
			gameManager.player.setValues();
			SetProgressValues(gameManager.player);
			gameManager.tutorialState ++;
			gameManager.ShowTutorial();
		}
	}

	public void QuestLogOpen(){
		HideInterface();
		QuestLogScreen.enabled = true;
		QuestMap.enabled = true;
	}

	public void QuestLogClose(){
		ShowInterface();
		QuestLogScreen.enabled = false;
		QuestMap.enabled = false;
	}

	public void QuestLogSet(){
		// Entries are filled by index, so QuestEntries must hold at least as many entries as
		// GameManager.Goals.
		for(int i = 0; i < gameManager.Goals.Count; i ++){
			QuestEntries[i].SetQuest(gameManager.Goals[i]);
		}
	}

	public void OpenPauseScreen(){
		// A timeScale of 0 freezes physics and scaled-time coroutines such as the blink loops.
		// ClosePauseScreen restores 1 and is also reached from CloseAAAFuel and CloseAAACrash.
		Time.timeScale = 0;
		PauseScreen.enabled = true;
		houseAd.GetComponent<MeshRenderer>().enabled = true;
	}

	public void ClosePauseScreen(){
		Time.timeScale = 1;
		PauseScreen.enabled = false;
		houseAd.GetComponent<MeshRenderer>().enabled = false;
	}

	public void OpenRewardScreen(){
		rewardScreen.SetRewardScreen(gameManager.currentGoal);
	}

	public void OpenCollisionScreen(){
		collisionScreen.enabled = true;
		// The panel hides itself after three seconds of scaled time.
		StartCoroutine(ShowCollisionScreen());
	}

	IEnumerator ShowCollisionScreen(){
		yield return new WaitForSeconds(3);
		collisionScreen.enabled = false;
	}

	public void MoreGames(){
		// The store-app URL scheme is tried first; if OpenURL throws, the web store page opens
		// instead.
		try{
			Application.OpenURL("market://search?q=pub:ZenmerexGames");
		}catch{
			Application.OpenURL("https://play.google.com/store/apps/developer?id=ZenmerexGames");
		}
	}

	public void ThrottlePressed(){
		// Throttle and brake are all-or-nothing: 1 while held, 0 when released.
		player.throttleButtonInput = 1f;
	}
	
	public void ThrottleReleased(){
		player.throttleButtonInput = 0f;
	}
	
	public void BrakePressed(){
		player.brakeButtonInput = 1f;
	}
	
	public void BrakeReleased(){
		player.brakeButtonInput = 0f;
	}
	
	public void LeftPressed(){
		// Left and right add opposite amounts and each release undoes its own press. Holding both
		// gives 0, and releasing one leaves the other's steering in place.
		player.steerAxisInput += -1f;
	}
	
	public void LeftReleased(){
		player.steerAxisInput -= -1f;
	}
	
	public void RightPressed(){
		player.steerAxisInput += 1f;
	}
	
	public void RightReleased(){
		player.steerAxisInput -= 1f;
	}
	/// <summary>
	/// Same formatting as UpdateCash for a non-negative amount: in a dollar-style culture 180
	/// becomes $180.
	/// </summary>
	public string IntToCash(float amount){
		string cashString = amount.ToString("C");
		cashString = cashString.Replace(".00", string.Empty);
		return cashString;
	}

}
