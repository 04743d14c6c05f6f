/*
 * Builds the Game level straight away, skipping the menu, drives it with Program.Command, then
 * reads the Simulator and its widgets. Play sends console output into a StringWriter, registers
 * the levels, asks for Game and runs one frame so the level is built before any command. Each
 * command then runs its frames and appends a screen to that writer. Because the engine's state is
 * static, loading the level again at each Play drops the previous test's objects and timers.
 */
using System.IO;
using UnityEngine;
using Xunit;

// Rounds run in this process, through the start's own commands, so the game's objects can be read.
public class RoundTests
{
	readonly StringWriter output = new StringWriter();

	Simulator Play(params string[] commands)
	{
		System.Console.SetOut(output);
		Levels.Register();
		Application.LoadLevel("Game");
		Engine.Frame();
		foreach (string command in commands) Program.Command(command);
		return GameObject.Find("game").GetComponent<Simulator>();
	}

	static float TickX()
	{
		return GameObject.Find("legTick").transform.localPosition.x;
	}

	[Fact]
	public void IntroCountsDownThenStartsPlayAtThreeSeconds()
	{
		// After the load, 3 × 25 + 74 = 149 frames pass, which is 2.98 s, so play has not yet
		// begun; the 2 frames of "wait 0.04" carry it past 3 s.
		Simulator game = Play("wait 0.5", "wait 0.5", "wait 0.5", "wait 1.48");
		Assert.Contains("Game: countdown \"3\"", output.ToString());
		Assert.Contains("Game: countdown \"2\"", output.ToString());
		Assert.Contains("Game: countdown \"1\"", output.ToString());
		Assert.False(game.walker.animation["walk"].enabled);
		Program.Command("wait 0.04");
		Assert.Contains("stepsCount \"0\" | legBar", output.ToString());
		Assert.True(game.walker.animation["walk"].enabled);
		Assert.Contains("recording started", output.ToString());
	}

	[Fact]
	public void TapInTheLitZoneCountsAStepAndSpeedsTheTick()
	{
		Simulator game = Play("wait 4.9");
		float before = TickX();
		Program.Command("wait 0.1");
		// Measured over 5 frames while the tick moves right; after the step it is expected to move
		// left and faster, so the later difference is taken the other way round.
		float slow = TickX() - before;
		Program.Command("tap 600");
		Assert.Equal("1", game.stepsCount.text);
		Assert.Equal("Step", game.stepsTitle.text);
		before = TickX();
		Program.Command("wait 0.1");
		Assert.True(before - TickX() > slow);
		Program.Command("wait 2.5");
		Program.Command("tap 200");
		Assert.Equal("2", game.stepsCount.text);
		Assert.Equal("Steps", game.stepsTitle.text);
	}

	[Fact]
	public void SameFootTwiceEndsTheRound()
	{
		Simulator game = Play("wait 5", "tap 600", "tap 600");
		Assert.Equal("1", game.stepsCount.text);
		Assert.Null(GameObject.Find("legBar"));
		Assert.True(game.walker.animation["Death"].enabled);
	}

	[Fact]
	public void LeavingAZoneUntappedEndsTheRound()
	{
		Play("wait 5.6");
		Assert.NotNull(GameObject.Find("legBar"));
		Program.Command("wait 0.1");
		Assert.Null(GameObject.Find("legBar"));
	}

	[Fact]
	public void TickTurnsAtTheBarsEnds()
	{
		Simulator game = Play("wait 3");
		// With the zones out of its way the tick runs the whole bar, 200 either side of the centre.
		game.leftBar.transform.localPosition = new Vector3(-1000, 0, 0);
		game.rightBar.transform.localPosition = new Vector3(1000, 0, 0);
		Program.Command("wait 4.1");
		Assert.True(game.moveLeft);
		Assert.InRange(TickX(), 190, 200);
		Program.Command("wait 8");
		Assert.False(game.moveLeft);
		Assert.InRange(TickX(), -200, -190);
	}
}
