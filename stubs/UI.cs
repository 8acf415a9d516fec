// Stand-in for Unity's UI (UnityEngine.UI, .Events, .EventSystems): buttons with their click events, a scroll rect
// whose velocity moves its content and slows down as inertia does, and the pointer handler interfaces. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        private readonly List<UnityAction> m_listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => m_listeners.Add(call);

        public void RemoveAllListeners() => m_listeners.Clear();

        public void Invoke()
        {
            foreach (UnityAction call in m_listeners.ToArray())
                call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize;
        public Vector2 spacing;
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public Vector2 velocity;
        public float decelerationRate = 0.135f;

        private void Update()
        {
            // Only the x velocity moves the content, with no elastic pull at the edges, whereas
            // Unity's ScrollRect also scrolls vertically and by default keeps the content within
            // its viewport.
            content.position += new Vector3(velocity.x * Time.unscaledDeltaTime, 0, 0);
            velocity *= (float)Math.Pow(decelerationRate, Time.unscaledDeltaTime);
            if (Math.Abs(velocity.x) < 1)
                velocity = Vector2.zero;
        }
    }
}
