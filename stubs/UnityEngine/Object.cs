// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        [NonSerialized] internal int _id = ++s_nextId;
        [NonSerialized] internal bool _destroyed;
        [NonSerialized] string _name = "";

        public virtual string name { get { return _name; } set { _name = value; } }
        public int GetInstanceID() => _id;
        public override string ToString() => name + " (" + GetType().Name + ")";
        internal Object Copy() { Object o = (Object)MemberwiseClone(); o._id = ++s_nextId; return o; }

        public static bool operator ==(Object p_a, Object p_b)
        {
            bool a = p_a is null || p_a._destroyed, b = p_b is null || p_b._destroyed;
            return a || b ? a && b : ReferenceEquals(p_a, p_b);
        }
        public static bool operator !=(Object p_a, Object p_b) => !(p_a == p_b);
        public static implicit operator bool(Object p_o) => !(p_o is null) && !p_o._destroyed;

        public static void Destroy(Object p_o, float p_delay = 0f) { if (p_o) Engine.Destroy(p_o, p_delay); }
        /// <summary>
        /// Marks the root of the given object's hierarchy to be kept; Unity applies this only to
        /// root objects and only warns when given a child, so a call on a child keeps more here
        /// than in Unity.
        /// </summary>
        public static void DontDestroyOnLoad(Object p_o)
        {
            GameObject g = p_o as GameObject ?? (p_o as Component)?.gameObject;
            if (g) g.transform.root.gameObject._keep = true;
        }
        public static T Instantiate<T>(T p_original) where T : Object { return Engine.Clone(p_original, null, false, null, Quaternion.identity); }
        public static T Instantiate<T>(T p_original, Transform p_parent, bool p_worldPositionStays = false) where T : Object { return Engine.Clone(p_original, p_parent, p_worldPositionStays, null, Quaternion.identity); }
        public static T Instantiate<T>(T p_original, Vector3 p_position, Quaternion p_rotation, Transform p_parent = null) where T : Object { return Engine.Clone(p_original, p_parent, true, p_position, p_rotation); }
        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return Engine.Find(typeof(T)).Cast<T>().ToArray(); }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> _components = new List<Component>();
        [NonSerialized] internal bool _activeSelf = true, _isPrefab, _keep;
        [NonSerialized] Transform _transform;
        /// <summary>
        /// Accepts any string; in Unity, setting a tag not defined in the project throws, while
        /// this stub stores it and CompareTag just compares the text.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string p_name, params Type[] p_components)
        {
            name = p_name;
            _transform = new Transform();
            Attach(_transform);
            Engine.s_objects.Add(this);
            foreach (Type t in p_components) AddComponent(t);
        }

        public static GameObject CreatePrefab(string p_name) { return new GameObject(p_name) { _isPrefab = true }; }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => !_destroyed && _activeSelf && (_transform._parent == null ? !_isPrefab : _transform._parent.gameObject.activeInHierarchy);
        public bool CompareTag(string p_tag) => tag == p_tag;

        public void SetActive(bool p_value)
        {
            if (_activeSelf == p_value) return;
            _activeSelf = p_value;
            Engine.RefreshTree(this);
        }

        internal void Attach(Component p_c)
        {
            p_c._gameObject = this;
            _components.Add(p_c);
            if (p_c is MonoBehaviour b) Engine.s_behaviours.Add(b);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type p_type)
        {
            if (p_type == typeof(Transform)) return _transform;
            if (p_type == typeof(RectTransform))
            {
                if (!(_transform is RectTransform)) ReplaceTransform(new RectTransform());
                return _transform;
            }
            foreach (RequireComponent r in p_type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 }) if (t != null && GetComponent(t) == null) AddComponent(t);
            Component c = (Component)Activator.CreateInstance(p_type, true);
            Attach(c);
            Engine.RefreshOne(c as MonoBehaviour);
            return c;
        }

        void ReplaceTransform(Transform p_new)
        {
            Transform old = _transform;
            p_new._parent = old._parent;
            p_new._children = old._children;
            p_new.localPosition = old.localPosition;
            p_new.localRotation = old.localRotation;
            p_new.localScale = old.localScale;
            foreach (Transform c in p_new._children) c._parent = p_new;
            if (old._parent != null) old._parent._children[old._parent._children.IndexOf(old)] = p_new;
            p_new._gameObject = this;
            _components[0] = _transform = p_new;
        }

        internal IEnumerable<GameObject> Tree(bool p_inactive)
        {
            if (!p_inactive && !_activeSelf) yield break;
            yield return this;
            foreach (Transform c in _transform._children.ToArray())
                foreach (GameObject g in c.gameObject.Tree(p_inactive)) yield return g;
        }

        public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type p_type) => _components.FirstOrDefault(p_type.IsInstanceOfType);
        public T GetComponentInChildren<T>(bool p_includeInactive = false) => GetComponentsInChildren<T>(p_includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool p_includeInactive = false) => Tree(p_includeInactive).SelectMany(g => g._components).OfType<T>().ToArray();
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject _gameObject;
        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject.transform;
        public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
        public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }
        public bool CompareTag(string p_tag) => _gameObject.tag == p_tag;
        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public Component GetComponent(Type p_type) => _gameObject.GetComponent(p_type);
        public T GetComponentInChildren<T>(bool p_includeInactive = false) => _gameObject.GetComponentInChildren<T>(p_includeInactive);
        public T[] GetComponentsInChildren<T>(bool p_includeInactive = false) => _gameObject.GetComponentsInChildren<T>(p_includeInactive);
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set { if (_enabled == value) return; _enabled = value; Engine.RefreshOne(this as MonoBehaviour); }
        }
        public bool isActiveAndEnabled => _enabled && _gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool _awoken, _on, _started;

        public void Invoke(string p_method, float p_time) { Engine.s_invokes.Add(new Engine.Call { m_owner = this, m_method = p_method, m_time = Time.time + p_time, m_rate = -1f }); }
        public void InvokeRepeating(string p_method, float p_time, float p_rate) { Engine.s_invokes.Add(new Engine.Call { m_owner = this, m_method = p_method, m_time = Time.time + p_time, m_rate = p_rate }); }
        public void CancelInvoke() => Engine.s_invokes.RemoveAll(c => c.m_owner == this);
        public void CancelInvoke(string p_method) => Engine.s_invokes.RemoveAll(c => c.m_owner == this && c.m_method == p_method);

        public Coroutine StartCoroutine(IEnumerator p_routine)
        {
            Coroutine c = new Coroutine { _owner = this };
            c._stack.Push(p_routine);
            Engine.s_coroutines.Add(c);
            c.Step();
            return c;
        }
        public void StopAllCoroutines() { foreach (Coroutine c in Engine.s_coroutines) if (c._owner == this) c._done = true; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type p_type) => (ScriptableObject)Activator.CreateInstance(p_type, true);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float _seconds;
        public WaitForSeconds(float p_seconds) => _seconds = p_seconds;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour _owner;
        internal Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal float _wait;
        internal int _frame;
        internal Coroutine _waitFor;
        internal bool _done;

        internal bool Due => Time.frameCount > _frame && Time.time + 1e-4f >= _wait && (_waitFor == null || _waitFor._done);

        internal void Step()
        {
            _frame = Time.frameCount;
            _waitFor = null;
            try
            {
                while (!_done && _stack.Count > 0 && _owner)
                {
                    IEnumerator e = _stack.Peek();
                    if (!e.MoveNext()) { _stack.Pop(); continue; }
                    if (e.Current is IEnumerator n) { _stack.Push(n); continue; }
                    if (e.Current is WaitForSeconds w) _wait = Time.time + w._seconds;
                    _waitFor = e.Current as Coroutine;
                    return;
                }
            }
            catch (Exception ex) { Console.Error.WriteLine("[exception] " + ex); }
            _done = true;
        }
    }
}
