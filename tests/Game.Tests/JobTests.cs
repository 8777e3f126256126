/*
 * Plays the game once per test, feeding it typed commands of the kinds Player.Run reads (click X
 * Y, click NAME, move, wait, screen, quit) and asserting on the printed text. A screen command
 * prints the last frame's recorded GUI lines as kind, rectangle x,y,width,height, quoted text and
 * style name, then the cursor, the loaded level and each rendered object an enabled camera sees,
 * with its GUI x and y and current animation clip. Most tests build their commands with Steps from
 * shared starts such as Town, aleBought and tonicPlanned, so later jobs replay earlier actions
 * before checking their own. Planner lines and sounds are checked in the same output.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;
using static Start;

/// <summary>
/// One short test a job of ../shared/JOBS.md, each a game played from the start on typed commands.
/// </summary>
public class JobTests
{
	[Fact]
	public void Job01_BootStartsThePlannerAndShowsTheMenu()
	{
		bool plannerUp = false;
		string output = Play(shown => {
			// Polls the output written so far every 100 ms, for up to 30 s, until a screen line
			// reports level 2.
			for (int i = 0; i < 300 && !shown.ToString().Contains("level 2"); i++) Thread.Sleep(100);
			for (int i = 0; i < 100 && !plannerUp; i++)
			{
				// Then tries a TCP connection to port 7777 on this machine up to 100 times, 100 ms
				// apart; the first one that opens sets plannerUp.
				try { using (TcpClient planner = new TcpClient("localhost", 7777)) plannerUp = true; }
				catch (SocketException) { Thread.Sleep(100); }
			}
		}, "wait 1", "screen");
		// Record's format: the kind, the rectangle 180,370,270,85, the quoted text (empty here)
		// and the style name Play.
		Assert.Contains("Button 180,370,270,85 \"\" Play", output);
		Assert.True(plannerUp);
	}

	[Fact]
	public void Job02_MainMenuCreditsAndQuit()
	{
		// Each wait S runs round(S / 0.02) − 1 frames, plus the one frame every command gets: wait
		// 1 is 49 + 1 = 50 frames of 0.02 s, and wait 0.1 is 5.
		string output = Play("wait 1", "click 200 480", "screen", "click 500 700", "screen", "click 200 580", "screen");
		Assert.Contains("creditsBackground", output);
		// The menu background printing after the credits background shows that the menu was drawn
		// again after the credits.
		Assert.True(output.IndexOf("menuBackground") > output.IndexOf("creditsBackground"));
		// Each printed screen writes one cursor line, so two matches mean the third screen never
		// printed: Player.Run stops reading commands once Application.Quit has been requested.
		Assert.Equal(2, output.Split("\ncursor ").Length - 1);
	}

	[Fact]
	public void Job03_LevelSetUpMakesTheGoblinAndHibernatesOtherLevels()
	{
		// A camera maps its own x and z to the centre of the 1280 by 768 screen, 640,384, so the
		// goblin stands under the camera and the witch 250 units to its right.
		string output = Play(Steps(Town, "screen"));
		Assert.Contains("object goblin 640 384 idle1", output);
		Assert.Contains("object witch 890 384", output);
		// An object prints only when an active, enabled camera sees it, so a missing troll line
		// means no such camera shows it.
		Assert.DoesNotContain("troll", output);
	}

	[Fact]
	public void Job04_LoadingClearsOncePlannerIsUp()
	{
		string output = Play("wait 1", "click 300 410", "screen", "wait 3", "screen");
		Assert.Contains("planner: SetProblemRequest 0", output);
		Assert.Contains("planner: AbortPlanReport 1", output);
		// The mana label printing after the loading background means the later screen shows the
		// game panel with the starting 25 mana.
		Assert.True(output.IndexOf("Label 940,570,150,150 \"25\" Manna") > output.IndexOf("loadingBackground"));
	}

	[Fact]
	public void Job05_RadialMenuShowsAndOrdersTheAction()
	{
		// The move sets the mouse without clicking, so the first screen shows the hover banner
		// before the click orders the action.
		string output = Play(Steps(Town, "click witch", "move 977 334", "screen", "click 977 334", "wait 1", "screen"));
		Assert.Contains("Box 716,9,349,349 \"Talk to the witch.\" Banner", output);
		Assert.Contains("\"Love is the strongest magic.\" Scroll", output);
	}

	[Fact]
	public void Job06a_WalkAndTheDarkPlace()
	{
		// Mana falls from 25 to 24, so only one planned step counted: the walk to the market,
		// while the walk into the dark cave was refused.
		string output = Play(Steps(Town, Walk("camp", "market"), "screen", Walk("market", "cave"), "screen"));
		Assert.Contains("\"Walk to the market.\" Small Action", output);
		Assert.Contains("object merchant 890 384", output);
		Assert.Contains("\"You fool! You need a torch to enter a dark place!\" Bubble", output);
		Assert.Contains("\"24\" Manna", output);
	}

	[Fact]
	public void Job06b_TakeAndSteal()
	{
		string output = Play(Steps(Town, Take("money"), Walk("camp", "tavern"), Take("torch"), "screen"));
		Assert.Contains("\"Take the money.\" Small Action", output);
		Assert.Contains("\"Steal the torch.\" Small Action", output);
		Assert.Contains("\"Stop, thief! That's mine!\" Scroll", output);
		// Inventory buttons are 76 px wide at x 305, 398 and so on, 93 px apart, so the stolen
		// torch sits in the second slot, after the money.
		Assert.Contains("Button 398,685,76,76 \"\" torch", output);
	}

	[Fact]
	public void Job06c_GiveAndAnimalsRefuse()
	{
		string output = Play(Steps(Town, Take("money"), ChooseHeld(0, 0, 2), "click wolf", "wait 0.1", "screen",
			BubbleOk, ChooseHeld(0, 0, 2), "click witch", "wait 2", "screen"));
		Assert.Contains("\"You fool! You can't give things to animals!\" Bubble", output);
		Assert.Contains("\"Give the money to the witch.\" Small Action", output);
		Assert.DoesNotContain("\"\" money", Sidebars(output)[1]);
	}

	[Fact]
	public void Job06d_Trade()
	{
		// The first trade is refused because nothing is held; the run then fetches the money,
		// returns and trades again.
		string output = Play(Steps(Town, Walk("camp", "market"), Choose("tonic", 0, 1), "wait 0.1", "screen", BubbleOk,
			Walk("market", "camp"), Take("money"), Walk("camp", "market"), Choose("tonic", 0, 2), "wait 3", "screen"));
		Assert.Contains("\"You don't have what I want.\" Bubble", output);
		Assert.Contains("\"Trade your money for the tonic.\" Large Action", output);
		Assert.Contains("\"Pleasure doing business with you.\" Scroll", output);
		Assert.Contains("Button 305,685,76,76 \"\" tonic", output);
	}

	[Fact]
	public void Job06e_TalkCostsNoMana()
	{
		// Mana still at 25 and no Small Action box show that talking adds no step to the plan.
		string output = Play(Steps(Town, Choose("witch", 0, 3), "wait 1", "screen"));
		Assert.Contains("Label 750,260,192,169 \"\" witch", output);
		Assert.Contains("\"25\" Manna", output);
		Assert.DoesNotContain("Small Action", output);
	}

	[Fact]
	public void Job06f_ExamineCostsNoMana()
	{
		string output = Play(Steps(Town, Choose("witch", 1, 3), "wait 1", "screen"));
		Assert.Contains("\"A witch.\" Bubble", output);
		Assert.Contains("\"25\" Manna", output);
	}

	/// <summary>
	/// Shared start for the ale jobs: two moneys are taken, the goblin walks to the tavern, the ale
	/// is bought and its scroll closed.
	/// </summary>
	static readonly string[] aleBought = Steps(Town, Take("money"), Take("money_2"), Walk("camp", "tavern"),
		Choose("ale", 0, 2), "wait 3", ScrollOk);

	[Fact]
	public void Job06g_Drink()
	{
		// No ale button and no killed text left: the unpoisoned ale was drunk and the goblin
		// lived.
		string output = Play(Steps(aleBought, ChooseHeld(1, 0, 3), "wait 5", "screen"));
		Assert.Contains("\"Drink the ale.\" Small Action", output);
		Assert.DoesNotContain("killed", output);
		Assert.DoesNotContain("\"\" ale", output);
	}

	[Fact]
	public void Job06h_PoisonOnlyFood()
	{
		// Slot centres are 305 + 38 = 343, 398 + 38 = 436 and 491 + 38 = 529, at y 685 + 38 = 723;
		// the target of the first click is refused, the second's is poisoned.
		string output = Play(Steps(aleBought, Walk("tavern", "market"), Take("poison"),
			ChooseHeld(1, 0, 3), "click 343 723", "wait 0.1", "screen", BubbleOk,
			ChooseHeld(1, 0, 3), "click 529 723", "wait 2", "screen"));
		Assert.Contains("\"You fool! You can only poison food!\" Bubble", output);
		Assert.Contains("\"Poison the ale.\" Small Action", output);
		Assert.Contains("Button 398,685,76,76 \"\" alePoisoned", output);
	}

	[Fact]
	public void Job06i_Attack()
	{
		// The screens at 0.5 s and 1.8 s catch the attack clip and then the witch's death clip;
		// talking to the dead witch is then refused.
		string output = Play(Steps(Town, Choose("witch", 2, 3), "wait 0.5", "screen", "wait 1.3", "screen", "wait 1", Choose("witch", 0, 3), "wait 0.1", "screen"));
		Assert.Contains("\"Attack the witch.\" Small Action", output);
		Assert.Contains("object goblin 640 384 2h_attack2", output);
		Assert.Contains("object witch 890 384 dead2", output);
		Assert.Contains("\"You fool! He's dead!\" Bubble", output);
	}

	[Fact]
	public void Job06j_LightSpellSummonsATorch()
	{
		// The summoned torch shows as a button in the first inventory slot, at x 305.
		string output = Play(Steps(Town, Take("light_spell"), ChooseHeld(0, 0, 2), "wait 2", "screen"));
		Assert.Contains("\"Cast the Light spell.\" Small Action", output);
		Assert.Contains("sound magic", output);
		Assert.Contains("Button 305,685,76,76 \"\" spell_torch", output);
	}

	[Fact]
	public void Job06k_TeleportToTheBridge()
	{
		// After the teleport the guard shows 250 units right of centre, while the goblin stays at
		// the screen centre.
		string output = Play(Steps(Town, Take("teleport_spell"), ChooseHeld(0, 0, 2), "wait 2", "screen"));
		Assert.Contains("\"Cast the Teleport spell.\" Small Action", output);
		Assert.Contains("object guard 890 384", output);
		Assert.Contains("object goblin 640 384 idle1", output);
	}

	[Fact]
	public void Job06l_AlchemyMakesMoneyButNotOfItself()
	{
		// 343 and 436 are the centres of the first two slots: the spell itself, taken first, and
		// then the money taken after it.
		string output = Play(Steps(Town, Take("alchemy_spell"), Take("money"),
			ChooseHeld(0, 0, 2), "click 343 723", "wait 0.1", "screen", BubbleOk,
			ChooseHeld(0, 0, 2), "click 436 723", "wait 2", "screen"));
		Assert.Contains("\"You fool! You can't cast the alchemy spell on itself!\" Bubble", output);
		Assert.Contains("\"Cast \"Alchemy\" on the money.\" Small Action", output);
		Assert.Contains("Button 305,685,76,76 \"\" spell_money", output);
	}

	[Fact]
	public void Job06m_LoveSpellOnAClickedCharacter()
	{
		// Two planned steps, the take and the cast, leave 23 of the starting 25 mana.
		string output = Play(Steps(Town, Take("love_spell"), ChooseHeld(0, 0, 2), "click witch", "wait 2", "screen"));
		Assert.Contains("\"Cast \"Love\" on the witch.\" Small Action", output);
		Assert.Contains("sound magic", output);
		Assert.Contains("\"23\" Manna", output);
	}

	[Fact]
	public void Job06n_KillSpellOnAClickedCharacter()
	{
		// After 0.8 s the wolf, 450 units right of centre, shows its dead clip.
		string output = Play(Steps(Town, Take("kill_spell"), ChooseHeld(0, 0, 2), "click wolf", "wait 0.8", "screen"));
		Assert.Contains("\"Cast \"Kill\" on the wolf\" Small Action", output);
		Assert.Contains("object wolf 1090 384 dead", output);
	}

	[Fact]
	public void Job07_UndoPutsWorldManaAndScoreBack()
	{
		// The click at 149 331 undoes the last step: the walk leaves the plan, mana goes back to
		// 24 and the camp's witch is in view again.
		string output = Play(Steps(Town, Take("money"), Walk("camp", "market"), "click 149 331", "wait 0.1", "screen"));
		Assert.Contains("\"Take the money.\" Small Action", output);
		Assert.DoesNotContain("Walk to the market", output);
		Assert.Contains("\"24\" Manna", output);
		Assert.Contains("\"1\" Score", output);
		Assert.Contains("object witch 890 384", output);
	}

	[Fact]
	public void Job08_OutOfMana()
	{
		string[] walks = Town;
		// The 25 alternating walks (camp to market when i is even) spend one mana each, 25 down to
		// 0; the last one, i = 24, ends at the market, so the next walk back is refused.
		for (int i = 0; i < 25; i++) walks = Steps(walks, i % 2 == 0 ? Walk("camp", "market") : Walk("market", "camp"));
		string output = Play(Steps(walks, Walk("market", "camp"), "screen"));
		Assert.Contains("\"You've run out of mana! Try a shorter plan.\" Bubble", output);
		Assert.Contains("\"0\" Manna", output);
		// 25 small steps are 725 px, so the list starts 275 px higher to keep its bottom.
		Assert.Contains("Box 29,-21,240,29 \"Walk to the market.\" Small Action", output);
		Assert.Contains("object merchant", output);
	}

	[Fact]
	public void Job09_GoblinKilledUndoesTheFatalStep()
	{
		// The goblin drinks the poisoned ale; the checks made after the bubble is closed find the
		// drink undone and 16 mana left.
		string output = Play(Steps(aleBought, Walk("tavern", "market"), Take("poison"), ChooseHeld(1, 0, 3), "click 529 723", "wait 2",
			ChooseHeld(1, 0, 3), "wait 3", "screen", BubbleOk, "screen"));
		Assert.Contains("\"You've been killed, you fool! Try again.\" Bubble", output);
		Assert.DoesNotContain("Drink the ale", Sidebars(output)[1]);
		Assert.Contains("\"16\" Manna", Sidebars(output)[1]);
	}

	/// <summary>
	/// Shared start for the last jobs: the money is taken, the tonic bought at the market and its
	/// scroll closed, then the tower and the point 990 200 are clicked.
	/// </summary>
	static readonly string[] tonicPlanned = Steps(Town, Take("money"), Walk("camp", "market"), Choose("tonic", 0, 2), "wait 3",
		ScrollOk, "click tower", "click 990 200", "wait 1");

	[Fact]
	public void Job10_ThePlanRunsForRealAndStopReturnsToPlanning()
	{
		// 849 715 is the centre of the Stop button: 809 + 40 and 675 + 40.
		string output = Play(Steps(tonicPlanned, "wait 5", "screen", "click 849 715", "wait 1", "screen"));
		Assert.Contains("planner: GetPlanRequest 5", output);
		Assert.Contains("executionAura", output);
		Assert.Contains("Button 809,675,80,80 \"\" Stop", output);
		Assert.Contains("planner: ActionExecutedReport 8", output);
		Assert.Contains("planningAura", Sidebars(output)[1]);
		Assert.Contains("\"22\" Manna", Sidebars(output)[1]);
	}

	[Fact]
	public void Job11_VictoryAndCredits()
	{
		// After the fanfare and the score screen, the last click reaches the credits, which print
		// as level 5.
		string output = Play(Steps(tonicPlanned, "wait 6", ScrollOk, "wait 10", "screen", "click 1000 700", "wait 0.1", "screen"));
		Assert.Contains("sound fanfare", output);
		Assert.Contains("\"Raw Score: 3\" Small Score", output);
		Assert.Contains("\"Final Score: -5\" Big Score", output);
		Assert.Contains("creditsBackground", output);
		Assert.Contains("level 5", output);
	}

	[Fact]
	public void Job12_InventoryPickRefusesSceneClicks()
	{
		// The click at 343 723 picks the spell from the first slot, and the screens check the
		// banner and cursor that the pick sets; the later click on the witch is refused.
		string output = Play(Steps(Town, Take("alchemy_spell"), "click 343 723", "move 414 652", "screen", "click 414 652", "screen", "click witch", "wait 0.1", "screen"));
		Assert.Contains("\"Cast the \"Alchemy\" spell on...\" Banner", output);
		Assert.Contains("cursor alchemy_spell", output);
		Assert.Contains("\"You fool! You don't own that!\" Bubble", output);
	}

	[Fact]
	public void Job13_EventLogWrittenAtQuit()
	{
		// began is set one second early, so a log whose write time falls just before the run's
		// start still counts.
		DateTime began = DateTime.Now.AddSeconds(-1);
		Play(Steps(Town, Take("money"), "click 149 302", "wait 0.1", "quit"));
		// The folder above the test binaries: the parent of Application.dataPath, which is that
		// directory with its trailing separator trimmed.
		string folder = Path.GetDirectoryName(AppContext.BaseDirectory.TrimEnd('/'));
		string newest = null;
		// Keeps the newest GoblinLog_*.log written since began.
		foreach (string log in Directory.GetFiles(folder, "GoblinLog_*.log"))
			if (File.GetLastWriteTime(log) >= began && (newest == null || File.GetLastWriteTime(log) > File.GetLastWriteTime(newest))) newest = log;
		string text = File.ReadAllText(newest);
		// Carriage returns are removed so the pattern's line breaks match either line ending;
		// start, pickup, undo and end must appear in that order.
		Assert.Matches(@"\[0\] \(GAME_START\)\n.*\(action=pickup character=goblin item=money location=camp\)\n.*\(UNDO_ACTION\)\n.*\(GAME_END\)", text.Replace("\r", ""));
	}

	[Fact]
	public void Job14_AnimationFollowsState()
	{
		// Screens come at the start, 0.5 s into the take, during the walk to the tavern and after
		// arrival, catching the idle, action, walk and arrival clips.
		string output = Play(Steps(Town, "screen", Choose("money", 0, 2), "wait 0.5", "screen", "wait 1.5",
			"click tavern", "click 540 200", "wait 3.5", "screen", "wait 1", "screen"));
		Assert.Contains("object wolf 1090 384 idleLookAround", output);
		Assert.Contains("object goblin 640 384 action5", output);
		Assert.Matches("object goblin [0-9]+ 384 walk1", output);
		Assert.Contains("object bandit 1090 384 idle1", output);
	}

	[Fact]
	public void Job15_ArrowWhereTheIdleGoblinStands()
	{
		// Three screens: before the walk, during the 1.5 s walk and after it; the arrow prints 120
		// units above the goblin, at 640 264.
		string[] screens = Sidebars(Play(Steps(Town, "screen", "click market", "click 390 200", "wait 1.5", "screen", "wait 1", "screen")));
		Assert.Contains("object arrow_camp_mesh 640 264", screens[0]);
		Assert.Contains("walk1", screens[1]);
		Assert.DoesNotContain("arrow", screens[1]);
		Assert.Contains("object arrow_market_mesh 640 264", screens[2]);
	}

	[Fact]
	public void Job16_TheGoblinsCameraFollowsItsWalk()
	{
		// After only 0.2 s the view already matches the market, with the merchant at 890 as in
		// Job06a, and the camp's witch is out of sight.
		string output = Play(Steps(Town, "click market", "click 390 200", "wait 0.2", "screen"));
		Assert.Contains("object merchant 890 384", output);
		Assert.DoesNotContain("object witch", output);
	}
}
