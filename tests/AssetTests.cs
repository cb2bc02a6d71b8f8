/*
 * Tests of the localization assets: LocalizationData stamping and row loading, LocalizationFontMap
 * locale and font bookkeeping, the obsolete stub's language columns, and RemoteLocalizationTable
 * reading a Resources asset. Game's Dispose switches play mode off and restores the settings
 * asset, so play-mode flips inside a test don't leak into the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using LANNOLIX.GenericAssetsPackage;
using UnityEngine;
using Xunit;

namespace LANNOLIX.Localization.Tests
{
	public class AssetTests
	{
		[Fact]
		public void CreateStampsTheTableOnlyOutsidePlayMode()
		{
			using var game = Game.Editor();
			LocalizationData data = LocalizationData.Create("fr");
			data.version = 5;

			Application.isPlaying = true;
			// Called in play mode, Initialize with another language leaves the languageID and
			// version as they were, and the date still parses.
			data.Initialize("de");

			Assert.Equal("fr", data.languageID);
			Assert.True(DateTime.TryParse(data.date, out _));
			Assert.Equal(5, data.version);
			// Play mode is still on, so this Create leaves languageID empty.
			Assert.Equal("", LocalizationData.Create("de").languageID);
		}

		[Fact]
		public void LoadValuesAddsNewRowsAndPairsSurviveSerialization()
		{
			var data = ScriptableObject.CreateInstance<LocalizationData>();

			// Rows with under two cells are skipped, a repeated id keeps its first value and extra
			// cells are ignored, giving title as Welcome and quit as Quit.
			data.LoadValues(new List<List<string>>
			{
				new List<string> { "title", "Welcome" },
				new List<string> { "short" },
				new List<string> { "title", "Again" },
				new List<string> { "quit", "Quit", "note" }
			});
			// Round trip through the key and value lists: the pairs come back though the
			// dictionary itself was cleared.
			data.locTable.OnBeforeSerialize();
			data.locTable.Clear();
			data.locTable.OnAfterDeserialize();

			Assert.Equal(new Dictionary<string, string> { { "title", "Welcome" }, { "quit", "Quit" } }, data.locTable);
		}

		[Fact]
		public void FontMapAddsLocalesOnceAndIsValidWhenEveryLocaleHasTheSameFontIds()
		{
			using var game = Game.Editor();
			LocalizationFontMap map = LocalizationFontMap.Create(new[] { "en" });
			Assert.True(map.isValid);
			Assert.False(map.CanAddLocale("en"));
			Assert.True(map.TryAddLocale("fr"));
			Assert.False(map.TryAddLocale("fr"));

			// Validity needs the same font ids in every locale: en now has Body and fr has none.
			map.SetFontAtLocale("en", "Body", "Body_en");
			Assert.False(map.isValid);
			map.SetFontAtLocale("fr", "Body", "Body_fr");
			Assert.True(map.isValid);
			Assert.False(map.fontTable["en"].CompareKeys(null));

			Application.isPlaying = true;
			// In play mode, adding Title to fr alone leaves the map valid.
			map.SetFontAtLocale("fr", "Title", "Title_fr");
			Assert.True(map.isValid);
			Application.isPlaying = false;
			map.Clear();
			Assert.Empty(map.fontTable["fr"]);
		}

		[Fact]
		public void ObsoleteStubGivesTheColumnOfTheCurrentLanguage()
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", "LocalizationAssetStub.json");
			// The stub reads one column per language; the file exists only for this test and is
			// deleted in finally.
			File.WriteAllText(file, "{ \"localizationStubObjs\": [ { \"resourceID\": \"title\", \"EN\": \"Welcome\", \"FR\": \"Bienvenue\" } ] }");
			using var game = new Game();
			try
			{
#pragma warning disable CS0612
				LocalizationAssetStub stub = LocalizationAssetStub.instance;
#pragma warning restore CS0612
				Assert.Equal("Welcome", stub.GetString("title"));
				Assert.Equal("MISSING STRING < quit > ", stub.GetString("quit"));
				game.settings.ChangeLanguage("fr");
				Assert.Equal("Bienvenue", stub.GetString("title"));
				// ko has no column, so the English text comes back.
				game.settings.ChangeLanguage("ko");
				Assert.Equal("Welcome", stub.GetString("title"));
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public async Task RemoteTableGivesTheAssetsPairsAndUnloadsIt()
		{
			using var game = new Game();
			const string path = "Localization/localization_en";
			LocalizationData asset = Resources.Load<LocalizationData>(path);
			var table = new RemoteLocalizationTable(new ResourcesAsset<LocalizationData>(path));

			// Afterwards the asset has been unloaded, so loading the same path gives a new object.
			game.manager.SetLocalizationTable(await table.GetLocalizationsAsync(CancellationToken.None));

			Assert.Equal("Welcome", game.manager.GetString("title"));
			Assert.NotSame(asset, Resources.Load<LocalizationData>(path));
			// A token cancelled beforehand fails the call with TaskCanceledException.
			await Assert.ThrowsAsync<TaskCanceledException>(() => table.GetLocalizationsAsync(new CancellationToken(true)));
		}
	}
}
