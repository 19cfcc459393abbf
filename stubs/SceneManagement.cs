// Stand-in for UnityEngine.SceneManagement: the scenes the example registers, loaded by build index or
// name at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex;
		public string name;
	}

	public static class SceneManager
	{
		public static readonly List<(string name, Action build)> scenes = new List<(string name, Action build)>();
		static int active = -1, pending = -1;

		public static Scene GetActiveScene() { return new Scene { buildIndex = active, name = scenes[active].name }; }
		public static void LoadScene(int sceneBuildIndex) { pending = sceneBuildIndex; }
		public static void LoadScene(string sceneName) { pending = scenes.FindIndex(s => s.name == sceneName); }

		internal static void LoadPending()
		{
			if (pending < 0) return;
			active = pending;
			pending = -1;
			Engine.Load(scenes[active].build);
			Console.WriteLine("Scene loaded: " + active + " \"" + scenes[active].name + "\"");
		}
	}
}
