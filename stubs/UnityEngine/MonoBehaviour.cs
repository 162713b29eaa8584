// Stand-in for Unity's Component, Behaviour, MonoBehaviour and coroutines (not the real engine).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;

        public override string name
        {
            get => go.name;
            set => go.name = value;
        }

        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);

        internal virtual void Kill()
        {
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                if (this is MonoBehaviour mb && go.Live && go.activeInHierarchy)
                {
                    if (value)
                    {
                        mb.Activate();
                    }
                    else
                    {
                        mb.Deactivate();
                    }
                }
            }
        }

        public bool isActiveAndEnabled => !destroyed && isEnabled && go.Live && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool onEnabled;
        internal bool startQueued;

        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                EngineHost.Send(this, "Awake");
                if (destroyed)
                {
                    return;
                }
            }
            if (enabled && !onEnabled)
            {
                onEnabled = true;
                EngineHost.Send(this, "OnEnable");
            }
            if (enabled && !started && !startQueued)
            {
                startQueued = true;
                EngineHost.StartQueue.Add(this);
            }
        }

        internal void Deactivate()
        {
            if (onEnabled)
            {
                onEnabled = false;
                EngineHost.Send(this, "OnDisable");
            }
        }

        internal override void Kill()
        {
            if (destroyed)
            {
                return;
            }
            Deactivate();
            if (awoken)
            {
                EngineHost.Send(this, "OnDestroy");
            }
            destroyed = true;
            EngineHost.Behaviours.Remove(this);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.Live || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            EngineHost.Coroutines.Add(c);
            c.Advance();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.done = true;
            }
        }

        public void StopAllCoroutines()
        {
            foreach (var c in EngineHost.Coroutines)
            {
                if (c.owner == this)
                {
                    c.done = true;
                }
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>A running coroutine: a stack of nested enumerators and what its top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal bool done;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object wait;
        private int yieldFrame;
        private double until;

        internal Coroutine(MonoBehaviour InOwner, IEnumerator InRoutine)
        {
            owner = InOwner;
            stack.Push(InRoutine);
        }

        internal bool Ready(bool InEndOfFrame)
        {
            // A destroyed owner ends the coroutine here; Unity also stops coroutines when the
            // owner's object is deactivated, which this check does not cover.
            if (owner == null)
            {
                done = true;
            }
            if (done)
            {
                return false;
            }
            if (wait is WaitForEndOfFrame)
            {
                return InEndOfFrame;
            }
            if (InEndOfFrame || yieldFrame >= EngineHost.FrameIndex)
            {
                return false;
            }
            switch (wait)
            {
                case WaitForSeconds _:
                    return EngineHost.Now >= until;
                case Coroutine c:
                    return c.done;
                case WWW w:
                    return w.isDone;
                default:
                    return true;
            }
        }

        internal void Advance()
        {
            while (!done)
            {
                if (stack.Count == 0 || owner == null)
                {
                    done = true;
                    return;
                }
                bool moved;
                try
                {
                    moved = stack.Peek().MoveNext();
                }
                catch (System.Exception e)
                {
                    EngineHost.LogException(e);
                    done = true;
                    return;
                }
                if (done)
                {
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    continue;
                }
                wait = stack.Peek().Current;
                if (wait is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                yieldFrame = EngineHost.FrameIndex;
                if (wait is WaitForSeconds s)
                {
                    until = EngineHost.Now + s.seconds;
                }
                return;
            }
        }
    }
}
