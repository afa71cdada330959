// Stands in for the TextMesh Pro UI text component: text and tint, nothing drawn.
namespace TMPro
{
	public class TextMeshProUGUI : UnityEngine.UI.Graphic
	{
		public string text = "";
	}
}
