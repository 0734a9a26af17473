// Stand-in for the Unity engine's assets, rendering, animation, sound and 2D physics components: they keep their values and draw nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Sprite : Object { }

    public class Font : Object { }
    public class RuntimeAnimatorController : Object { }

    public class AudioClip : Object
    {
        public float length;
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        /// <summary>
        /// The bytes are the UTF-8 encoding of text, not the asset's raw file bytes as in Unity.
        /// </summary>
        public byte[] bytes => Encoding.UTF8.GetBytes(text);
        public TextAsset() : this("") { }
        public TextAsset(string p_text) => text = p_text;
    }

    public class Material : Object
    {
        Dictionary<string, object> _properties = new Dictionary<string, object>();
        public Material() { }
        public Material(Material p_source) { name = p_source.name; _properties = new Dictionary<string, object>(p_source._properties); }
        public void SetFloat(string p_name, float p_value) => _properties[p_name] = p_value;
        public void SetColor(string p_name, Color p_value) => _properties[p_name] = p_value;
        public void SetTexture(string p_name, Texture p_value) => _properties[p_name] = p_value;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public static Camera main => allCameras.FirstOrDefault(c => c.CompareTag("MainCamera"));
        public static Camera[] allCameras => Engine.Find(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).ToArray();
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public Material sharedMaterial;
        [NonSerialized] bool _ownMaterial;
        public Material material
        {
            get
            {
                if (!_ownMaterial && sharedMaterial != null) sharedMaterial = new Material(sharedMaterial);
                _ownMaterial = true;
                return sharedMaterial;
            }
            set { sharedMaterial = value; _ownMaterial = true; }
        }
    }

    public class ParticleSystemRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public float time = 5f, startWidth = 1f, endWidth = 1f;
        public void Clear() { } // a trail keeps no points: nothing is drawn
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        [NonSerialized] Dictionary<string, object> _parameters = new Dictionary<string, object>();
        [NonSerialized] string _state;

        /// <summary>
        /// Parameters and the crossfaded state are only stored and no state machine runs, so a
        /// trigger stays set where Unity clears it once a transition uses it.
        /// </summary>
        public void SetTrigger(string p_name) => _parameters[p_name] = true;
        public void SetBool(string p_name, bool p_value) => _parameters[p_name] = p_value;
        public bool GetBool(string p_name) => _parameters.TryGetValue(p_name, out object v) && (bool)v;
        public void CrossFade(string p_state, float p_duration, int p_layer = -1, float p_normalizedTime = 0f) => _state = p_state;
    }

    public class AnimationState
    {
        public string name;
        public float speed = 1f;
    }

    public class Animation : Behaviour
    {
        [NonSerialized] Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
        [NonSerialized] AnimationState _playing;

        public AnimationState this[string p_name]
        {
            // A name never added gives a new empty state here, where Unity gives null, so Play
            // always finds a state and returns true, and isPlaying stays true once set because no
            // clip ever ends.
            get { return _states.TryGetValue(p_name, out AnimationState s) ? s : _states[p_name] = new AnimationState { name = p_name }; }
        }
        public bool isPlaying => _playing != null;
        public bool Play() => Play(_playing?.name ?? _states.Keys.FirstOrDefault() ?? "");
        public bool Play(string p_name) { _playing = this[p_name]; return true; }
        public void Rewind() { } // no clip time is kept: nothing is drawn
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public float volume = 1f;
        [NonSerialized] bool _playing;
        [NonSerialized] float _end;

        /// <summary>
        /// Sound is only printed to the console, and isPlaying ends after clip.length seconds of
        /// game time unless looping.
        /// </summary>
        public bool isPlaying => _playing && (loop || Time.time < _end);
        public void Play()
        {
            if (clip == null || !isActiveAndEnabled) return;
            _playing = true;
            _end = Time.time + clip.length;
            if (!mute) Console.WriteLine("[sound] " + clip.name + (loop ? " (loop)" : ""));
        }
        public void Stop()
        {
            if (isPlaying && clip != null && !mute) Console.WriteLine("[sound] stop " + clip.name);
            _playing = false;
        }
        public void PlayOneShot(AudioClip p_clip, float p_volume = 1f)
        {
            if (p_clip != null && isActiveAndEnabled && !mute) Console.WriteLine("[sound] " + p_clip.name);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        [NonSerialized] float? _moveRotation;

        public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
        public float rotation { get { return transform.eulerAngles.z; } set { transform.rotation = Quaternion.Euler(0, 0, value); } }
        public void MoveRotation(float p_angle) => _moveRotation = p_angle;

        /// <summary>
        /// Velocity moves the transform once per engine step, with no gravity, mass, drag or
        /// collision response such as a Unity dynamic body would have.
        /// </summary>
        internal void Simulate(float p_dt)
        {
            if (_moveRotation.HasValue) rotation = _moveRotation.Value;
            _moveRotation = null;
            transform.position += (Vector3)(velocity * p_dt);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual float Radius => 0f;
        internal Vector2 Center => (Vector2)transform.position + Vector2.Scale(offset, transform.lossyScale);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float Radius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
}
