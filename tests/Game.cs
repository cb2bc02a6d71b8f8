using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;

namespace LANNOLIX.Localization.Tests
{
	/// <summary>
	/// Plays the host through the stand-in, as the example does: play mode, a woken manager, frames.
	/// Dispose destroys its objects and restores play mode, PlayerPrefs and the settings asset.
	/// </summary>
	sealed class Game : IDisposable
	{
		public const string SETTINGS_ASSET = "{ \"_localizationSettings\": \"LocalizationSettings\" }";

		private readonly List<GameObject> _objects = new List<GameObject>();

		public readonly LocalizationManager manager;

		public Game(string managerJson = SETTINGS_ASSET, bool playing = true)
		{
			// Set before the manager wakes, so its Awake already sees the mode.
			Application.isPlaying = playing;
			if (managerJson != null)
			{
				manager = NewManager(managerJson);
			}
		}

		public static Game Editor()
		{
			return new Game(null, false);
		}

		public LocalizationSettings settings { get { return (LocalizationSettings)manager.localizationSettings; } }

		public LocalizationManager NewManager(string json)
		{
			return Wake<LocalizationManager>(json, gameObject => { });
		}

		// A text object with its font, and a LocText whose serialized fields come from the json.
		public LocText NewText<TText>(string json) where TText : Component, new()
		{
			return Wake<LocText>(json, gameObject =>
			{
				if (gameObject.AddComponent<TText>() is TMP_Text text)
				{
					text.font = Resources.Load<TMP_FontAsset>("Fonts/fallback/fallback");
				}
			});
		}

		private T Wake<T>(string json, Action<GameObject> setUp) where T : Component, new()
		{
			var gameObject = new GameObject(typeof(T).Name);
			_objects.Add(gameObject);
			// Inactive while components are added and the json applied, so Awake sees the
			// deserialized fields; SetActive(true) wakes them.
			gameObject.SetActive(false);
			// Runs before T is added, so the text component and its font already exist when
			// LocText starts.
			setUp(gameObject);
			T component = gameObject.AddComponent<T>();
			JsonUtility.FromJsonOverwrite(json, component);
			gameObject.SetActive(true);
			return component;
		}

		public void Load(IEnumerator loading = null)
		{
			manager.StartCoroutine(loading ?? manager.LoadLanguage());
			RunUntilLoaded();
		}

		// Frames until the manager has loaded, and one more for what waits for it.
		public void RunUntilLoaded()
		{
			while (manager.loadingStatus != LoadingStatus.Loaded)
			{
				Application.RunFrame();
			}
			// LocText Starts that wait for loading get one more frame to finish.
			Application.RunFrame();
		}

		public static string Log(Action action)
		{
			TextWriter console = Console.Out;
			var log = new StringWriter();
			Console.SetOut(log);
			try
			{
				action();
			}
			finally
			{
				// Restored in finally so a throwing action cannot keep the console redirected.
				Console.SetOut(console);
			}
			return log.ToString();
		}

		public void Dispose()
		{
			// Destroying sends OnDestroy, so texts unsubscribe from the manager.
			_objects.ForEach(UnityEngine.Object.DestroyImmediate);
			// Unloading the settings asset and clearing the saved locale keeps one test's language
			// from reaching the next.
			Resources.UnloadAsset(Resources.Load<LocalizationSettings>("LocalizationSettings"));
			PlayerPrefs.DeleteKey("LocalizationManager.SetLocale");
			Application.isPlaying = false;
		}
	}
}
