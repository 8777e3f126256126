/*
 * Builds the game's scenes by creating objects and wiring their components and fields in code.
 * Town first fills the at map from place name to location object, and Thing, Character, Item and
 * Spell look locations up there, so they only work after that loop. Characters and items are
 * Things with a UnitController or LootController added, and ForSale and Hidden then adjust an item
 * already made. The rest of Town links the radial menu, sidebar, planner objects and click
 * detector to one another, and gives the LevelController an inactive goblin pattern with spawn
 * points.
 */
using System.Collections.Generic;
using UnityEngine;
using Bola.Goblin;

/// <summary>
/// The game's scenes, built in code: each builder only creates the objects a scene file holds,
/// adds their components and sets the fields the scene file sets. Missing art is a blank texture or
/// clip named after its field. Locations stand 2000 units apart, each seen by its own camera.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Order matters: a place's index times 2000 is its x (camp 0, tower 10000), and each
	/// location's other five, in this order, fill destNames and destination1 to destination5; Town
	/// indexes others[0] to others[4], so fewer than six names throws.
	/// </summary>
	static readonly string[] places = { "camp", "market", "tavern", "cave", "bridge", "tower" };
	/// <summary>
	/// Filled anew by each Town call; a lookup before that, or of a name not in places, throws.
	/// </summary>
	static Dictionary<string, GameObject> at;

	static Texture2D Tex(string name) { return new Texture2D(1, 1) { name = name }; }
	static AudioClip Clip(string name) { return new AudioClip { name = name }; }
	static GUISkin Skin(string name) { return new GUISkin { name = name }; }

	/// <summary>
	/// Names are numbered from 0: Texs("circle", 14) gives circle0 to circle13.
	/// </summary>
	static Texture2D[] Texs(string name, int count)
	{
		Texture2D[] all = new Texture2D[count];
		for (int i = 0; i < count; i++) all[i] = Tex(name + i);
		return all;
	}

	public static void Boot()
	{
		new GameObject("boot").AddComponent<bootSceneController>();
	}

	public static void Menu()
	{
		dirtyMenu menu = new GameObject("JUMP").AddComponent<dirtyMenu>();
		menu.achievements = Texs("achievement", 6);
		menu.menuSkin = Skin("menuSkin");
		menu.menuBackground = Tex("menuBackground");
		menu.creditsBackground = Tex("creditsBackground");
		menu.victoryBackground = Tex("victoryBackground");
		menu.loadingBackground = Tex("loadingBackground");
		menu.hairy_goblin = Tex("hairy_goblin");
		menu.fanfare = Clip("fanfare");
		new GameObject("LoggingController").AddComponent<LoggingController>().eventLog = new List<string>();
	}

	public static void Empty()
	{
	}

	/// <summary>A thing in the world: seen (MeshRenderer), clickable (BoxCollider) and offering
	/// options (Interactive), at an offset from a location.</summary>
	static GameObject Thing(string name, string place, float dx, float dz, string tag, Interact[] options, string description)
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		// Things stand at y 0, at the location plus the offset: market (2000, 0, 0) with dx 250
		// and dz -100 puts the tonic at (2250, 0, -100).
		go.transform.position = at[place].transform.position + new Vector3(dx, 0, dz);
		go.AddComponent<MeshRenderer>();
		// The collider is what a click hits; hiding a thing turns it off along with the renderer.
		go.AddComponent<BoxCollider>().size = new Vector3(80, 10, 80);
		Interactive menu = go.AddComponent<Interactive>();
		menu.options = options;
		// No wants by default; ForSale replaces this with the item names the owner asks for.
		menu.exchange = new string[0];
		menu.description = description;
		menu.shortDescription = name;
		menu.icon = Tex(name);
		return go;
	}

	static UnitController Character(string name, string place, float dx, System.Type animCont, string talk, string description)
	{
		// The wolf and crocodile animation types get no TalkTo, which is why their talk is passed
		// as null; every other character offers talking, looking and attacking.
		Interact[] options = animCont == typeof(animContWolf) || animCont == typeof(animContCroc)
			? new Interact[] { Interact.LookAt, Interact.Attack }
			: new Interact[] { Interact.TalkTo, Interact.LookAt, Interact.Attack };
		GameObject go = Thing(name, place, dx, 0, "characters", options, description);
		go.GetComponent<Interactive>().talk = talk;
		go.AddComponent<Animation>();
		UnitController unit = go.AddComponent<UnitController>();
		unit.MyActiveLvl = 1;
		unit.MyLocObj = at[place];
		unit.MyLocation = place;
		go.AddComponent(animCont);
		go.AddComponent<ActionSounds>().magic = Clip("magic");
		return unit;
	}

	static LootController Item(string name, string place, float dx, float dz, itemType type, string description)
	{
		// Options start null here; LootController sets Interactive.options from inventoryOptions
		// or forSaleOptions when the item is taken into an inventory.
		GameObject go = Thing(name, place, dx, dz, "items", null, description);
		LootController loot = go.AddComponent<LootController>();
		loot.MyActiveLvl = 1;
		loot.MyLocObj = at[place];
		loot.MyLocation = place;
		loot.myType = type;
		loot.groundOptions = new Interact[] { Interact.Take, Interact.LookAt };
		loot.inventoryOptions = new Interact[] { Interact.Give, Interact.LookAt };
		loot.forSaleOptions = new Interact[] { Interact.Trade, Interact.LookAt };
		return loot;
	}

	static LootController Spell(string name, spellType kind, GameObject summon)
	{
		// Scrolls line up in camp, 120 apart by the kind's enum value, at z -150: a kind with
		// value 2 lands at dx -60. The description uses the kind's name.
		LootController spell = Item(name, "camp", -300 + 120 * (int)kind, -150, itemType.normal, "A scroll with the " + kind + " spell.");
		spell.mySpellType = kind;
		spell.mySummon = summon;
		spell.inventoryOptions = new Interact[] { Interact.Cast, Interact.LookAt };
		return spell;
	}

	/// <summary>Something an owner holds and offers for sale beside him.</summary>
	static void ForSale(LootController item, UnitController owner, params string[] wants)
	{
		// Slot 0 is written and the count set to 1 outright, so a second call for the same owner
		// replaces the first item in slot 0.
		owner.myInventory[0] = item.gameObject;
		owner.inventoryCounter = 1;
		// With the owner's inventory holding it, LootController.Holder finds the owner, and the
		// item's Update then follows the owner's location.
		item.MyOwnerObj = owner.gameObject;
		item.MyTradeOwner = owner.name;
		// Item names the owner takes in return; the merchant's tonic wants money.
		item.GetComponent<Interactive>().exchange = wants;
	}

	static LootController Hidden(LootController item)
	{
		// Unseen and unclickable; spell_torch and spell_money enter play only when a spell's
		// meDestroy(true) puts them into the freed slot.
		item.GetComponent<MeshRenderer>().enabled = false;
		item.GetComponent<BoxCollider>().enabled = false;
		return item;
	}

	public static void Town()
	{
		at = new Dictionary<string, GameObject>();
		GameObject system = new GameObject("locations");
		system.tag = "locationController";
		// CinematicController.Only walks the children of objects with this tag to switch cameras,
		// which is why each location is parented under it below.
		system.AddComponent<locationSysController>().MyActiveLvl = 1;
		for (int i = 0; i < places.Length; i++)
		{
			GameObject place = new GameObject(places[i]);
			place.transform.position = new Vector3(2000 * i, 0, 0);
			place.transform.parent = system.transform;
			location loc = place.AddComponent<location>();
			loc.dark = places[i] == "cave";
			GameObject cam = new GameObject(places[i] + "Cam");
			// Each camera sits 100 above its location and is the one CinematicController turns on
			// through locCam.
			cam.transform.position = place.transform.position + new Vector3(0, 100, 0);
			cam.transform.parent = place.transform;
			cam.AddComponent<Camera>();
			loc.locCam = cam;
			at[places[i]] = place;
		}
		foreach (string from in places)
		{
			location loc = at[from].GetComponent<location>();
			List<string> others = new List<string>(places);
			// others keeps the places order without the current one: from camp it is market,
			// tavern, cave, bridge, tower.
			others.Remove(from);
			loc.destNames = others.ToArray();
			loc.destination1 = new GameObject[] { at[others[0]] };
			loc.destination2 = new GameObject[] { at[others[1]] };
			loc.destination3 = new GameObject[] { at[others[2]] };
			loc.destination4 = new GameObject[] { at[others[3]] };
			loc.destination5 = new GameObject[] { at[others[4]] };
			// Signposts, named after where they lead, offer the walk there.
			for (int i = 0; i < others.Count; i++)
			{
				// Signposts line up at z 250 from x -250 in steps of 150: i from 0 to 4 gives
				// -250, -100, 50, 200, 350.
				Thing(others[i], from, -250 + 150 * i, 250, "Untagged", new Interact[] { Interact.Walk }, "The way to the " + others[i] + ".");
			}
			GameObject arrow = new GameObject("arrow_" + from);
			arrow.transform.position = at[from].transform.position + new Vector3(0, 0, 120);
			arrow.AddComponent<arrowController>().myLoc = at[from];
			GameObject mesh = new GameObject("arrow_" + from + "_mesh");
			mesh.transform.position = arrow.transform.position;
			mesh.transform.parent = arrow.transform;
			mesh.AddComponent<MeshRenderer>();
		}

		GameObject cinema = new GameObject("CinematicController");
		cinema.tag = "CinematicController";
		CinematicController cameras = cinema.AddComponent<CinematicController>();

		RadialGUI radial = new GameObject("RadialGUI").AddComponent<RadialGUI>();
		radial.banner = Tex("banner");
		radial.circleImages = Texs("circle", 14);
		radial.icons = Texs("icon", 10);
		radial.handCursor = Tex("handCursor");
		radial.cursorMouse = Tex("cursorMouse");
		radial.guiSkin = Skin("guiSkin");
		radial.queueSkin = Skin("queueSkin");
		radial.iconSkin = Skin("iconSkin");

		Frame frame = new GameObject("Sidebar").AddComponent<Frame>();
		frame.main = Tex("main");
		frame.steps_background = Tex("steps_background");
		frame.dialog = Tex("dialog");
		frame.overlord_bubble = Tex("overlord_bubble");
		frame.overlord_normal = Tex("overlord_normal");
		frame.overlord_angry = Tex("overlord_angry");
		frame.death = Tex("death");
		frame.planningAura = Tex("planningAura");
		frame.executionAura = Tex("executionAura");
		frame.stop_disabled = Tex("stop_disabled");
		frame.icons = Texs("icon", 10);
		frame.skin = Skin("skin");
		frame.iconSkin = radial.iconSkin;
		frame.portraitSkin = Skin("portraitSkin");
		frame.handCursor = radial.handCursor;
		frame.radialGUI = radial;

		GameObject planner = new GameObject("BolaManager");
		// The three planner parts share one object and are linked below; BolaManager.Start calls
		// client.Initialize and hands the client to the execution manager, so these fields must be
		// set before the first frame.
		BolaManager manager = planner.AddComponent<BolaManager>();
		BolaClient client = planner.AddComponent<BolaClient>();
		ExecutionManager execution = planner.AddComponent<ExecutionManager>();
		manager.frame = frame;
		manager.client = client;
		manager.executionManager = execution;
		client.executionManager = execution;
		frame.bolaManager = manager;
		radial.bolaManager = manager;

		DetectClick click = new GameObject("DetectClick").AddComponent<DetectClick>();
		click.cameras = cameras;
		click.radial = radial;
		click.radialGUI = radial;
		// -1 has every bit set, so clicks are cast against all layers.
		click.castLayers = -1;

		UnitController merchant = Character("merchant", "market", 250, typeof(animContMerchant), "Tonic! Fine tonic, for money!", "A merchant with a fine tonic.");
		UnitController barkeep = Character("barkeep", "tavern", 250, typeof(animContBarkeep), "Ale is paid in blood money here.", "The barkeep.");
		Character("chemist", "market", 450, typeof(animContChemist), "Careful with that poison.", "A chemist.");
		UnitController guard = Character("guard", "bridge", 250, typeof(animContGuard), "None shall pass.", "The bridge guard.");
		Character("witch", "camp", 250, typeof(animContWitch), "Love is the strongest magic.", "A witch.");
		Character("bandit", "tavern", 450, typeof(animContBandit), "Keep your hands off my things.", "A bandit.");
		Character("wolf", "camp", 450, typeof(animContWolf), null, "A hungry wolf.");
		// Troll and crocodile belong to level 3, not 1.
		Character("troll", "camp", 250, typeof(animContTroll), "Grr.", "A troll.").MyActiveLvl = 3;
		Character("crocodile", "tavern", 350, typeof(animContCroc), null, "A crocodile.").MyActiveLvl = 3;
		// The guard arrives at the bridge from another level, walking in through its handoff.
		guard.transform.position = new Vector3(0, 0, 5000);
		// Its starting z of 5000 lies away from every location, all of which stand at z 0.
		guard.MyState = "MOVING";
		guard.teleporting = true;
		guard.MyHandoff = at["bridge"];

		Item("money", "camp", 420, -150, itemType.normal, "A few coins.");
		// Only this money is marked as blood money, and the barkeep's ale below asks for it by
		// name.
		Item("money_2", "camp", 540, -150, itemType.normal, "Blood money.").GetComponent<Interactive>().bloodMoney = true;
		// The bandit is named as trade owner but holds no slot for it, so the torch lies on the
		// tavern floor with no holder.
		Item("torch", "tavern", -250, -150, itemType.torch, "A burning torch.").MyTradeOwner = "bandit";
		Item("sword", "cave", -250, -150, itemType.normal, "A rusty sword.");
		Item("poison", "market", -250, -150, itemType.poison, "A vial of poison.").inventoryOptions = new Interact[] { Interact.Poison, Interact.Give, Interact.LookAt };
		ForSale(Item("tonic", "market", 250, -100, itemType.consumable, "The tonic the overlord wants."), merchant, "money");
		LootController ale = Item("ale", "tavern", 250, -100, itemType.consumable, "A mug of ale.");
		ale.drink = true;
		ale.inventoryOptions = new Interact[] { Interact.Eat, Interact.Give, Interact.LookAt };
		ForSale(ale, barkeep, "money_2");
		// Both summons wait hidden at the same camp spot, (0, -300) from its centre.
		GameObject spellTorch = Hidden(Item("spell_torch", "camp", 0, -300, itemType.torch, "A magic torch.")).gameObject;
		GameObject spellMoney = Hidden(Item("spell_money", "camp", 0, -300, itemType.normal, "Magic money.")).gameObject;
		Spell("light_spell", spellType.light, spellTorch);
		// Love, kill and teleport summon nothing, so destroying these scrolls with summon only
		// empties the slot.
		Spell("love_spell", spellType.love, null);
		Spell("kill_spell", spellType.kill, null);
		Spell("alchemy_spell", spellType.alchemy, spellMoney);
		Spell("teleport_spell", spellType.teleport, null);

		GameObject pattern = new GameObject("goblinPattern");
		// Set inactive, so under Unity's rules it gets no Update and tag searches such as
		// worldState.save pass it over, even though it is tagged characters.
		pattern.SetActive(false);
		pattern.tag = "characters";
		pattern.AddComponent<MeshRenderer>();
		pattern.AddComponent<BoxCollider>().size = new Vector3(80, 10, 80);
		pattern.AddComponent<Animation>();
		UnitController goblin = pattern.AddComponent<UnitController>();
		// As the main character, items it takes become owned and offer inventoryOptions, and its
		// death calls Frame.GoblinKilled.
		goblin.MainChar = true;
		goblin.MyActiveLvl = 1;
		goblin.MyLocObj = at["camp"];
		goblin.MyLocation = "camp";
		pattern.AddComponent<animContGoblin>();
		pattern.AddComponent<ActionSounds>().magic = Clip("magic");
		pattern.AddComponent<Interactive>().options = new Interact[0];

		GameObject campSpawn = new GameObject("spawn_camp");
		campSpawn.transform.position = at["camp"].transform.position;
		GameObject bridgeSpawn = new GameObject("spawn_bridge");
		// The bridge spawn is 250 along x from the bridge's centre.
		bridgeSpawn.transform.position = at["bridge"].transform.position + new Vector3(250, 0, 0);
		LevelController level = new GameObject("LevelController").AddComponent<LevelController>();
		level.mainCharPattern = pattern;
		// Spawnpoints, Destinations and handoffLocations are parallel arrays: index 0 is camp,
		// index 1 is bridge.
		level.Spawnpoints = new GameObject[] { campSpawn, bridgeSpawn };
		level.Destinations = new GameObject[] { at["camp"], at["bridge"] };
		level.handoffLocations = new string[] { "camp", "bridge" };
		level.Waypoints = new GameObject[0];
	}
}
