using System;
using System.Collections.Generic;
using Framework.Tools;

namespace ThirdParty.Event
{
    /// <summary>
    /// Events carrying a T, one dispatcher per T.
    /// </summary>
    public class EventDispatcher<T> : Singleton<EventDispatcher<T>>
    {
        private readonly Dictionary<EventKey, Action<T>> events = new Dictionary<EventKey, Action<T>>();

        /// <summary>
        /// Adds a listener of InKey.
        /// </summary>
        public void RegisterNetEvent(EventKey InKey, Action<T> InAction)
        {
            events.TryGetValue(InKey, out Action<T> action);
            events[InKey] = action + InAction;
        }

        /// <summary>
        /// Calls the listeners of InKey with InValue.
        /// </summary>
        public void DispatchEvent(EventKey InKey, T InValue)
        {
            if (events.TryGetValue(InKey, out Action<T> action) && action != null)
            {
                action(InValue);
            }
        }
    }
}
