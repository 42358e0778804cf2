/*
 * Runs one truck-delivery session from a single scene object. SetGame spawns the current truck
 * through StartGame, centres the world cells on it and binds the interface. After that, Update
 * steers the guide arrow and FixedUpdate watches fuel. A mission moves through SetGoal (spawn the
 * cargo and mark the pickup), ConnectCargo (hitch the trailer and retarget the end zone) and
 * endGoal (pay, tear down, save). These steps share currentGoal, cargo, counterWeight and
 * tutorialState, and several of them advance tutorialState by one enum position.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{

	/// <summary>
	/// Assigned in Awake and again in SetGame, so other components reach the manager statically.
	/// </summary>
	public static GameManager instance;
	public CellManager cellManager;
	public Player player;

	/// <summary>
	/// Stages advance with ++, so the member order here is the tutorial order. GotReward comes
	/// after Done, and ShowTutorial shows nothing for it.
	/// </summary>
	public enum TutorialState {DeliverCargo, GetMission, ConnectCargo, DeliverAgain, DriveToFuel, DriveToSleep,Done,GotReward};
	/// <summary>
	/// Starting at GotReward means no tutorial stage runs unless something sets an earlier value.
	/// </summary>
	public TutorialState tutorialState = TutorialState.GotReward;

	public GameObject cargo;
	public GameObject endZone;
	/// <summary>
	/// RemoveCounterWeight sets this when cargo is placed. ConnectCargo or RemoveCargo destroys it.
	/// </summary>
	private GameObject counterWeight;

	public GameObject Arrow;
	public Transform ArrowTarget;



	public bool gameStarted = false;

	/// <summary>
	/// Null while no mission is running. Restart, PlayerCollision and endGoal branch on it.
	/// </summary>
	public Goal.thisGoal currentGoal = null;
	public List<Goal.thisGoal> Goals = new List<Goal.thisGoal>();
	public Transform missionContainer;

	public bool LightsOn = false;

	public AdLoader adloader;
	public Transform WorldContainer;

	public PhysicMaterial material;

	public bool lowFuel = false;
	public bool lowFatigue = false;
	/// <summary>
	/// Keeps the fuel prompt from reopening on every physics step once shown. Nothing in this class
	/// clears it.
	/// </summary>
	public bool askedForFuel = false;

	/// <summary>
	/// The literal text "null" means no reward is pending. giveVideoReward resets it to that after
	/// paying out Fuel or Coffee.
	/// </summary>
	public string VideoReward = "null";

	public MissionPoint TutorialStart;

	// Use this for initialization
	void Awake () {
		instance = this;

	}

	void Start () {

		if(adloader == null){
			adloader = FindObjectOfType(typeof(AdLoader)) as AdLoader;
		}

		WorldContainer.gameObject.SetActive(true);


	}

	/// <summary>
	/// The pool manager is set up before StartGame spawns anything, and the interface is bound only
	/// after the truck and cells are placed. gameStarted is set last, so Update ignores input until
	/// setup ends.
	/// </summary>
	public void SetGame () {
		instance = this;

		(FindObjectOfType(typeof(PrefabPoolManager)) as PrefabPoolManager).SetInstance();
		StartGame();
		(FindObjectOfType(typeof(InterfaceManager)) as InterfaceManager).SetInterface(this);
		InterfaceManager.instance.SetLabels();
		gameStarted = true;

		Analytics.gua.sendEventHit("GameStarted","Load");



	}

	/// <summary>
	/// Clearing currentCell makes SetCells snap the grid to the player instead of searching the
	/// existing cells.
	/// </summary>
	public void Restart () {
		if(currentGoal != null){
			RemoveCargo();
			endZone.SetActive(false);
			missionContainer.gameObject.SetActive(true);
			currentGoal = null;
		}
		cellManager.currentCell = null;
		SetCells();
		Analytics.gua.sendEventHit("GameStarted","Restart");
		InterfaceManager.instance.ClosePauseScreen();
	}

	// Update is called once per frame
	void Update () {
		if(gameStarted){
			if(Arrow.activeSelf){
				UpdateArrow();
			}
			if(Input.GetKeyDown(KeyCode.Escape)){
				InterfaceManager.instance.OpenPauseScreen();
			}
		}
	}

	void FixedUpdate () {
		if(lowFuel && !askedForFuel){
			// Checked only while lowFuel is set. The prompt opens once, when fuel drops below
			// 0.005.
			if(player.getFuel() < 0.005f){
				InterfaceManager.instance.OpenAAAFuel();
				askedForFuel = true;
			}
		}
	}

	/// <summary>
	/// Any value other than Fuel or Coffee is left as it is and grants nothing.
	/// </summary>
	public void giveVideoReward () {
		if(VideoReward == "null"){
			return;
		}
		if(VideoReward == "Fuel"){
			Account.instance.BuyFuel();
			Analytics.gua.sendEventHit("VideoAd","Watched for Fuel");
			VideoReward = "null";
		}else if (VideoReward == "Coffee"){
			Account.instance.BuyCoffee();
			Analytics.gua.sendEventHit("VideoAd","Watched for Coffee");
			VideoReward = "null";
		}
	}

	void UpdateFuel () {

	}

	void UpdateArrow () {
			// Once the arrow is hidden, Update stops calling this until something reactivates the
			// arrow, as SetGoal and SetTutorial do.
			if((ArrowTarget == null) || (!ArrowTarget.gameObject.activeSelf)){
				Arrow.SetActive(false);
			}else{
				Arrow.transform.LookAt(ArrowTarget);
			}
	}

	public void Refuel () {
		InterfaceManager.instance.OpenRefuelScreen();
	}

	public void Sleep () {
		InterfaceManager.instance.OpenSleepScreen();
	}

	public void TurnLightsOn () {
		LightsOn = true;
	}

	public void TurnLightsOff () {
		LightsOn = false;
	}

	public void NewVehicle () {
		// Only the old truck is hidden. Any hitched cargo and currentGoal are left as they are.
		player.gameObject.SetActive(false);
		StartGame();
	}

	/// <summary>
	/// Reuses the selected car's TruckObject, puts it at the garage spawn point with identity
	/// rotation and aims the camera at it. SetCells must follow the move, because it reads the
	/// player's position.
	/// </summary>
	void StartGame () {

		GameObject truck = Account.instance.currentCar.TruckObject;
		truck.transform.position = Account.instance.currentGarage.spawnPoint.position;
		truck.SetActive(true);
		player = truck.GetComponent<Player>();

		InterfaceManager.instance.mainCam.GetComponent<CarCameras>().target = player.transform;

		player.transform.rotation = Quaternion.identity;

		player.setValues();

		SetCells();

		ShowTutorial();
		
	}

	/// <summary>
	/// Enables only the label for the current stage and never disables earlier ones.
	/// </summary>
	public void ShowTutorial () {
		if(tutorialState == TutorialState.DeliverCargo){
			InterfaceManager.instance.TutorialDeliverCargo.enabled = true;
		}else if(tutorialState == TutorialState.GetMission){
			InterfaceManager.instance.TutorialGetMission.enabled = true;
		}else if(tutorialState == TutorialState.ConnectCargo){
			InterfaceManager.instance.TutorialConnectCargo.enabled = true;
		}else if(tutorialState == TutorialState.DeliverAgain){
			InterfaceManager.instance.TutorialDeliverAgain.enabled = true;
		}else if(tutorialState == TutorialState.DriveToFuel){
			InterfaceManager.instance.TutorialDriveToFuel.enabled = true;
		}else if(tutorialState == TutorialState.DriveToSleep){
			InterfaceManager.instance.TutorialDriveToSleep.enabled = true;
		}else if(tutorialState == TutorialState.Done){
			InterfaceManager.instance.TutorialComplete.enabled = true;
		}
	}

	public void SetTutorial () {
		if(tutorialState == TutorialState.DeliverCargo){
			// A goal already on the way means the tutorial delivery was set up.
			if(currentGoal != null){
				return;
			}
			Goal.thisGoal tutorialGoal = new Goal.thisGoal();
			// Random.Range with integers excludes the upper bound, so the index is 0 to Count-1;
			// an empty list would throw.
			int cargoIndex = Random.Range(0,TutorialStart.parameters.cargoTypes.Count);
			tutorialGoal.Cargo = TutorialStart.parameters.cargoTypes[cargoIndex];
			tutorialGoal.Start = TutorialStart.transform;
			tutorialGoal.CargoPickup = TutorialStart.parameters.cargoSpawn;
			// The second entry of otherMissionPoints is the destination. GetMission later aims the
			// arrow at the same point.
			tutorialGoal.End = TutorialStart.parameters.otherMissionPoints[1].parameters.cargoSpawn; 
			tutorialGoal.Reward = 200;
			SetGoal(tutorialGoal);
			// The cargo is hitched at once. ConnectCargo already calls NextGoal, so this call
			// moves the end zone to the same End position again.
			ConnectCargo();
			NextGoal();
		}else if(tutorialState == TutorialState.GetMission){
			ArrowTarget = TutorialStart.parameters.otherMissionPoints[1].transform;
			Arrow.SetActive(true);
		}else if(tutorialState == TutorialState.DriveToFuel){
			Transform closestStation = null;
			// Linear scan for the nearest child. A strict > keeps the earlier station on ties.
			// With no children, ArrowTarget stays null and UpdateArrow hides the arrow.
			foreach(Transform Station in GameObject.Find("FuelStations").transform){
			   	if(closestStation == null){
			   		closestStation = Station;
			   	}else if(Vector3.Distance(player.transform.position,closestStation.position) > Vector3.Distance(player.transform.position,Station.position)){
					closestStation = Station;
				}
			}
			ArrowTarget = closestStation;
			Arrow.SetActive(true);
		}else if(tutorialState == TutorialState.DriveToSleep){
			Transform closestStation = null;
			foreach(Transform Station in GameObject.Find("SleepPoints").transform){
			   	if(closestStation == null){
			   		closestStation = Station;
			   	}else if(Vector3.Distance(player.transform.position,closestStation.position) > Vector3.Distance(player.transform.position,Station.position)){
					closestStation = Station;
				}
			}
			ArrowTarget = closestStation;
			Arrow.SetActive(true);
		}else if(tutorialState == TutorialState.Done){
			Account.instance.cash += 500f;
			InterfaceManager.instance.UpdateCash();
			// Moves Done to GotReward, so the 500 bonus is paid once.
			tutorialState ++;
		}
	}

	public void PlayerCollision () {
		if(currentGoal != null){
			// Each collision during a mission adds 50, which endGoal subtracts from the reward.
			currentGoal.Penalty += 50;
		}
		InterfaceManager.instance.OpenCollisionScreen();
	}

	public void SortGoals () {
		// Ascending by Distance. List.Sort is not stable, so goals with equal Distance may swap.
		Goals.Sort(delegate (Goal.thisGoal x, Goal.thisGoal y) {
     		return x.Distance.CompareTo(y.Distance);
 		});
	}

	public void SetGoal (Goal.thisGoal goal) {
		currentGoal = goal;
		PlaceCargo();
		// The end zone first marks the pickup point. NextGoal later moves it to the destination.
		// The mission list stays hidden while a goal is active.
		endZone.transform.position = currentGoal.CargoPickup.position;
		endZone.SetActive(true);
		ArrowTarget = endZone.transform;
		Arrow.SetActive(true);

		missionContainer.gameObject.SetActive(false);
		Analytics.gua.sendEventHit("Mission","Started");

		// Taking a mission in the GetMission stage advances to ConnectCargo and adds 200 to the
		// reward.
		if(tutorialState == TutorialState.GetMission){
			tutorialState ++;
			ShowTutorial();
			currentGoal.Reward += 200;
		}
	}

	public void SetCells () {
		if(cellManager.currentCell == null){
			// With no current cell, the cell at index 4 is snapped to the grid point nearest the
			// player, keeping its own height. With CellSize.x 100, x 240 gives Round(2.4)=2, so
			// 200, and x 260 gives 300. Mathf.Round rounds halves to even, so 250 gives 200.
			Cell targetCell = cellManager.Cells[4];

			Vector3 targetCellPos = Vector3.zero;
			targetCellPos.x = (Mathf.Round(player.transform.position.x/cellManager.CellSize.x)) * (cellManager.CellSize.x);
			targetCellPos.y = targetCell.transform.position.y;
			targetCellPos.z = (Mathf.Round(player.transform.position.z/cellManager.CellSize.z)) * (cellManager.CellSize.z);
				 
			 targetCell.transform.position = targetCellPos;

			 cellManager.setCells(targetCell);
		}else{
			// The first cell whose collider bounds hold the player becomes the centre. If none
			// does, nothing changes.
			foreach(Cell cell in cellManager.Cells){
				if(cell.gameObject.collider.bounds.Contains(player.transform.position)){

					cellManager.setCells(cell);
				 return;
			 	}
			}
		}
	}

	public void PlaceCargo () {
		// cargo must be assigned before RemoveCounterWeight, which looks up its child.
		cargo = Instantiate(currentGoal.Cargo, currentGoal.Cargo.transform.position, Quaternion.identity) as GameObject;

		cargo.transform.position = currentGoal.CargoPickup.transform.position;
		RemoveCounterWeight();
		currentGoal.CargoInstance = cargo;
	}

	public void RemoveCounterWeight () {
		counterWeight = cargo.transform.FindChild("CounterWeight").gameObject;
		// Unparenting leaves the counterweight in the world as its own object while the cargo
		// waits for hitching.
		counterWeight.transform.parent = null;
	}

	public void ConnectCargo () {
		// The trailer takes the truck's yaw and keeps its own pitch and roll.
		cargo.transform.rotation = Quaternion.Euler(cargo.transform.eulerAngles.x,player.transform.eulerAngles.y,cargo.transform.eulerAngles.z);
		// Puts the trailer on the truck's x, keeps the cargo's height, and sets z to the truck's z
		// plus its connection point's local z. The next line then aligns both connection points on
		// x and pulls z back by the cargo point's local z. For example, truck z 10, truck point
		// local z -3 and cargo point local z 4 give z 7, then 3.
		cargo.transform.position = new Vector3(player.transform.position.x,cargo.transform.position.y,player.transform.position.z + player.transform.FindChild("ConnectionPoint").localPosition.z);
		cargo.transform.position -= new Vector3(cargo.transform.FindChild("ConnectionPoint").position.x - player.transform.FindChild("ConnectionPoint").position.x,0,cargo.transform.FindChild("ConnectionPoint").localPosition.z);

		// The joint lives on the truck and is connected to the cargo's rigidbody. Its limits and
		// break values are copied one by one from the template truck's joint.
		CharacterJoint playerCharacterJoint = player.gameObject.AddComponent<CharacterJoint>();
		CharacterJoint templateJoint = CarSetups.instance.TruckObject.GetComponent<CharacterJoint>();

		playerCharacterJoint.anchor = templateJoint.anchor;
		playerCharacterJoint.axis = templateJoint.axis;
		playerCharacterJoint.autoConfigureConnectedAnchor = templateJoint.autoConfigureConnectedAnchor;
		playerCharacterJoint.swingAxis = templateJoint.swingAxis;
		playerCharacterJoint.lowTwistLimit = templateJoint.lowTwistLimit;
		playerCharacterJoint.highTwistLimit = templateJoint.highTwistLimit;
		playerCharacterJoint.swing1Limit = templateJoint.swing1Limit;
		playerCharacterJoint.swing2Limit = templateJoint.swing2Limit;
		playerCharacterJoint.breakForce = templateJoint.breakForce;
		playerCharacterJoint.breakTorque = templateJoint.breakTorque;
		playerCharacterJoint.enableCollision = templateJoint.enableCollision;

		playerCharacterJoint.connectedBody = cargo.rigidbody;
		player.Connect();
		// Removes this cargo's counterweight, which RemoveCounterWeight unparented from it earlier.
		Destroy(counterWeight);
		// Retargets the end zone from the pickup to the destination.
		NextGoal();

		if(tutorialState == TutorialState.ConnectCargo){
			tutorialState ++;
			ShowTutorial();
		}

	}

	public void RemoveCargo () {
		// Removing the joint unhitches the trailer before the cargo itself is destroyed.
		Destroy(player.gameObject.GetComponent<CharacterJoint>());
		Destroy(currentGoal.CargoInstance);
		// A cargo dropped before it was hitched still has its unparented counterweight.
		Destroy(counterWeight);

		if(player.trailerProtectionCollider != null){
			player.trailerProtectionCollider.SetActive(true);
		}
	}

	public void NextGoal () {
		// Requires currentGoal to be set.
		endZone.transform.position = currentGoal.End.position;

	}

	public void endGoal () {

		InterfaceManager.instance.OpenRewardScreen();

		RemoveCargo();
		endZone.SetActive(false);
		ArrowTarget = null;
		Arrow.SetActive(false);
		missionContainer.gameObject.SetActive(true);
		// A penalty that wipes out the reward falls back to a quarter of it. Reward 200 with
		// Penalty 100 pays 100, while Penalty 200 or 250 pays 50.
		float reward = currentGoal.Reward - currentGoal.Penalty;
		if(reward <= 0){
			reward = currentGoal.Reward/4;
		}
		Account.instance.cash += reward;
		InterfaceManager.instance.UpdateCash();
		player.GainExperience(100);

		currentGoal = null;
		// Ending the tutorial's deliveries moves on to GetMission and DriveToFuel.
		if(tutorialState == TutorialState.DeliverCargo || tutorialState == TutorialState.DeliverAgain){
			tutorialState ++;
			ShowTutorial();
		}
		Analytics.gua.sendEventHit("Mission","Completed");
		// Saves after the cash, experience and tutorial stage have all been updated.
		Account.instance.SaveGame();

	}
}
