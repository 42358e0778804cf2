/*
 * Builds the game's scene in code, as Engine.Load's build step. Each object is made with Make,
 * given colliders and components, and wired to the others through the fields the game reads. Build
 * lays out cargo prefabs, three mission points that list one another, two fuel stations, two
 * motels, the garage, the truck with its tank and car setup, a 3x3 cell grid, the managers and the
 * pools. BuildInterface then makes the UI. Finally the truck and the prefab holder are
 * deactivated, so neither runs until the game activates the truck or copies a prefab. Every
 * position is an x, z point on the plane y = 0.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using PathologicalGames;

/// <summary>
/// Builds what the game's Unity scene holds, with the values its inspector would set, on a flat
/// map: the garage at the centre, three mission points, two fuel stations, two motels and traffic.
/// </summary>
public static class Scene
{
	// Widgets that sit on a screen rather than on the interface itself.
	static readonly string[][] screenWidgets = {
		new[] { "Interface", "Cash", "Fuel", "FuelIcon", "Fatigue", "FatigueIcon", "FatigueEffect" },
		new[] { "RefuelScreen", "RefuelPrice" },
		new[] { "SleepScreen", "SleepPrice" },
		new[] { "AAAFuel", "AAAFuelPrice", "AAAFuelHalfPrice", "AAAFuelHalfButton" },
		new[] { "AAACrash", "AAACrashPrice" },
	};

	/// <summary>
	/// The position is local to parent, and y is always 0.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, float x = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, 0, z);
		return go;
	}

	static BoxCollider Box(GameObject go, float width, float length, bool trigger)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		// The height is fixed at 10. Width runs along x and length along z.
		box.size = new Vector3(width, 10, length);
		box.isTrigger = trigger;
		return box;
	}

	static T Widget<T>(string name, Transform parent) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	public static void Build()
	{
		Transform prefabs = Make("Prefabs").transform;
		// Every mission point offers all three cargo types.
		List<GameObject> cargoTypes = new List<GameObject> {
			Cargo(prefabs, "Container", "Electronics", "Clothes"),
			Cargo(prefabs, "Tanker", "Milk", "Fuel oil"),
			Cargo(prefabs, "Flatbed", "Steel", "Timber"),
		};

		Transform missions = Make("Missions").transform;
		MissionPoint harbour = Mission(missions, "Harbour", 300, 0, cargoTypes);
		MissionPoint quarry = Mission(missions, "Quarry", -200, 300, cargoTypes);
		MissionPoint sawmill = Mission(missions, "Sawmill", 100, -350, cargoTypes);
		// Each point lists the other two as destinations.
		harbour.parameters.otherMissionPoints = new List<MissionPoint> { quarry, sawmill };
		quarry.parameters.otherMissionPoints = new List<MissionPoint> { sawmill, harbour };
		sawmill.parameters.otherMissionPoints = new List<MissionPoint> { harbour, quarry };

		Transform stations = Make("FuelStations").transform;
		Point(stations, "FuelStation1", -100, -100, PointOfInterest.POIType.FuelStation);
		Point(stations, "FuelStation2", 400, 300, PointOfInterest.POIType.FuelStation);
		Transform motels = Make("SleepPoints").transform;
		Point(motels, "Motel1", -300, -50, PointOfInterest.POIType.Sleep);
		Point(motels, "Motel2", 250, -250, PointOfInterest.POIType.Sleep);

		GameObject garageObject = Make("Garage");
		Garage garage = garageObject.AddComponent<Garage>();
		// The spawn point sits at the garage's own origin, (0, 0).
		garage.spawnPoint = Make("spawnPoint", garageObject.transform).transform;

		GameObject truck = Make("Truck");
		// Cell and NPC triggers react only to objects tagged Player.
		truck.tag = "Player";
		Box(truck, 3, 8, false);
		truck.AddComponent<Rigidbody>();
		Setup setup = truck.AddComponent<Setup>();
		// The game has one tank, and Host reads fuelTanks[0].
		setup.fuelTanks = new[] { new FuelTank() };
		truck.AddComponent<AerodynamicResistance>();
		truck.AddComponent<AxisCarController>();
		truck.AddComponent<CharacterJoint>();
		// The hitch sits 4 units behind the truck's centre, at the same place as Back. The
		// protection collider sits 1 unit further back.
		Make("ConnectionPoint", truck.transform, 0, -4);
		GameObject back = Make("Back", truck.transform, 0, -4);
		back.tag = "PlayerBack";
		Box(back, 3, 1, false);
		Player player = truck.AddComponent<Player>();
		player.setup = setup;
		player.trailerProtectionCollider = Make("TrailerProtection", truck.transform, 0, -5);
		Box(player.trailerProtectionCollider, 3, 1, false);
		CarSetups car = Make("CarSetups").AddComponent<CarSetups>();
		car.TruckObject = truck;
		car.carSetup = new CarSetups.CarSetup { maxFuel = 100, fuel = 100 };

		CellManager cells = Make("CellManager").AddComponent<CellManager>();
		// The cell colliders take this size, 50 high, in place of Box's height of 10.
		cells.CellSize = new Vector3(200, 50, 200);
		// Cells are named row by row from z = -1. Cell0 sits at (-200, -200), Cell4 at the origin
		// and Cell8 at (200, 200).
		for (int z = -1; z <= 1; z++)
			for (int x = -1; x <= 1; x++)
			{
				GameObject cell = Make("Cell" + cells.Cells.Count, cells.transform, x * 200, z * 200);
				Box(cell, 200, 200, true).size = cells.CellSize;
				cells.Cells.Add(cell.AddComponent<Cell>());
			}

		GameObject gameManagerObject = Make("GameManager");
		GameManager gameManager = gameManagerObject.AddComponent<GameManager>();
		gameManager.tutorialState = GameManager.TutorialState.DeliverCargo;
		gameManager.Arrow = Make("Arrow", truck.transform);
		gameManager.Arrow.SetActive(false);
		gameManager.endZone = Make("endZone");
		gameManager.endZone.AddComponent<End>();
		Box(gameManager.endZone, 10, 10, true);
		gameManager.endZone.SetActive(false);
		gameManager.missionContainer = missions;
		gameManager.WorldContainer = Make("World").transform;
		gameManager.cellManager = cells;
		gameManager.TutorialStart = harbour;
		Make("AdLoader").AddComponent<AdLoader>();

		PrefabPoolManager pools = Make("PrefabPoolManager").AddComponent<PrefabPoolManager>();
		pools.NPCs = Make("NPCs", pools.transform).AddComponent<SpawnPool>();
		// The prefab positions, (0, 120) and (-120, 0), are where spawned copies appear.
		pools.NPCs._perPrefabPoolOptions.Add(new PrefabPool { prefab = Car(prefabs, "Car", 0, 120) });
		pools.NPCs._perPrefabPoolOptions.Add(new PrefabPool { prefab = Car(prefabs, "Van", -120, 0) });
		pools.Environment = Make("Environment", pools.transform).AddComponent<SpawnPool>();
		Make("MyWaypointManager").AddComponent<MyWaypointManager>();

		Account account = Make("Account").AddComponent<Account>();
		account.cash = 1000;
		account.fuelPrice = 2;
		account.sleepPrice = 100;
		account.crashPrice = 300;
		account.maxFatigue = 100;
		account.currentCar = car;
		account.currentGarage = garage;
		Make("UnibillManager").AddComponent<UnibillManager>().account = account;
		Make("VideoAdHandler").AddComponent<VideoAdHandler>();
		GameObject mapCamera = Make("MapCamera");
		mapCamera.AddComponent<Camera>();
		mapCamera.AddComponent<MapCamera>();

		// The interface is built while the truck is still active.
		BuildInterface(player, garageObject, new[] { harbour, quarry, sawmill });
		truck.SetActive(false);
		prefabs.gameObject.SetActive(false);
	}

	static void BuildInterface(Player player, GameObject garage, MissionPoint[] missions)
	{
		GameObject ui = Make("InterfaceManager");
		InterfaceManager im = ui.AddComponent<InterfaceManager>();
		// Every public field whose type name starts with "df" gets its own child object, named
		// after the field and holding a widget of that type.
		foreach (FieldInfo field in typeof(InterfaceManager).GetFields())
			if (field.FieldType.Name.StartsWith("df"))
				field.SetValue(im, Make(field.Name, ui.transform).AddComponent(field.FieldType));
		// The first name in each row is the screen and the rest move under it. Each name must be a
		// field made by the loop above.
		foreach (string[] screen in screenWidgets)
			for (int i = 1; i < screen.Length; i++)
				ui.transform.FindChild(screen[i]).parent = ui.transform.FindChild(screen[0]);
		// The dashboard hangs under Interface, so it shows and hides with that screen.
		player.dashBoard = Widget<dfSprite>("dashBoard", im.Interface.transform);

		GameObject reward = Make("rewardScreen", ui.transform);
		reward.AddComponent<dfSprite>();
		// The dfSprite added above is what State checks to report this screen as open.
		im.rewardScreen = reward.AddComponent<RewardScreen>();
		im.rewardScreen.rewardLabel = Widget<dfLabel>("Reward", reward.transform);
		im.rewardScreen.penaltyLabel = Widget<dfLabel>("Penalty", reward.transform);
		GameObject shop = Make("garageInterface", ui.transform);
		shop.AddComponent<dfSprite>();
		im.garageInterface = shop.AddComponent<GarageInterface>();
		GameObject loading = Make("LoadingScreen", ui.transform);
		loading.AddComponent<dfSprite>();
		loading.AddComponent<LoadingScreen>();

		// Six quest rows go under QuestLogScreen, each with its own label.
		for (int i = 1; i <= 6; i++)
		{
			GameObject row = Make("QuestEntry" + i, im.QuestLogScreen.transform);
			row.AddComponent<dfSprite>();
			QuestEntry entry = row.AddComponent<QuestEntry>();
			entry.label = Widget<dfLabel>("Row" + i, row.transform);
			im.QuestEntries.Add(entry);
		}
		// There is one hidden marker per mission point, named after it.
		im.QuestMarkers = Make("QuestMarkers", im.QuestMap.transform).transform;
		foreach (MissionPoint mission in missions)
			Widget<dfSprite>(mission.name, im.QuestMarkers).enabled = false;

		// Every screen starts hidden; InterfaceManager.Start opens the start menu.
		foreach (Transform child in ui.transform)
			if (child.GetComponent<dfSprite>() != null) child.GetComponent<dfSprite>().enabled = false;

		// The minimap and the objects after it carry no dfSprite, so State never lists them as
		// open screens.
		im.miniMap = Make("miniMap", ui.transform);
		im.miniMapRenderer = im.miniMap.AddComponent<MeshRenderer>();
		im.MiniMapBase = Make("MiniMapBase", im.miniMap.transform).AddComponent<NJG.UIMapBase>();
		im.MiniMapBase.zoom = 3;
		im.worldMap = Make("worldMap", ui.transform);
		im.worldMap.SetActive(false);
		im.mainCam = Make("mainCam");
		im.mainCam.AddComponent<CarCameras>();
		im.mainCam.SetActive(false);
		im.skyDome = Make("skyDome");
		im.skyDome.SetActive(false);
		im.Garage = garage;
		GameObject houseAd = Make("houseAd", ui.transform);
		houseAd.AddComponent<MeshRenderer>();
		im.houseAd = houseAd.AddComponent<houseadnew>();
		im.houseAd.link = "https://example.com/house-ad";
	}

	/// <summary>
	/// The collider is 12 long, so the ConnectionPoint at z = 6 sits on the cargo's front edge.
	/// </summary>
	static GameObject Cargo(Transform prefabs, string name, params string[] goods)
	{
		GameObject cargo = Make(name, prefabs);
		cargo.AddComponent<CargoType>().cargo = new CargoType.Cargo { goods = new List<string>(goods) };
		cargo.AddComponent<Rigidbody>();
		Box(cargo, 3, 12, false);
		Make("CounterWeight", cargo.transform);
		Make("ConnectionPoint", cargo.transform, 0, 6);
		return cargo;
	}

	/// <summary>
	/// The car is a trigger with no gravity. NPC.OnTriggerEnter makes it solid and lets it fall
	/// once the truck hits it.
	/// </summary>
	static Transform Car(Transform prefabs, string name, float x, float z)
	{
		GameObject car = Make(name, prefabs, x, z);
		car.AddComponent<Rigidbody>().useGravity = false;
		Box(car, 3, 6, true);
		car.AddComponent<NPC>();
		return car.transform;
	}

	/// <summary>
	/// The cargo spawns 40 units along z from the mission point.
	/// </summary>
	static MissionPoint Mission(Transform missions, string name, float x, float z, List<GameObject> cargoTypes)
	{
		// The cast holds only because Point adds a MissionPoint for the Mission type.
		MissionPoint mission = (MissionPoint)Point(missions, name, x, z, PointOfInterest.POIType.Mission);
		mission.parameters = new MissionPoint.Parameters {
			cargoSpawn = Make("cargoSpawn", mission.transform, 0, 40).transform,
			cargoTypes = cargoTypes,
		};
		return mission;
	}

	static PointOfInterest Point(Transform parent, string name, float x, float z, PointOfInterest.POIType type)
	{
		GameObject point = Make(name, parent, x, z);
		// Every point of interest gets a 30 by 30 trigger zone.
		Box(point, 30, 30, true);
		PointOfInterest poi = type == PointOfInterest.POIType.Mission ? point.AddComponent<MissionPoint>() : point.AddComponent<PointOfInterest>();
		poi.poiType = type;
		return poi;
	}
}
