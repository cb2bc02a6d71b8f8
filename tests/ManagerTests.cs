/*
 * Exercises the localization manager through a Game harness. Each test builds a game, sometimes
 * from a JSON settings string, and disposes it through using. It then drives singleton setup,
 * language loading, fallback rules, debug tagging, run-time table edits and event subscription.
 * Results are checked through returned strings, captured logs and counters. Tests that load a
 * language first run the load to completion through the harness, so lookups see the loaded tables.
 */
using System.Collections.Generic;
using LANNOLIX.EventDispatch;
using UnityEngine;
using Xunit;

// The engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LANNOLIX.Localization.Tests
{
	public class ManagerTests
	{
		[Fact]
		public void AwakeMakesFirstManagerInstanceDestroysSecondAndResetsLanguage()
		{
			using var game = new Game();
			// Setting French and then deleting the stored-locale key means the third manager finds
			// no saved choice, so it reports "en" below.
			game.settings.ChangeLanguage("fr");
			PlayerPrefs.DeleteKey("LocalizationManager.SetLocale");

			LocalizationManager second = game.NewManager(Game.SETTINGS_ASSET);

			Assert.Same(game.manager, LocalizationManager.Instance);
			// UnityEngine.Object converts to false once destroyed, so this shows the second
			// manager did not survive Awake.
			Assert.False(second);
			// Destroying the first instance frees the singleton slot, so the next manager becomes
			// Instance.
			Object.DestroyImmediate(game.manager);
			LocalizationManager third = game.NewManager(Game.SETTINGS_ASSET);
			Assert.Same(third, LocalizationManager.Instance);
			Assert.Equal("en", third.GetCurrentLanguage());
			// No table is loaded yet, so a lookup yields the "(Missing)<id>" form.
			Assert.Equal("(Missing)<title>", third.GetString("title"));
		}

		[Fact]
		public void AwakeWithoutSettingsAssetWarnsAndUsesDefaults()
		{
			Game game = null;
			// The game is created inside the logged action so that the warning can be captured,
			// and it is disposed by the using block below.
			string log = Game.Log(() => game = new Game("{}"));

			using (game)
			{
				Assert.Contains("Warning: LocalizationManager Had To Create A Default Localization Settings.", log);
				Assert.Equal("en", game.manager.GetCurrentLanguage());
			}
		}

		[Fact]
		public void LoadLanguageTakesResourcesOrBundleWithFallbackAndFontsThenSendsOneLocaleChange()
		{
			using var game = new Game();
			LocalizationManager manager = game.manager;
			// The counter is a one-element array passed as listener state, so the callback can
			// increment it in place.
			int[] changes = { 0 };
			manager.Subscribe(LocalizationEvent.LOCALE_CHANGE, EventListener<LocalizationEvent>.Obtain(changes, (int[] count, CommandEvent<LocalizationEvent> evt) => count[0]++));

			manager.StartCoroutine(manager.LoadLanguage());
			// The status is read before the harness runs the coroutine, so the load is still in
			// progress here.
			Assert.Equal(LoadingStatus.Loading, manager.loadingStatus);
			game.RunUntilLoaded();
			Assert.Equal("Welcome", manager.GetString("title"));
			// A full load sends exactly one LOCALE_CHANGE, and the second load below brings the
			// count to 2.
			Assert.Equal(1, changes[0]);

			game.settings.ChangeLanguage("fr");
			game.Load();
			Assert.Equal("Bienvenue", manager.GetString("title"));
			// "quit" is absent from the French table, so the English fallback value comes back
			// with the "(Fallback)" prefix.
			Assert.Equal("(Fallback)Quit", manager.GetString("quit"));
			Assert.Equal("Display_Bd", manager.GetFontAsset("Display_Bd").name);
			// "Body" has no French font, so a font named "fallback" is returned instead.
			Assert.Equal("fallback", manager.GetFontAsset("Body").name);
			Assert.Null(manager.GetFontIDsForCurrentLanguage());
			Assert.Equal(2, changes[0]);
		}

		[Fact]
		public void LoadOnlyFromResourcesSkipsTheBundle()
		{
			using var game = new Game("{ \"_localizationSettings\": \"LocalizationSettings\", \"loadLocalizationDataFrom\": \"LoadOnlyFromResources\" }");
			game.settings.ChangeLanguage("fr");

			game.Load();

			// The French title arrives only as the English fallback, which shows the bundle was
			// not read.
			Assert.Equal("(Fallback)Welcome", game.manager.GetString("title"));
		}

		[Fact]
		public void LoadFromBuiltFileTakesTheOverrideTable()
		{
			using var game = new Game("{ \"_localizationSettings\": \"LocalizationSettings\", \"loadLocalizationDataFrom\": \"LoadFromBuiltFile\" }");
			var builtFile = ScriptableObject.CreateInstance<LocalizationData>();
			builtFile.locTable["title"] = "Built";

			// Explicit options pass the built table, which supplies "title" ahead of the
			// resources.
			game.Load(game.manager.LoadLanguage(
				new LoadLanguageOptions() { resourcesPath = "Localization/", overridelocalizationData = builtFile },
				new LoadFontsOptions() { resourcesPath = "Fonts/", fontBundleNamesForFontIDs = new FontDict() }));

			Assert.Equal("Built", game.manager.GetString("title"));
		}

		[Theory]
		[InlineData("Disable", "(Missing)<quit>")]
		[InlineData("Always", "(Fallback)Quit")]
		public void FallbackTableIsLoadedOnlyWhenTheRulesUseIt(string rules, string quitAfterwards)
		{
			using var game = new Game("{ \"_localizationSettings\": { \"_useForceLanguage\": true, \"_forceLanguage\": \"fr\", \"_fallbackRules\": \"" + rules + "\" } }");
			game.Load();

			// Switching the rules to OnMissing after loading means "quit" only resolves if the
			// fallback table was loaded under the original rules. It is not loaded under Disable
			// and is loaded under Always.
			JsonUtility.FromJsonOverwrite("{ \"_fallbackRules\": \"OnMissing\" }", game.settings);

			Assert.Equal("Bienvenue", game.manager.GetString("title"));
			Assert.Equal(quitAfterwards, game.manager.GetString("quit"));
		}

		[Theory]
		[InlineData("Disable", "Loaded", "(Missing)<fallbackonly>")]
		[InlineData("OnMissing", "Loaded", "(Fallback)Fallback")]
		[InlineData("Always", "(Fallback)Fallback", "(Fallback)Fallback")]
		public void GetStringFollowsTheFallbackRules(string rules, string inBoth, string inFallbackOnly)
		{
			using var game = new Game("{ \"_localizationSettings\": { \"_fallbackRules\": \"" + rules + "\" } }");
			game.manager.SetLocalizationTable(new Dictionary<string, string> { { "both", "Loaded" } });
			game.manager.SetFallbackLocalizationTable(new Dictionary<string, string> { { "both", "Fallback" }, { "fallbackonly", "Fallback" } });

			// The "BOTH" key shows that lookups ignore case. Under Always the fallback value wins
			// even when the loaded table has the key.
			Assert.Equal(inBoth, game.manager.GetString("BOTH"));
			Assert.Equal(inFallbackOnly, game.manager.GetString("fallbackonly"));
			// A failed TryGetString still writes the missing marker to its out value.
			Assert.False(game.manager.TryGetString("nowhere", out string missing));
			Assert.Equal("(Missing)<nowhere>", missing);
		}

		[Fact]
		public void DebugOptionsTagTheTextAndEmptyIdWarns()
		{
			using var game = new Game("{ \"_localizationSettings\": { \"_displayLanguageTagsInText\": true, \"_displayStringIds\": true } }");
			game.manager.SetLocalizationTable(new Dictionary<string, string> { { "title", "Welcome" } });
			bool found = true;
			string value = null;

			string log = Game.Log(() => found = game.manager.TryGetString("", out value));

			// With both debug flags set, the language tag prefixes the text and the id is wrapped
			// around the value.
			Assert.Equal("(en)(<title>Welcome)", game.manager.GetString("title"));
			Assert.False(found);
			// An empty id returns false and yields only the language tag.
			Assert.Equal("(en)", value);
			Assert.Contains("Warning: resourceID is null or empty", log);
		}

		[Fact]
		public void TableChangesAtRunTime()
		{
			using var game = new Game();
			LocalizationManager manager = game.manager;
			manager.SetLocalizationTable(new Dictionary<string, string> { { "old", "Old" } });

			// The second table replaces the first, so "old" is gone at the check below.
			manager.SetLocalizationTable(new Dictionary<string, string> { { "Title", "Welcome" } });
			Assert.Equal("Welcome", manager.GetString("title"));
			// AddUpdateString overwrites "Title" regardless of case. The null key is ignored
			// without stopping the test.
			manager.AddUpdateString("title", "Hello");
			manager.AddUpdateString("New", "New");
			manager.AddUpdateString(null, "Ignored");

			Assert.False(manager.HasString("old"));
			Assert.True(manager.HasString("NEW"));
			Assert.Equal("New", manager.GetString("new"));
			Assert.Equal("Hello", manager.GetString("title"));
		}

		[Fact]
		public void SubscribedCommandRunsOncePerDispatchUntilUnsubscribedOrCleared()
		{
			using var game = new Game();
			LocalizationManager manager = game.manager;
			int[] runs = { 0 };
			var command = EventListener<LocalizationEvent>.Obtain(runs, (int[] count, CommandEvent<LocalizationEvent> evt) => count[0]++);
			void Send(string name)
			{
				manager.Dispatch(Events.Obtain(name, manager, new LocalizationEvent() { name = name }));
			}

			manager.Subscribe(new[] { LocalizationEvent.LOCALE_CHANGE, "other" }, command);
			Send(LocalizationEvent.LOCALE_CHANGE);
			Send("other");
			// "unknown" has no subscriber, so only two runs are counted.
			Send("unknown");
			Assert.Equal(2, runs[0]);

			manager.Unsubscribe("other", command);
			Send("other");
			// After "other" is unsubscribed, only LOCALE_CHANGE runs the command, which makes 3.
			Send(LocalizationEvent.LOCALE_CHANGE);
			Assert.Equal(3, runs[0]);

			manager.UnsubscribeFromAll(command);
			Send(LocalizationEvent.LOCALE_CHANGE);
			manager.Subscribe(LocalizationEvent.LOCALE_CHANGE, command);
			// Clear removes the fresh subscription too, so the count stays at 3.
			manager.Clear();
			Send(LocalizationEvent.LOCALE_CHANGE);
			Assert.Equal(3, runs[0]);
		}
	}
}
