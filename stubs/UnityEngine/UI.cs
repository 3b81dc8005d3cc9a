// Stand-in for the engine's UI (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events), plain:
// graphics keep their text, sprite, texture and colour; buttons keep their click listeners, which the
// player's click command calls; input fields keep their text and end-edit listeners, which the type command
// calls; the event system knows the pressed and selected object; event triggers and sliders answer a touch
// in their box (anchored position ± half the size, in pixels).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) => listeners.Add(call);
		public void Invoke(T0 arg0)
		{
			foreach (var l in listeners.ToArray()) l(arg0);
		}
	}

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => listeners.Add(call);

		/// <summary>A copy for a cloned object: listeners on objects of the original (directly or through
		/// what a lambda captured) point at their copies, as the engine's stored calls do.</summary>
		internal UnityEvent Copy(Func<object, object> map)
		{
			var copy = new UnityEvent();
			object Closure(object c)
			{
				if (c == null || c.GetType().GetCustomAttributes(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false).Length == 0) return map(c);
				var clone = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(c.GetType());
				foreach (var f in c.GetType().GetFields())
					f.SetValue(clone, Closure(f.GetValue(c)));
				return clone;
			}
			foreach (var l in listeners)
				copy.listeners.Add((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), Closure(l.Target), l.Method));
			return copy;
		}
		public void Invoke()
		{
			foreach (var l in listeners.ToArray()) l();
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	public class Text : Graphic
	{
		public string text = "";
		public Font font;
		public int fontSize = 14;
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
		/// <summary>Interactable, and no canvas group above it says otherwise.</summary>
		public bool IsInteractable()
		{
			for (var t = transform; t != null; t = t.parent)
				if (t.GetComponent<CanvasGroup>() is CanvasGroup g && !g.interactable) return false;
			return interactable;
		}
	}

	public class Button : Selectable
	{
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}

	public class InputField : Selectable
	{
		public string text = "";
		public Events.UnityEvent<string> onEndEdit = new Events.UnityEvent<string>();
	}

	/// <summary>Left to right from 0: a touch in its box sets the value where it falls along the box.</summary>
	public class Slider : Selectable
	{
		public float maxValue = 1, value;
		public bool wholeNumbers;
		public Events.UnityEvent<float> onValueChanged = new Events.UnityEvent<float>();
		void Update()
		{
			var r = (RectTransform)transform;
			if (Input.touchCount == 0 || !IsInteractable() || !GraphicRaycaster.Holds(r, Input.mousePosition)) return;
			float v = Mathf.Lerp(0, maxValue, (Input.mousePosition.x - r.anchoredPosition.x) / r.sizeDelta.x + 0.5f);
			if (wholeNumbers) v = Mathf.Round(v);
			if (v != value) onValueChanged.Invoke(value = v);
		}
	}

	/// <summary>Hits the graphics below it whose box (anchored position ± half the size, in pixels) holds the point.</summary>
	public class GraphicRaycaster : Behaviour
	{
		public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
		{
			foreach (var g in GetComponentsInChildren<Graphic>())
				if (g.transform is RectTransform r && Holds(r, eventData.position))
					resultAppendList.Add(new RaycastResult { gameObject = g.gameObject });
		}

		internal static bool Holds(RectTransform r, Vector2 p) =>
			Mathf.Abs(p.x - r.anchoredPosition.x) <= r.sizeDelta.x / 2 && Mathf.Abs(p.y - r.anchoredPosition.y) <= r.sizeDelta.y / 2;
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem
	{
		public static EventSystem current { get; private set; } = new EventSystem();
		public GameObject currentSelectedGameObject;
		public bool pointerOverUI;
		public bool IsPointerOverGameObject() => pointerOverUI;
		internal static void Reset() => current = new EventSystem();
	}

	public class PointerEventData
	{
		public Vector2 position;
		public PointerEventData(EventSystem eventSystem) { }
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
	}

	public enum EventTriggerType { PointerDown = 2, PointerUp = 3 }

	/// <summary>Calls its PointerDown entries when a touch goes down in its box, and its PointerUp entries
	/// when that touch is lifted (at the release, as the event system does).</summary>
	public class EventTrigger : MonoBehaviour
	{
		public class Entry
		{
			public EventTriggerType eventID;
			public Events.UnityEvent callback = new Events.UnityEvent();
		}
		public List<Entry> triggers = new List<Entry>();
		bool held;

		void Update()
		{
			if (Input.GetMouseButtonDown(0) && UI.GraphicRaycaster.Holds((RectTransform)transform, Input.mousePosition)) Call(held = true);
		}

		internal void Lift()
		{
			if (held) Call(held = false);
		}

		void Call(bool down)
		{
			foreach (var e in triggers.Where(e => e.eventID == (down ? EventTriggerType.PointerDown : EventTriggerType.PointerUp))) e.callback.Invoke();
		}
	}
}
