// Stand-in for the Unity engine (not the engine): the UI components and events that the game's
// scripts use. A listener may take the event's argument or none, as a scene's persistent calls may.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        protected List<Delegate> listeners = new List<Delegate>();

        /// <summary>A listener that takes none of the event's arguments, as a scene wires it.</summary>
        public void AddVoidPersistentListener(UnityAction call) => listeners.Add(call);

        /// <summary>A copy whose listeners on copied objects call the copies.</summary>
        internal UnityEventBase Copy(Dictionary<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (Delegate listener in listeners)
            {
                copy.listeners.Add(listener.Target != null && map.TryGetValue(listener.Target, out object target)
                    ? Delegate.CreateDelegate(listener.GetType(), target, listener.Method)
                    : listener);
            }
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction listener in listeners.ToArray())
                listener();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (Delegate listener in listeners.ToArray())
            {
                if (listener is UnityAction<T0> call)
                    call(arg0);
                else
                    ((UnityAction)listener)();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        bool m_isOn;

        /// <summary>Fires onValueChanged when the value changes.</summary>
        public bool isOn
        {
            get => m_isOn;
            set
            {
                if (m_isOn == value)
                    return;
                m_isOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
