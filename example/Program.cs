// The host's part, played through the stand-in for Unity in stubs/: it sets up what a scene holds,
// runs the engine's frames, and prints what the text shows. The rest is the module's own work.
using System;
using LANNOLIX.Localization;
using TMPro;
using UnityEngine;

Application.isPlaying = true;

var managerObject = new GameObject("LocalizationManager");
managerObject.SetActive(false);
var manager = managerObject.AddComponent<LocalizationManager>();
JsonUtility.FromJsonOverwrite("{ \"_localizationSettings\": \"LocalizationSettings\" }", manager);
managerObject.SetActive(true);

var textObject = new GameObject("Title");
textObject.SetActive(false);
var text = textObject.AddComponent<TextMeshProUGUI>();
text.font = Resources.Load<TMP_FontAsset>("Fonts/fallback/fallback");
var locText = textObject.AddComponent<LocText>();
JsonUtility.FromJsonOverwrite("{ \"_startResourceId\": \"title\", \"_startFontAsset\": \"Display_Bd\" }", locText);
textObject.SetActive(true);

LoadAndPrint();
Resources.Load<LocalizationSettings>("LocalizationSettings").ChangeLanguage("fr");
LoadAndPrint();

void LoadAndPrint()
{
	manager.StartCoroutine(manager.LoadLanguage());
	while (manager.loadingStatus != LoadingStatus.Loaded)
	{
		Application.RunFrame();
	}
	// What waits for the load sees it on the next frame.
	Application.RunFrame();
	Console.WriteLine($"{manager.GetCurrentLanguage()}: {locText.CurrentText} (font {locText.currentFontName})");
}
