/*
 * Checks game rules in this process against the town scene. Most tests rebuild the town with Town,
 * find scene objects by name, and then call the game's classes directly or send them engine
 * messages through reflection. An xUnit class fixture starts a Java planner on a free loopback
 * port before the tests and kills it afterwards; the port sits in a static field so that Town can
 * connect the scene's client to it. Tests that depend on static game state, such as score, mana,
 * pause flags or achievement counters, set it first, and some put it back at the end. The last
 * test instead plays the built game as a separate process through Start and reads the screens it
 * prints.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Xml;
using Bola.Goblin;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on, run in this process on the town as the example's scene builder makes
/// it, with the planner stand-in on a port of its own.
/// </summary>
public class RuleTests : IClassFixture<RuleTests.Planner>
{
	/// <summary>
	/// Written by the fixture's constructor and read by Town. It is static because Town is static;
	/// xUnit builds the fixture before any test in the class runs.
	/// </summary>
	static int plannerPort;

	/// <summary>The planner stand-in on a free port, ended after the tests.</summary>
	public class Planner : IDisposable
	{
		readonly Process planner;

		public Planner()
		{
			// As the engine does: an exception that ends a background thread is printed, the game goes on.
			ExceptionHandling.SetUnhandledExceptionHandler(e => { Console.WriteLine("exception: " + e.Message); return true; });
			// Binding to port 0 lets the operating system pick a free loopback port. Stopping the
			// listener at once releases that port so the planner can bind it.
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			plannerPort = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			// The jar path is quoted so a base directory that contains spaces still reaches java
			// as one argument. The chosen port is the jar's only other argument.
			planner = Process.Start(new ProcessStartInfo("java", "-jar \"" + Path.Combine(AppContext.BaseDirectory, "Planner", "Planner.jar") + "\" " + plannerPort) { RedirectStandardOutput = true });
		}

		public void Dispose()
		{
			// WaitForExit after Kill makes sure the planner process is gone before the fixture's
			// disposal returns.
			planner.Kill();
			planner.WaitForExit();
		}
	}

	/// <summary>A fresh town; with connect, its client talks to the planner.</summary>
	static BolaClient Town(bool connect)
	{
		// Scene slot 1 is pointed at the town builder first, so that Load(1) builds the town
		// whatever the slot held before.
		Player.Scenes[1] = Scenes.Town;
		Player.Load(1);
		// logControl is static, so a new controller with an empty eventLog replaces whatever an
		// earlier test left behind.
		LoggingController.logControl = new GameObject("log").AddComponent<LoggingController>();
		LoggingController.logControl.eventLog = new List<string>();
		BolaClient client = GameObject.Find("BolaManager").GetComponent<BolaClient>();
		// Without connect, the client is returned unconnected; tests that only check translation
		// or scene data never touch the planner.
		if (connect) client.Initialize("localhost", plannerPort);
		return client;
	}

	static GameObject Find(string name) { return GameObject.Find(name); }

	/// <summary>
	/// Steps a coroutine to its end, sleeping 1 ms between steps. The assert fails with "no reply"
	/// on the 5000th step, so a planner that never answers ends the test after roughly five seconds
	/// or more.
	/// </summary>
	static void Finish(IEnumerator routine)
	{
		for (int i = 0; routine.MoveNext(); i++)
		{
			Assert.True(i < 5000, "no reply");
			Thread.Sleep(1);
		}
	}

	/// <summary>Sends an engine message, such as Start or Update, to one behaviour.</summary>
	static void Send(MonoBehaviour behaviour, string message)
	{
		// Only non-public instance methods are looked up. A public method of that name would not
		// be found, and Invoke would then be called on null.
		behaviour.GetType().GetMethod(message, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(behaviour, null);
	}

	/// <summary>
	/// The arguments alternate parameter name and scene object name. For example, ("walk",
	/// "character", "witch", "to", "market") gives {character: witch, to: market}. A repeated
	/// parameter name makes Dictionary.Add throw, and an odd count runs past the end of the array.
	/// </summary>
	static BolaAction Action(string name, params string[] arguments)
	{
		Dictionary<string, GameObject> found = new Dictionary<string, GameObject>();
		for (int i = 0; i < arguments.Length; i += 2) found.Add(arguments[i], Find(arguments[i + 1]));
		return BolaActionFactory.MakeAction(name, found);
	}

	[Fact]
	public void TranslatorPredicates()
	{
		Town(false);
		GameObject goblin = new GameObject("goblin");
		Assert.Equal("You fool! Bring me the tonic!", ActionTranslator.Translate(new Predicate("has", new[] { goblin, Find("tonic") })));
		Assert.Equal("You fool! You need a torch to enter a dark place!", ActionTranslator.Translate(new Predicate("has", new[] { goblin, Find("spell_torch") })));
		Assert.Equal("You fool! You need sword!", ActionTranslator.Translate(new Predicate("has", new[] { goblin, Find("sword") })));
		Assert.Equal("You fool! You can only hold five items at once!", ActionTranslator.Translate(new Predicate("full", new[] { goblin })));
		// The same "alive" predicate reads differently for the goblin and for another character.
		Assert.Equal("You fool! You've been killed!", ActionTranslator.Translate(new Predicate("alive", new[] { goblin })));
		Assert.Equal("You fool! He's dead!", ActionTranslator.Translate(new Predicate("alive", new[] { Find("witch") })));
		Assert.Equal("You fool! Get closer!", ActionTranslator.Translate(new Predicate("at", new[] { goblin, Find("camp") })));
		// Combinations with no fitting message fall back to the predicate name, a space, and the
		// object names joined with no separator.
		Assert.Equal("You fool! has moneysword", ActionTranslator.Translate(new Predicate("has", new[] { Find("money"), Find("sword") })));
		Assert.Equal("You fool! food money", ActionTranslator.Translate(new Predicate("food", new[] { Find("money") })));
	}

	[Fact]
	public void TranslatorPddlText()
	{
		Town(false);
		// Names such as caveLedge, money_2 and Inn2 are turned into readable words. Leading "@"
		// and "I2" prefixes are tolerated, and an argument of "something" becomes an ellipsis.
		Assert.Equal("Walk to the cave ledge.", ActionTranslator.Translate("(action=walk character=goblin from=camp to=caveLedge)"));
		Assert.Equal("Steal the money.", ActionTranslator.Translate("(action=pickup character=goblin item=money_2 location=camp)"));
		Assert.Equal("Steal the torch.", ActionTranslator.Translate("(action=pickup character=goblin item=torch location=tavern)"));
		Assert.Equal("Take the sword.", ActionTranslator.Translate("(action=pickup character=goblin item=sword location=cave)"));
		Assert.Equal("Give the money to...", ActionTranslator.Translate("@(action=give character=goblin item=spell_money receiver=something location=camp)"));
		Assert.Equal("Drink the ale.", ActionTranslator.Translate("(action=eat character=goblin food=ale)"));
		Assert.Equal("Eat the tonic.", ActionTranslator.Translate("(action=eat character=goblin food=tonic)"));
		Assert.Equal("Poison...", ActionTranslator.Translate("I2(action=poison character=goblin poison=something food=something)"));
		Assert.Equal("Poison the Inn.", ActionTranslator.Translate("I2(action=poison character=goblin poison=poison food=Inn2)"));
		Assert.Equal("Cast \"Kill\" on the witch", ActionTranslator.Translate("@(action=cast_kill_spell character=goblin spell=kill_spell target=witch location=camp)"));
		Assert.Equal("Examine the Light spell.", ActionTranslator.Translate("(action=lookat character=goblin item=light_spell)"));
		// A wrong number of arguments or an unknown action gives the text back as it came.
		Assert.Equal("(action=walk character=goblin to=camp)", ActionTranslator.Translate("(action=walk character=goblin to=camp)"));
		Assert.Equal("(action=dance character=goblin)", ActionTranslator.Translate("(action=dance character=goblin)"));
	}

	[Fact]
	public void TranslatorActionsByTheirArguments()
	{
		Town(false);
		Assert.Equal("Trade your money for the tonic.", ActionTranslator.Translate(Action("trade", "character", "merchant", "character_item", "money", "seller", "merchant", "seller_item", "tonic", "location", "market")));
		Assert.Equal("Attack the wolf.", ActionTranslator.Translate(Action("attack", "character", "witch", "target", "wolf", "location", "camp")));
		Assert.Equal("Take the money.", ActionTranslator.Translate(Action("pickup", "character", "witch", "item", "money", "location", "camp")));
	}

	[Fact]
	public void PlanXmlBothWays()
	{
		Town(false);
		Plan plan = new Plan(new List<BolaAction> {
			Action("walk", "character", "witch", "from", "camp", "to", "market"),
			Action("talkto", "character", "witch", "partner", "merchant"),
			Action("lookat", "character", "witch", "item", "tonic") });
		// A plan built from a list chains each step to the next: three steps give the orderings
		// [0,1] and [1,2].
		Assert.Equal(new[] { new[] { 0, 1 }, new[] { 1, 2 } }, plan.orderings);

		XmlDocument sent = new GetPlanRequest(plan).WriteXml(7);
		Assert.Equal("7", sent.DocumentElement.GetAttribute("transaction"));
		// The pair [0,1] is written with head 1 and tail 0, so the head is the step that comes
		// later.
		Assert.Equal("<ordering><head>1</head><tail>0</tail></ordering>", sent.GetElementsByTagName("ordering")[0].OuterXml);

		// Reading the XML back recreates typed actions from their names and resolves argument
		// names to the scene's objects.
		Plan back = new GetPlanRequest(sent).plan;
		Assert.Equal(plan.orderings, back.orderings);
		Assert.IsType<WALK>(back.steps[0]);
		Assert.IsType<LOOKAT>(back.steps[2]);
		Assert.Equal(Find("market"), back.steps[0].arguments["to"]);
		Assert.Equal("talkto", back.steps[1].altName);

		XmlDocument report = back.steps[1].WriteXml(9);
		// The report carries step id 0 even though it is written from steps[1], and it lists the
		// parameters in the order the action holds them.
		Assert.Equal("<ActionExecutedReport transaction=\"9\"><step id=\"0\"><name>talkto</name><parameters><parameter name=\"character\">witch</parameter><parameter name=\"partner\">merchant</parameter></parameters></step></ActionExecutedReport>", report.OuterXml);

		// A step id given twice keeps the first action but still adds its ordering.
		plan.AppendAction(1, Action("lookat", "character", "witch", "item", "money"));
		Assert.IsType<TALKTO>(plan.steps[1]);
		Assert.Equal(3, plan.orderings.Count);
	}

	[Fact]
	public void ExecutionWaitsForTheTailAndDropsAFailedStep()
	{
		BolaClient client = Town(true);
		ExecutionManager manager = client.executionManager;
		// The manager's client is set by hand before SetPlan and Start run.
		manager.client = client;
		// Both static flags are cleared before every Update that is expected to move the plan on.
		Frame.pause = false;
		Frame.bubbleOn = false;
		Frame sidebar = Find("Sidebar").GetComponent<Frame>();
		Plan plan = new Plan(new List<BolaAction> {
			Action("lookat", "character", "witch", "item", "money"),
			Action("lookat", "character", "witch", "item", "money_2") });
		// The engine may start the manager after another part has set its plan.
		manager.SetPlan(plan);
		manager.Start();

		// First Update: step 0 runs and shows its description. Second: step 1 is queued behind its
		// tail, step 0. Third: step 0 counts as completed, and step 1 runs and shows "Blood
		// money."
		manager.Update();
		Assert.Equal("A few coins.", sidebar.message);
		Frame.pause = false;
		manager.Update();
		Assert.Equal(new[] { 1 }, manager.queuedActions);
		Frame.bubbleOn = false;
		manager.Update();
		Assert.Equal(new[] { 0 }, manager.completedActions);
		Assert.Equal("Blood money.", sidebar.message);

		// The only step of the next plan belongs to a dead merchant. It is dropped: nothing is
		// queued or running, and the sidebar keeps the last message.
		Find("merchant").GetComponent<UnitController>().alive = false;
		Frame.pause = false;
		Frame.bubbleOn = false;
		manager.SetPlan(new Plan(new List<BolaAction> { Action("lookat", "character", "merchant", "item", "tonic") }));
		manager.Update();
		Assert.Empty(manager.queuedActions);
		Assert.Empty(manager.currentActions);
		Assert.Equal("Blood money.", sidebar.message);

		// A plan appended once the last has ended runs too, in the order its step ids give.
		manager.Update();
		Plan more = new Plan();
		more.steps.Add(3, Action("lookat", "character", "witch", "item", "money_2"));
		more.steps.Add(5, Action("lookat", "character", "witch", "item", "money"));
		// The ordering [5,3] puts step 5 first. Step 5 looks at money, so the first message is "A
		// few coins." rather than the money_2 text.
		more.AddOrdering(new[] { 5, 3 });
		Frame.pause = false;
		Frame.bubbleOn = false;
		manager.AppendPlan(more);
		manager.Update();
		Assert.Equal("A few coins.", sidebar.message);
	}

	[Fact]
	public void ClientMatchesRepliesByTransaction()
	{
		BolaClient client = Town(true);
		// The problem is set and its reply awaited first, so the raw sends that follow go to a
		// planner that has already been set up.
		Finish(client.SetProblem("goblin"));
		client.SendToServer("<SetProblemRequest transaction=\"41\"><problem>goblin</problem></SetProblemRequest>");
		// The pause keeps transaction 41 ahead of 42 on the wire, so reading 42 first shows that
		// replies are matched by id and not by arrival.
		Thread.Sleep(100);
		client.SendToServer("<AbortPlanReport transaction=\"42\"/>");
		string Await(SocketListener listener, int transaction)
		{
			string reply = null;
			for (int i = 0; i < 5000 && reply == null; i++)
			{
				Thread.Sleep(1);
				reply = listener.GetMessage(transaction);
			}
			return reply;
		}
		Assert.Equal("<AbortPlanResponse transaction=\"42\"/>", Await(client.socketListener, 42));
		// Reading a reply removes it, so a second read for 42 is null.
		Assert.Null(client.socketListener.GetMessage(42));
		Assert.Equal("<SetProblemResponse transaction=\"41\"/>", client.socketListener.GetMessage(41));

		Plan plan = new Plan(new List<BolaAction> { Action("walk", "character", "witch", "from", "camp", "to", "market") });
		// The planner's answer to GetPlan is handed to the execution manager, which queues its
		// first step.
		Finish(client.GetPlan(new GetPlanRequest(plan)));
		Assert.IsType<WALK>(client.executionManager.plan.steps[0]);
		Assert.Equal(new[] { 0 }, client.executionManager.queuedActions);

		// Replies that come together or in parts are told apart, and an id given twice keeps the later reply.
		TcpListener server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		socket.Connect((IPEndPoint)server.LocalEndpoint);
		SocketListener replies = new SocketListener(socket);
		using (Socket planner = server.AcceptSocket())
		{
			// The first chunk ends in the middle of the SetProblemResponse. The pause makes the
			// remainder arrive as a separate read.
			planner.Send(Encoding.ASCII.GetBytes("<AbortPlanResponse transaction=\"1\"/><SetProblemResponse transaction=\"2\"><problem>"));
			Thread.Sleep(100);
			planner.Send(Encoding.ASCII.GetBytes("goblin</problem></SetProblemResponse><AbortPlanResponse transaction=\"1\"></AbortPlanResponse><AbortPlanResponse transaction=\"3\"/>"));
			// Transaction 3 comes last in the stream, so once it is available, every earlier reply
			// has been parsed.
			Assert.NotNull(Await(replies, 3));
		}
		Assert.Equal("<AbortPlanResponse transaction=\"1\"></AbortPlanResponse>", replies.GetMessage(1));
		Assert.Equal("<SetProblemResponse transaction=\"2\"><problem>goblin</problem></SetProblemResponse>", replies.GetMessage(2));
		socket.Close();
		server.Stop();
	}

	[Fact]
	public void AchievementsTakePointsOffTheRawScore()
	{
		Town(false);
		Scenes.Menu();
		// Counters are reset and the score set before each victory screen, because setMenu takes
		// the points off Frame.score itself.
		achievementController.Reset();
		Frame.score = 40;
		dirtyMenu.setMenu(MenuState.victory);
		// With every counter at zero, two achievements are earned, and 40 becomes 32.
		Assert.Equal(32, Frame.score);
		Assert.Equal(new[] { false, false, true, false, true, false }, dirtyMenu.achieved);

		Array.Clear(dirtyMenu.achieved);
		achievementController.numSpellsCast = 3;
		achievementController.numTrades = 3;
		achievementController.numItemsStolen = 1;
		achievementController.numUnarmedHumansKilled = 2;
		achievementController.numHumansKilled = 3;
		Frame.score = 40;
		dirtyMenu.setMenu(MenuState.victory);
		// With these counters, four different achievements are earned, and 40 becomes 19.
		Assert.Equal(19, Frame.score);
		Assert.Equal(new[] { true, true, false, true, false, true }, dirtyMenu.achieved);
		// Counters, flags, score and screen are put back so that later tests start from the menu
		// with nothing earned.
		achievementController.Reset();
		Array.Clear(dirtyMenu.achieved);
		Frame.score = 0;
		dirtyMenu.screen = MenuState.menu;
	}

	[Fact]
	public void InteractiveOptionsTradeAndItsAnswer()
	{
		Town(false);
		Assert.Equal(new[] { Interact.Trade, Interact.LookAt }, Find("tonic").GetComponent<Interactive>().options);
		Assert.Equal(new[] { Interact.Take, Interact.LookAt }, Find("money").GetComponent<Interactive>().options);
		Assert.Equal(new[] { Interact.Take, Interact.LookAt }, Find("torch").GetComponent<Interactive>().options);
		Assert.Equal(Find("bandit"), Find("money_2").GetComponent<LootController>().MyOwnerObj);

		GameObject witch = Find("witch");
		Interactive tonic = Find("tonic").GetComponent<Interactive>();
		// With nothing the merchant wants, the answer is a refusal that starts with "#". The
		// radial menu then offers a single option.
		Assert.Equal("#You don't have what I want.", tonic.pddl(Interact.Trade, witch));
		tonic.RadialInit(witch);
		Assert.Equal(1, tonic.numOptions);

		UnitController unit = witch.GetComponent<UnitController>();
		unit.myInventory[3] = Find("money");
		tonic.exchange = new[] { "sword", "money", "money_2" };
		unit.myInventory[1] = Find("money_2");
		// trade returns the first exchange entry found in the inventory, not the first filled
		// slot. "sword" is not held and "money" is next, so money in slot 3 is returned even
		// though money_2 sits in slot 1.
		Assert.Equal(Find("money"), tonic.trade(unit.myInventory));
		Assert.Equal("(action=trade character=witch character_item=money seller=merchant seller_item=tonic location=camp)", tonic.pddl(Interact.Trade, witch));
	}

	[Fact]
	public void CameraCutsToAnotherCharactersStepAndBack()
	{
		Town(false);
		CinematicController cameras = Find("CinematicController").GetComponent<CinematicController>();
		Camera camp = Find("campCam").GetComponent<Camera>(), market = Find("marketCam").GetComponent<Camera>();
		// GoblinLocation decides which camera comes back once a cut ends, here the camp's.
		cameras.GoblinLocation = camp.gameObject;
		UnitController merchant = Find("merchant").GetComponent<UnitController>();
		merchant.MyState = "GIVING";
		cameras.CutToCam("market", "market", merchant.gameObject);
		Assert.True(market.enabled && !camp.enabled);
		// Update, sent by the engine, keeps the cut while the merchant acts and ends it after.
		Send(cameras, "Update");
		Assert.Equal("CUTTING", cameras.camState);
		merchant.MyState = "IDLE";
		Send(cameras, "Update");
		Assert.Equal("IDLE", cameras.camState);
		Assert.True(camp.enabled && !market.enabled);
	}

	[Fact]
	public void PathsFollowTheDestinationNames()
	{
		Town(false);
		location camp = Find("camp").GetComponent<location>();
		Assert.Equal(new[] { Find("market") }, camp.getPath("market"));
		Assert.Equal(new[] { Find("tower") }, camp.getPath("tower"));
		// A place asked for the path to itself gets null, not an empty array.
		Assert.Null(camp.getPath("camp"));
	}

	[Fact]
	public void RadialSlicesOfALongMenuAndOfAScaledWheel()
	{
		Town(false);
		new GameObject("goblin").AddComponent<UnitController>();
		RadialGUI radial = Find("RadialGUI").GetComponent<RadialGUI>();
		Interactive witch = Find("witch").GetComponent<Interactive>();
		witch.options = new[] { Interact.Walk, Interact.Take, Interact.Give, Interact.Poison, Interact.Eat, Interact.TalkTo, Interact.LookAt };
		// The click is placed at 640,450, and Event.current is given a Layout event so that OnGUI
		// runs outside a real frame.
		radial.recent = -1;
		radial.clickPosition = new Vector3(640, 450, 0);
		Event.current = new Event { type = EventType.Layout };
		string Hover(float x, float y)
		{
			radial.clicked = witch.gameObject;
			radial.enabled = true;
			// Input.mousePosition counts y from the bottom of the screen, so the GUI's top-based y
			// is flipped with Screen.height.
			Input.mousePosition = new Vector3(x, Screen.height - y, 0);
			Send(radial, "OnGUI");
			return (string)typeof(RadialGUI).GetField("message", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(radial);
		}
		// Seven options make fourteen slices of 25.7 degrees; the left end of the upper arc is the last.
		Assert.Equal("Examine the witch.", Hover(520, 448));
		// Exactly level with the centre, at 180 degrees, no option is hovered.
		Assert.Equal("Select an Action!", Hover(520, 450));
		// Start scales the wheel, drawn imgDim wide, once; it is hovered only where it is drawn.
		radial.scaleFactor = 2;
		Send(radial, "Start");
		Assert.Equal(600, radial.imgDim);
		// A 600 px wheel reaches 300 px from the centre, so a point 400 px above the centre is
		// outside it.
		Assert.Equal("Select an Action!", Hover(640, 50));
	}

	[Fact]
	public void ChemistHoldsOutAHandToTakeOrGive()
	{
		Town(false);
		animContChemist chemist = Find("chemist").GetComponent<animContChemist>();
		Send(chemist, "Start");
		Find("chemist").GetComponent<UnitController>().MyState = "GIVING";
		Send(chemist, "Update");
		// The chemist's hand-out clip follows the GIVING state as soon as one Update runs after
		// Start.
		Assert.Equal("action5", chemist.myAnim.clip);
	}

	[Fact]
	public void PoisonAtNoManaIsRefused()
	{
		Town(false);
		Frame frame = Find("Sidebar").GetComponent<Frame>();
		// Start is sent so that the sidebar is set up before Manage writes its message.
		Send(frame, "Start");
		BolaManager.planningMode = true;
		Frame.manna = 0;
		UnitController witch = Find("witch").GetComponent<UnitController>();
		witch.myInventory[0] = Find("poison");
		witch.myInventory[1] = Find("ale");
		// Checking a poison takes a point of mana too, so it is refused below zero.
		Find("BolaManager").GetComponent<BolaManager>().Manage("(action=poison character=witch poison=poison food=ale)");
		Assert.Equal("You've run out of mana! Try a shorter plan.", frame.message);
		Assert.Empty(frame.GetActions());
		// Mana is static, so it is refilled for the tests that follow.
		Frame.manna = Frame.MANNA_RESET;
	}

	[Fact]
	public void RadialSliceFollowsTheMouseOnTheUpperRing()
	{
		// Relative to the witch shown at 890,384, these points lie 100 px straight up, 100 px away
		// at 150 degrees, 50 px below, 30 px above and 184 px above. Only the first two fall on
		// the ring.
		string[] hovers = { "890 284", "803 334", "890 434", "890 354", "890 200" };
		List<string> steps = new List<string>(global::Start.Town) { "click witch" };
		foreach (string point in hovers) steps.AddRange(new[] { "move " + point, "screen" });
		// Each hover is followed by a "screen" command, and the printed output is split where a
		// new cursor line starts.
		string[] screens = global::Start.Play(steps.ToArray()).Split("\ncursor ");
		Assert.Contains("\"Examine the witch.\" Banner", screens[0]);
		Assert.Contains("circle5", screens[0]);
		Assert.Contains("\"Attack the witch.\" Banner", screens[1]);
		for (int i = 2; i < hovers.Length; i++)
		{
			Assert.Contains("\"Select an Action!\" Banner", screens[i]);
			Assert.DoesNotContain("circle5", screens[i]);
		}
	}
}
