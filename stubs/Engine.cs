// Stand-in for the Unity player loop: runs the scripts' messages, coroutines, Invoke and scene loads
// in Unity's order, one frame at a time, for the example that hosts the game.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator body;
            internal string method;
            internal double at;
            internal int frame;
        }

        public const int FramesPerSecond = 30;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static int current = -1, pending = -1, frameCount, hold;
        internal static double now;

        /// <summary>Registers a scene in build order; its builder makes the objects a scene file would hold.</summary>
        internal static void AddScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>Loads a pending scene, then runs Start, Update, LateUpdate, coroutines and Invoke.</summary>
        internal static void Frame()
        {
            if (pending >= 0)
                Load();
            frameCount++;
            // Every frame here lasts exactly timeScale/30 of a second, so time depends only on the
            // frame count; in Unity deltaTime follows the real frame time.
            Time.deltaTime = Time.timeScale / FramesPerSecond;
            now += Time.deltaTime;
            var scripts = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToArray();
            foreach (var script in scripts.Where(s => s.running && !s.started))
            {
                script.started = true;
                Call(script, "Start");
            }
            foreach (string message in new[] { "Update", "LateUpdate" })
                foreach (var script in scripts.Where(s => s.running))
                    Call(script, message);
            // Coroutines and Invoke calls resume here, after LateUpdate; Unity resumes them after
            // Update and before LateUpdate.
            foreach (var routine in routines.ToArray())
            {
                if (!routines.Contains(routine) || routine.frame == frameCount || now + 1e-6 < routine.at)
                    continue;
                routines.Remove(routine);
                if (!routine.owner)
                    continue;
                if (routine.body == null)
                    Call(routine.owner, routine.method);
                else
                    Resume(routine);
            }
        }

        static void Load()
        {
            current = pending;
            pending = -1;
            // Every root object is destroyed on load in this stub; Unity spares objects marked
            // DontDestroyOnLoad.
            foreach (var root in objects.Where(o => !o.transform.parent).ToArray())
                Destroy(root);
            routines.Clear();
            hold++;
            Safely(scenes[current].build);
            hold--;
            foreach (var root in objects.Where(o => !o.transform.parent).ToArray())
                Refresh(root);
        }

        /// <summary>Runs a coroutine to its next yield and queues the rest.</summary>
        internal static void Resume(Routine routine)
        {
            bool more = false;
            Safely(() => more = routine.body.MoveNext());
            if (!more)
                return;
            routine.at = now + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
            routine.frame = frameCount;
            routines.Add(routine);
        }

        /// <summary>Awake once an object is active, then OnEnable or OnDisable as it turns on or off.</summary>
        internal static void Refresh(Behaviour script)
        {
            if (hold > 0)
                return;
            if (!script.awoken && script.gameObject.activeInHierarchy && !script.destroyed)
            {
                script.awoken = true;
                Call(script, "Awake");
            }
            bool live = script.gameObject.activeInHierarchy && !script.destroyed;
            if (!live)
                routines.RemoveAll(r => r.owner == script && r.body != null);
            bool run = live && script.enabled;
            if (run == script.running)
                return;
            script.running = run;
            Call(script, run ? "OnEnable" : "OnDisable");
        }

        internal static void Refresh(GameObject gameObject)
        {
            if (hold > 0)
                return;
            foreach (var script in gameObject.components.OfType<Behaviour>().ToArray())
                Refresh(script);
            foreach (var child in gameObject.transform.children.ToArray())
                Refresh(child.gameObject);
        }

        /// <summary>
        /// Destroy acts at once in this stub, running OnDisable and OnDestroy and removing the
        /// object before it returns; Unity delays destruction until after the current Update loop.
        /// </summary>
        internal static void Destroy(Object obj)
        {
            if (!obj)
                return;
            if (obj is Component component)
            {
                Kill(component);
                component.gameObject.components.Remove(component);
                return;
            }
            var gameObject = (GameObject)obj;
            gameObject.transform.parent = null;
            KillTree(gameObject);
        }

        static void KillTree(GameObject gameObject)
        {
            gameObject.destroyed = true;
            objects.Remove(gameObject);
            foreach (var component in gameObject.components.ToArray())
                Kill(component);
            foreach (var child in gameObject.transform.children.ToArray())
                KillTree(child.gameObject);
        }

        static void Kill(Component component)
        {
            component.destroyed = true;
            if (component is Behaviour script)
            {
                Refresh(script);
                if (script.awoken)
                    Call(script, "OnDestroy");
            }
        }

        /// <summary>
        /// Copies the whole object tree with its components' fields; references inside the tree point at
        /// the copies, arrays are copied. The copy wakes after it is placed.
        /// </summary>
        internal static T Instantiate<T>(T original, Action<Transform> place) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            hold++;
            var copy = Copy(source, null, map);
            copy.name += "(Clone)";
            copy.transform.localPosition = source.transform.position;
            foreach (var pair in map.Where(p => p.Key is Component && p.Key is not Transform).ToArray())
                CopyFields((Component)pair.Key, (Component)pair.Value, map);
            hold--;
            place?.Invoke(copy.transform);
            Refresh(copy);
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.rotation = source.transform.rotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.components.Where(c => c is not Transform))
                map[component] = copy.AddComponent(component.GetType());
            foreach (var child in source.transform.children)
                Copy(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour script)
                ((Behaviour)to).isEnabled = script.isEnabled;
            for (var type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    field.SetValue(to, Remap(field.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj)
                return map.TryGetValue(obj, out var copy) ? copy : obj;
            if (value is not Array array)
                return value;
            var clone = (Array)array.Clone();
            for (int i = 0; i < clone.Length; i++)
                clone.SetValue(Remap(clone.GetValue(i), map), i);
            return clone;
        }

        /// <summary>Calls a script's message by name, if it has one.</summary>
        internal static void Call(Behaviour script, string method, params object[] args)
        {
            var info = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null)
                Safely(() => info.Invoke(script, info.GetParameters().Length == 0 ? null : args));
        }

        /// <summary>An exception from a script is printed and play goes on.</summary>
        internal static void Safely(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.WriteLine(e is TargetInvocationException ? e.InnerException : e);
            }
        }
    }
}
