// Part of the Unity stand-in: the project settings table, messages by name through reflection,
// Unity's serialization rules (defaults on AddComponent, copies on Instantiate), and the async
// continuations that the frame loop runs.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;

namespace UnityEngine.Hosting
{
    /// <summary>
    /// The game's input bindings and layers, read from ProjectSettings/ProjectSettings.txt beside the
    /// program: one "NAME = KIND ARGS" a line.
    /// </summary>
    internal static class ProjectSettings
    {
        internal sealed class Axis
        {
            public List<KeyCode> negative = new List<KeyCode>(), positive = new List<KeyCode>();
            public char mouse;
        }

        static Dictionary<string, Axis> axes;
        static Dictionary<string, int> layers;

        internal static Dictionary<string, int> Layers { get { Load(); return layers; } }

        internal static Axis Binding(string name)
        {
            Load();
            if (axes.TryGetValue(name, out Axis a)) return a;
            throw new ArgumentException("Input Axis " + name + " is not setup.");
        }

        internal static KeyCode? KeyByName(string name)
        {
            string n = name.Trim().ToLowerInvariant();
            foreach (KeyCode k in Enum.GetValues(typeof(KeyCode)))
            {
                string kn = k.ToString().ToLowerInvariant();
                if (kn == n || kn == n + "arrow" || kn == "alpha" + n) return k;
            }
            return null;
        }

        static void Load()
        {
            if (axes != null) return;
            axes = new Dictionary<string, Axis>();
            layers = new Dictionary<string, int>();
            string path = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "ProjectSettings.txt");
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                int eq = line.IndexOf('=');
                string name = line.Substring(0, eq).Trim();
                string[] f = line.Substring(eq + 1).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                switch (f[0])
                {
                    case "layer": layers[name] = int.Parse(f[1]); break;
                    case "mouse": axes[name] = new Axis { mouse = f[1][0] }; break;
                    case "button":
                    case "axis":
                        var a = new Axis();
                        bool neg = f[0] == "axis";
                        for (int i = 1; i < f.Length; i++)
                        {
                            if (f[i] == "|") { neg = false; continue; }
                            (neg ? a.negative : a.positive).Add(Enum.Parse<KeyCode>(f[i]));
                        }
                        axes[name] = a;
                        break;
                }
            }
        }
    }

    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static MethodInfo Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo c in t.GetMethods(All | BindingFlags.DeclaredOnly))
                    if (c.Name == name && c.GetParameters().Length <= 1) { m = c; break; }
            return cache[(type, name)] = m;
        }

        /// <summary>Calls the named method on one script, with arg where it takes one.</summary>
        internal static void Call(MonoBehaviour target, string name, object arg = null)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null) return;
            try
            {
                m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e) { Engine.LogException(e.InnerException); }
        }

        /// <summary>Sends a message to every script on the object, as SendMessage does.</summary>
        internal static void Send(GameObject go, string name, object arg)
        {
            // Nothing is logged when no script has the method, unlike Unity's SendMessage with its
            // default RequireReceiver option, which logs an error.
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken) Call(mb, name, arg);
        }
    }

    internal static class Serialization
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly Stubs = typeof(Object).Assembly;

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(All))
                    yield return f;
        }

        /// <summary>Unity serializes public and [SerializeField] fields of serializable types.</summary>
        static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            if (f.DeclaringType.Assembly == Stubs) return true;
            return (f.IsPublic || f.IsDefined(typeof(SerializeField))) && SerializableType(f.FieldType);
        }

        static bool SerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && SerializableType(t.GetGenericArguments()[0]);
            if (t.Assembly == Stubs) return t.IsValueType || t.IsSerializable;
            return t.IsSerializable && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
        }

        /// <summary>What Unity's serializer leaves in a new script: empty lists and arrays, "" strings, new [Serializable] classes.</summary>
        internal static void ApplyDefaults(object target)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (f.DeclaringType.Assembly == Stubs || !Serialized(f) || f.GetValue(target) != null) continue;
                object v = DefaultOf(f.FieldType);
                if (v != null) f.SetValue(target, v);
            }
        }

        static object DefaultOf(Type t)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType) return Activator.CreateInstance(t);
            if (typeof(Object).IsAssignableFrom(t) || t.IsValueType) return null;
            object o = Activator.CreateInstance(t, true);
            ApplyDefaults(o);
            return o;
        }

        /// <summary>Copies the serialized fields, pointing references inside the clone at their copies.</summary>
        internal static void Copy(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
                if (Serialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object c) ? c : o;
                case string _: return v;
                case Array a:
                    Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                    return na;
                case IList l when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in l) nl.Add(CopyValue(e, map));
                    return nl;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || (t.IsValueType && t.Assembly == Stubs)) return v;
            object copy = t.IsValueType ? v : Activator.CreateInstance(t, true);
            if (!t.IsValueType) Copy(v, copy, map);
            return copy;
        }
    }

    internal static class Cloner
    {
        internal static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject src = original is Component oc ? oc.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>();
            var created = new List<GameObject>();
            Engine.Suspend(true);
            GameObject root = CloneTree(src, null, map, created);
            foreach (var pair in map)
                if (pair.Key is Component from) Serialization.Copy(from, pair.Value, map);
            Engine.Suspend(false);

            Transform rt = root.transform;
            // With a parent, the position and rotation arguments are ignored and the copy keeps
            // its local placement, unlike Unity's Instantiate with position, rotation and parent,
            // which places the copy at that world position and rotation.
            if (parent != null)
            {
                rt.SetParent(parent, false);
            }
            else
            {
                rt.localPosition = position ?? src.transform.position;
                rt.localRotation = rotation ?? src.transform.rotation;
            }
            root.name = src.name + "(Clone)";
            Engine.ActivateAll(created);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<GameObject> created)
        {
            var dst = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            dst.SetActive(src.activeSelf);
            created.Add(dst);
            map[src] = dst;
            map[src.transform] = dst.transform;
            if (parent != null) dst.transform.SetParent(parent, false);
            foreach (Component c in src.components)
                if (!(c is Transform)) map[c] = dst.AddComponent(c.GetType());
            foreach (Transform child in src.transform.children)
                CloneTree(child.gameObject, dst.transform, map, created);
            return dst;
        }
    }

    /// <summary>Collects the continuations of async methods so that the frame loop runs them on its thread.</summary>
    internal sealed class FrameContext : SynchronizationContext
    {
        readonly ConcurrentQueue<(SendOrPostCallback, object)> queue = new ConcurrentQueue<(SendOrPostCallback, object)>();
        int operations;

        public override void Post(SendOrPostCallback d, object state) => queue.Enqueue((d, state));
        public override void Send(SendOrPostCallback d, object state) => d(state);
        public override void OperationStarted() => Interlocked.Increment(ref operations);
        public override void OperationCompleted() => Interlocked.Decrement(ref operations);
        public override SynchronizationContext CreateCopy() => this;

        /// <summary>True while an async method waits, so the loop keeps pace with the wall clock.</summary>
        internal bool Busy => Volatile.Read(ref operations) > 0 || !queue.IsEmpty;

        internal void Drain()
        {
            for (int n = queue.Count; n > 0 && queue.TryDequeue(out var work); n--)
            {
                try { work.Item1(work.Item2); }
                catch (Exception e) { Engine.LogException(e); }
            }
        }
    }
}
