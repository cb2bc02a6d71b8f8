/*
 * Checks how LocalizationSettings chooses its language tag, keeps a changed language for later
 * managers, resolves per-purpose substitution languages and logs that mapping. The Settings helper
 * fills an instance from JSON and initialises it, so each case sees only the fields it sets.
 */
using UnityEngine;
using Xunit;

namespace LANNOLIX.Localization.Tests
{
	public class SettingsTests
	{
		private static LocalizationSettings Settings(string json)
		{
			var settings = ScriptableObject.CreateInstance<LocalizationSettings>();
			JsonUtility.FromJsonOverwrite(json, settings);
			// InitSettings runs after the overwrite so that it works on the JSON values.
			settings.InitSettings();
			return settings;
		}

		[Fact]
		public void LanguageComesFromPlayerPrefsElseEnMapElseFallbackAndForcedLanguageWins()
		{
			using var game = Game.Editor();
			const string maps = "\"_languageMaps\": [ { \"languageId\": \"fr\" }, { \"languageId\": \"en\" } ]";

			// With no stored key, "en" is chosen because a map for it exists.
			Assert.Equal("en", Settings("{ " + maps + " }").GetLanguageTag());
			// Without an "en" map, the configured fallback language "de" is used.
			Assert.Equal("de", Settings("{ \"_fallbackLanguage\": \"de\", \"_languageMaps\": [ { \"languageId\": \"fr\" } ] }").GetLanguageTag());
			PlayerPrefs.SetInt("LocalizationManager.SetLocale", 0);
			// With the key set to 0, the expected tag is "fr", the first entry in the maps.
			Assert.Equal("fr", Settings("{ " + maps + " }").GetLanguageTag());
			// Forcing the language overrides the stored choice, and the result is "en".
			Assert.Equal("en", Settings("{ \"_useForceLanguage\": true, " + maps + " }").GetLanguageTag());
			Assert.Equal("en", Settings("{ }").FallbackLanguageTag());
		}

		[Fact]
		public void ChangeLanguageIsKeptForTheNextManager()
		{
			using var game = new Game();
			game.settings.ChangeLanguage("fr");
			Object.DestroyImmediate(game.manager);

			LocalizationManager next = game.NewManager(Game.SETTINGS_ASSET);

			Assert.Equal("fr", next.GetCurrentLanguage());
		}

		[Fact]
		public void SubstitutionLanguageIsTheMapsElseTheLanguageItself()
		{
			using var game = new Game();
			game.settings.ChangeLanguage("fr");

			string log = Game.Log(() => game.settings.GetSubstitutionLanguageTag(""));

			// French maps "fonts" to "en". "voice" has no substitution, so the language itself is
			// returned.
			Assert.Equal("en", game.manager.GetSubstitutionLanguage("fonts"));
			Assert.Equal("fr", game.manager.GetSubstitutionLanguage("voice"));
			Assert.Contains("Error: GetSubstitutionLanguageTag must be called with a purpose.", log);
			game.settings.ChangeLanguage("en");
			Assert.Equal("en", game.settings.GetSubstitutionLanguageTag("fonts"));
		}

		[Fact]
		public void PrintSubstitutionLanguageMappingLogsEachPurpose()
		{
			var settings = Settings("{ \"_languageMaps\": [ "
				+ "{ \"languageId\": \"fr\", \"substitutionLanguages\": [ { \"forPurpose\": \"fonts\", \"localeSubstitution\": \"en\" } ] }, "
				+ "{ \"languageId\": \"it\", \"substitutionLanguages\": [ { \"forPurpose\": \"fonts\", \"localeSubstitution\": \"en\" }, { \"forPurpose\": \"voice\", \"localeSubstitution\": \"fr\" } ] } ] }");

			string log = Game.Log(() => LocalizationSettings.PrintSubstitutionLanguageMapping(settings.languageMaps));

			// Carriage returns are stripped so the expected text matches on any line-ending
			// convention. Each purpose lists the substitute, then "<:" and the languages that use
			// it.
			Assert.Contains("fonts\n\ten <: fr, it\n", log.Replace("\r", ""));
			Assert.Contains("voice\n\tfr <: it\n", log.Replace("\r", ""));
		}
	}
}
