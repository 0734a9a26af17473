// Stand-in for the Unity engine's Transform and RectTransform: a hierarchy of positions, rotations and scales.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal List<Transform> _children = new List<Transform>();
        Vector3 _position;
        Quaternion _rotation = Quaternion.identity;
        Vector3 _scale = Vector3.one;

        public Vector3 localPosition { get { return _position; } set { _position = value; } }
        public Quaternion localRotation { get { return _rotation; } set { _rotation = value; } }
        public Vector3 localScale { get { return _scale; } set { _scale = value; } }
        public Vector3 lossyScale => _parent == null ? _scale : Vector3.Scale(_parent.lossyScale, _scale);

        public Vector3 position
        {
            get { return _parent == null ? _position : _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, _position); }
            set { _position = _parent == null ? value : Divide(Quaternion.Inverse(_parent.rotation) * (value - _parent.position), _parent.lossyScale); }
        }
        public Quaternion rotation
        {
            get { return _parent == null ? _rotation : _parent.rotation * _rotation; }
            set { _rotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        static Vector3 Divide(Vector3 p_v, Vector3 p_s)
        {
            return new Vector3(p_s.x == 0 ? 0 : p_v.x / p_s.x, p_s.y == 0 ? 0 : p_v.y / p_s.y, p_s.z == 0 ? 0 : p_v.z / p_s.z);
        }

        public Transform parent { get { return _parent; } set { SetParent(value); } }
        public Transform root => _parent == null ? this : _parent.root;
        public int childCount => _children.Count;
        public Transform GetChild(int p_index) => _children[p_index];
        public IEnumerator GetEnumerator() => _children.ToList().GetEnumerator();

        public void SetParent(Transform p_parent, bool p_worldPositionStays = true)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            _parent?._children.Remove(this);
            _parent = p_parent;
            p_parent?._children.Add(this);
            if (p_worldPositionStays)
            {
                position = pos;
                rotation = rot;
                _scale = p_parent == null ? scale : Divide(scale, p_parent.lossyScale);
            }
            Engine.RefreshTree(gameObject);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// Here anchoredPosition is simply the x and y of localPosition, because this stub keeps no
        /// anchors. In Unity it is the pivot's offset from the anchor reference point, which
        /// matches localPosition only when the anchors sit at the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Rect rect => new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y);
        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
            set
            {
                Vector2 offset = value - offsetMax;
                sizeDelta += offset;
                anchoredPosition += Vector2.Scale(offset, pivot);
            }
        }
    }
}
