using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace LANNOLIX.Localization.Tests
{
	public class LocTextTests
	{
		private const string TITLE = "{ \"_startResourceId\": \"title\", \"_startFontAsset\": \"Display_Bd\" }";

		[Fact]
		public void TextShowsItsStartStringAndFollowsLanguageChangesUntilDestroyed()
		{
			using var game = new Game();
			LocText title = game.NewText<TextMeshProUGUI>(TITLE);
			LocText greeting = game.NewText<TextMeshProUGUI>(TITLE);
			LocText farewell = game.NewText<TextMeshProUGUI>(TITLE);
			LocText plain = game.NewText<TextMeshProUGUI>(TITLE);

			game.Load();
			// Each text's last setter is what a language change reapplies: greeting keeps the
			// argument Ana, farewell re-reads title in French, and plain shows greeting's raw
			// format.
			greeting.SetTextByIDFormatIDs("greeting", new[] { "quit" });
			greeting.SetTextByIDFormat("greeting", "Ana");
			farewell.SetTextByIDFormatIDs("greeting", new[] { "title" });
			plain.SetTextByIDFormat("greeting", "Ana");
			plain.SetTextByIDFormatIDs("greeting", new[] { "title" });
			plain.SetTextByID("greeting");
			// The first load shows the start id's English string and the start font name.
			Assert.Equal("Welcome", title.CurrentText);
			Assert.Equal("Display_Bd", title.currentFontName);

			game.settings.ChangeLanguage("fr");
			game.Load();
			Assert.Equal("Bienvenue", title.CurrentText);
			Assert.Equal("Bonjour, Ana !", greeting.CurrentText);
			Assert.Equal("Bonjour, Bienvenue !", farewell.CurrentText);
			Assert.Equal("Bonjour, {0} !", plain.CurrentText);

			TMP_Text titleText = title.TMPro;
			// Once destroyed, the text no longer follows changes and keeps its French string.
			Object.DestroyImmediate(title);
			game.settings.ChangeLanguage("en");
			game.Load();
			Assert.Equal("Bienvenue", titleText.text);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void TextIsSetFromCode(bool textMeshPro)
		{
			using var game = new Game();
			game.Load();
			// A TextMeshPro text and a UI Text must pass the same checks.
			LocText text = textMeshPro ? game.NewText<TextMeshProUGUI>(TITLE) : game.NewText<Text>(TITLE);

			text.SetTextByID("title");
			Assert.Equal("Welcome", text.CurrentText);
			// The argument fills greeting's placeholder: 7 gives Hello, 7!.
			text.SetTextByIDFormat("greeting", 7);
			Assert.Equal("Hello, 7!", text.CurrentText);
			text.SetTextByIDFormatIDs("greeting", new[] { "quit" });
			Assert.Equal("Hello, Quit!", text.CurrentText);
			text.SetTextDirect("As is");
			Assert.Equal("As is", text.CurrentText);
			text.ClearText();
			Assert.Equal("", text.CurrentText);
		}

		[Fact]
		public void InspectsTheTextComponentUnderIt()
		{
			using var game = Game.Editor();
			LocText ugui = game.NewText<TextMeshProUGUI>(TITLE);
			LocText world = game.NewText<TextMeshPro>(TITLE);
			LocText ui = game.NewText<Text>(TITLE);
			var uiText = ui.GetComponent<Text>();
			// A UI Text reports the name of its font as the current font name.
			uiText.font = new Font() { name = "Arial" };

			Assert.Same(ugui.GetComponent<TextMeshProUGUI>(), ugui.GetGraphic());
			Assert.Equal(LocText.UnderlyingType.TextMeshProUGUI, ugui.underlyingType);
			Assert.Same(ugui.TMPro, ugui.GetLayoutElement());
			Assert.Equal("fallback", ugui.currentFontName);

			// The type stays Unassigned until asked: HasLayoutElement finds a TextMeshPro, which
			// is not a layout element.
			Assert.Equal(LocText.UnderlyingType.Unassigned, world.underlyingType);
			Assert.False(world.HasLayoutElement());
			Assert.Equal(LocText.UnderlyingType.TextMeshPro3D, world.underlyingType);
			Assert.Null(world.GetLayoutElement());

			Assert.True(ui.HasLayoutElement());
			Assert.Equal(LocText.UnderlyingType.UIText, ui.underlyingType);
			Assert.Same(uiText, ui.GetLayoutElement());
			Assert.Same(uiText, ui.GetGraphic());
			Assert.Null(ui.TMPro);
			Assert.Equal("Arial", ui.currentFontName);
		}

		[Fact]
		public void EditorSettersWorkOutsidePlayModeAndOnlyWarnInIt()
		{
			using var game = Game.Editor();
			// Empty JSON leaves every serialized field at its default.
			LocText text = game.NewText<TextMeshProUGUI>("{}");

			text.resourceId = "title";
			text.locale = LocText.Locale.fr;
			text.locTextStyle = "Display_Bd";
			// In play mode the three setters change nothing and each logs a Cannot Set warning.
			Application.isPlaying = true;
			string log = Game.Log(() =>
			{
				text.resourceId = "quit";
				text.locale = LocText.Locale.de;
				text.locTextStyle = "Body";
			});

			Assert.Equal("title", text.resourceId);
			Assert.Equal(LocText.Locale.fr, text.locale);
			Assert.Equal("Display_Bd", text.locTextStyle);
			// Setting the style outside play mode also set the start font asset.
			Assert.Equal("Display_Bd", text.startFontAsset);
			Assert.Equal(3, log.Split("Warning: Cannot Set").Length - 1);
		}
	}
}
