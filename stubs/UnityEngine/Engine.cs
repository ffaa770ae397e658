// Stand-in for Unity: the engine loop of the stand-in (not Unity's code). It keeps the objects and
// scenes, sends the messages found by reflection, runs coroutines, invokes and destroys, and copies
// hierarchies for Instantiate. EngineHost drives it one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

[assembly: InternalsVisibleTo("DOTween")]

namespace UnityEngine
{
    /// <summary>
    /// Each Step runs queued scene loads and due destroys, then Start, fixed steps, Update, the
    /// OnFrame hook, coroutines, invokes and end-of-frame coroutines, then scene ops and destroys
    /// again. Changes to active state go through Refresh, which holdDepth holds back while
    /// Instantiate or a scene builder makes objects; RefreshAll then catches up from every root.
    /// SceneData records the scene that each root object belongs to.
    /// </summary>
    internal sealed class SceneData
    {
        internal string name;
        internal bool loaded;
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        internal static readonly List<SceneData> scenes = new List<SceneData>();
        internal static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly List<SceneOp> sceneOps = new List<SceneOp>();
        static readonly SceneData dontDestroyScene = new SceneData { name = "DontDestroyOnLoad", loaded = true };
        internal static SceneData activeScene;
        static SceneData buildingScene;
        static int holdDepth;
        internal static bool prefabMode;
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

        // Called once per frame after Update (DOTween's runner hooks here).
        internal static event Action OnFrame;

        sealed class InvokeEntry
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float due;
        }

        sealed class SceneOp
        {
            internal bool unload;
            internal string name;
            internal LoadSceneMode mode;
            internal AsyncOperation operation;
        }

        // ---------- objects ----------

        internal static void Register(GameObject go)
        {
            go.isPrefab = prefabMode;
            if (!prefabMode) go.sceneData = buildingScene ?? CurrentScene();
            objects.Add(go);
        }

        static SceneData CurrentScene()
        {
            if (activeScene == null || !activeScene.loaded)
            {
                activeScene = null;
                foreach (SceneData s in scenes) if (s.loaded) { activeScene = s; break; }
                if (activeScene == null) activeScene = NewScene("");
            }
            return activeScene;
        }

        static SceneData NewScene(string name)
        {
            SceneData s = new SceneData { name = name, loaded = true };
            scenes.Add(s);
            return s;
        }

        internal static GameObject Root(GameObject go)
        {
            return go.transform.root.gameObject;
        }

        internal static Scene SceneOf(GameObject go)
        {
            return new Scene(Root(go).sceneData);
        }

        internal static bool ActiveInHierarchy(GameObject go)
        {
            if (go.destroyed || go.isPrefab || !go.selfActive) return false;
            Transform p = go.transform.parentTransform;
            return p == null || ActiveInHierarchy(p.gameObject);
        }

        internal static void SetActive(GameObject go, bool value)
        {
            go.selfActive = value;
            Refresh(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is MonoBehaviour && b.owner != null) Refresh(b.owner);
        }

        internal static void Reparent(Transform t, Transform p)
        {
            SceneData scene = Root(t.gameObject).sceneData;
            if (t.parentTransform != null) RemoveRef(t.parentTransform.children, t);
            t.parentTransform = p;
            if (p != null) p.children.Add(t);
            else t.gameObject.sceneData = scene;
            Refresh(t.gameObject);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(RectTransform) || type == typeof(Transform))
            {
                if (type == typeof(RectTransform) && !(go.transform is RectTransform)) go.UseRectTransform();
                return go.transform;
            }
            // Only the first type of each RequireComponent is added in this stub, unlike Unity,
            // which also adds the second and third types.
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (req.m_Type0 != null && go.GetComponent(req.m_Type0) == null) AddComponent(go, req.m_Type0);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = go;
            go.components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) behaviours.Add(mb);
            Refresh(go);
            return c;
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            Root(go).sceneData = dontDestroyScene;
        }

        // ---------- messages ----------

        static MethodInfo FindMethod(Type type, string name, Type parameter)
        {
            string key = type.AssemblyQualifiedName + ":" + name + ":" + parameter;
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found)) return found;
            Type[] types = parameter == null ? Type.EmptyTypes : new[] { parameter };
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, types, null);
                if (found != null) break;
            }
            methodCache[key] = found;
            return found;
        }

        static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        internal static void Send(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, null);
            // The return value is dropped, so a Start declared as an IEnumerator never runs its
            // body in this stub, unlike Unity, which starts such a Start as a coroutine.
            if (m != null) Call(mb, m, null);
        }

        internal static void Send(MonoBehaviour mb, string message, bool value)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, typeof(bool));
            if (m != null) Call(mb, m, new object[] { value });
        }

        static bool IsLive(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.owner != null && mb.enabled && mb.owner.activeInHierarchy;
        }

        // Brings Awake/OnEnable/OnDisable of every behaviour below go in line with its active state.
        internal static void Refresh(GameObject go)
        {
            if (holdDepth > 0 || go.isPrefab || go.destroyed) return;
            bool active = go.activeInHierarchy;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                if (!mb.awoken && active && go.activeInHierarchy)
                {
                    mb.awoken = true;
                    Send(mb, "Awake");
                }
                bool live = mb.awoken && IsLive(mb);
                if (live && !mb.live)
                {
                    mb.live = true;
                    Send(mb, "OnEnable");
                }
                else if (!live && mb.live)
                {
                    mb.live = false;
                    Send(mb, "OnDisable");
                }
                if (!go.activeInHierarchy) StopAllCoroutines(mb);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.parentTransform == go.transform) Refresh(child.gameObject);
        }

        static void RefreshAll()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parentTransform == null) Refresh(go);
        }

        // ---------- Instantiate ----------

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            holdDepth++;
            try
            {
                if (source == null)
                {
                    Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                    map[original] = copy;
                    CopyFields(original, copy, map);
                    copy.name = original.name + "(Clone)";
                    return copy;
                }
                GameObject root = CopyStructure(source, map);
                root.name = source.name + "(Clone)";
                foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                    if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
                Transform t = root.transform;
                if (parent == null || worldPositionStays) t.localPosition = source.transform.position;
                if (parent != null) t.SetParent(parent, worldPositionStays);
                // The rotation argument is ignored in this stub, unlike Unity, which applies it to
                // the clone's root.
                if (position.HasValue) t.position = position.Value;
            }
            finally
            {
                holdDepth--;
            }
            if (holdDepth == 0) RefreshAll();
            return (Object)map[original];
        }

        static GameObject CopyStructure(GameObject source, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.transform is RectTransform, source.name);
            map[source] = go;
            go.selfActive = source.selfActive;
            Transform st = source.transform, t = go.transform;
            map[st] = t;
            t.localPosition = st.localPosition;
            t.localScale = st.localScale;
            RectTransform srt = st as RectTransform;
            if (srt != null) ((RectTransform)t).sizeDelta = srt.sizeDelta;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.owner = go;
                go.components.Add(copy);
                Behaviour b = c as Behaviour;
                if (b != null) ((Behaviour)copy).SetEnabledSilently(b.enabled);
                if (copy is MonoBehaviour) behaviours.Add((MonoBehaviour)copy);
                map[c] = copy;
            }
            foreach (Transform child in st.children)
            {
                if (child.gameObject.destroyed) continue;
                GameObject cc = CopyStructure(child.gameObject, map);
                cc.transform.parentTransform = t;
                t.children.Add(cc.transform);
            }
            return go;
        }

        // Types of the stand-in itself (Text, Image, ...) hold engine state: all their fields are copied.
        static bool IsEngineType(Type t)
        {
            return t.Assembly == typeof(Object).Assembly;
        }

        static readonly Type[] coreTypes = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform), typeof(GameObject) };

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            CopyFields(from, to, map, 0);
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            for (Type t = from.GetType(); t != null && Array.IndexOf(coreTypes, t) < 0 && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                bool engine = IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f, engine)) continue;
                    object value = f.GetValue(from);
                    f.SetValue(to, CopyValue(value, map, depth));
                }
            }
        }

        static bool IsSerialized(FieldInfo f, bool engine)
        {
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            if (f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (engine) return true;
            if (f.Name.Contains("k__BackingField") || f.IsInitOnly) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
            return IsSerializableType(f.FieldType, true);
        }

        static bool IsSerializableType(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsValueType && IsEngineType(t)) return true;
            if (allowCollection && t.IsArray && t.GetArrayRank() == 1) return IsSerializableType(t.GetElementType(), false);
            if (allowCollection && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0], false);
            if (t.IsAbstract || t.IsInterface || t.IsGenericTypeDefinition || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null) return null;
            Type t = value.GetType();
            if (value is Object)
            {
                object mapped;
                return map.TryGetValue(value, out mapped) ? mapped : value;
            }
            if (t.IsPrimitive || t.IsEnum || value is string || value is decimal || value is Delegate) return value;
            if (t.IsValueType && IsEngineType(t)) return value;
            if (depth > 10) return null;
            if (t.IsArray)
            {
                Array a = (Array)value;
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)value;
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            object result = t.IsValueType ? value : (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t));
            CopyFields(value, result, map, depth + 1);
            return result;
        }

        // ---------- destroy ----------

        internal static void Destroy(Object obj, float delay)
        {
            if (obj == null) return;
            pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DisableTree(go);
                DestroyTree(go);
                if (go.transform.parentTransform != null) RemoveRef(go.transform.parentTransform.children, go.transform);
                return;
            }
            Component c = obj as Component;
            if (c != null && !(c is Transform))
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    if (mb.live) { mb.live = false; Send(mb, "OnDisable"); }
                    if (mb.awoken) Send(mb, "OnDestroy");
                    Forget(mb);
                }
                if (c.owner != null) RemoveRef(c.owner.components, c);
                c.destroyed = true;
                return;
            }
            obj.destroyed = true;
        }

        static void DisableTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.live && !mb.destroyed) { mb.live = false; Send(mb, "OnDisable"); }
            }
            foreach (Transform child in go.transform.children.ToArray()) DisableTree(child.gameObject);
        }

        static void DestroyTree(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed)
                {
                    if (mb.awoken) Send(mb, "OnDestroy");
                    Forget(mb);
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
            RemoveRef(objects, go);
        }

        // Removes by reference: Object.Equals treats every destroyed object as equal to null.
        internal static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0) list.RemoveAt(i);
        }

        static void Forget(MonoBehaviour mb)
        {
            RemoveRef(behaviours, mb);
            StopAllCoroutines(mb);
            CancelInvoke(mb, null);
        }

        // ---------- coroutines ----------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.owner == null || !owner.owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutine(Coroutine c)
        {
            if (c == null) return;
            c.done = true;
            if (c.child != null) StopCoroutine(c.child);
            coroutines.Remove(c);
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.owner == (object)owner && c.routine == routine) StopCoroutine(c);
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.owner == (object)owner) StopCoroutine(c);
        }

        // Runs the routine to its next yield and records what it waits for.
        static void Advance(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (c.done) return;
            if (!more)
            {
                c.done = true;
                coroutines.Remove(c);
                // A parent waiting on this one goes on in the same frame, as in Unity.
                if (c.parent != null && c.parent.child == c && !c.parent.done) Advance(c.parent);
                return;
            }
            object y = c.routine.Current;
            c.child = null;
            c.waitTime = -1f;
            c.endOfFrame = false;
            c.waitOperation = null;
            c.resumeFrame = Time.frame + 1;
            if (y is WaitForSeconds) c.waitTime = Time.time + ((WaitForSeconds)y).seconds;
            else if (y is WaitForEndOfFrame) c.endOfFrame = true;
            else if (y is AsyncOperation) c.waitOperation = (AsyncOperation)y;
            else if (y is Coroutine || y is IEnumerator)
            {
                Coroutine child = y as Coroutine;
                if (child == null)
                {
                    child = new Coroutine { owner = c.owner, routine = (IEnumerator)y };
                    coroutines.Add(child);
                    Advance(child);
                }
                c.child = child;
                if (!child.done) child.parent = c;
            }
        }

        // Scaled time has reached t (within float rounding of the summed frame times).
        static bool Due(float t)
        {
            return Time.time + 1e-5f >= t;
        }

        static bool Ready(Coroutine c)
        {
            if (c.endOfFrame) return false;
            if (c.child != null) return c.child.done;
            if (Time.frame < c.resumeFrame) return false;
            if (c.waitOperation != null) return c.waitOperation.isDone;
            return c.waitTime < 0f || Due(c.waitTime);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.owner.destroyed) continue;
                if (endOfFrame ? c.endOfFrame : Ready(c))
                {
                    c.endOfFrame = false;
                    Advance(c);
                }
            }
        }

        // ---------- invokes ----------

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || !Due(i.due)) continue;
                invokes.Remove(i);
                if (i.owner.destroyed) continue;
                MethodInfo m = FindMethod(i.owner.GetType(), i.method, null);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                else Call(i.owner, m, null);
            }
        }

        // ---------- scenes ----------

        internal static void RegisterSceneBuilder(string name, Action build)
        {
            sceneBuilders[name] = build;
        }

        internal static SceneData FindScene(string name)
        {
            foreach (SceneData s in scenes) if (s.loaded && s.name == name) return s;
            return null;
        }

        internal static AsyncOperation QueueLoad(string name, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            sceneOps.Add(new SceneOp { name = name, mode = mode, operation = op });
            return op;
        }

        internal static AsyncOperation QueueUnload(string name)
        {
            AsyncOperation op = new AsyncOperation();
            sceneOps.Add(new SceneOp { unload = true, name = name, operation = op });
            return op;
        }

        static void RunSceneOps()
        {
            while (sceneOps.Count > 0)
            {
                SceneOp op = sceneOps[0];
                sceneOps.RemoveAt(0);
                if (op.unload) UnloadScene(FindScene(op.name));
                else LoadScene(op.name, op.mode);
                op.operation.Finish();
            }
        }

        static void LoadScene(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData s in scenes.ToArray()) UnloadScene(s);
            }
            SceneData scene = NewScene(name);
            if (mode == LoadSceneMode.Single) activeScene = scene;
            Action build;
            if (sceneBuilders.TryGetValue(name, out build))
            {
                SceneData previous = buildingScene;
                buildingScene = scene;
                holdDepth++;
                try
                {
                    build();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                finally
                {
                    holdDepth--;
                    buildingScene = previous;
                }
            }
            if (holdDepth == 0) RefreshAll();
        }

        static void UnloadScene(SceneData scene)
        {
            if (scene == null || !scene.loaded) return;
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && !go.isPrefab && go.transform.parentTransform == null && go.sceneData == scene) DestroyNow(go);
            scene.loaded = false;
            scenes.Remove(scene);
            if (activeScene == scene) activeScene = null;
        }

        // ---------- the frame ----------

        internal static void Step(float dt)
        {
            RunSceneOps();
            FlushDestroys();
            try
            {
                Time.Advance(dt);
                Input.BeginFrame();

                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (mb.started || !IsLive(mb)) continue;
                    mb.started = true;
                    Send(mb, "Start");
                }

                while (Time.TakeFixedStep())
                {
                    foreach (MonoBehaviour mb in behaviours.ToArray())
                        if (mb.started && IsLive(mb)) Send(mb, "FixedUpdate");
                }
                Time.inFixedStep = false;

                foreach (MonoBehaviour mb in behaviours.ToArray())
                    if (mb.started && IsLive(mb)) Send(mb, "Update");

                if (OnFrame != null)
                {
                    try { OnFrame(); }
                    catch (Exception e) { Debug.LogException(e); }
                }

                // Unity sends LateUpdate after coroutines and invokes; this stub's frame sends no
                // LateUpdate message at all.
                RunCoroutines(false);
                RunInvokes();
                RunCoroutines(true);
                FlushDestroys();
            }
            finally
            {
                Time.inFixedStep = false;
            }
            RunSceneOps();
            FlushDestroys();
        }

        static void FlushDestroys()
        {
            List<KeyValuePair<Object, float>> due = new List<KeyValuePair<Object, float>>();
            for (int i = pendingDestroys.Count - 1; i >= 0; i--)
            {
                if (!Due(pendingDestroys[i].Value)) continue;
                due.Insert(0, pendingDestroys[i]);
                pendingDestroys.RemoveAt(i);
            }
            foreach (KeyValuePair<Object, float> d in due) DestroyNow(d.Key);
        }

        internal static void SendToAll(string message, bool value)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (IsLive(mb)) Send(mb, message, value);
        }

        internal static void Reset()
        {
            sceneOps.Clear();
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parentTransform == null) DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroys.Clear();
            scenes.Clear();
            sceneBuilders.Clear();
            sceneOps.Clear();
            activeScene = null;
            buildingScene = null;
            holdDepth = 0;
            prefabMode = false;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal Coroutine child;
        internal Coroutine parent;
        internal float waitTime = -1f;
        internal bool endOfFrame;
        internal AsyncOperation waitOperation;
        internal int resumeFrame;

        internal Coroutine()
        {
        }
    }

    /// <summary>
    /// Only isDone is kept in this stub, unlike Unity's AsyncOperation, which also has progress,
    /// priority, allowSceneActivation and a completed event.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }

        internal void Finish()
        {
            isDone = true;
        }
    }
}
