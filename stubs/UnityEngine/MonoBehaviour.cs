// Stand-in for the Unity engine (UnityEngine): behaviours, the script lifecycle and coroutines.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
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

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait
        {
            Frame,
            Seconds,
            EndOfFrame,
            Child,
            Operation
        }

        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal Wait wait;
        internal int yieldFrame;
        internal float resumeTime;
        internal Coroutine child;
        internal AsyncOperation operation;
    }

    public class Behaviour : Component
    {
        private bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (value == enabledValue)
                {
                    return;
                }
                bool live = gameObject != null && gameObject.IsLive;
                if (!value && live)
                {
                    Disabling();
                }
                enabledValue = value;
                if (value && live)
                {
                    Enabling();
                }
            }
        }

        internal override bool IsEnabledForUpdate
        {
            get { return enabledValue; }
        }

        // enabled turned on/off while the object is live.
        internal virtual void Enabling()
        {
        }

        internal virtual void Disabling()
        {
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        internal override void OnBecameLive()
        {
            if (!awoken)
            {
                awoken = true;
                Engine.CallMessage(this, "Awake");
            }
            if (enabled && gameObject.IsLive && !destroyed)
            {
                Engine.CallMessage(this, "OnEnable");
            }
        }

        internal override void OnStoppedLive()
        {
            if (awoken && enabled)
            {
                Engine.CallMessage(this, "OnDisable");
            }
            Engine.StopCoroutines(this, null, null);
        }

        internal override void Enabling()
        {
            if (awoken)
            {
                Engine.CallMessage(this, "OnEnable");
            }
        }

        internal override void Disabling()
        {
            if (awoken)
            {
                Engine.CallMessage(this, "OnDisable");
            }
        }

        internal override void OnDestroyed()
        {
            if (gameObject.IsLive)
            {
                OnStoppedLive();
            }
            Engine.StopCoroutines(this, null, null);
            if (awoken)
            {
                Engine.CallMessage(this, "OnDestroy");
            }
        }

        internal override void ResetForClone(GameObject owner)
        {
            base.ResetForClone(owner);
            awoken = false;
            started = false;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.FindMessage(GetType(), methodName);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = m.GetParameters().Length == 1 ? new object[] { value } : null;
            IEnumerator routine = (IEnumerator)m.Invoke(this, args);
            return Engine.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            if (routine != null)
            {
                Engine.StopCoroutines(this, routine, null);
            }
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                Engine.StopCoroutines(this, routine.routine, null);
            }
        }

        public void StopCoroutine(string methodName)
        {
            Engine.StopCoroutines(this, null, methodName);
        }
    }
}
