// Plain stand-in of the Unity engine: the scene objects, their components and the behaviours'
// Invoke timers. Only the members that the game, the example host and the tests call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
    }

    public class GameObject : Object
    {
        public Transform transform;
        public bool activeSelf = true;
        public readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            EngineLoop.Objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Unity also runs OnEnable or OnDisable on the object's behaviours here. This stub
            // only sets the flag.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Unity runs a new behaviour's Awake at once on an active object. This stub only
            // creates and attaches it.
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        // Inactive objects are searched too.
        public T GetComponent<T>() where T : class
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        // Pending Invoke calls by method name: the time left and the repeat interval (0 for once).
        internal readonly List<(string method, float left, float repeat)> invokes = new List<(string, float, float)>();

        public void Invoke(string methodName, float time)
        {
            invokes.Add((methodName, time, 0f));
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invokes.Add((methodName, time, Math.Max(repeatRate, Time.deltaTime)));
        }

        public void CancelInvoke(string methodName)
        {
            invokes.RemoveAll(i => i.method == methodName);
        }
    }
}
