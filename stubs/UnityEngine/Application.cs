// Stand-in for Unity (the host engine, not rebuilt): play mode, frames, PlayerPrefs kept in memory,
// and the console log.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		// Set by the host: true while the game runs, false for editor-time calls.
		public static bool isPlaying { get; set; }

		public static string streamingAssetsPath
		{
			get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
		}

		public static bool IsPlaying(Object obj)
		{
			return isPlaying;
		}

		// The host's call: runs one frame of the engine.
		public static void RunFrame()
		{
			MonoBehaviour.RunFrame();
		}
	}

	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, int> _ints = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue)
		{
			return _ints.TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			_ints[key] = value;
		}

		public static void DeleteKey(string key)
		{
			_ints.Remove(key);
		}

		public static void Save()
		{
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}
	}
}
