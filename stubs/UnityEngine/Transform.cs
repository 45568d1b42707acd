// Stand-in for Unity's Transform and RectTransform: a parent chain of local positions (no rotation
// or scale), euler angles for LookAt and Rotate, and a rect from sizeDelta.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        private Transform parentValue;

        public Vector3 localPosition;
        public Vector3 eulerAngles;

        public Transform parent
        {
            get { return parentValue; }
            set { SetParent(value); }
        }

        internal Transform Root
        {
            get { return ReferenceEquals(parentValue, null) ? this : parentValue.Root; }
        }

        public Vector3 position
        {
            get { return ReferenceEquals(parentValue, null) ? localPosition : parentValue.position + localPosition; }
            set { localPosition = ReferenceEquals(parentValue, null) ? value : value - parentValue.position; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            SetParentQuiet(newParent);
            if (worldPositionStays)
            {
                position = world;
            }
            Engine.RefreshTree(gameObject);
        }

        internal void SetParentQuiet(Transform newParent)
        {
            if (!ReferenceEquals(parentValue, null))
            {
                parentValue.children.Remove(this);
            }
            parentValue = newParent;
            if (!ReferenceEquals(newParent, null))
            {
                newParent.children.Add(this);
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetSiblingIndex(int index)
        {
            if (ReferenceEquals(parentValue, null))
            {
                return;
            }
            List<Transform> siblings = parentValue.children;
            siblings.Remove(this);
            siblings.Insert(Math.Max(0, Math.Min(index, siblings.Count)), this);
        }

        // A child by name, or a path a/b, inactive children included
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current.children.Find(c => c.name == part);
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }

        /// <summary>
        /// Adds to localPosition with no regard to rotation; Unity's Translate moves along the
        /// transform's own axes by default.
        /// </summary>
        public void Translate(float x, float y, float z)
        {
            localPosition += new Vector3(x, y, z);
        }

        public void Rotate(Vector3 eulers)
        {
            // Adds the angles component by component; Unity composes rotations, so turns about
            // several axes can give other results there.
            eulerAngles += eulers;
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            float yaw = (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI);
            float pitch = (float)(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI);
            eulerAngles = new Vector3(pitch, yaw, 0);
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(children).GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        public Rect rect
        {
            // Anchors are not modeled here; in Unity rect's size equals sizeDelta only when the
            // anchors meet at one point.
            get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
        }

        // Bottom-left, top-left, top-right, bottom-right
        public void GetWorldCorners(Vector3[] corners)
        {
            Vector3 p = position;
            float left = p.x - pivot.x * sizeDelta.x;
            float bottom = p.y - pivot.y * sizeDelta.y;
            corners[0] = new Vector3(left, bottom, p.z);
            corners[1] = new Vector3(left, bottom + sizeDelta.y, p.z);
            corners[2] = new Vector3(left + sizeDelta.x, bottom + sizeDelta.y, p.z);
            corners[3] = new Vector3(left + sizeDelta.x, bottom, p.z);
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }
}
