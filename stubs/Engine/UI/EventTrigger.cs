// Stand-in for UnityEngine.EventSystems.EventTrigger and IPointerDownHandler: calls wired in the scene
// to a UI object's pointer-down, made when a finger comes down on it (EngineHost.PointerDown).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public enum EventTriggerType { PointerDown = 2 }

    public partial class EventTrigger : MonoBehaviour, IPointerDownHandler
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            /// <summary>
            /// Unity's Entry starts as PointerClick; this stub, whose enum holds only PointerDown,
            /// starts a new entry as PointerDown.
            /// </summary>
            public EventTriggerType eventID = EventTriggerType.PointerDown;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] List<Entry> m_Delegates;
        public List<Entry> triggers { get { return m_Delegates ??= new List<Entry>(); } set { m_Delegates = value; } }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            foreach (Entry e in triggers.ToArray())
                if (e.eventID == EventTriggerType.PointerDown && e.callback != null)
                    e.callback.Invoke(eventData);
        }
    }
}
