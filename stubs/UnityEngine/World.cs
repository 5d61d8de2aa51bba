// Stand-in for the engine's (Unity's) player loop: the lifecycle, frames, scaled time, Invokes,
// coroutines, plain physics, navigation, destroys and scene loads. The host drives it through
// EngineHost.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<int, (string name, Action builder)> buildList = new Dictionary<int, (string, Action)>();
        internal static readonly List<Action> nextFrame = new List<Action>();
        internal static bool MakingAssets, paused;
        internal static int frameCount;
        static List<MonoBehaviour> deferred;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        static readonly List<(AsyncOperation op, int scene, string path)> loads = new List<(AsyncOperation, int, string)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static int? pendingLoad;
        static float fixedTime;

        internal static void Clear()
        {
            foreach (var g in objects)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            coroutines.Clear();
            destroys.Clear();
            loads.Clear();
            nextFrame.Clear();
            touching.Clear();
            pendingLoad = null;
            fixedTime = 0;
            deferred = null;
            paused = MakingAssets = false;
            frameCount = 0;
        }

        internal static List<GameObject> Scene() => objects.Where(g => !g.destroyed && !g.asset).ToList();
        static IEnumerable<MonoBehaviour> Behaviours(GameObject g) => g.components.OfType<MonoBehaviour>().ToList();
        static List<MonoBehaviour> AllBehaviours() => Scene().SelectMany(Behaviours).ToList();
        static bool Active(GameObject g) => !g.destroyed && g.activeInHierarchy;
        static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.enabled_ && mb.awoken && Active(mb.gameObject);

        // ---------------------------------------------------------------- lifecycle

        internal static void Added(Component c)
        {
            if (c is not MonoBehaviour mb || c.gameObject.asset)
                return;
            if (deferred != null)
                deferred.Add(mb);
            else if (c.gameObject.activeInHierarchy)
                Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken && !mb.destroyed)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled_ && !mb.onEnabled && !mb.destroyed && Active(mb.gameObject))
            {
                mb.onEnabled = true;
                Call(mb, "OnEnable");
            }
        }

        static void Sleep(MonoBehaviour mb)
        {
            coroutines.ForEach(c => { if (c.owner == mb && !Active(mb.gameObject)) c.done = true; });
            if (mb.onEnabled)
            {
                mb.onEnabled = false;
                Call(mb, "OnDisable");
            }
        }

        internal static void SetActive(GameObject g, bool value)
        {
            if (g.activeSelf_ == value)
                return;
            var tree = g.transform.SelfAndDescendants().Select(t => t.gameObject).ToList();
            var before = tree.ToDictionary(x => x, Active);
            g.activeSelf_ = value;
            if (g.asset)
                return;
            foreach (var x in tree.Where(x => Active(x) != before[x]))
                foreach (var mb in Behaviours(x))
                {
                    if (!Active(x))
                        Sleep(mb);
                    else if (deferred == null || !deferred.Contains(mb))
                        Wake(mb);
                }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is not MonoBehaviour mb || b.gameObject.asset)
                return;
            if (!b.enabled_)
                Sleep(mb);
            else if (mb.awoken)
                Wake(mb);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj != null)
                destroys.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
                return;
            if (obj is GameObject g)
            {
                var tree = g.transform.SelfAndDescendants().Select(x => x.gameObject).ToList();
                foreach (var x in tree)
                    foreach (var mb in Behaviours(x))
                        DestroyNow(mb);
                foreach (var x in tree)
                {
                    x.components.ForEach(c => c.destroyed = true);
                    x.destroyed = true;
                    objects.Remove(x);
                }
                g.transform.parent?.children.Remove(g.transform);
            }
            else if (obj is Component c && obj is not Transform)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.onEnabled)
                    {
                        mb.onEnabled = false;
                        Call(mb, "OnDisable");
                    }
                    if (mb.awoken)
                        Call(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
                obj.destroyed = true;
        }

        internal static void Build(Action builder)
        {
            var outer = deferred;
            deferred = new List<MonoBehaviour>();
            try
            {
                builder();
            }
            finally
            {
                var built = deferred;
                deferred = outer;
                foreach (var mb in built)
                {
                    if (outer != null)
                        outer.Add(mb);
                    else if (!mb.destroyed && !mb.gameObject.asset && Active(mb.gameObject))
                        Wake(mb);
                }
            }
        }

        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject clone = null;
            Build(() =>
            {
                clone = CloneTree(original, null, map);
                clone.name = original.name + "(Clone)";
                foreach (var pair in map.Where(p => p.Key is Component && p.Key is not Transform))
                    CopyFields(pair.Key, pair.Value, map);
                clone.transform.position = position;
                clone.transform.rotation = rotation;
            });
            return clone;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, isStatic = src.isStatic };
            go.activeSelf_ = src.activeSelf_;
            map[src] = go;
            map[src.transform] = go.transform;
            if (parent != null)
                go.transform.parent = parent;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (var c in src.components.Where(c => c is not Transform).ToList())
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children.ToList())
                CloneTree(child.gameObject, go.transform, map);
            foreach (var copy in go.components.OfType<MonoBehaviour>())
                Added(copy);
            return go;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            // All instance fields are copied, private ones included, and a reference that is
            // neither an Object nor an array is shared, not copied; Unity's Instantiate copies
            // only serialized fields and gives the clone its own copies of serializable classes
            // and lists.
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(from);
                    if (v is Object o && map.TryGetValue(o, out var mapped))
                        v = mapped;
                    else if (v is Object[] arr)
                    {
                        var copy = (Object[])arr.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy[i] is Object e && map.TryGetValue(e, out var m))
                                copy[i] = m;
                        v = copy;
                    }
                    if (!f.IsInitOnly || f.FieldType.IsValueType || v == null || v is Object || v is Array)
                        f.SetValue(to, v);
                }
            if (from is Behaviour b)
                ((Behaviour)to).enabled_ = b.enabled_;
        }

        // ---------------------------------------------------------------- messages

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            if (methods.TryGetValue((type, name, argCount), out var found))
                return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
            return methods[(type, name, argCount)] = found;
        }

        internal static bool Call(MonoBehaviour mb, string name, params object[] args)
        {
            var m = FindMethod(mb.GetType(), name, args.Length);
            if (m == null)
                return false;
            Invoke(mb, m, args);
            return true;
        }

        static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                // The engine logs a script's exception and goes on with the frame.
                Debug.LogError($"{e.InnerException.GetType().Name} in {mb.GetType().Name}.{m.Name}: {e.InnerException.Message}\n{e.InnerException.StackTrace}");
            }
        }

        internal static void Message(IEnumerable<GameObject> targets, string name, object value, SendMessageOptions options)
        {
            bool heard = false;
            foreach (var mb in targets.ToList().SelectMany(Behaviours))
            {
                var t = mb.GetType();
                var m = value == null ? FindMethod(t, name, 0) ?? FindMethod(t, name, 1) : FindMethod(t, name, 1) ?? FindMethod(t, name, 0);
                if (m == null || mb.destroyed)
                    continue;
                heard = true;
                var ps = m.GetParameters();
                object arg = ps.Length == 1 && value is IConvertible && !ps[0].ParameterType.IsInstanceOfType(value)
                    ? Convert.ChangeType(value, ps[0].ParameterType) : value;
                Invoke(mb, m, ps.Length == 1 ? new[] { arg } : null);
            }
            if (!heard && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {name} has no receiver!");
        }

        internal static void PauseAll(bool pause)
        {
            paused = pause;
            foreach (var mb in AllBehaviours().Where(mb => !mb.destroyed && mb.awoken && Active(mb.gameObject)))
                Call(mb, "OnApplicationPause", pause);
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, System.Collections.IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                co.done = true;
                return co;
            }
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError($"{e.GetType().Name} in coroutine of {co.owner.GetType().Name}: {e.Message}\n{e.StackTrace}");
                    co.done = true;
                    return;
                }
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                if (top.Current is System.Collections.IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitingFor = top.Current;
                co.resumeAt = top.Current is WaitForSeconds w ? Time.time + w.seconds : frameCount;
                return;
            }
            co.done = true;
        }

        /// <summary>
        /// A yielded Coroutine, like null or any other unlisted value, resumes on the next frame
        /// here; Unity holds the caller until that Coroutine has finished.
        /// </summary>
        static bool Ready(Coroutine co, bool endOfFrame) => co.waitingFor switch
        {
            WaitForEndOfFrame _ => endOfFrame,
            _ when endOfFrame => false,
            WaitForSeconds _ => Time.time >= co.resumeAt,
            AsyncOperation op => op.isDone,
            _ => co.resumeAt < frameCount,
        };

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToList())
                if (!co.done && !co.owner.destroyed && Ready(co, endOfFrame))
                    Advance(co);
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
        }

        // ---------------------------------------------------------------- frames

        internal static void LoadLater(int scene, AsyncOperation op)
        {
            if (op == null)
                pendingLoad = scene;
            else
                loads.Add((op, scene, null));
        }

        internal static void RequestResource(ResourceRequest request, string path) => loads.Add((request, -1, path));

        internal static void LoadScene(int index)
        {
            if (!buildList.TryGetValue(index, out var scene))
            {
                Debug.LogError($"Scene with build index {index} couldn't be loaded because it is not in the build list.");
                return;
            }
            foreach (var g in Scene().Where(g => g.transform.parent == null && !g.keepOnLoad))
                DestroyNow(g);
            destroys.RemoveAll(d => d.obj.destroyed);
            touching.Clear();
            Application.loadedLevel = index;
            Application.loadedLevelName = scene.name;
            Time.timeSinceLevelLoad = 0;
            Build(scene.builder);
            foreach (var mb in AllBehaviours().Where(Live))
                Call(mb, "OnLevelWasLoaded", index);
        }

        internal static void Step(float seconds)
        {
            if (paused)
                return;
            frameCount++;
            Input.BeginFrame();
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            foreach (var action in nextFrame.ToList())
            {
                nextFrame.Remove(action);
                action();
            }
            for (var todo = AllBehaviours().Where(mb => Live(mb) && !mb.started).ToList(); todo.Count > 0;
                 todo = AllBehaviours().Where(mb => Live(mb) && !mb.started).ToList())
                foreach (var mb in todo.Where(mb => Live(mb) && !mb.started))
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            // FixedUpdate runs once for each fixedDeltaTime of game time that has gone by.
            float frameDelta = Time.deltaTime;
            // No cap limits the number of steps; Unity bounds the time fed in per frame by
            // Time.maximumDeltaTime.
            for (fixedTime += frameDelta; fixedTime >= Time.fixedDeltaTime - 1e-6f; fixedTime -= Time.fixedDeltaTime)
            {
                Time.deltaTime = Time.fixedDeltaTime;
                Send("FixedUpdate");
            }
            Time.deltaTime = frameDelta;
            Simulate();
            Send("Update");
            RunInvokes();
            RunCoroutines(false);
            Send("LateUpdate");
            foreach (var cam in Scene().Where(Active).SelectMany(g => g.components.OfType<Camera>()).Where(c => c.enabled).ToList())
                foreach (var mb in Behaviours(cam.gameObject).Where(Live))
                    Call(mb, "OnPostRender");
            RunCoroutines(true);
            foreach (var load in loads.ToList())
            {
                if (load.op.progress_ < 0.9f)
                {
                    // A scene load climbs 0.3 per frame (0.3, 0.6, 0.9) and finishes on the fourth
                    // frame, a resource load reaches 0.9 at once and finishes on the second;
                    // Unity's progress follows the real load.
                    load.op.progress_ = Math.Min(0.9f, load.op.progress_ + (load.path != null ? 1f : 0.3f));
                    continue;
                }
                loads.Remove(load);
                load.op.progress_ = 1;
                load.op.done_ = true;
                if (load.op is ResourceRequest request)
                    request.asset_ = Resources.Load(load.path);
                else
                    pendingLoad = load.scene;
            }
            foreach (var d in destroys.Where(d => d.due <= Time.time).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
            if (pendingLoad is int scene)
            {
                pendingLoad = null;
                LoadScene(scene);
            }
            Input.keysDown.Clear();
        }

        static void Send(string message)
        {
            foreach (var mb in AllBehaviours())
                if (mb.started && Live(mb))
                    Call(mb, message);
        }

        static void RunInvokes()
        {
            foreach (var mb in AllBehaviours())
                foreach (var inv in mb.invokes.ToList())
                    for (int guard = 0; guard < 10000 && !mb.destroyed && mb.invokes.Contains(inv) && inv.due <= Time.time; guard++)
                    {
                        if (inv.repeat > 0)
                            inv.due += inv.repeat;
                        else
                            mb.invokes.Remove(inv);
                        if (!Call(mb, inv.method))
                            Debug.LogError($"Trying to Invoke method: {mb.GetType().Name}.{inv.method} couldn't be called.");
                    }
        }

        /// <summary>
        /// Any two enabled colliders under different roots touch here when their centers are closer
        /// than the sum of their radius values, tested once per frame, with no OnCollisionStay;
        /// Unity tests the real collider shapes each fixed step, needs a Rigidbody on at least one
        /// side for collision messages and sends trigger messages for triggers.
        /// </summary>
        static void Simulate()
        {
            var live = Scene().Where(Active).SelectMany(g => g.components).ToList();
            foreach (var agent in live.OfType<AI.NavMeshAgent>().Where(a => a.enabled))
                agent.Move(Time.deltaTime);
            var colliders = live.OfType<Collider>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.transform.root == b.transform.root || Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius)
                        continue;
                    now.Add(a.id < b.id ? (a, b) : (b, a));
                }
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToList())
                Collide(pair, "OnCollisionEnter");
            foreach (var pair in touching.Where(p => !now.Contains(p) && !p.Item1.destroyed && !p.Item2.destroyed).ToList())
                Collide(pair, "OnCollisionExit");
            touching = now;
        }

        static void Collide((Collider a, Collider b) pair, string message)
        {
            foreach (var mb in Behaviours(pair.a.gameObject))
                Call(mb, message, new Collision(pair.b));
            foreach (var mb in Behaviours(pair.b.gameObject))
                Call(mb, message, new Collision(pair.a));
        }
    }
}
