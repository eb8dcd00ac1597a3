// A plain stand-in for the Unity engine (the host), not Unity's code: the stand-in's own frame,
// which the host calls once a frame in place of Unity's player loop. Box overlaps are its whole
// physics.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int? sceneToLoad;
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static Action[] builders;

        /// <summary>
        /// Host side: takes the builders of the scenes in build-index order, with no key held, and
        /// loads scene 0.
        /// </summary>
        public static void Start(params Action[] scenes)
        {
            builders = scenes;
            Input.held.Clear();
            Load(0);
        }

        /// <summary>
        /// Host side: one frame, in Unity's order: Start, Update, coroutines, contacts, then
        /// Destroy and scene loading.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            List<Coroutine> waiting = coroutines.ToList();
            List<GameObject> live = scene.FindAll(o => o.activeSelf);
            List<MonoBehaviour> scripts = live.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour script in scripts.FindAll(started.Add))
            {
                Send(script, "Start");
            }
            foreach (MonoBehaviour script in scripts.FindAll(s => s.enabled))
            {
                Send(script, "Update");
            }
            foreach (Coroutine coroutine in waiting)
            {
                if (!coroutine.owner.gameObject.activeSelf || !Run(() => coroutine.Step(deltaTime)))
                {
                    coroutines.Remove(coroutine);
                }
            }
            Contacts(live);
            scene.RemoveAll(destroyed.Contains);
            destroyed.Clear();
            if (sceneToLoad is int index)
            {
                Load(index);
            }
        }

        static void Load(int index)
        {
            sceneToLoad = null;
            scene.Clear();
            coroutines.Clear();
            started.Clear();
            touching.Clear();
            builders[index]();
        }

        /// <summary>
        /// Boxes that begin to overlap in this frame send OnTriggerEnter where either is a trigger,
        /// else OnCollisionEnter, to both objects.
        /// </summary>
        static void Contacts(List<GameObject> live)
        {
            List<Collider> boxes = live.SelectMany(o => o.components.OfType<Collider>()).ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    Collider a = boxes[i];
                    Collider b = boxes[j];
                    if (Overlap(a, b) && now.Add((a, b)) && !touching.Contains((a, b)))
                    {
                        bool trigger = a.isTrigger || b.isTrigger;
                        string message = trigger ? "OnTriggerEnter" : "OnCollisionEnter";
                        SendAll(a, message, trigger ? b : new Collision());
                        SendAll(b, message, trigger ? a : new Collision());
                    }
                }
            }
            touching = now;
        }

        static bool Overlap(Collider a, Collider b)
        {
            System.Numerics.Vector3 gap = System.Numerics.Vector3.Abs(a.transform.position.numerics - b.transform.position.numerics) * 2;
            System.Numerics.Vector3 reach = a.size.numerics + b.size.numerics;
            return gap.X < reach.X && gap.Y < reach.Y && gap.Z < reach.Z;
        }

        static void SendAll(Component target, string method, object argument)
        {
            foreach (MonoBehaviour script in target.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Send(script, method, argument);
            }
        }

        /// <summary>
        /// Calls the script's method of that name, private too, where it has one and its object is
        /// still active.
        /// </summary>
        static void Send(MonoBehaviour script, string method, params object[] arguments)
        {
            MethodInfo info = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null && script.gameObject.activeSelf)
            {
                Run(() =>
                {
                    info.Invoke(script, arguments);
                    return true;
                });
            }
        }

        /// <summary>
        /// Prints what a script throws, as Unity's console does, and lets the frame go on.
        /// </summary>
        static bool Run(Func<bool> call)
        {
            try
            {
                return call();
            }
            catch (Exception error)
            {
                Exception cause = error is TargetInvocationException ? error.InnerException : error;
                Console.WriteLine($"{cause.GetType().Name}: {cause.Message}");
                return false;
            }
        }
    }
}
