// Part of the Unity stand-in: the frame loop in Unity's order, the scene objects and their
// lifecycle, scene loads, and what the host uses to drive the engine (scenes, keys, frames).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine.Hosting
{
    public static class Engine
    {
        internal sealed class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float at;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        static List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static int frameCount;
        internal static int activeScene = -1;
        static int? pendingLoad;
        static int suspended;
        static FrameContext context = new FrameContext();
        static readonly Stopwatch wall = new Stopwatch();

        /// <summary>When set, every frame waits for its 0.02 s of wall time; else only while an async method waits.</summary>
        public static bool Paced;
        public static bool QuitRequested { get; internal set; }
        /// <summary>Errors and exceptions logged since the last Reset.</summary>
        public static readonly List<string> Errors = new List<string>();

        /// <summary>A fresh engine: no scenes, no objects, time 0, keys up.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects) g.destroyed = true;
            objects.Clear();
            coroutines = new List<Coroutine>();
            invokes = new List<Invocation>();
            destroys = new List<(Object, float)>();
            pendingStart = new List<MonoBehaviour>();
            scenes.Clear();
            frameCount = 0;
            activeScene = -1;
            pendingLoad = null;
            suspended = 0;
            Time.elapsed = Time.levelLoadAt = 0;
            Time.timeScale = 1f;
            Input.Reset();
            Physics.Reset();
            DG.Tweening.DOTween.Clear();
            CriWare.CriAtom.Reset();
            Random.rng = new System.Random(0);
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            QuitRequested = false;
            Errors.Clear();
            context = new FrameContext();
            SynchronizationContext.SetSynchronizationContext(context);
        }

        /// <summary>Adds a scene to the build settings; its builder creates the scene's objects.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        public static IEnumerable<GameObject> SceneObjects => objects.Where(g => !g.destroyed && g.activeInHierarchy).ToList();

        /// <summary>Takes a built object (with its children) out of the scene as a template to instantiate.</summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (GameObject g in new[] { go }.Concat(Descendants(go)).ToList())
            {
                g.inScene = false;
                objects.Remove(g);
            }
            return go;
        }

        public static void Press(KeyCode key)
        {
            if (Input.held.Add(key)) Input.pressedSince.Add(key);
        }

        public static void Release(KeyCode key)
        {
            if (Input.held.Remove(key)) Input.releasedSince.Add(key);
        }

        /// <summary>The mouse movement read through the Mouse X and Mouse Y axes each frame.</summary>
        public static void MoveMouse(float x, float y) => Input.mouseMotion = new Vector2(x, y);

        /// <summary>Loads a scene at once, between frames.</summary>
        public static void Load(string name)
        {
            SynchronizationContext.SetSynchronizationContext(context);
            int index = SceneIndex(name);
            if (index < 0) throw new ArgumentException("no scene " + name);
            DoLoad(index);
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / Time.Step); n > 0 && !QuitRequested; n--) Frame();
        }

        /// <summary>One frame, in Unity's order.</summary>
        public static void Frame()
        {
            SynchronizationContext.SetSynchronizationContext(context);
            wall.Restart();
            Input.BeginFrame();
            if (Time.timeScale > 0)
            {
                RunStarts();
                // FixedUpdate and the physics step run exactly once per frame here, and the step
                // size is scaled by timeScale, unlike Unity, which keeps the fixed step size and
                // runs as many fixed steps per frame (possibly none) as the elapsed time calls
                // for.
                Broadcast("FixedUpdate");
                Physics.Step(Time.Step * Time.timeScale);
                foreach (Coroutine co in coroutines.ToArray())
                    if (!co.done && co.waiting is WaitForFixedUpdate && frameCount >= co.resumeFrame) co.Resume();
            }
            RunStarts();
            Broadcast("Update");
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && co.ReadyInUpdate()) co.Resume();
            foreach (Invocation inv in invokes.Where(i => i.at <= Time.time + 1e-5f).ToList())
            {
                invokes.Remove(inv);
                if (!inv.target.destroyed) Messages.Call(inv.target, inv.method);
            }
            context.Drain();
            DG.Tweening.DOTween.Update(Time.deltaTime);
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c is ClipPlayer p) p.Tick(Time.deltaTime);
                        if (c is Video.VideoPlayer v && v.enabled) v.Tick(Time.deltaTime);
                    }
            Broadcast("LateUpdate");
            foreach (GameObject g in SceneObjects)
                if (g.TryGetComponent(out Cinemachine.CinemachineBrain brain)) brain.Drive();

            foreach (var d in destroys.Where(d => d.at <= Time.time + 1e-5f).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
            coroutines.RemoveAll(c => c.done);
            Time.elapsed += Time.deltaTime;
            frameCount++;
            if (pendingLoad is int load)
            {
                pendingLoad = null;
                DoLoad(load);
            }
            if (Paced || context.Busy)
            {
                int left = 20 - (int)wall.ElapsedMilliseconds;
                if (left > 0) Thread.Sleep(left);
            }
        }

        internal static string ActiveSceneName => activeScene >= 0 ? scenes[activeScene].name : "";
        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);

        internal static void RequestLoad(int index, string label)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError("Scene '" + label + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            pendingLoad = index;
        }

        static void DoLoad(int index)
        {
            foreach (GameObject g in objects.ToArray())
                if (g.transform.parent == null && !g.keepOnLoad && !g.destroyed) DestroyNow(g);
            activeScene = index;
            Time.levelLoadAt = Time.elapsed;
            int first = objects.Count;
            Suspend(true);
            scenes[index].build();
            Suspend(false);
            ActivateAll(objects.Skip(first).ToList());
            AI.NavMesh.Bake();
        }

        internal static void Suspend(bool on) => suspended += on ? 1 : -1;

        internal static void Register(GameObject go)
        {
            go.inScene = true;
            objects.Add(go);
        }

        static IEnumerable<GameObject> Descendants(GameObject go) =>
            go.transform.children.SelectMany(c => new[] { c.gameObject }.Concat(Descendants(c.gameObject)));

        /// <summary>Awake and OnEnable for new objects that are active, in creation order; Start follows before their first update.</summary>
        internal static void ActivateAll(List<GameObject> created)
        {
            if (suspended > 0) return;
            foreach (GameObject g in created)
                if (g.inScene && !g.destroyed && g.activeInHierarchy)
                    foreach (Component c in g.components.ToArray()) Activate(c);
        }

        internal static void ComponentAdded(Component c)
        {
            if (suspended == 0 && c.go.inScene && c.go.activeInHierarchy) Activate(c);
        }

        static void Activate(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    Messages.Call(mb, "Awake");
                    if (mb.destroyed) return;
                }
                if (mb.enabled) EnabledChanged(mb);
            }
            else c.OnActivation(true);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.awoken) return;
            if (mb.enabled)
            {
                Messages.Call(mb, "OnEnable");
                if (!mb.started && !pendingStart.Contains(mb)) pendingStart.Add(mb);
            }
            else Messages.Call(mb, "OnDisable");
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            if (!go.inScene || suspended > 0) return;
            foreach (Component c in go.components.ToArray())
            {
                if (active) { Activate(c); continue; }
                if (c is MonoBehaviour mb)
                {
                    if (mb.awoken && mb.enabled) Messages.Call(mb, "OnDisable");
                    StopCoroutines(mb);
                }
                else c.OnActivation(false);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) ActivationChanged(child.gameObject, active);
        }

        static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == mb) co.done = true;
        }

        static void RunStarts()
        {
            List<MonoBehaviour> list = pendingStart;
            pendingStart = new List<MonoBehaviour>();
            foreach (MonoBehaviour mb in list)
            {
                if (mb.destroyed || mb.started || !mb.enabled || !mb.go.activeInHierarchy) continue;
                mb.started = true;
                Messages.Call(mb, "Start");
            }
        }

        static void Broadcast(string message)
        {
            var targets = new List<MonoBehaviour>();
            foreach (GameObject g in objects)
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (Component c in g.components)
                        if (c is MonoBehaviour mb && mb.started && mb.enabled && Messages.Find(mb.GetType(), message) != null)
                            targets.Add(mb);
            foreach (MonoBehaviour mb in targets)
                if (!mb.destroyed && mb.enabled && mb.go.activeInHierarchy) Messages.Call(mb, message);
        }

        internal static void ScheduleDestroy(Object obj, float t) => destroys.Add((obj, Time.time + t));

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    // Destroying an object sends OnDestroy but no OnDisable here, unlike Unity,
                    // which first calls OnDisable on each script that was enabled on an active
                    // object; objects removed by a scene load go through this too.
                    List<GameObject> tree = new[] { go }.Concat(Descendants(go)).ToList();
                    foreach (GameObject g in tree)
                        foreach (Component c in g.components.ToArray())
                            if (c is MonoBehaviour mb && mb.awoken) Messages.Call(mb, "OnDestroy");
                    foreach (GameObject g in tree)
                    {
                        foreach (Component c in g.components)
                        {
                            c.destroyed = true;
                            if (c is MonoBehaviour mb) StopCoroutines(mb);
                        }
                        g.destroyed = true;
                        objects.Remove(g);
                    }
                    go.transform.parentTransform?.children.Remove(go.transform);
                    break;
                case Component comp:
                    // A single destroyed script likewise gets only OnDestroy, where Unity sends
                    // OnDisable first if the script was enabled on an active object.
                    if (comp is MonoBehaviour b)
                    {
                        if (b.awoken) Messages.Call(b, "OnDestroy");
                        StopCoroutines(b);
                    }
                    comp.destroyed = true;
                    comp.go.components.Remove(comp);
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        internal static GameObject FindObject(Func<GameObject, bool> match) =>
            objects.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && match(g));

        internal static GameObject[] FindObjects(Func<GameObject, bool> match) =>
            objects.Where(g => !g.destroyed && g.activeInHierarchy && match(g)).ToArray();

        internal static List<Collider> Colliders() => Live<Collider>().Where(c => c.Live).ToList();

        internal static List<Rigidbody> Bodies() => Live<Rigidbody>().ToList();

        static IEnumerable<T> Live<T>()
        {
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (Component c in g.components)
                        if (c is T t) yield return t;
        }

        internal static void LogException(Exception e)
        {
            Console.WriteLine(e.GetType().Name + ": " + e.Message);
            Console.WriteLine(e.StackTrace);
            Errors.Add(e.ToString());
        }
    }
}
