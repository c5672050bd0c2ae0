// The start: does the engine host's part for the scripts in src/ and no more. It builds the "Menu"
// and "Game" scenes in code (blank named sprites and materials), registers them for LoadLevel,
// loads "Menu", then reads typed commands and prints the screen after each one.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
	/// <summary>
	/// Overwritten by both builders, so during a run this is the hidden Garage on MenuButtons.
	/// </summary>
	public static Garage garage;
	/// <summary>
	/// Screen shows the game view while this is not null; loading Menu destroys its object, which
	/// then compares equal to null.
	/// </summary>
	public static GameObject car;
	public static GameObject head;
	// The garage buttons whose interactable the scripts set, by the method that each one calls.
	public static readonly Dictionary<string, Button> Buttons = new Dictionary<string, Button>();
	static Text endText;

	/// <summary>
	/// Register must come first, since LoadLevel runs the builder stored under the scene name; the
	/// Frame runs Awake and Start before the first screen.
	/// </summary>
	public static void Main()
	{
		Register();
		Application.LoadLevel("Menu");
		Application.Frame();
		Console.WriteLine(Screen());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			try
			{
				// Empty entries are dropped, so a blank line gives no words and Run returns just
				// the screen.
				Console.WriteLine(Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)));
			}
			catch (Exception e)
			{
				// Reflection wraps what the called method throws, so the inner message is shown;
				// missing arguments land here too and the loop goes on.
				Console.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
		}
	}

	public static void Register()
	{
		Application.Scenes["Menu"] = BuildMenu;
		Application.Scenes["Game"] = BuildGame;
	}

	/// <summary>
	/// Setting transform.parent also lists the object among the parent's children, which
	/// activeInHierarchy and Destroy follow.
	/// </summary>
	static GameObject Make(string name, string tag = "Untagged", GameObject parent = null)
	{
		GameObject o = new GameObject(name) { tag = tag };
		if (parent != null) o.transform.parent = parent.transform;
		return o;
	}
	static T Add<T>(string name, GameObject parent, string tag = "Untagged") where T : Component, new()
	{
		return Make(name, tag, parent).AddComponent<T>();
	}
	/// <summary>
	/// Assets&lt;Sprite&gt;("Body", 3) gives Body0, Body1 and Body2, the names that Screen prints
	/// and the tests compare.
	/// </summary>
	static T[] Assets<T>(string name, int count) where T : Object, new()
	{
		return Enumerable.Range(0, count).Select(i => new T { name = name + i }).ToArray();
	}

	static void BuildMenu()
	{
		GameObject carSelect = Make("CarSelectMenu", "CarSelectMenu");
		Make("LevelSelectMenu", "LevelSelectMenu");
		GameObject shop = Make("Shop", "Shop");
		// Hidden so the templates drop out of tag lookups; Instantiate makes an active root clone,
		// so only the shown car is found.
		GameObject prefabs = Make("Prefabs");
		prefabs.SetActive(false);
		GameObject[] cars = new GameObject[4];
		for (int i = 0; i < cars.Length; i++)
		{
			cars[i] = Make("Car" + i, "Untagged", prefabs);
			Add<SpriteRenderer>("Body", cars[i], "CharBody");
			Add<SpriteRenderer>("Head", cars[i], "CharHead");
		}
		string[] tags = { "Upgrade4WD", "UpgradeEngine", "UpgradeSusp", "UpgradeTires" };
		// Keyed by the Garage method each calls, so a typed command meets Run's lock check; these
		// four go in first because Screen lists the first four entries.
		string[] methods = { "Upgrade4WD", "UpgradeEngine", "UpgradeSuspension", "UpgradeTires" };
		for (int i = 0; i < tags.Length; i++)
		{
			Buttons[methods[i]] = Add<Button>(tags[i], carSelect, tags[i]);
			// The button has no Text or Image itself, so GetComponentInChildren finds these Price
			// and Stars children.
			Add<Text>("Price", Buttons[methods[i]].gameObject);
			Add<Image>("Stars", Buttons[methods[i]].gameObject, "UpgradeStars");
		}
		// AddComponent sends Awake before the fields below are set; OnLevelWasLoaded and Start
		// come after this builder returns.
		garage = Make("Garage").AddComponent<Garage>();
		garage.CharBody = Assets<Sprite>("Body", 3);
		garage.CharHead = Assets<Sprite>("Head", 3);
		garage.CharPlaque = Assets<Sprite>("Character", 3);
		garage.CarPlaque = Assets<Sprite>("Car", 4);
		garage.Stars = Assets<Sprite>("Stars", 4);
		garage.Cars = cars;
		garage.carPosPointer = Make("CarPosition");
		garage.carPosPointer.transform.position = new Vector3(0, 1, 0);
		garage.CoinCounter = Add<Text>("Coins", carSelect);
		garage.CharDisplay = Add<Image>("CharacterPlaque", carSelect);
		garage.CarDisplay = Add<Image>("CarPlaque", carSelect);
		// Registered so Run refuses BuyCar while its button is hidden or not interactable.
		garage.BuyCarButton = Buttons["BuyCar"] = Add<Button>("BuyCar", carSelect);
		garage.carCostText = Add<Text>("Cost", garage.BuyCarButton.gameObject);
		garage.ToLvlSelect = Buttons["ToLevelSelect"] = Add<Button>("ToLevelSelect", carSelect);
		garage.ShopButton = Make("ShopButton");
		garage.priceSm = Add<Text>("PriceSmall", shop);
		garage.priceMid = Add<Text>("PriceMid", shop);
		garage.priceBig = Add<Text>("PriceBig", shop);
	}

	static void BuildGame()
	{
		Make("GameMenu", "GameMenu");
		Make("PauseMenu", "PauseMenu");
		endText = Add<Text>("EndText", Make("EndgameMenu", "EndgameMenu"), "EndgameText");
		Make("RecordLabel", "RecordLabel");
		GameObject player = Make("Player", "Player");
		// drive moves this child, not the Player, so the Player stays at the origin.
		car = Make("Body", "Car", player);
		head = Make("Head", "Untagged", player);
		head.AddComponent<HeadCollider>();
		player.AddComponent<CarControl>();
		GameObject prefabs = Make("Prefabs");
		// Hidden so the coin and fuel templates stay out of the screen's Coin and Fuel counts.
		prefabs.SetActive(false);
		MenuLoaderObject loader = Make("MenuLoaderObject").AddComponent<MenuLoaderObject>();
		loader.RoadMat = Assets<Material>("Road", 3);
		loader.GroundMat = Assets<Material>("Ground", 3);
		loader.Ground = new PhysicsMaterial2D { name = "Ground" };
		loader.Ice = new PhysicsMaterial2D { name = "Ice" };
		loader.coin = Make("Coin", "Coin", prefabs);
		loader.fuel = Make("Fuel", "Fuel", prefabs);
		// The end menu's buttons call ToMenu and ToLvl1-3 on a Garage that is never shown.
		GameObject menuButtons = Make("MenuButtons");
		// Inactive, so AddComponent skips its Awake, Frame passes it by and FindObjectOfType skips
		// it; Call still reaches it through Host.garage.
		menuButtons.SetActive(false);
		garage = menuButtons.AddComponent<Garage>();
	}

	/// <summary>Carries out one typed command, runs a frame and returns the screen.</summary>
	public static string Run(string[] words)
	{
		string said = "";
		Button button;
		if (words.Length == 0)
			return Screen();
		if (words[0] == "drive")
		{
			// Each unit step gets its own frame: "drive 3" from x 0 runs frames at x 1, 2 and 3,
			// then Run adds one more.
			for (int i = 0; i < int.Parse(words[1]); i++)
			{
				car.transform.position += new Vector3(1, 0, 0);
				Application.Frame();
			}
		}
		else if (words[0] == "hit")
			Hit(words[1]);
		else if (Buttons.TryGetValue(words[0], out button) && !(button != null && button.interactable && button.gameObject.activeInHierarchy))
			said = "(that button can't be pressed)\n";
		else
			said = Call(words);
		Application.Frame();
		return said + Screen();
	}

	/// <summary>Makes the head touch an object with that tag, as the engine's physics would.</summary>
	public static void Hit(string tag)
	{
		// A root object with the asked tag stands in for what the head touches, and is destroyed
		// at once so it never shows in tag lookups.
		EdgeCollider2D other = Add<EdgeCollider2D>("Obstacle", null, tag);
		head.SendMessage("OnCollisionEnter2D", new Collision2D { collider = other });
		Object.Destroy(other.gameObject);
	}

	static string Call(string[] words)
	{
		// The first target with a public method of that name wins, so a name the Garage has hides
		// the same name further on; null or destroyed targets are skipped.
		foreach (Object target in new Object[] { garage, GameMenuState.NGMS, Object.FindObjectOfType(typeof(CarControl)) })
		{
			MethodInfo method = target == null ? null : target.GetType().GetMethod(words[0]);
			if (method == null)
				continue;
			// Parameter i takes word i + 1: enums by name, as "ChangeState Paused", the rest
			// through ChangeType; too few words throw, extra ones are ignored.
			object[] args = method.GetParameters().Select((p, i) => p.ParameterType.IsEnum
				? Enum.Parse(p.ParameterType, words[i + 1])
				: Convert.ChangeType(words[i + 1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
			object result = method.Invoke(target, args);
			// Void methods return null and add nothing.
			return result == null ? "" : result + "\n";
		}
		return "(no such command here)\n";
	}

	static string Shown(params GameObject[] objects)
	{
		// Only activeSelf counts, so an object under a hidden parent is still listed.
		return "shown: " + string.Join(", ", objects.Where(o => o != null && o.activeSelf).Select(o => o.name));
	}

	public static string Screen()
	{
		GameMenuState menu = GameMenuState.NGMS;
		string screen = "state " + menu.getState() + ", time scale " + Time.timeScale + ", music "
			+ (menu.audio.isPlaying ? "\"" + menu.audio.clip.name + "\" at " + menu.audio.volume + (menu.audio.loop ? ", looping" : "") : "off") + "\n";
		if (car != null)
			return screen + Shown(menu.GameMenu, menu.PauseMenu, menu.EndgameMenu, menu.RecordLabel) + "; end text \"" + endText.text + "\"\n"
				+ "car x " + car.transform.position.x + ", chunks at x " + string.Join(", ", GameObject.FindGameObjectsWithTag("ground").Select(o =>
					o.GetComponent<LineRenderer>().positions[0].x + " (" + o.GetComponent<EdgeCollider2D>().sharedMaterial.name + ")"))
				+ ", coins " + GameObject.FindGameObjectsWithTag("Coin").Length + ", fuel " + GameObject.FindGameObjectsWithTag("Fuel").Length;
		return screen + "coins " + garage.CoinCounter.text + ", " + garage.CarDisplay.sprite.name + ", " + garage.CharDisplay.sprite.name
			+ (garage.BuyCarButton.gameObject.activeSelf ? ", buy button \"" + garage.carCostText.text + "\"" : "")
			+ ", level select " + (garage.ToLvlSelect.interactable ? "open" : "locked") + "\n"
			+ (!menu.CarSelect.activeSelf ? "" : string.Join(", ", Buttons.Take(4).Select(p => p.Key + " " + p.Value.gameObject.GetComponentInChildren<Text>().text + " "
				+ p.Value.gameObject.GetComponentInChildren<Image>().sprite.name + (p.Value.interactable ? "" : " (locked)"))) + "\n")
			+ Shown(menu.CarSelect, menu.LvlSelect, menu.Shop, garage.ShopButton) + "; shop prices: "
			+ string.Join(" | ", new[] { garage.priceSm, garage.priceMid, garage.priceBig }.Select(t => t.text.Replace("\n", " ")));
	}
}
