// Stand-in for Unity's event system types (not the real engine).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class BaseEventData
    {
    }

    /// <summary>Made by the host: the pointer starts at the target's position (screen and world coincide here).</summary>
    public class PointerEventData : BaseEventData
    {
        internal PointerEventData(GameObject InTarget)
        {
            position = InTarget.transform.position;
        }

        public Vector2 position { get; set; }
        /// <summary>
        /// Always null here, while Unity gives the camera of the raycaster that registered the
        /// press.
        /// </summary>
        public Camera pressEventCamera => null;
    }

    public class UIBehaviour : MonoBehaviour
    {
    }

    public enum EventTriggerType
    {
        PointerEnter = 0,
        PointerDown = 2,
        PointerClick = 4,
    }

    /// <summary>
    /// Handles only enter, down and click; Unity's EventTrigger also handles exit, up, drag and
    /// more.
    /// </summary>
    public class EventTrigger : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerEnterHandler
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        /// <summary>
        /// Not serialized, so Instantiate gives a clone an empty trigger list, whereas Unity copies
        /// the entries.
        /// </summary>
        [NonSerialized]
        private List<Entry> entries = new List<Entry>();

        public List<Entry> triggers
        {
            get => entries;
            set => entries = value;
        }

        private void Execute(EventTriggerType InId, BaseEventData InData)
        {
            foreach (var e in entries.ToArray())
            {
                if (e.eventID == InId)
                {
                    e.callback.Invoke(InData);
                }
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData) => Execute(EventTriggerType.PointerClick, eventData);
        public virtual void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);
        public virtual void OnPointerEnter(PointerEventData eventData) => Execute(EventTriggerType.PointerEnter, eventData);
    }
}
