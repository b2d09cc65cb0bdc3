// Stand-in for the Unity engine (UnityEngine): the component base, forwarding to its game object.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectValue;

        public GameObject gameObject
        {
            get { return gameObjectValue; }
        }

        public Transform transform
        {
            get { return gameObjectValue.transform; }
        }

        public override string name
        {
            get { return gameObjectValue.name; }
            set { gameObjectValue.name = value; }
        }

        public string tag
        {
            get { return gameObjectValue.tag; }
            set { gameObjectValue.tag = value; }
        }

        public T GetComponent<T>()
        {
            return gameObjectValue.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return gameObjectValue.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObjectValue.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return gameObjectValue.GetComponentInParent<T>();
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            gameObjectValue.SendMessage(methodName, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            gameObjectValue.SendMessage(methodName, value, options);
        }

        // Called once a frame for every enabled component on a live object (after Update and coroutines).
        internal virtual void EngineUpdate(float deltaTime)
        {
        }

        internal virtual bool IsEnabledForUpdate
        {
            get { return true; }
        }

        // Kinds that list their live instances (colliders for ray casts, cameras for Camera.main)
        // return the list here; the component is on it while its object is live.
        internal virtual IList LiveList
        {
            get { return null; }
        }

        // The object became live (active in a scene) or stopped being live.
        internal virtual void OnBecameLive()
        {
            IList list = LiveList;
            if (list != null && !list.Contains(this))
            {
                list.Add(this);
            }
        }

        internal virtual void OnStoppedLive()
        {
            LiveList?.Remove(this);
        }

        // The component is being destroyed (its object was live or not).
        internal virtual void OnDestroyed()
        {
            LiveList?.Remove(this);
        }

        // A fresh copy made by Instantiate belongs to the new object and has not run yet.
        internal virtual void ResetForClone(GameObject owner)
        {
            gameObjectValue = owner;
            destroyed = false;
        }
    }
}
