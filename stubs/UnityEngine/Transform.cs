// A stand-in for Unity: Transform and RectTransform. A world position is the parent's plus the local one,
// a rotation holds Euler angles (Unity's order Z, X, Y when it turns a vector).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get { return parentT; } set { SetParent(value); } }

        public Vector3 position
        {
            // The parent's rotation and scale are ignored here, while Unity applies both to the
            // local position.
            get { return parentT == null ? localPosition : parentT.position + localPosition; }
            set { localPosition = parentT == null ? value : value - parentT.position; }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : new Quaternion(parentT.rotation.euler + localRotation.euler); }
            set { localRotation = parentT == null ? value : new Quaternion(value.euler - parentT.rotation.euler); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = Quaternion.Euler(0, 0, (float)(Math.Atan2(-value.x, value.y) * 180 / Math.PI)); }
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            Quaternion worldRotation = rotation;
            List<Behaviour> before = Engine.BehavioursBelow(gameObject).Where(b => b.isActiveAndEnabled).ToList();
            SetParentRaw(p);
            if (worldPositionStays)
            {
                position = world;
                rotation = worldRotation;
            }
            Engine.ActivationChanged(gameObject, before);
        }

        internal void SetParentRaw(Transform p)
        {
            if (parentT != null) parentT.children.Remove(this);
            parentT = p;
            if (p != null) p.children.Add(this);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            // Adds to the Euler angles, which matches Unity's local-space axis rotation only when
            // the axis is x, y or z alone.
            localRotation = new Quaternion(localRotation.euler + axis.normalized * angle);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
    }
}
