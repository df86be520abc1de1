/*
 * Runs the game end to end. GameTests starts the host as a separate dotnet process for each run
 * and points PLAYERPREFS_FILE at a temporary file seeded with key=value lines. It pipes the
 * commands in and asserts on the tree each show prints. Reusing one file across runs checks what a
 * quit saved and the next start restored. SceneTests instead builds the scene once inside the test
 * process and calls into it directly, so its facts share one scene and its static state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Each job through the start, as a player runs it: a fresh process on its own PlayerPrefs file,
/// typed commands in (';' between them), the printed lines out.
/// </summary>
public class GameTests : IDisposable
{
	const string G = "UI Root/scroll/gameUI/";
	/// <summary>
	/// Every store cell prints under this one path, because each clone keeps the prefab's name,
	/// item.
	/// </summary>
	const string CELLS = "UI Root/scroll/storeUI/root/item";

	readonly List<string> files = new List<string> ();

	public void Dispose ()
	{
		// Deletes every temporary prefs file this test made.
		files.ForEach (File.Delete);
	}

	string Prefs (string lines = "")
	{
		string file = Path.GetTempFileName ();
		files.Add (file);
		// Semicolons become line breaks so a test can seed several keys inline. The trailing
		// newline lets a later append start on a fresh line.
		File.WriteAllText (file, lines.Replace (';', '\n') + "\n");
		return file;
	}

	static string Run (string prefs, string commands, string size = "640x960")
	{
		// Host.dll is found through the working directory, the test build's output folder.
		ProcessStartInfo start = new ProcessStartInfo ("dotnet", "Host.dll " + size) {
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			WorkingDirectory = AppContext.BaseDirectory,
		};
		start.Environment["PLAYERPREFS_FILE"] = prefs;
		// UTC makes the host's local now match DateTime.UtcNow in the birth-date check.
		start.Environment["TZ"] = "UTC";
		using (Process host = Process.Start (start)) {
			host.StandardInput.Write (commands.Replace (';', '\n'));
			// Closing input makes ReadLine return null, which ends the host's loop, so it quits
			// and saves even without a quit command.
			host.StandardInput.Close ();
			// Reading all of the output before waiting keeps a full output pipe from blocking the
			// host.
			string output = host.StandardOutput.ReadToEnd ();
			host.WaitForExit ();
			return output;
		}
	}

	/// <summary>
	/// What each show printed, in order.
	/// </summary>
	static string[] Shows (string prefs, string commands, string size = "640x960")
	{
		// Splits on the root line that show prints when the root is unscaled. Index 0, the text
		// before the first show, is dropped, so a scaled root needs Run instead.
		return Run (prefs, commands, size).Split ("UI Root\n")[1..];
	}

	[Fact]
	public void TabsSwitchAndGreyTheOthers ()
	{
		string[] s = Shows (Prefs (), "click storeBtn;show;click systemBtn;show");
		// The double space is the empty sprite name. storeBtn prints no position because Build
		// puts it at x 0 (-220 plus 220).
		Assert.Contains ("gameBtn sprite  (0.4, 0.4, 0.4) at (-220, -430, 0)\nUI Root/Operate/storeBtn sprite  (1, 1, 1)", s[0]);
		Assert.Contains ("scroll/storeUI\n", s[0]);
		Assert.DoesNotContain ("scroll/gameUI", s[0]);
		Assert.Contains ("storeBtn sprite  (0.4, 0.4, 0.4) at (0, -430, 0)\nUI Root/Operate/systemBtn sprite  (1, 1, 1)", s[1]);
		Assert.DoesNotContain ("scroll/storeUI", s[1]);
	}

	[Fact]
	public void NewItemFlagLightsForUnseenUnlockedItemsAndClearsInTheStore ()
	{
		string prefs = Prefs ();
		Assert.Contains ("Operate/storeFlag", Run (prefs, "show"));
		// Each Run is a fresh process on the same file, so the seen state must survive a quit.
		Assert.DoesNotContain ("storeFlag", Run (prefs, "click storeBtn;show"));
		Assert.DoesNotContain ("storeFlag", Run (prefs, "show"));
		// 人参 unlocks at 500 made, and has not been seen.
		File.AppendAllText (prefs, "manual_count=600\n");
		Assert.Contains ("Operate/storeFlag", Run (prefs, "show"));
	}

	[Fact]
	public void StoreLaysOutItsCellsAndBuysWhatIsPaidFor ()
	{
		// Two 印度草 at 10 each leave 100 - 20 = 80. All 17 frames add up to about 0.57 s, under a
		// second, so no speed payout is added. The speed of 2 is the two owned 印度草 at 1 each.
		string[] s = Shows (Prefs ("manual_count=100"), "click storeBtn;show;click 印度草;click buy;click 印度草;click buy;show;click gameBtn;wait 0.2;show");
		Assert.Contains (CELLS + " at (-195, 200, 0)\n" + CELLS + "/nameLabel \"印度草\"", s[0]);
		Assert.Contains (CELLS + " at (-65, 200, 0)\n" + CELLS + "/nameLabel \"5号电池\"", s[0]);
		Assert.Contains (CELLS + " at (65, 200, 0)\n" + CELLS + "/nameLabel \"人参\"", s[0]);
		// Three label lines sit between the name and lockObj. 人参 shows as locked because only 100
		// are made against its 500.
		Assert.Matches ("人参\"\n.*\n.*\n.*/lockObj\n", s[0]);
		// 1号电池 stays hidden while 人参 is locked.
		Assert.DoesNotContain ("1号电池", s[0]);
		Assert.Contains ("印度草\"\n" + CELLS + "/costLabel \"10\"\n" + CELLS + "/countLabel \"X2\"", s[1]);
		Assert.DoesNotContain ("BuyDialog", s[1]);
		Assert.Contains (G + "total \"当前共 80 个儿孙\"", s[2]);
		Assert.Contains (G + "speed \"2 /秒（击败了全球1%的人）\"", s[2]);
	}

	[Fact]
	public void BuyingWithTooFewDescendantsBuysNothing ()
	{
		// 5 is less than the cost of 10, so buy does nothing and the dialog stays open until close
		// is pressed.
		string[] s = Shows (Prefs ("manual_count=5"), "click storeBtn;click 印度草;click buy;show;click close;show");
		Assert.Contains ("UI Root/BuyDialog/costLabel \"10\"", s[0]);
		Assert.Contains ("印度草\"\n" + CELLS + "/costLabel \"10\"\n" + CELLS + "/countLabel \"X0\"", s[0]);
		Assert.DoesNotContain ("BuyDialog", s[1]);
	}

	[Fact]
	public void TutorialArrowsFollowTheMainSteps ()
	{
		// The tutorial step is saved as a number. Starting from 2, tapping fuck, the store tab and
		// the 印度草 cell leaves 5 saved.
		string prefs = Prefs ("newbie=2");
		string[] s = Shows (prefs, "show;click fuck;show;click storeBtn;show;click 印度草");
		Assert.Contains ("NewBie/arraw2\n", s[0]);
		Assert.DoesNotContain ("arraw3", s[0]);
		Assert.Contains ("NewBie/arraw3\n", s[1]);
		Assert.Matches ("印度草\"\n.*\n.*\n.*/item/arraw\n", s[2]);
		Assert.Contains ("newbie=5\n", File.ReadAllText (prefs));
	}

	[Fact]
	public void TutorialFollowsTheHundredMarkBothWays ()
	{
		// With 105 made, a short run saves step 6. Buying one 印度草 for 10 drops the total to 95,
		// and the next run saves 7 again.
		string prefs = Prefs ("newbie=7;manual_count=105");
		Run (prefs, "wait 0.2");
		Assert.Contains ("newbie=6\n", File.ReadAllText (prefs));
		Run (prefs, "click storeBtn;click 印度草;click buy;click gameBtn;wait 0.2");
		Assert.Contains ("newbie=7\n", File.ReadAllText (prefs));
	}

	[Fact]
	public void BatteryHintLeadsToTheBatteryCellAcrossRuns ()
	{
		string prefs = Prefs ();
		// A first Toy tap with no box shows the message. The second run shows the arrow on the
		// 5号电池 cell, so the hint step survived the quit.
		string[] s = Shows (prefs, "click Toy;show");
		Assert.Contains ("MessageBox/textLabel \"还在手电智叟，弱暴了！", s[0]);
		s = Shows (prefs, "click storeBtn;show;click 5号电池");
		Assert.Matches ("5号电池\"\n.*\n.*\n.*/item/arraw\n", s[0]);
		Assert.Contains ("newbie_notify=8\n", File.ReadAllText (prefs));
	}

	[Fact]
	public void OwnedItemsGridsPutTheAdUnderTheLastRow ()
	{
		// Two owned items fill one row at y 200, and the ad sits 100 below it. The unowned 人参 is
		// not listed.
		string[] s = Shows (Prefs ("item0=1;item1=1"), "click systemBtn;show");
		foreach (string grid in new[] { "myItems", "myAchievement" }) {
			string path = "UI Root/scroll/systemUI/" + grid;
			Assert.Contains (path + "/item at (-195, 200, 0)\n" + path + "/item/nameLabel \"印度草\"", s[0]);
			Assert.Contains (path + "/item at (-65, 200, 0)\n" + path + "/item/nameLabel \"5号电池\"", s[0]);
			Assert.Contains (path + "/ad at (0, 100, 0)", s[0]);
		}
		Assert.DoesNotContain ("人参", s[0]);
	}

	[Fact]
	public void ScreenShapeScalesTheRootAndLaysOutTheGrid ()
	{
		// A 480-wide screen gives a root scale of 0.75, which is 480 / 640.
		string narrow = Run (Prefs (), "show", "480x960");
		Assert.StartsWith ("UI Root scale (0.75, 0.75, 0.75)\n", narrow);
		Assert.Contains ("gameBtn sprite  (1, 1, 1) at (-165, -430, 0)", narrow);
		Assert.Contains ("systemBtn sprite  (0.4, 0.4, 0.4) at (165, -430, 0)", narrow);
		// Util.Width is 1440 here, so the first cell sits at -585 instead of -195.
		string wide = Shows (Prefs (), "click storeBtn;show", "1440x960")[0];
		Assert.Contains (CELLS + " at (-585, 200, 0)\n" + CELLS + "/nameLabel \"印度草\"", wide);
		Assert.Contains ("gameBtn sprite  (0.4, 0.4, 0.4) at (-220, -430, 0)", wide);
	}

	[Fact]
	public void SoundLoopsItsBackgroundAndIsSwitchedOffForGood ()
	{
		string prefs = Prefs ();
		// The fuck clip lasts 0.5 s and is over after 2.1 s. The 10 s common clip still plays
		// after more than 12 s of waits, so it is started again. on_off stops both, and the next
		// run stays silent.
		string[] s = Shows (prefs, "click fuck;show;wait 2.1;show;wait 10.5;show;click on_off;show");
		Assert.Contains ("SoundPlay/fuck playing fuck", s[0]);
		Assert.Contains ("SoundPlay/common playing common", s[0]);
		Assert.DoesNotContain ("fuck playing", s[1]);
		Assert.Contains ("SoundPlay/common playing common", s[1]);
		Assert.Contains ("SoundPlay/common playing common", s[2]);
		Assert.Contains ("on_off sprite 60100_2", s[3]);
		Assert.DoesNotContain ("playing", s[3]);
		string again = Run (prefs, "show");
		Assert.Contains ("on_off sprite 60100_2", again);
		Assert.DoesNotContain ("playing", again);
	}

	[Fact]
	public void StatsPageCountsAndKeepsABirthWhereNoneIsReadable ()
	{
		// birth cannot be read, so the birth shown is now. The clicks read 5 saved plus 2 taps, 7.
		// The second run prints the same birth line, so that birth was saved.
		string prefs = Prefs ("birth=garbage;click_times=5");
		string stats = Shows (prefs, "click fuck;click fuck;click systemBtn;show")[0];
		Assert.Contains ("systemUI/clickLabel \"7次\"", stats);
		Assert.Contains ("systemUI/clickTotalLabel \"2人\"", stats);
		string birth = Regex.Match (stats, "birthLabel.*").Value;
		Assert.Contains (DateTime.UtcNow.ToString ("d"), birth);
		Assert.Contains (birth, Run (prefs, "click systemBtn;show"));
	}

	[Fact]
	public void TitleShowsTotalSpeedAndPercentileBand ()
	{
		// 5000 印度草 at 1 each give 5000 a second. The waits stay under a second, so the total stays
		// at the seeded 300.
		string title = Shows (Prefs ("item0=5000;manual_count=300"), "wait 0.2;show")[0];
		Assert.Contains (G + "total \"当前共 300 个儿孙\"", title);
		Assert.Contains (G + "speed \"5000 /秒（击败了全球10%的人）\"", title);
	}

	[Fact]
	public void BatteriesAreCappedByTheBoxAndCostTenfold ()
	{
		// One 5号电池 holding one battery is full, so Toy shows the message instead of the dialog.
		string full = Shows (Prefs ("item1=1;toy_count=1"), "click Toy;show")[0];
		Assert.Contains ("MessageBox/textLabel \"通过电池中的电量来自动电击智叟！\"", full);
		Assert.DoesNotContain ("BuyDialog", full);
		// Each battery costs ten times the last: 100, then 1000, then 10000. 20000 covers the
		// first two with 18900 left over.
		string[] s = Shows (Prefs ("item1=1;item3=1;manual_count=20000"), "click Toy;show;click buy;show;click buy;show");
		Assert.Contains ("BuyDialog/costLabel \"100\"", s[0]);
		Assert.Contains ("BuyDialog/costLabel \"1000\"", s[1]);
		Assert.Contains ("BuyDialog/costLabel \"10000\"", s[2]);
		Assert.Contains ("Toy/currLabel \"X2\"\n" + G + "Toy/maxLabel \"（最大：10）\"", s[2]);
		// With 500 made, the first battery fills the one slot, so the dialog does not stay open.
		string capped = Shows (Prefs ("item1=1;manual_count=500"), "click Toy;click buy;show")[0];
		Assert.DoesNotContain ("BuyDialog", capped);
		Assert.Contains ("Toy/currLabel \"X1\"", capped);
		// A full box at 10 batteries opens neither dialog.
		string quiet = Shows (Prefs ("item3=1;toy_count=10"), "click Toy;show")[0];
		Assert.DoesNotContain ("BuyDialog", quiet);
		Assert.DoesNotContain ("MessageBox", quiet);
	}

	[Fact]
	public void LockedItemOpensTheUnlockDialogWithItsClue ()
	{
		// The unlock button runs the Hide callback, which closes the dialog.
		string[] s = Shows (Prefs (), "click storeBtn;click 人参;show;click unlock;show");
		Assert.Contains ("UnlockDialog/titleLabel \"人参\"\nUI Root/UnlockDialog/clueLabel \"儿孙总数达到500人解锁\"", s[0]);
		Assert.DoesNotContain ("BuyDialog", s[0]);
		Assert.DoesNotContain ("UnlockDialog", s[1]);
	}

	[Fact]
	public void ShareSendsTheTotalThenCountsDown ()
	{
		// One tap puts 1 in the caption. The picture takes its size from the 640x960 screen. After
		// the share, the countdown reads 3:00:00 or just under it, depending on frame timing.
		string output = Run (Prefs (), "show;click fuck;click share;wait 0.6;show");
		string[] s = output.Split ("UI Root\n")[1..];
		Assert.Contains (G + "func \"奖励子孙*5000\"\n" + G + "desc \"分享微信\"", s[0]);
		Assert.Contains ("WeChat share: 640x960 picture, \"智叟已经有1个儿孙了！\"", output);
		Assert.Matches (G + "desc \"(3:00:00|2:59:5.)\"", s[1]);
		Assert.Contains (G + "func \"奖励金币*20\"", s[1]);
	}

	[Fact]
	public void TapsAndBatteriesMakeDescendants ()
	{
		// The frames add up to 2.4 s of game time, so two whole seconds are paid out. One battery
		// gives a speed of 1, so 3 taps plus 2 paid seconds make 5. A fresh run owns no batteries,
		// so it shows no lightning.
		string s = Shows (Prefs ("item1=1;toy_count=1"), "click fuck;click fuck;click fuck;wait 2;click systemBtn;click gameBtn;wait 0.2;show")[0];
		Assert.Contains (G + "total \"当前共 5 个儿孙\"", s);
		Assert.Contains (G + "speed \"1 /秒（击败了全球1%的人）\"", s);
		Assert.Contains (G + "lightning\n", s);
		Assert.DoesNotContain ("lightning", Run (Prefs (), "show"));
	}

	[Fact]
	public void QuitSavesAndTheNextRunRestores ()
	{
		// The birth is seeded as a file time and must print back as the same fixed value.
		string prefs = Prefs ("manual_count=300;newbie=2;birth=" + new DateTime (2020, 1, 1).ToFileTimeUtc ());
		string[] first = Shows (prefs, "click fuck;click storeBtn;click 5号电池;click buy;click gameBtn;click Toy;click buy;click share;wait 0.6;click systemBtn;show");
		string[] next = Shows (prefs, "click systemBtn;show;click gameBtn;show;click storeBtn;show");
		// Only the stats part is compared across runs, because that part comes from saved values.
		string stats = first[0].Substring (first[0].IndexOf ("UI Root/scroll/systemUI"));
		Assert.Contains ("5号电池", stats);
		Assert.Contains ("birthLabel \"" + new DateTime (2020, 1, 1), stats);
		Assert.Contains (stats, next[0]);
		Assert.Contains ("Toy/currLabel \"X1\"", next[1]);
		Assert.Matches (G + "desc \"(3:00:00|2:59:5.)\"", next[1]);
		Assert.DoesNotContain ("storeFlag", next[1]);
		Assert.Matches ("印度草\"\n.*\n.*\n.*/item/arraw\n", next[2]);
	}
}

/// <summary>
/// What no typed command reaches: the scene built in this process, as the start builds it.
/// </summary>
public class SceneTests
{
	/// <summary>
	/// The static constructor runs once, before the first fact of this class, so all three facts
	/// share this scene.
	/// </summary>
	static SceneTests ()
	{
		// Beside the test build, so no run leaves a temp file behind; cleared for a fresh start.
		string prefs = Path.Combine (AppContext.BaseDirectory, "SceneTests.prefs");
		// File.Delete does not throw when the file is missing, so a first run also starts empty.
		File.Delete (prefs);
		Environment.SetEnvironmentVariable ("PLAYERPREFS_FILE", prefs);
		Program.Build ();
		// One frame runs the pending Start calls before any fact looks at the scene.
		Application.Step (1 / 30f);
	}

	[Fact]
	public void ReTappingATabResetsTheScrollView ()
	{
		Transform scroll = GameObject.Find ("scroll").transform;
		scroll.localPosition = new Vector3 (0, 300, 0);
		// gameBtn is the current tab at start, so this is a re-tap of the tab that is already
		// selected.
		GameObject.Find ("gameBtn").SendMessage ("OnClick");
		Assert.Equal (0, scroll.localPosition.y);
	}

	[Fact]
	public void ToyOnClickWithNoBoxHintsTheStoreTab ()
	{
		Toy.OnClick ();
		Assert.Equal (NewBieStep.CLICK_STORE1, NewBie.step_notify);
		Assert.True (GameObject.Find ("arraw3") != null);
		GameObject.Find ("storeBtn").SendMessage ("OnClick");
		Assert.Equal (NewBieStep.CLICK_CELL, NewBie.step_notify);
	}

	[Fact]
	public void DownloadsAreCachedByFileName ()
	{
		// Two URLs with the same file name x, differing only in folder and extension, give the
		// same object; a different name gives a different one.
		Assert.Same (ResourceM.Download ("http://localhost/a/x.png"), ResourceM.Download ("http://localhost/b/x.jpg"));
		Assert.NotSame (ResourceM.Download ("http://localhost/a/x.png"), ResourceM.Download ("http://localhost/a/y.png"));
	}
}
