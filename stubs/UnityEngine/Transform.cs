// Stand-in for Unity's engine: Transform (hierarchy, sibling order, Find, positions) and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    // World position is the parent's world position plus the local position: rotation and scale are not
    // composed into positions (nothing is drawn). World rotation is the product of the local rotations.
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentTransform != null)
                {
                    t = t.parentTransform;
                }
                return t;
            }
        }

        public int childCount => children.Count;

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? m_LocalPosition : parentTransform.position + m_LocalPosition; }
            set { m_LocalPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? m_LocalRotation : Quaternion.Multiply(parentTransform.rotation, m_LocalRotation); }
            set { m_LocalRotation = parentTransform == null ? value : Quaternion.Multiply(Quaternion.Inverse(parentTransform.rotation), value); }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 right => Quaternion.Rotate(rotation, Vector3.right);

        public Vector3 up => Quaternion.Rotate(rotation, Vector3.up);

        public Vector3 forward => Quaternion.Rotate(rotation, Vector3.forward);

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            for (Transform t = parent; t != null; t = t.parentTransform)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("Cannot make " + name + " a child of itself or of its own children");
                    return;
                }
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Attach(parent);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
            Engine.RefreshTree(go);
        }

        // Re-links the hierarchy without lifecycle side effects; a detached object stays in its old root's home.
        internal void Attach(Transform parent)
        {
            GameObject.Home home = root.go.home;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
            else
            {
                go.home = home;
            }
        }

        public Transform GetChild(int index)
        {
            // An out-of-range index throws the list's ArgumentOutOfRangeException here. Unity
            // throws its own "child out of bounds" exception.
            return children[index];
        }

        public int GetSiblingIndex()
        {
            // A transform with no parent always reports index 0 here. Unity gives its position
            // among the scene's root objects.
            return parentTransform == null ? 0 : parentTransform.children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            if (parentTransform == null)
            {
                // Root transforms are not reordered in this stub. Unity moves them among the
                // scene's root objects.
                return;
            }
            List<Transform> siblings = parentTransform.children;
            siblings.Remove(this);
            siblings.Insert(Mathf.Clamp(index, 0, siblings.Count), this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.parentTransform)
            {
                if (ReferenceEquals(t, parent))
                {
                    return true;
                }
            }
            return false;
        }

        // A relative path of child names ("Panel/Button"), inactive children included.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                t = t.FindChild(part, false);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        internal Transform FindChild(string childName, bool activeOnly)
        {
            foreach (Transform child in children)
            {
                if (child.go.name == childName && (!activeOnly || child.go.active))
                {
                    return child;
                }
            }
            return null;
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++)
            {
                yield return children[i];
            }
        }

        internal virtual void CopyLocalFrom(Transform source)
        {
            m_LocalPosition = source.m_LocalPosition;
            m_LocalRotation = source.m_LocalRotation;
            m_LocalScale = source.m_LocalScale;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        // Anchors are not laid out: the anchored position is the local position's x and y.
        public Vector2 anchoredPosition
        {
            get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
            set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
        }

        /// <summary>
        /// The size is always sizeDelta, whatever the anchors are. In Unity, stretched anchors add
        /// the parent's size times the anchor span, so anchors 0 to 1 under a 200-wide parent with
        /// sizeDelta 0 give width 200, not 0.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);

        internal override void CopyLocalFrom(Transform source)
        {
            base.CopyLocalFrom(source);
            var rt = (RectTransform)source;
            anchorMin = rt.anchorMin;
            anchorMax = rt.anchorMax;
            sizeDelta = rt.sizeDelta;
            pivot = rt.pivot;
        }
    }
}
