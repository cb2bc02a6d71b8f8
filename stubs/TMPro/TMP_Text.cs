// Stand-in for TextMeshPro (part of the host engine, not rebuilt): only what this project calls.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_FontAsset : ScriptableObject
	{
		public Material material;
	}

	public class TMP_Text : MaskableGraphic
	{
		private TMP_FontAsset _font;

		public string text { get; set; }
		public Material fontSharedMaterial { get; set; }

		// A new font brings its own material.
		public TMP_FontAsset font
		{
			get { return _font; }
			set
			{
				_font = value;
				fontSharedMaterial = value.material;
			}
		}
	}

	public class TextMeshProUGUI : TMP_Text, ILayoutElement
	{
	}

	public class TextMeshPro : TMP_Text
	{
	}
}
