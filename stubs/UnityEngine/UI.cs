// Stand-in for UnityEngine.UI, UnityEngine.Events and UnityEngine.EventSystems (Unity uGUI): plain components and events, nothing drawn.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public abstract class UnityEventBase
	{
		public void RemoveAllListeners() => Clear();
		internal abstract void Clear();
	}

	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) => calls.Add(call);
		public void RemoveListener(UnityAction call) => calls.Remove(call);
		public void Invoke() { foreach (UnityAction a in calls.ToArray()) a(); }
		internal override void Clear() => calls.Clear();
	}

}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() => isActiveAndEnabled;
	}

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current;
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public Vector2 position, delta;
	}

}

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
	}

	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		[SerializeField] string m_Text = "";
		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
	}

	public class ScrollRect : UIBehaviour
	{
		public RectTransform content;
		public bool horizontal = true, vertical = true;
		// moves the content by the drag along the allowed axes
		public virtual void OnDrag(PointerEventData eventData)
		{
			// There is no IsActive or pointer button check and no clamping or elasticity, whereas
			// Unity's ScrollRect skips inactive rects and non-left buttons and bounds the content
			// by its movement type.
			if (content == null) return;
			Vector3 p = content.localPosition;
			if (horizontal) p.x += eventData.delta.x;
			if (vertical) p.y += eventData.delta.y;
			content.localPosition = p;
		}
		public virtual void OnEndDrag(PointerEventData eventData) { }
	}
}
