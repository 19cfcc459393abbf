// The start: does Unity's part for the game's scripts. It registers the scenes, loads scene 0 and
// runs the frames for the commands typed on standard input, one a line (README.md lists them).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public static void Main()
	{
		// Register fills SceneManager.scenes, whose order gives the build indexes, so it has to
		// run before LoadScene(0).
		Scenes.Register();
		SceneManager.LoadScene(0);
		// One frame runs before any input is read. Step ends with SceneManager.LoadPending, so a
		// scene that was asked for is taken up at the end of a frame.
		Engine.Step();
		// The loop ends when a script calls Application.Quit, which sets hasQuit, or when standard
		// input runs out.
		string line;
		while (!Application.hasQuit && (line = Console.ReadLine()) != null) Do(line);
	}

	public static void Do(string line)
	{
		// Runs of spaces count as one, and rest is joined again with single spaces, so "tap  Level
		// 1" still finds "Level 1".
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		string rest = string.Join(" ", words.Skip(1));
		GameObject g;
		switch (words[0])
		{
			case "tap":
				if (Found(rest, out g)) Tap(g);
				break;
			// If the argument is not a number, the guard fails and the command lands in default.
			// With deltaTime 0.02, "wait 1" runs Math.Round(1 / 0.02) = 50 frames.
			case "wait" when float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
				Engine.Run(seconds);
				break;
			case "move" when words.Length >= 5:
				// The last three words are the coordinates, and the words between the command and
				// them form the name. "move AI Car 1 0 0 5" gives the name "AI Car 1" and (0, 0,
				// 5). A word that does not parse becomes NaN.
				var at = words.Skip(words.Length - 3).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
				if (at.Any(float.IsNaN)) Console.WriteLine("move NAME X Y Z: X, Y and Z are numbers");
				else if (Found(string.Join(" ", words.Skip(1).Take(words.Length - 4)), out g)) g.transform.position = new Vector3(at[0], at[1], at[2]);
				break;
			case "complete":
				// Level Complete is made, hidden, only in levels 1 to 12. Find also returns
				// inactive objects, so this can show it.
				if (Found("Level Complete", out g)) g.SetActive(true);
				break;
			case "show":
				if (rest == "") ShowScene();
				else if (Found(rest, out g)) Show(g);
				break;
			case "gizmos":
				Engine.DrawGizmos();
				break;
			default:
				Console.WriteLine("Unknown command: " + line + " (tap NAME, wait SECONDS, move NAME X Y Z, complete, show, show NAME, gizmos)");
				break;
		}
	}

	// The object of that name in this scene, an active one first.
	public static GameObject Find(string name)
	{
		// OrderBy is stable and false sorts before true, so active objects come first and each
		// group keeps creation order. The result is null when no object has the name.
		return Engine.objects.Where(g => g.name == name).OrderBy(g => !g.activeInHierarchy).FirstOrDefault();
	}

	static bool Found(string name, out GameObject g)
	{
		g = Find(name);
		// The test uses Object's bool conversion, which is false for null and for destroyed
		// objects.
		if (!g) Console.WriteLine("No object named \"" + name + "\" in this scene");
		return g;
	}

	// A touch for one frame on the object's collider, through the scene's UI camera.
	static void Tap(GameObject g)
	{
		var collider = g.GetComponent<Collider>();
		var p = Scenes.ui.WorldToScreenPoint(g.transform.position);
		// Only the screen x and y of the object's position are tested, against 0 and the screen's
		// size.
		if (!collider || !g.activeInHierarchy || p.x < 0 || p.y < 0 || p.x > Screen.width || p.y > Screen.height)
		{
			Console.WriteLine(g.name + " can't be touched: it is not an active button on screen");
			return;
		}
		Input.touches.Add(new Touch { position = new Vector2(p.x, p.y), phase = TouchPhase.Began });
		// The touch lasts one frame, since Step clears Input.touches at its end.
		Engine.Step();
	}

	static void ShowScene()
	{
		var scene = SceneManager.GetActiveScene();
		Console.WriteLine("Scene " + scene.buildIndex + " \"" + scene.name + "\", volume " + AudioListener.volume + ", menuopen " + MainCamera5.menuopen);
		Console.WriteLine("Active: " + string.Join(", ", Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.name)));
		Console.WriteLine("PlayerPrefs: " + string.Join(", ", PlayerPrefs.values.Select(p => p.Key + " = " + Text(p.Value))));
	}

	static void Show(GameObject g)
	{
		Console.WriteLine(g.name + ": " + (g.activeInHierarchy ? "active" : "inactive") + ", at " + g.transform.position + ", tag " + g.tag + (g.transform.parent ? ", in " + g.transform.parent.name : ""));
		// Transforms are left out. Only public instance fields are listed, read by reflection, so
		// properties do not appear.
		foreach (var c in g.GetComponents<Component>().Where(c => !(c is Transform)))
			Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => f.Name + " = " + Text(f.GetValue(c)))));
	}

	static string Text(object value)
	{
		// Arrays print element by element through Text again, so nested arrays and null elements
		// show as well.
		if (value is Array array) return "[" + string.Join(", ", array.Cast<object>().Select(Text)) + "]";
		// A destroyed engine object prints as null. Numbers use the invariant culture, so 0.5
		// prints with a dot.
		return value == null || value is UnityEngine.Object o && !o ? "null" : Convert.ToString(value, CultureInfo.InvariantCulture);
	}
}
