// Stand-in for the Unity engine (UnityEngine): the component base, forwarding to its game object.
using System;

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

        public Component GetComponent(Type type)
        {
            return gameObjectValue.GetComponent(type);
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

        // The object became live (active in a scene) or stopped being live.
        internal virtual void OnBecameLive()
        {
        }

        internal virtual void OnStoppedLive()
        {
        }

        // The component is being destroyed (its object was live or not).
        internal virtual void OnDestroyed()
        {
        }

        // A fresh copy made by Instantiate belongs to the new object and has not run yet.
        internal virtual void ResetForClone(GameObject owner)
        {
            gameObjectValue = owner;
            destroyed = false;
        }
    }
}
