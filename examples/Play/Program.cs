// The game's start: builds the scene, then reads commands from standard input, one a line:
//   wait S        S seconds of game time
//   click NAME [N] press the active button of that name (the N-th of them, from 1)
//   touch X Y     the finger touches the screen at viewport X, Y (0..1); move X Y; release
//   show          each active text as `name: text`, then the active screens
//   debug PATH    an instance of that group prefab at the scene root (played in place of others)
//   quit
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	static readonly string[] screenNames = { "MainMenu", "Location", "Options", "Shop", "Game", "Continue", "Rate", "Selector", "Info", "GDPR" };
	static Vector2 finger;

	public static void Main()
	{
		Scene.Build();
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit") Do(line);
	}

	public static void Do(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		switch (w[0])
		{
			case "wait": Engine.Run(Num(w, 1)); break;
			case "click": Click(w.Length > 1 ? w[1] : "", w.Length > 2 ? (int)Num(w, 2) : 1); break;
			case "touch": Touch(TouchPhase.Began, w); break;
			case "move": Touch(TouchPhase.Moved, w); break;
			case "release":
				Input.SetTouch(TouchPhase.Ended, finger);
				Engine.Frame();
				break;
			case "show": Show(); break;
			case "debug":
				GameObject prefab = w.Length > 1 ? Resources.Load<GameObject>(w[1]) : null;
				if (prefab) Scene.roots.Add(UnityEngine.Object.Instantiate(prefab));
				else Console.WriteLine("no group " + (w.Length > 1 ? w[1] : ""));
				break;
			case "quit": break;
			default: Console.WriteLine("unknown command " + w[0]); break;
		}
	}

	static float Num(string[] w, int i)
	{
		float f;
		return w.Length > i && float.TryParse(w[i], NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0;
	}

	static void Touch(TouchPhase phase, string[] w)
	{
		finger = new Vector2(Num(w, 1) * UnityEngine.Screen.width, Num(w, 2) * UnityEngine.Screen.height);
		Input.SetTouch(phase, finger);
		Engine.Frame();
	}

	// The active, interactable, enabled buttons of that name, in scene order.
	static void Click(string name, int n)
	{
		List<Button> found = new List<Button>();
		foreach (GameObject root in Scene.roots)
			if (root)
				foreach (Button b in root.GetComponentsInChildren<Button>())
					if (b.name == name && b.interactable && b.enabled) found.Add(b);
		if (n < 1 || n > found.Count)
		{
			Console.WriteLine("no button " + name);
			return;
		}
		found[n - 1].onClick.Invoke();
		Engine.Frame();
	}

	static void Show()
	{
		foreach (GameObject root in Scene.roots)
			if (root)
				foreach (Text t in root.GetComponentsInChildren<Text>())
					if (t.IsActive()) Console.WriteLine(t.name + ": " + t.text);
		string s = "screens:";
		foreach (string n in screenNames)
		{
			GameObject g;
			if (Scene.screens.TryGetValue(n, out g) && g && g.activeInHierarchy) s += " " + n;
		}
		Console.WriteLine(s);
	}
}
