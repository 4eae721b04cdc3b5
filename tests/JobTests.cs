/*
 * Runs the built program as a separate process, types command lines into it and checks the printed
 * screens: help at the start, routes and times, the free limit and the refused store, the menu,
 * the rating prompt, camera limits and quitting. Each Run works in a new temporary folder unless
 * one is passed in, so prefs.txt carries over only when a test means it to. Most assertions match
 * only the start or end of a screen.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class JobTests
{
	// Starts the program as a user does and types the commands (split at ", "). Returns the
	// screens: the first, then one after each command; what the stand-ins print ends the one
	// before.
	static string[] Run(string commands, string platform = "", string folder = null)
	{
		Process program = Process.Start(new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "MetroMap.dll") + " " + platform)
		{
			WorkingDirectory = folder ?? Directory.CreateTempSubdirectory().FullName,
			RedirectStandardInput = true,
			RedirectStandardOutput = true
		});
		// Closing input makes the program's ReadLine return null after the last command, which
		// ends its loop; without it WaitForExit would wait out the 60 seconds.
		program.StandardInput.Write(commands.Replace(", ", "\n"));
		program.StandardInput.Close();
		Assert.True(program.WaitForExit(60000));
		// Splitting at camera drops whatever comes before the first screen, so s[0] is the first
		// screen and s[k] the one after the k-th command.
		return program.StandardOutput.ReadToEnd().Split("camera ")[1..];
	}

	static string Bought()
	{
		string folder = Directory.CreateTempSubdirectory().FullName;
		File.WriteAllText(Path.Combine(folder, "prefs.txt"), "Pref_Upgraded=1\n");
		return folder;
	}

	[Fact]
	public void HelpComesFirstAndBlocksTaps()
	{
		// The tap during help lights nothing, and pressing I Know turns the gray off.
		string[] s = Run("tap 2, press I Know");
		Assert.EndsWith("gray on\nstations\npaths\ngui help | I Know\n", s[1]);
		Assert.EndsWith("gray off\nstations\npaths\ngui btn\n", s[2]);
	}

	[Fact]
	public void RouteLightsStationsAndPathsWithTime()
	{
		// The second tap on 2 clears it (s[3]), the third picks it again, and tapping 30 after 9
		// gives the route from 2 to 30.
		string[] s = Run("press I Know, tap 2, tap 2, tap 2, tap 9, tap 30");
		Assert.Contains("stations\n", s[3]);
		Assert.EndsWith("stations 2:green 1001:green 4:green 5:green 6:green 1002:green 8:green 9:green\npaths 2-1001 4-1001 4-5 5-6 6-1002 8-1002 8-9\ngui btn | refleash | Est. Time: 14min\n", s[5]);
		Assert.EndsWith("paths 2-1001 30-1001\ngui btn | refleash | Est. Time: 9min\n", s[6]);
	}

	[Fact]
	public void TransferStationAsStart()
	{
		string[] s = Run("press I Know, tap 1001, tap 16");
		Assert.EndsWith("paths 4-1001 4-5 5-6 6-1002 8-1002 8-9 9-10 10-11 11-1003 14-1004 14-1005 16-1005 1003-1004a\ngui btn | refleash | Est. Time: 26min\n", s[3]);
	}

	[Fact]
	public void RefreshClearsTheRoute()
	{
		Assert.EndsWith("stations\npaths\ngui btn\n", Run("press I Know, tap 2, tap 9, press refleash")[4]);
	}

	[Fact]
	public void FreeVersionRefusesAndTheStoreFails()
	{
		// The store's refusal prints during the Yes! frame, so it ends s[3]; after No and a menu
		// open and close, 2 is still picked and the dialog is gone.
		string[] s = Run("press I Know, tap 2, tap 60, press Yes!, press No, press btn, press btn");
		Assert.EndsWith("stations 2:green\npaths\ngui btn | refleash | upgrade | Yes! | No\nstore: purchase of mrtfree_full refused\n", s[3]);
		Assert.EndsWith("gui btn | refleash | upgrade | Yes! | No | Purchase failed, please connect to Internet and try again.\n", s[4]);
		Assert.EndsWith("stations 2:green\npaths\ngui btn | refleash\n", s[7]);
	}

	[Fact]
	public void FreeLimitEdges()
	{
		// 52 and 1010 are accepted as ends, while 59 and 1011 bring up the upgrade dialog, and so
		// does a route from 1011.
		string[] s = Run("press I Know, tap 2, tap 52, tap 59, press No, tap 1010, tap 1011, press No, press refleash, tap 1011, tap 2");
		Assert.Contains(" 52:red", s[3]);
		Assert.EndsWith("Est. Time: 29min | upgrade | Yes! | No\n", s[4]);
		Assert.Contains(" 1010:red", s[6]);
		Assert.EndsWith("Est. Time: 29min | upgrade | Yes! | No\n", s[7]);
		Assert.EndsWith("gui btn | refleash | upgrade | Yes! | No\n", s[11]);
	}

	[Fact]
	public void RestorePurchaseRestoresNothing()
	{
		string[] s = Run("press I Know, press btn, press Restore Purchase, press btn, tap 2, tap 60");
		Assert.EndsWith("Help | Restore Purchase\nstore: nothing was bought, nothing restored\n", s[2]);
		Assert.EndsWith("Help | Restore Purchase\n", s[3]);
		Assert.EndsWith("upgrade | Yes! | No\n", s[6]);
	}

	[Fact]
	public void BoughtRoutesEverywhereAndOffersMoreApps()
	{
		// Android with a bought prefs folder: 60 is routed, and More Apps opens a store search.
		string[] s = Run("press I Know, tap 2, tap 60, press btn, press More Apps", "Android", Bought());
		Assert.EndsWith("Est. Time: 34min\n", s[3]);
		Assert.EndsWith("Help | More Apps\nopen URL market://search?q=calratro\n", s[4]);
	}

	[Fact]
	public void MenuOpensAndClosesWithTheGray()
	{
		string[] s = Run("press I Know, press btn, press btn");
		Assert.EndsWith("gray on\nstations\npaths\ngui btn | menu | radio | radio 2 | 5 min | Future Map | Rate This App | Help | Restore Purchase\n", s[2]);
		Assert.EndsWith("gray off\nstations\npaths\ngui btn\n", s[3]);
	}

	[Fact]
	public void TransferTimeRoutesAgainOnClose()
	{
		// The asserted times for 2 to 30 follow the transfer setting: 9 at the default 5 min, 14
		// at 10 and 4 at 0, each read after the menu closes.
		string[] s = Run("press I Know, tap 2, tap 30, press btn, slide 15, press btn, press btn, slide 0, press btn");
		Assert.Contains("| 10 min |", s[5]);
		Assert.EndsWith("Est. Time: 14min\n", s[6]);
		Assert.EndsWith("Est. Time: 4min\n", s[9]);
	}

	[Fact]
	public void ViewModeMovesStationsAway()
	{
		// radio 2 moves station 30 off screen, so its tap only prints a message and the route from
		// 2 to 9 stays.
		string[] s = Run("press I Know, tap 2, tap 9, press btn, press radio 2, press btn, tap 30, press btn, press radio, press btn");
		Assert.EndsWith("gui btn\nstation 30 is not on screen\n", s[6]);
		Assert.EndsWith("gui btn | refleash | Est. Time: 14min\n", s[10]);
	}

	[Fact]
	public void FutureMapAndBack()
	{
		string[] s = Run("press I Know, press btn, press Future Map, press btn, press radio");
		Assert.StartsWith("480 320 size 320\nmap future, gray off", s[3]);
		Assert.StartsWith("480 320 size 320\nmap future, gray on", s[4]);
		Assert.StartsWith("480 320 size 320\nmap current, gray on", s[5]);
	}

	[Fact]
	public void HelpFromTheMenu()
	{
		string[] s = Run("press I Know, press btn, press Help, press I Know");
		Assert.EndsWith("gui help | I Know\n", s[3]);
		Assert.Contains("gray on\nstations\npaths\ngui btn | menu |", s[4]);
	}

	[Fact]
	public void RateFromTheMenuStopsThePrompt()
	{
		string folder = Directory.CreateTempSubdirectory().FullName;
		// After rating from the menu, no prompt shows within 125 seconds, and prefs.txt holds only
		// the rated version.
		string[] s = Run("press I Know, press btn, press Rate This App, press btn, wait 125", "Android", folder);
		Assert.EndsWith("open URL market://details?id=com.calratro.mrt_android\n", s[2]);
		Assert.EndsWith("gui btn\n", s[5]);
		Assert.Equal("Pref_Rated_Version=1.5\n", File.ReadAllText(Path.Combine(folder, "prefs.txt")));
	}

	[Fact]
	public void RatingPromptLaterAndRate()
	{
		string folder = Directory.CreateTempSubdirectory().FullName;
		// Later hides the prompt, which is not back after 119 more seconds but is after 3 more;
		// once Rate! is pressed, a new run in the same folder never shows it.
		string[] s = Run("press I Know, wait 125, press Later, wait 119, wait 3, press Rate!, wait 1", "Android", folder);
		Assert.EndsWith("gray on\nstations\npaths\ngui rate | Rate! | Later\n", s[2]);
		Assert.EndsWith("gui btn\n", s[4]);
		Assert.EndsWith("gui rate | Rate! | Later\nopen URL market://details?id=com.calratro.mrt_android\n", s[5]);
		Assert.EndsWith("gui btn\n", s[7]);
		Assert.EndsWith("gui btn\n", Run("press I Know, wait 125", "", folder)[2]);
	}

	[Fact]
	public void CameraZoomsAndPansWithinLimits()
	{
		// Zoom 1 takes size 320 to 120, and zoom 5 only takes it to 60; at size 320 a drag moves
		// nothing, and the huge drag stops at 180, 520.
		string[] s = Run("press I Know, zoom 1, zoom 5, zoom -5, drag 1 0, zoom 1, drag 1 0, drag 500000 -500000");
		Assert.StartsWith("480 320 size 120\n", s[2]);
		Assert.StartsWith("480 320 size 60\n", s[3]);
		Assert.StartsWith("480 320 size 320\n", s[5]);
		Assert.StartsWith("479.999 320 size 120\n", s[7]);
		Assert.StartsWith("180 520 size 120\n", s[8]);
	}

	[Fact]
	public void CameraOnPhonesPinchesAndDrags()
	{
		// Spreading the fingers by 100 pixels gives size 270, and a 100-pixel drag then moves the
		// camera from 480 to 405.
		string[] s = Run("press I Know, drag 100 0, zoom 100, drag 100 0", "Android");
		Assert.StartsWith("480 320 size 320\n", s[2]);
		Assert.StartsWith("480 320 size 270\n", s[3]);
		Assert.StartsWith("405 320 size 270\n", s[4]);
	}

	[Fact]
	public void EscapeQuits()
	{
		// Escape ends the process, so tap 2 never gets a screen.
		string[] s = Run("press I Know, key Escape, tap 2");
		Assert.Equal(2, s.Length);
		Assert.EndsWith("quit\n", s[1]);
	}
}
