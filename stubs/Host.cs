// The host's part that the engine plays, for the start example and the tests: the frame loop
// (Start, Update, invokes, coroutines), taps on colliders, keys, application pause/quit, scene
// load requests and a reset between runs.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        internal static double time, realtime;
        internal static float deltaTime;
        internal static int frame;

        /// <summary>The build index of the last scene the game asked to load, or -1.</summary>
        public static int loadedScene = -1;

        static IEnumerable<MonoBehaviour> Behaviours => objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();

        internal static void Refresh(Component c)
        {
            if (!(c is MonoBehaviour m) || c.destroyed) return;
            bool active = c.gameObject.activeInHierarchy;
            if (!active) m.StopAllCoroutines();
            if (active && !m.awoken)
            {
                m.awoken = true;
                m.Call("Awake");
            }
            bool live = m.enabled && m.gameObject.activeInHierarchy;
            if (live == m.live) return;
            m.live = live;
            m.Call(live ? "OnEnable" : "OnDisable");
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (var c in go.comps.ToArray()) Refresh(c);
            foreach (var child in go.transform.children.ToArray()) RefreshTree(child.gameObject);
        }

        /// <summary>Runs one frame of dt seconds: Start, Update, due invokes, then coroutines.</summary>
        public static void Frame(float dt = 0.02f)
        {
            frame++;
            deltaTime = dt * Time.timeScale;
            time += deltaTime;
            realtime += dt;
            // One snapshot: a script created during this frame starts on the next one.
            var behaviours = Behaviours;
            foreach (var m in behaviours.Where(m => m.live && !m.started))
            {
                m.started = true;
                m.Call("Start");
            }
            foreach (var m in behaviours.Where(m => m.live)) m.Call("Update");
            foreach (var i in invokes.ToList())
            {
                if (!invokes.Contains(i) || i.next > time || i.owner.destroyed || !i.owner.gameObject.activeInHierarchy) continue;
                i.next = Math.Max(i.next + i.rate, time + 1e-9);
                i.owner.Call(i.method);
            }
            foreach (var c in coroutines.ToList())
                if (!c.done && c.Ready) c.Step();
        }

        /// <summary>Runs frames until the given unscaled seconds have passed.</summary>
        public static void Run(float seconds, float dt = 0.02f)
        {
            for (double end = realtime + seconds - 1e-6; realtime < end;) Frame(dt);
        }

        /// <summary>A tap: OnMouseDown then OnMouseUp, only on an active object with an enabled 2D collider.</summary>
        public static bool Tap(GameObject target)
        {
            if (!target.activeInHierarchy || !target.GetComponents<Collider2D>().Any(c => c.enabled)) return false;
            target.SendMessage("OnMouseDown");
            target.SendMessage("OnMouseUp");
            return true;
        }

        /// <summary>Presses and releases a key: Input.GetKeyUp sees it for one frame.</summary>
        public static void Key(KeyCode key)
        {
            keysUp.Add(key);
            Frame();
            keysUp.Clear();
        }

        public static void Pause(bool paused)
        {
            foreach (var m in Behaviours.Where(m => m.gameObject.activeInHierarchy)) m.Call("OnApplicationPause", paused);
        }

        public static void Quit()
        {
            foreach (var m in Behaviours.Where(m => m.gameObject.activeInHierarchy)) m.Call("OnApplicationQuit");
        }

        /// <summary>Tears every object down (OnDisable, OnDestroy) and sets the engine and the services back to their defaults.</summary>
        public static void Reset()
        {
            foreach (var m in Behaviours)
            {
                if (m.live) { m.live = false; m.Call("OnDisable"); }
                if (m.awoken) m.Call("OnDestroy");
            }
            foreach (var o in objects)
                foreach (var c in o.comps) c.destroyed = o.destroyed = true;
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            keysUp.Clear();
            time = realtime = deltaTime = 0;
            frame = 0;
            loadedScene = -1;
            Time.timeScale = 1f;
            PlayerPrefs.DeleteAll();
            Application.platform = RuntimePlatform.Android;
            Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
            Application.openedURLs.Clear();
            Application.quit = false;
            Advertisement.ready = true;
            Advertisement.result = ShowResult.Finished;
            Store.answerPaid = false;
            NPBinding.Reset();
        }

        internal static void LoadScene(int sceneBuildIndex)
        {
            Console.WriteLine("[host] load scene " + sceneBuildIndex);
            loadedScene = sceneBuildIndex;
        }
    }
}
