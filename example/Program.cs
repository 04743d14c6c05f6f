// The start: does the engine's part for a player at a terminal. It loads "StartMenu", then runs one
// typed command a line and prints the screen after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Levels.Register();
		// LoadLevel only records the name; the frame that follows builds the level at its end, so
		// the first print already shows the menu.
		Application.LoadLevel("StartMenu");
		Engine.Frame();
		Print();
		// The loop below ends when Application.Quit clears Engine.running or when input runs out.
		string line;
		while (Engine.running && (line = Console.ReadLine()) != null) Command(line);
	}

	public static void Command(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string name = words.ElementAtOrDefault(1);
		float number;
		// Parsed with the invariant culture so "0.5" reads the same everywhere; a missing second
		// word gives false.
		bool hasNumber = float.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		switch (words.FirstOrDefault()) {
		case "click" when name != null:
			// Find sees only active objects, so a hidden button is reported as not shown.
			UIButton button = GameObject.Find(name)?.GetComponent<UIButton>();
			if (button == null) Console.WriteLine("no button " + name + " is shown");
			else EventDelegate.Execute(button.onClick);
			break;
		case "tap" when hasNumber:
			Input.mousePosition = new Vector3(number, 0, 0);
			Input.mouseButtonDown = true;
			break;
		case "back":
			Input.keyUp = KeyCode.Escape;
			break;
		case "wait" when hasNumber:
			// This loop runs round(n / 0.02) - 1 frames, and the frame after the switch adds one
			// more: "wait 0.5" gives 24 + 1 = 25 frames.
			for (int i = 1; i < Math.Round(number / Time.deltaTime); i++) Engine.Frame();
			break;
		case "pause":
		case "resume":
			Engine.Broadcast("OnApplicationPause", words[0] == "pause");
			break;
		default:
			Console.WriteLine(line + " is no command");
			// An unknown command returns before the frame, so it prints no screen.
			return;
		}
		Engine.Frame();
		Print();
	}

	static void Print()
	{
		IEnumerable<string> shown = Engine.objects.Where(o => o.activeSelf).SelectMany(o => o.components).Select(Describe).Where(d => d != null);
		Console.WriteLine(Application.loadedLevelName + ": " + string.Join(" | ", shown));
	}

	static string Describe(Component component)
	{
		string name = component.gameObject.name;
		UIWidget widget = component as UIWidget;
		if (component is UIButton) return "[" + name + "]";
		if (widget == null || widget.alpha <= 0) return null;
		if (widget is UILabel) return name + " \"" + ((UILabel)widget).text + "\"";
		Color color = widget.color;
		// Colours are compared by their sum: white sums to 1 + 1 + 1 = 3 and prints the bare name,
		// while red sums to 1 and has its RGBA values appended.
		return color.r + color.g + color.b == 3 ? name : name + " " + color;
	}
}
