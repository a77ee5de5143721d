// Stand-ins for UnityEngine.Events, UnityEngine.UI, UnityEngine.EventSystems and TextMesh Pro's
// TextMeshProUGUI, not their code: the members that src/ and the start program call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>A listener saved with the scene: a public method of the target, called by name.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string method;
        public object argument;
    }

    /// <summary>
    /// Calls the listeners saved with the scene (copied with the object, pointing at the copy),
    /// then those added at run time.
    /// </summary>
    [Serializable]
    public class UnityEvent
    {
        [SerializeField] private PersistentCall[] _calls = { };
        private readonly List<UnityAction> _listeners = new();

        public void AddListener(UnityAction call) => _listeners.Add(call);
        public void RemoveListener(UnityAction call) => _listeners.Remove(call);

        public void AddPersistentListener(Object target, string method, object argument = null) =>
            _calls = _calls.Append(new PersistentCall { target = target, method = method, argument = argument }).ToArray();

        public void Invoke()
        {
            foreach (var call in _calls)
                call.target.GetType().GetMethods()
                    .First(m => m.Name == call.method && m.GetParameters().Length == (call.argument == null ? 0 : 1))
                    .Invoke(call.target, call.argument == null ? null : new[] { call.argument });
            foreach (var listener in _listeners.ToArray())
                listener();
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public UnityEvent onClick = new();
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Scrollbar : Component
    {
        public float value;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 delta;
        public Vector2 position;
        public Vector2 pressPosition;
    }

    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }

    public class EventTrigger : MonoBehaviour, IPointerClickHandler, IEndDragHandler
    {
        public virtual void OnPointerClick(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}
