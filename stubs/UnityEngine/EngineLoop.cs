// Plain stand-in of the Unity engine: the frame loop. It holds the running scene's objects, builds
// scenes through the builders the host registers, and runs a fixed step of Time.deltaTime:
// Start, Update, Invoke timers, trigger messages, OnGUI, then a pending scene load.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
        public static string SceneName;
        public static string PendingScene;
        public static bool Quitting;

        static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Load(string sceneName)
        {
            Objects.Clear();
            overlaps.Clear();
            PendingScene = null;
            SceneName = sceneName;
            Builders[sceneName]();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.deltaTime);
            for (int i = 0; i < frames && !Quitting; i++)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            // Only Start, Update, invokes, triggers and OnGUI run here, once each per frame; Unity
            // also sends Awake, OnEnable, FixedUpdate and LateUpdate, which this loop never calls.
            List<MonoBehaviour> behaviours = Running();
            foreach (MonoBehaviour b in behaviours)
            {
                if (!b.started && IsRunning(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (IsRunning(b))
                {
                    Call(b, "Update");
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (IsRunning(b))
                {
                    RunInvokes(b);
                }
            }
            // Trigger messages come after Update and the invokes here, whereas Unity runs physics
            // and its trigger messages before Update.
            Triggers();
            foreach (MonoBehaviour b in Running())
            {
                Call(b, "OnGUI");
            }
            Input.EndFrame();
            if (PendingScene != null)
            {
                Load(PendingScene);
            }
        }

        static List<MonoBehaviour> Running()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject o in Objects.ToArray())
            {
                foreach (Component c in o.components)
                {
                    if (c is MonoBehaviour b && IsRunning(b))
                    {
                        list.Add(b);
                    }
                }
            }
            return list;
        }

        static bool IsRunning(MonoBehaviour b)
        {
            return b.enabled && b.gameObject.activeInHierarchy;
        }

        static void RunInvokes(MonoBehaviour b)
        {
            List<string> due = new List<string>();
            List<(string method, float left, float repeat)> kept = new List<(string, float, float)>();
            foreach ((string method, float left, float repeat) invoke in b.invokes)
            {
                var next = (invoke.method, left: invoke.left - Time.deltaTime, invoke.repeat);
                if (next.left <= 0f)
                {
                    due.Add(next.method);
                    if (next.repeat <= 0f)
                    {
                        continue;
                    }
                    next.left += next.repeat;
                }
                kept.Add(next);
            }
            b.invokes.Clear();
            b.invokes.AddRange(kept);
            foreach (string method in due)
            {
                Call(b, method);
            }
        }

        // Two colliders overlap when the centre of either lies inside the other's box (x and z).
        static void Triggers()
        {
            List<Collider> colliders = new List<Collider>();
            foreach (GameObject o in Objects)
            {
                foreach (Component c in o.components)
                {
                    if (c is Collider collider && collider.enabled && o.activeInHierarchy)
                    {
                        colliders.Add(collider);
                    }
                }
            }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    if (a.gameObject != b.gameObject && (Inside(a, b.transform.position) || Inside(b, a.transform.position)))
                    {
                        now.Add((a, b));
                        now.Add((b, a));
                    }
                }
            }
            // Only enter and stay messages are sent; unlike Unity, no OnTriggerExit comes when a
            // pair stops overlapping, and no Rigidbody is needed on either side.
            foreach ((Collider a, Collider b) in now)
            {
                if (!overlaps.Contains((a, b)))
                {
                    Send(a.gameObject, "OnTriggerEnter", b);
                }
                Send(a.gameObject, "OnTriggerStay", b);
            }
            overlaps = now;
        }

        static bool Inside(Collider box, Vector3 point)
        {
            Transform t = box.transform;
            Vector3 scale = t.lossyScale;
            Vector3 d = point - t.position;
            float yaw = t.eulerAngles.y * Mathf.Deg2Rad;
            float localX = d.x * Mathf.Cos(yaw) - d.z * Mathf.Sin(yaw);
            float localZ = d.x * Mathf.Sin(yaw) + d.z * Mathf.Cos(yaw);
            return Mathf.Abs(localX) <= box.size.x * scale.x / 2f && Mathf.Abs(localZ) <= box.size.z * scale.z / 2f;
        }

        static void Send(GameObject target, string message, Collider other)
        {
            foreach (Component c in target.components.ToArray())
            {
                if (c is MonoBehaviour b)
                {
                    Call(b, message, other);
                }
            }
        }

        // Calls a method by name, private ones too, when the behaviour has it.
        static void Call(MonoBehaviour b, string method, params object[] args)
        {
            if (!methods.TryGetValue((b.GetType(), method), out MethodInfo info))
            {
                info = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[(b.GetType(), method)] = info;
            }
            if (info != null && info.GetParameters().Length == args.Length)
            {
                info.Invoke(b, args);
            }
        }
    }
}
