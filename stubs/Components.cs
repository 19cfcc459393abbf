// Stand-in for Unity's plain components and services: renderers, animations, audio, text,
// PlayerPrefs (in memory), Application and Gizmos (both print what they do).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Material : Object
	{
		public Texture mainTexture;
		public override string ToString() { return "Material(" + (mainTexture ? mainTexture.name : "no texture") + ")"; }
	}

	public class Renderer : Component
	{
		public Material material = new Material();
		public Vector3 size = Vector3.one;
		public Bounds bounds { get { return new Bounds(transform.position, size); } }
	}

	public class AnimationClip : Object
	{
		public float length;
	}

	public class Animation : Component
	{
		public AnimationClip clip;
		/// <summary>
		/// Plays nothing in this stub, where Unity starts the clip.
		/// </summary>
		public void Play() { }
	}

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		public AudioClip clip;
		/// <summary>
		/// Plays no sound in this stub, unlike Unity's AudioSource.
		/// </summary>
		public void Play() { }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawCube(Vector3 center, Vector3 size) { Console.WriteLine("Gizmos: " + color + " cube at " + center + ", size " + size); }
		public static void DrawLine(Vector3 from, Vector3 to) { Console.WriteLine("Gizmos: " + color + " line from " + from + " to " + to); }
	}

	public static class PlayerPrefs
	{
		public static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();
		public static void SetInt(string key, int value) { values[key] = value; }
		public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static float GetFloat(string key) { return values.TryGetValue(key, out var v) && v is float f ? f : 0; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		/// <summary>
		/// Writes nothing in this stub: the values live only in memory and are gone when the
		/// program ends, while Unity stores them on disk.
		/// </summary>
		public static void Save() { }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Application
	{
		public static bool hasQuit;
		public static void OpenURL(string url) { Console.WriteLine("Open URL: " + url); }

		public static void Quit()
		{
			Console.WriteLine("Application quit");
			hasQuit = true;
		}
	}
}
