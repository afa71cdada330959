// Stands in for the engine's UnityEngine.Events and UnityEngine.EventSystems (drag input).
namespace UnityEngine.Events
{
	public delegate void UnityAction();

	// A struct, so that Instantiate gives each copy its own listeners, as a serialised event is copied.
	public struct UnityEvent
	{
		UnityAction m_Calls;

		public void AddListener(UnityAction _Call) { m_Calls += _Call; }
		public void Invoke() { m_Calls?.Invoke(); }
	}
}

namespace UnityEngine.EventSystems
{
	public interface IDragHandler
	{
		void OnDrag(PointerEventData eventData);
	}

	public class PointerEventData { }
}
