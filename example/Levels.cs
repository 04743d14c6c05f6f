// The scenes' part of the start: builds the levels "StartMenu" and "Game" from the game's own classes,
// with blank placeholders, named after what they are, for the art and sound.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Levels
{
	/// <summary>
	/// Each builder runs inside Engine.Frame when a pending load names it. By then the old level's
	/// objects and timers are gone. So Register must run before the first frame that loads a level.
	/// </summary>
	public static void Register()
	{
		Engine.levels["StartMenu"] = StartMenu;
		Engine.levels["Game"] = Game;
	}

	/// <summary>
	/// Every component gets its own GameObject, and the GameObject constructor puts it into
	/// Engine.objects. So each one can be found by name and shown or hidden on its own, and it is
	/// printed in the order it was made.
	/// </summary>
	static T Add<T>(string name) where T : Component, new()
	{
		return new GameObject(name).AddComponent<T>();
	}

	static Transform Place(string name, float x, float y, float z)
	{
		Transform place = new GameObject(name).transform;
		place.position = new Vector3(x, y, z);
		return place;
	}

	static UILabel Label(string name, string text)
	{
		UILabel label = Add<UILabel>(name);
		label.text = text;
		return label;
	}

	/// <summary>
	/// Sprites start white at full alpha, so the screen prints only their name until their colour
	/// or alpha changes.
	/// </summary>
	static UISprite Sprite(string name, int width, float x)
	{
		UISprite sprite = Add<UISprite>(name);
		sprite.width = width;
		sprite.transform.localPosition = new Vector3(x, 0, 0);
		return sprite;
	}

	/// <summary>
	/// Names run from 1, so Clips("countdown", 4) gives countdown1 to countdown4; a menu test
	/// expects to hear the first of these.
	/// </summary>
	static List<AudioClip> Clips(string name, int count)
	{
		return Enumerable.Range(1, count).Select(i => new AudioClip { name = name + i }).ToList();
	}

	static void StartMenu()
	{
		// The order in which objects are made here is the order the menu screen prints them, as in
		// "[start] | [soundOff] | [moreGames]".
		MainMenu menu = Add<MainMenu>("menu");
		menu.startButton = Add<UIButton>("start");
		menu.scoresButton = Add<UIButton>("scores");
		menu.soundOnButton = Add<UIButton>("soundOn");
		menu.soundOffButton = Add<UIButton>("soundOff");
		menu.moreGamesButton = Add<UIButton>("moreGames");
		menu.scoreLabel = Label("score", "Last");
		menu.scoreCountLabel = Label("scoreCount", "");
		menu.highscoreLabel = Label("highscore", "Best");
		menu.highscoreCountLabel = Label("highscoreCount", "");
	}

	static void Game()
	{
		// Made first so that Camera.main, which takes the first object holding a Camera, finds
		// this one and not vfxCamera.
		Add<Camera>("camera");
		Simulator game = Add<Simulator>("game");
		game.farCamHolder = Place("farCamHolder", 0, 5, -10);
		game.footCamHolder = Place("footCamHolder", 0, 1, -2);
		game.vfxCamera = Add<Camera>("vfxCamera");
		game.walker = new GameObject("walker");
		// Only the states added here exist; the indexer gives null for any other name.
		Animation animation = game.walker.AddComponent<Animation>();
		animation.AddClip(new AnimationClip(), "walk");
		animation.AddClip(new AnimationClip(), "Death");
		game.stepsTitle = Label("stepsTitle", "Steps");
		game.stepsCount = Label("stepsCount", "");
		game.countdown = Label("countdown", "");
		game.directions = Label("directions", "Tap the side that lights up");
		// The bar is 400 wide at the centre, and the two 60-wide zones sit on it at -100 and +100.
		game.legBar = Sprite("legBar", 400, 0);
		game.leftBar = Sprite("leftBar", 60, -100);
		game.rightBar = Sprite("rightBar", 60, 100);
		game.legTick = Sprite("legTick", 4, 0);
		game.leftHand = Sprite("leftHand", 50, -100);
		game.rightHand = Sprite("rightHand", 50, 100);
		game.start = Sprite("start", 200, 0);
		game.gameover = Sprite("gameover", 200, 0);
		game.cheers = new List<UISprite> { Sprite("cheer1", 100, -200), Sprite("cheer2", 100, 200) };
		game.footstepSounds = Clips("footstep", 2);
		game.cheerSounds = Clips("cheer", 2);
		game.countdownSounds = Clips("countdown", 4);
		game.loseSound = new AudioClip { name = "lose" };
		game.matchSound = new AudioClip { name = "match" };
		game.music = Add<AudioSource>("music");
		game.matchEffect = Place("matchEffect", 0, 0, 0);
		game.loseEffect = Place("loseEffect", 0, 0, 0);
	}
}
