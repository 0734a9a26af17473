// Stand-in for the Unity engine's player loop: lifecycle messages, frames, Instantiate, destroys, scene loading and 2D physics, driven by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        public class Call
        {
            public MonoBehaviour m_owner;
            public string m_method;
            public float m_time, m_rate;
        }

        public static float DeltaTime = 1f / 30f;
        internal static List<GameObject> s_objects = new List<GameObject>();
        internal static List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        internal static List<Call> s_invokes = new List<Call>();
        internal static List<Coroutine> s_coroutines = new List<Coroutine>();
        static List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
        static HashSet<(int, int)> s_overlaps = new HashSet<(int, int)>();
        static Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
        static Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
        internal static Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        internal static string s_pendingScene;
        internal static int s_suspend;
        internal static bool s_inFrame;

        public static void Run(float p_seconds)
        {
            for (int i = (int)Math.Ceiling(p_seconds / DeltaTime - 1e-3); i > 0; i--) Step();
        }

        /// <summary>
        /// One call is one frame, and 2D physics runs once in it after Update, Invoke and
        /// coroutines, using Time.deltaTime, where Unity steps physics on its own fixed timestep
        /// before Update.
        /// </summary>
        public static void Step()
        {
            s_inFrame = true;
            Time.Advance(DeltaTime);
            s_behaviours.RemoveAll(b => b._destroyed);
            MonoBehaviour[] behaviours = s_behaviours.ToArray();
            foreach (MonoBehaviour b in behaviours) if (b._on && !b._started) { b._started = true; Send(b, "Start"); }
            foreach (MonoBehaviour b in behaviours) if (b._on && b._started) Send(b, "Update");
            foreach (Call c in s_invokes.ToArray())
            {
                if (!s_invokes.Contains(c) || Time.time + 1e-4f < c.m_time) continue;
                if (c.m_rate > 0 && c.m_owner) c.m_time += c.m_rate; else s_invokes.Remove(c);
                if (c.m_owner) Send(c.m_owner, c.m_method);
            }
            foreach (Coroutine c in s_coroutines.ToArray()) if (!c._done && c.Due) c.Step();
            s_coroutines.RemoveAll(c => c._done);
            Simulate();
            foreach (KeyValuePair<Object, float> d in s_destroys.ToArray())
                if (d.Value <= Time.time + 1e-4f) { s_destroys.Remove(d); DestroyNow(d.Key); }
            s_inFrame = false;
            if (s_pendingScene != null)
            {
                string scene = s_pendingScene;
                s_pendingScene = null;
                Load(scene);
            }
        }

        public static void Pause(bool p_pause)
        {
            foreach (MonoBehaviour b in s_behaviours.ToArray()) if (b._on) Send(b, "OnApplicationPause", p_pause);
        }

        public static void Reset()
        {
            foreach (GameObject g in s_objects.Where(g => g.transform._parent == null).ToList()) DestroyNow(g);
            s_objects.Clear();
            s_behaviours.Clear();
            s_invokes.Clear();
            s_coroutines.Clear();
            s_destroys.Clear();
            s_overlaps.Clear();
            s_pendingScene = null;
            s_suspend = 0;
            Time.Reset();
            Input.Reset();
            Resources.s_cache.Clear();
            Random.Reset();
            Social.Active = new SocialPlatforms.Local();
        }

        internal static void Send(Object p_target, string p_message, params object[] p_args)
        {
            Type type = p_target.GetType();
            if (!s_methods.TryGetValue((type, p_message), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == p_message && m.GetParameters().Length <= p_args.Length);
                s_methods[(type, p_message)] = method;
            }
            if (method == null || p_target._destroyed) return;
            try { method.Invoke(p_target, method.GetParameters().Length == 0 ? null : p_args); }
            catch (TargetInvocationException e) { Console.Error.WriteLine("[exception] " + p_target.name + "." + p_message + ": " + e.InnerException); }
        }

        internal static void RefreshTree(GameObject p_object)
        {
            if (s_suspend > 0) return;
            foreach (Component c in p_object._components.ToArray()) RefreshOne(c as MonoBehaviour);
            foreach (Transform t in p_object.transform._children.ToArray()) RefreshTree(t.gameObject);
        }

        internal static void RefreshOne(MonoBehaviour p_b)
        {
            if (s_suspend > 0 || p_b is null || p_b._destroyed) return;
            bool live = p_b.gameObject.activeInHierarchy;
            if (live && !p_b._awoken)
            {
                p_b._awoken = true;
                Send(p_b, "Awake");
                live = p_b.gameObject.activeInHierarchy;
            }
            if (!live && p_b._awoken) p_b.StopAllCoroutines();
            bool on = live && p_b.enabled && !p_b._destroyed;
            if (on == p_b._on) return;
            p_b._on = on;
            Send(p_b, on ? "OnEnable" : "OnDisable");
        }

        internal static void Destroy(Object p_o, float p_delay)
        {
            s_destroys.Add(new KeyValuePair<Object, float>(p_o, Time.time + p_delay));
        }

        internal static void DestroyNow(Object p_o)
        {
            // A Transform is ignored without a message here, where Unity logs an error that
            // destroying it is not permitted.
            if (p_o._destroyed || p_o is Transform) return;
            if (p_o is GameObject g)
            {
                List<GameObject> all = g.Tree(true).ToList();
                List<MonoBehaviour> behaviours = all.SelectMany(o => o._components).OfType<MonoBehaviour>().ToList();
                foreach (MonoBehaviour b in behaviours) if (b._on) { b._on = false; Send(b, "OnDisable"); }
                foreach (MonoBehaviour b in behaviours) if (b._awoken) Send(b, "OnDestroy");
                g.transform._parent?._children.Remove(g.transform);
                foreach (GameObject o in all)
                {
                    o._destroyed = true;
                    foreach (Component c in o._components) c._destroyed = true;
                    s_objects.Remove(o);
                }
            }
            else if (p_o is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    if (b._on) { b._on = false; Send(b, "OnDisable"); }
                    if (b._awoken) Send(b, "OnDestroy");
                }
                c._destroyed = true;
                c.gameObject._components.Remove(c);
            }
            else p_o._destroyed = true;
        }

        internal static IEnumerable<Object> Find(Type p_type)
        {
            IEnumerable<GameObject> live = s_objects.Where(g => g.activeInHierarchy);
            return p_type == typeof(GameObject) ? live : live.SelectMany(g => g._components).Where(p_type.IsInstanceOfType);
        }

        internal static void Load(string p_name)
        {
            if (!s_scenes.TryGetValue(p_name, out Action builder))
            {
                Debug.LogError("Scene '" + p_name + "' was not registered");
                return;
            }
            foreach (GameObject g in s_objects.Where(g => g.transform._parent == null && !g._keep && !g._isPrefab).ToList()) DestroyNow(g);
            s_suspend++;
            try { builder(); }
            finally { s_suspend--; }
            foreach (MonoBehaviour b in s_behaviours.ToArray()) RefreshOne(b);
        }

        internal static T Clone<T>(T p_original, Transform p_parent, bool p_worldStays, Vector3? p_position, Quaternion p_rotation) where T : Object
        {
            if (p_original is Material m) return (T)(Object)new Material(m);
            GameObject source = p_original as GameObject ?? (p_original as Component)?.gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            if (source == null)
            {
                Object copy = p_original.Copy();
                CopyFields(p_original, copy, map);
                return (T)copy;
            }
            GameObject root;
            s_suspend++;
            try
            {
                root = CloneTree(source, map, null);
                foreach (KeyValuePair<Object, Object> p in map.ToList()) if (p.Key is Component) CopyFields(p.Key, p.Value, map);
            }
            finally { s_suspend--; }
            root.name = source.name + "(Clone)";
            if (p_position.HasValue) { root.transform.position = p_position.Value; root.transform.rotation = p_rotation; }
            else if (p_parent == null) { root.transform.position = source.transform.position; root.transform.rotation = source.transform.rotation; }
            if (p_parent != null) root.transform.SetParent(p_parent, p_worldStays);
            else RefreshTree(root);
            return (T)map[p_original];
        }

        static GameObject CloneTree(GameObject p_source, Dictionary<Object, Object> p_map, Transform p_parent)
        {
            GameObject g = new GameObject(p_source.name) { tag = p_source.tag, _activeSelf = p_source._activeSelf };
            if (p_source.transform is RectTransform) g.AddComponent<RectTransform>();
            p_map[p_source] = g;
            p_map[p_source.transform] = g.transform;
            foreach (Component c in p_source._components.Skip(1))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                p_map[c] = n;
            }
            if (p_parent != null) { g.transform._parent = p_parent; p_parent._children.Add(g.transform); }
            foreach (Transform t in p_source.transform._children) CloneTree(t.gameObject, p_map, g.transform);
            return g;
        }

        internal static FieldInfo[] Fields(Type p_type)
        {
            if (s_fields.TryGetValue(p_type, out FieldInfo[] fields)) return fields;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = p_type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Assembly == typeof(Object).Assembly)));
            return s_fields[p_type] = list.ToArray();
        }

        internal static bool IsPlainSerializable(Type p_type)
        {
            return p_type.IsSerializable && !typeof(Delegate).IsAssignableFrom(p_type) && !p_type.FullName.StartsWith("System.") && !typeof(Object).IsAssignableFrom(p_type);
        }

        internal static object New(Type p_type)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(p_type)) return ScriptableObject.CreateInstance(p_type);
            bool ctor = p_type.IsValueType || p_type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
            return ctor ? Activator.CreateInstance(p_type, true) : RuntimeHelpers.GetUninitializedObject(p_type);
        }

        static void CopyFields(object p_source, object p_target, Dictionary<Object, Object> p_map)
        {
            foreach (FieldInfo f in Fields(p_source.GetType())) f.SetValue(p_target, Map(f.GetValue(p_source), p_map));
        }

        static object Map(object p_value, Dictionary<Object, Object> p_map)
        {
            if (p_value == null || p_value is string) return p_value;
            if (p_value is Object o) return p_map.TryGetValue(o, out Object n) ? n : o;
            Type t = p_value.GetType();
            if (p_value is Array a)
            {
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(Map(a.GetValue(i), p_map), i);
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList r = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)p_value) r.Add(Map(x, p_map));
                return r;
            }
            if (t.IsValueType || !IsPlainSerializable(t)) return p_value;
            object c = New(t);
            CopyFields(p_value, c, p_map);
            return c;
        }

        /// <summary>
        /// Only circles have a size and other Collider2D types act as points, so a pair overlaps
        /// when the centre distance is below the summed radii, e.g. radii 0.5 and 0.5 at distance
        /// 0.9 overlap. Unlike Unity, no Rigidbody2D is needed, only OnTriggerEnter2D is sent,
        /// never Stay or Exit, and two solid colliders send nothing.
        /// </summary>
        static void Simulate()
        {
            float dt = Time.deltaTime;
            List<Component> live = s_objects.Where(g => g.activeInHierarchy).SelectMany(g => g._components).ToList();
            foreach (Rigidbody2D r in live.OfType<Rigidbody2D>()) r.Simulate(dt);
            List<Collider2D> colliders = live.OfType<Collider2D>().Where(c => c.enabled).ToList();
            HashSet<(int, int)> overlaps = new HashSet<(int, int)>();
            List<(Collider2D, Collider2D)> enters = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                Collider2D a = colliders[i];
                Vector2 ca = a.Center;
                float ra = a.Radius;
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D b = colliders[j];
                    if (!a.isTrigger && !b.isTrigger || a.gameObject == b.gameObject) continue;
                    float r = ra + b.Radius;
                    if ((ca - b.Center).sqrMagnitude >= r * r) continue;
                    (int, int) key = (a._id, b._id);
                    overlaps.Add(key);
                    if (!s_overlaps.Contains(key)) enters.Add((a, b));
                }
            }
            s_overlaps = overlaps;
            foreach ((Collider2D a, Collider2D b) in enters)
            {
                if (a && b) foreach (MonoBehaviour m in a.gameObject._components.OfType<MonoBehaviour>().ToArray()) Send(m, "OnTriggerEnter2D", b);
                if (a && b) foreach (MonoBehaviour m in b.gameObject._components.OfType<MonoBehaviour>().ToArray()) Send(m, "OnTriggerEnter2D", a);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void Register(string p_name, Action p_builder) => Engine.s_scenes[p_name] = p_builder;
        public static void LoadScene(string p_name)
        {
            // Outside a frame the scene loads at once, inside this call, where Unity always loads
            // it at the next frame.
            if (Engine.s_inFrame) Engine.s_pendingScene = p_name;
            else Engine.Load(p_name);
        }
    }
}
