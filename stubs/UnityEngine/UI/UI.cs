// Stands in for the engine's UI module (UnityEngine.UI): data-only graphics and a button.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	// Base of UI graphics: only the tint is kept, nothing is drawn.
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	// Click() stands for a player's tap: it reaches only an interactable, enabled, active button.
	public class Button : MonoBehaviour
	{
		public bool interactable = true;
		public UnityEvent onClick;

		public void Click()
		{
			if (interactable && enabled && gameObject.activeInHierarchy)
				onClick.Invoke();
		}
	}
}
