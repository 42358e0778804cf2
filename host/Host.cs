/*
 * Runs the game as a text console. Start sets the culture and screen size, points PlayerPrefs at
 * the save file, loads the scene through Engine and prints a map of it. After that, each Do call
 * parses one command, acts on the scene and prints State. Press and Show reach components by
 * reflection, while Drive moves the truck's transform itself. Press, stop, wait, key and every
 * drive step advance the engine with Engine.Step or Engine.Run, so the game's scripts react before
 * State reads them. Bad input surfaces as an ArgumentException or IndexOutOfRangeException, which
 * Do prints instead of rethrowing.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Does what Unity does for the game: loads the scene, runs the player loop, and turns typed
/// commands into what a player does.
/// </summary>
public class Host
{
	/// <summary>
	/// Drive moves cruisingSpeed * Time.deltaTime per step, so this is units per second of game
	/// time.
	/// </summary>
	public const float cruisingSpeed = 20f;
	/// <summary>
	/// A 300-unit drive burns 300 * 0.05 = 15 fuel.
	/// </summary>
	public const float fuelPerUnit = 0.05f;

	readonly TextWriter output;
	readonly string savedGame;

	public Host(TextWriter output, string savedGame = "playerprefs.json")
	{
		this.output = output;
		this.savedGame = savedGame;
	}

	public void Start()
	{
		// The current culture is fixed because Place and State format numbers with it. Without
		// this, the decimal separator would vary from machine to machine.
		CultureInfo.CurrentCulture = new CultureInfo("en-US");
		Screen.width = 1280;
		Screen.height = 720;
		// This must come before the scene loads, because Account.Awake reads the saved game from
		// PlayerPrefs.
		PlayerPrefs.UseFile(savedGame);
		Engine.Load(Scene.Build);
		Engine.Step();
		output.WriteLine("Map (x, z):");
		output.WriteLine("  garage " + Place(Account.instance.currentGarage.spawnPoint));
		foreach (Transform mission in GameObject.Find("Missions").transform)
			output.WriteLine("  mission point " + mission.name + " " + Place(mission) + ", cargo spawn " + Place(mission.FindChild("cargoSpawn")));
		foreach (Transform station in GameObject.Find("FuelStations").transform)
			output.WriteLine("  fuel station " + station.name + " " + Place(station));
		foreach (Transform motel in GameObject.Find("SleepPoints").transform)
			output.WriteLine("  sleep point " + motel.name + " " + Place(motel));
		// Traffic is listed by where its prefab stands, since the pool spawns copies at the
		// prefab's position.
		foreach (PathologicalGames.PrefabPool pool in PrefabPoolManager.instance.NPCs._perPrefabPoolOptions)
			output.WriteLine("  traffic " + pool.prefab.name + " " + Place(pool.prefab));
		output.Write(State());
	}

	static string Place(Transform t)
	{
		// Only x and z are printed because the map is flat. With "0.#", 300 prints as 300 and
		// 12.34 prints as 12.3.
		return "(" + t.position.x.ToString("0.#") + ", " + t.position.z.ToString("0.#") + ")";
	}

	/// <summary>Runs one typed command and prints the state after it.</summary>
	public void Do(string line)
	{
		// Runs of spaces and tabs count as one separator.
		string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines starting with # print nothing, not even the state.
		if (words.Length == 0 || words[0].StartsWith("#")) return;
		try
		{
			switch (words[0])
			{
				case "press": Press(words[1], words[2]); break;
				case "drive": Drive(Number(words[1]), Number(words[2])); break;
				case "stop":
					if (GameManager.instance.player != null) GameManager.instance.player.rigidbody.velocity = Vector3.zero;
					Engine.Run(1);
					break;
				case "wait": Engine.Run(Number(words[1])); break;
				case "key":
					KeyCode key;
					// Enum.TryParse matches key names case-sensitively and also accepts a number.
					if (!Enum.TryParse(words[1], out key)) throw new ArgumentException("no key named " + words[1]);
					Engine.PressKey(key);
					Engine.Step();
					break;
				// Show prints its own output, so it returns before State is printed.
				case "show": Show(words[1]); return;
				// Program's read loop stops once Engine.quit is set.
				case "quit": Engine.quit = true; return;
				default: throw new ArgumentException("unknown command " + words[0] + " (press, drive, stop, wait, key, show, quit)");
			}
		}
		catch (IndexOutOfRangeException)
		{
			// A command with too few words reads past the end of words. For example, "drive 10"
			// fails on words[2].
			output.WriteLine(words[0] + ": a value is missing");
			return;
		}
		catch (ArgumentException e)
		{
			output.WriteLine(e.Message);
			return;
		}
		output.Write(State());
	}

	static float Number(string word)
	{
		float value;
		// Only a dot is accepted as the decimal point, so "1,5" is rejected.
		if (!float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) throw new ArgumentException("not a number: " + word);
		return value;
	}

	static GameObject Named(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null) throw new ArgumentException("no object named " + name);
		return go;
	}

	/// <summary>A click on a button: the named public method, with no arguments, on the object's components.</summary>
	void Press(string name, string method)
	{
		bool found = false;
		foreach (Component c in Named(name).GetComponents<Component>())
		{
			// Only public instance methods without parameters match. Every component that has one
			// is called, so a name shared by two components runs both.
			MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
			if (m == null) continue;
			found = true;
			// An exception thrown inside the method is printed and the loop goes on. The component
			// still counts as found.
			try { m.Invoke(c, null); }
			catch (TargetInvocationException e) { output.WriteLine("Error: " + Engine.Describe(e.InnerException)); }
		}
		if (!found) throw new ArgumentException("no method " + method + " on " + name);
		Engine.Step();
	}

	/// <summary>Drives the truck in a straight line at cruising speed, burning fuel by distance.</summary>
	void Drive(float x, float z)
	{
		Player player = GameManager.instance.player;
		// The truck is inactive until the game puts it on the road.
		if (player == null || !player.gameObject.activeInHierarchy) throw new ArgumentException("the truck is not on the road");
		Transform truck = player.transform;
		// Only the first tank is burnt and checked.
		FuelTank tank = player.setup.fuelTanks[0];
		// The target keeps the truck's height, so every distance below is horizontal.
		Vector3 target = new Vector3(x, truck.position.y, z);
		while ((target - truck.position).magnitude > 0.001f)
		{
			if (Time.timeScale == 0) throw new ArgumentException("the game is paused");
			if (tank.currentFuel <= 0)
			{
				player.rigidbody.velocity = Vector3.zero;
				output.WriteLine("out of fuel");
				break;
			}
			Vector3 way = target - truck.position;
			// With deltaTime 0.02 a step covers 0.4 units. The last step is cut to the distance
			// left, so the truck lands on the target.
			float distance = Math.Min(cruisingSpeed * Time.deltaTime, way.magnitude);
			// The velocity is set for the game's scripts to read, but the move itself is done on
			// the transform.
			player.rigidbody.velocity = way.normalized * cruisingSpeed;
			truck.position += way.normalized * distance;
			// A 0.4-unit step costs 0.02 fuel. Fuel never goes below zero, which ends the drive on
			// the next pass.
			tank.currentFuel = Math.Max(0, tank.currentFuel - distance * fuelPerUnit);
			Engine.Step();
		}
	}

	/// <summary>The values of the named object's components, as an inspector shows them.</summary>
	void Show(string name)
	{
		foreach (Component c in Named(name).GetComponents<Component>())
		{
			StringBuilder line = new StringBuilder(c.GetType().Name + ":");
			// The walk goes from the component's own type up to, but not including, Component, so
			// inherited members such as enabled are shown too. DeclaredOnly keeps each member from
			// repeating.
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (MemberInfo member in t.GetMembers(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				{
					FieldInfo field = member as FieldInfo;
					PropertyInfo property = member as PropertyInfo;
					// Indexed properties have no single value, so they are skipped.
					Type type = field != null ? field.FieldType : property != null && property.GetIndexParameters().Length == 0 ? property.PropertyType : null;
					if (type == null || !(type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(Vector3) || type == typeof(Quaternion) || type == typeof(Color))) continue;
					line.Append(" " + member.Name + "=" + (field != null ? field.GetValue(c) : property.GetValue(c)));
				}
			}
			output.WriteLine(line);
		}
	}

	/// <summary>Cash, fuel, fatigue, level, tutorial step, goal, arrow and the open screens.</summary>
	public string State()
	{
		InterfaceManager ui = InterfaceManager.instance;
		Account account = Account.instance;
		GameManager game = GameManager.instance;
		StringBuilder state = new StringBuilder();
		// A dash means no player exists. Only the first tank's capacity is shown.
		string fuel = game.player == null ? "-" : game.player.getFuel().ToString("0.0") + " of " + game.player.setup.fuelTanks[0].tankCapacity;
		state.AppendLine("Cash " + ui.Cash.Text + " | fuel " + fuel + " | fatigue " + account.fatigue.ToString("0.0") + " of " + account.maxFatigue
			+ " | level " + account.playerLevel + " | tutorial " + game.tutorialState);
		if (game.player != null && game.player.gameObject.activeInHierarchy)
			state.AppendLine("truck at " + Place(game.player.transform));
		Goal.thisGoal goal = game.currentGoal;
		state.AppendLine(goal == null ? "goal: none" : "goal: from " + goal.CargoPickup.parent.name + " to " + goal.End.parent.name
			+ ", reward " + goal.Reward + ", penalty " + goal.Penalty);
		state.AppendLine("arrow: " + (game.Arrow.activeSelf && game.ArrowTarget != null ? game.ArrowTarget.name + " " + Place(game.ArrowTarget) : "off"));
		foreach (Transform screen in ui.transform)
		{
			dfSprite sprite = screen.GetComponent<dfSprite>();
			// A screen counts as open when it is a direct child of the interface whose dfSprite is
			// enabled.
			if (sprite == null || !sprite.enabled) continue;
			state.Append("open: " + screen.name);
			Labels(screen, state);
			state.AppendLine();
		}
		// The house ad has no dfSprite, so its MeshRenderer tells whether it shows.
		if (ui.houseAd.GetComponent<MeshRenderer>().enabled) state.AppendLine("open: houseAd");
		return state.ToString();
	}

	/// <summary>
	/// Appends every dfLabel below parent, depth first, including labels of disabled children.
	/// </summary>
	static void Labels(Transform parent, StringBuilder state)
	{
		foreach (Transform child in parent)
		{
			dfLabel label = child.GetComponent<dfLabel>();
			if (label != null) state.Append(" | " + child.name + ": " + label.Text);
			Labels(child, state);
		}
	}
}
