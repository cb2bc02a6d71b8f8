// Stand-in for Unity's UnityEngine.UI (part of the host engine, not rebuilt): only what this project calls.
namespace UnityEngine.UI
{
	public interface ILayoutElement
	{
	}

	public class MaskableGraphic : MonoBehaviour
	{
	}

	public class Text : MaskableGraphic, ILayoutElement
	{
		public string text { get; set; }
		public Font font { get; set; }
	}
}
