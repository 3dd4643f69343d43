using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test: an empty PlayerPrefs store, a fresh scene from the example, the printed lines kept.
public abstract class PlayTest : IDisposable
{
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();

	protected PlayTest()
	{
		// The store is a file beside the test assembly; it is set before the wipe so DeleteAll
		// clears that file.
		PlayerPrefs.path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		PlayerPrefs.DeleteAll();
		// Console.Out is process-wide, which is why tests never run in parallel.
		Console.SetOut(output);
		Scene.Build();
	}

	public void Dispose()
	{
		Console.SetOut(console);
	}

	// The player's commands, as examples/Play reads them.
	protected static void Do(params string[] lines)
	{
		foreach (string line in lines) Program.Do(line);
	}

	// What was printed since the last call.
	protected string Printed()
	{
		string s = output.ToString();
		// Cleared so the next call returns only lines printed after it.
		output.GetStringBuilder().Clear();
		return s;
	}

	// A new launch with the same store.
	protected static void Restart()
	{
		Scene.Build();
	}

	// The text of the active Text of that name, null when none is shown.
	protected static string TextOf(string name)
	{
		foreach (GameObject root in Scene.roots)
			if (root)
				foreach (Text t in root.GetComponentsInChildren<Text>())
					if (t.name == name && t.IsActive()) return t.text;
		return null;
	}

	protected static bool Shown(string screen)
	{
		return Scene.screens[screen].activeInHierarchy;
	}

	// A private member of the game's code, for the rules the screens don't show.
	protected static object Call(object target, string method, params object[] args)
	{
		return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
	}

	protected static object Field(object target, string field)
	{
		Type t = target.GetType();
		FieldInfo f = null;
		// GetField misses private fields declared on a base type, so the lookup walks up the
		// chain.
		for (; f == null && t != null; t = t.BaseType) f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
		return f.GetValue(target);
	}

	protected static void NoErrors()
	{
		Assert.Equal(0, Engine.errors);
	}
}
