/*
 * Runs the built example as its own dotnet process, writes all the commands to its input at once
 * and reads everything it printed. Screens keeps only the lines Print writes, those starting with
 * a level name, so ad, sound and recording lines stay out of the index count. Index 0 is the
 * screen printed at start, and each command that is read and recognised adds one, so screens[k]
 * follows the k-th command. Closing the input makes ReadLine give null, which ends Main's loop if
 * no command has quit first.
 */
using System.Diagnostics;
using System.Linq;
using Xunit;

// Each run is a fresh start of the game, as a player gets it, so the scores, the volume and the ads
// begin unset.
public class MenuTests
{
	const string Round = "wait 9"; // from the click on start: 3 s intro, the untapped zone, 3 s to the menu

	static string[] Run(params string[] commands)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", typeof(Simulator).Assembly.Location) { RedirectStandardInput = true, RedirectStandardOutput = true };
		using (Process game = Process.Start(start)) {
			game.StandardInput.Write(string.Join("\n", commands) + "\n");
			game.StandardInput.Close();
			return game.StandardOutput.ReadToEnd().Split('\n');
		}
	}

	static string[] Screens(string[] output)
	{
		return output.Where(line => line.StartsWith("StartMenu:") || line.StartsWith("Game:")).ToArray();
	}

	[Fact]
	public void FreshStartHidesTheScoresAndOffersSoundOff()
	{
		Assert.Equal("StartMenu: [start] | [soundOff] | [moreGames]", Screens(Run())[0]);
	}

	[Fact]
	public void StartLoadsTheGame()
	{
		Assert.StartsWith("Game:", Screens(Run("click start"))[1]);
	}

	[Fact]
	public void SoundButtonsSwapAndMuteTheRound()
	{
		string[] output = Run("click soundOff", "click start", Round, "back", "click soundOn", "click start", "wait 0.5");
		string[] screens = Screens(output);
		Assert.Equal("StartMenu: [start] | [soundOn] | [moreGames]", screens[1]);
		Assert.Contains("[soundOn]", screens[3]);
		Assert.Contains("[soundOff]", screens[5]);
		Assert.Equal(new[] { "sound: countdown1" }, output.Where(line => line.StartsWith("sound:")));
	}

	[Fact]
	public void AdsTakeTheBackKeyAndBlockClicks()
	{
		string[] output = Run("click start", Round, "click start", "back", "click moreGames", "back", "back", "click start");
		string[] screens = Screens(output);
		Assert.Contains("ad on screen: interstitial", output);
		// The first back comes while the interstitial is shown, and the menu is still on screen
		// after it.
		Assert.StartsWith("StartMenu:", screens[3]);
		Assert.Contains("ad closed: interstitial", output);
		Assert.Contains("ad on screen: more apps", output);
		Assert.Contains("ad closed: more apps", output);
		// The last back quits, so the last click is never read.
		Assert.Equal(8, screens.Length);
	}

	[Fact]
	public void GameOverSavesTheBestAndShowsItOnTheMenu()
	{
		// Screen 6 follows the second tap 600, screen 8 the extra 0.2 s wait, and screen 13 the
		// last wait of the second round.
		string[] output = Run("click start", "wait 5", "tap 600", "wait 2.6", "tap 200", "tap 600", "wait 2.9", "wait 0.2",
			"back", "click start", "wait 5", "tap 200", "wait 3.1");
		string[] screens = Screens(output);
		Assert.DoesNotContain("legBar", screens[6]);
		Assert.StartsWith("Game:", screens[7]);
		Assert.EndsWith("score \"Last\" | scoreCount \"2\" | highscore \"Best\" | highscoreCount \"2\"", screens[8]);
		Assert.Contains("sharing the recording: steps 2", output);
		Assert.EndsWith("[moreGames] | highscore \"Best\" | highscoreCount \"2\"", screens[13]);
	}
}
