/*
 * Tests of font loading under a forced fr language. Each test's constructor writes a bundle file
 * with a Body font asset and a Body Outline material, builds a manager whose font map gives fr the
 * ids Body and Title, and loads language and fonts. Dispose destroys the game, unloads the bundle
 * and deletes its file.
 */
using System;
using System.IO;
using LANNOLIX.AssetBundleSystem;
using TMPro;
using UnityEngine;
using Xunit;

namespace LANNOLIX.Localization.Tests
{
	/// <summary>
	/// French substitutes "test" for fonts here: the fonts come from a bundle test_fonts made for these tests.
	/// </summary>
	public class FontTests : IDisposable
	{
		private const string FONTS_BUNDLE = "test_fonts";

		private readonly Game _game;

		public FontTests()
		{
			File.WriteAllText(Path.Combine(Application.streamingAssetsPath, FONTS_BUNDLE),
				"{ \"TMP_FontAsset\": { \"Body\": { \"material\": { \"m_Name\": \"Body Material\" } } }, \"Material\": { \"Body Outline\": { } } }");
			// The font map lists Body and Title for fr, but the bundle holds only Body.
			_game = new Game("{ \"_localizationSettings\": { \"_useForceLanguage\": true, \"_forceLanguage\": \"fr\", \"_languageMaps\": [ "
				+ "{ \"languageId\": \"fr\", \"substitutionLanguages\": [ { \"forPurpose\": \"fonts\", \"localeSubstitution\": \"test\" } ] } ] }, "
				+ "\"_fontMap\": { \"fontTable\": { \"_keys\": [ \"fr\" ], \"_values\": [ { \"_keys\": [ \"Body\", \"Title\" ], \"_values\": [ \"Body\", \"Title\" ] } ] } } }");
			LoadLanguage();
		}

		private void LoadLanguage()
		{
			// The font ids passed in come from the manager's font map for the current language.
			_game.Load(_game.manager.LoadLanguage(
				new LoadLanguageOptions() { resourcesPath = "Localization/" },
				new LoadFontsOptions() { resourcesPath = "Fonts/", fontBundleNamesForFontIDs = _game.manager.GetFontIDsForCurrentLanguage() }));
		}

		public void Dispose()
		{
			_game.Dispose();
			AssetBundleManager.instance.UnloadAssetBundle(FONTS_BUNDLE, FONTS_BUNDLE, true, true, true);
			File.Delete(Path.Combine(Application.streamingAssetsPath, FONTS_BUNDLE));
		}

		[Fact]
		public void FontsComeFromTheSubstitutionBundleElseTheFallbackWithTheBundleMaterials()
		{
			LocalizationManager manager = _game.manager;

			Assert.True(manager.GetFontAsset("Body", out UnityEngine.Object body));
			Assert.Equal("Body", body.name);
			// Title is missing from the bundle, so the font named fallback stands in.
			Assert.Equal("fallback", manager.GetFontAsset("Title").name);
			Assert.True(manager.GetFontMaterial("Body Outline", out Material outline));
			Assert.Equal("Body Outline", outline.name);
			Assert.False(manager.GetFontMaterial("Title Outline", out _));
			Assert.Equal(new[] { "Body", "Title" }, manager.GetFontIDsForCurrentLanguage().Keys);

			// A second load, with the bundle already loaded, still gives the bundle's Body.
			LoadLanguage();
			Assert.Equal("Body", manager.GetFontAsset("Body").name);
		}

		[Fact]
		public void UpdateFontAssetSetsTheManagersFontAndKeepsItsMaterialPreset()
		{
			LocText text = _game.NewText<TextMeshProUGUI>("{ \"_startResourceId\": \"title\", \"_startFontAsset\": \"Title\" }");
			Application.RunFrame();
			// A preset material named Body Outline: after the font change the text holds the
			// manager's material of that name.
			text.TMPro.fontSharedMaterial = new Material() { name = "Body Outline" };

			text.UpdateFontAsset("Body");

			Assert.Equal("Body", text.currentFontName);
			_game.manager.GetFontMaterial("Body Outline", out Material preset);
			Assert.Same(preset, text.TMPro.fontSharedMaterial);
			// Outside play mode, an update with no name logs that the start font Title has none
			// for this locale.
			Application.isPlaying = false;
			Assert.Contains("Error: No Font Exists for Title this locale", Game.Log(() => text.UpdateFontAsset()));
		}
	}
}
