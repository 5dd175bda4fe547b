// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform. Position, rotation and
// scale are kept local and composed through the parent chain, as Unity documents them.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentTransform; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public Transform root { get { return parentTransform is null ? this : parentTransform.root; } }

        public Vector3 position
        {
            get { return parentTransform is null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform is null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform is null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        // Scale through the parent chain; rotation is left out.
        internal Vector3 lossyScale
        {
            get { return parentTransform is null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentTransform is null ? q : parentTransform.TransformPoint(q);
        }

        Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = parentTransform is null ? p : parentTransform.InverseTransformPoint(p);
            Vector3 r = Quaternion.Inverse(localRotation) * (q - localPosition);
            return new Vector3(r.x / localScale.x, r.y / localScale.y, r.z / localScale.z);
        }

        // Keeps the world position, rotation and scale, as Unity's SetParent does by default.
        public void SetParent(Transform newParent)
        {
            Vector3 p = position, s = lossyScale;
            Quaternion r = rotation;
            if (parentTransform is null) Engine.roots.Remove(gameObject);
            else parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent is null) Engine.roots.Add(gameObject);
            else newParent.children.Add(this);
            position = p;
            rotation = r;
            Vector3 ps = newParent is null ? Vector3.one : newParent.lossyScale;
            localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
            if (gameObject.activeInHierarchy) Engine.Awaken(gameObject);
        }

        public void SetAsLastSibling()
        {
            if (parentTransform is null) return;
            parentTransform.children.Remove(this);
            parentTransform.children.Add(this);
        }

        // Children by name, inactive ones too; a '/' path goes down level by level.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part && !c.destroyed);
                if (t is null) return null;
            }
            return t;
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.Self ? rotation * translation : translation;
        }

        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            Rotate(Quaternion.AngleAxis(angle, axis), relativeTo);
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            Rotate(Quaternion.Euler(eulers.x, eulers.y, eulers.z), relativeTo);
        }

        void Rotate(Quaternion q, Space relativeTo)
        {
            if (relativeTo == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Vector3 worldPosition)
        {
            rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
        }
    }

    // Every GameObject's transform is a RectTransform here; its layout values are kept, not laid out.
    public class RectTransform : Transform
    {
        /// <summary>
        /// These are five independent fields here. In Unity, offsetMin and offsetMax are derived
        /// from the anchors, anchoredPosition, sizeDelta and pivot, so setting one of them changes
        /// the others.
        /// </summary>
        public Vector2 sizeDelta, anchorMin, anchorMax, offsetMin, offsetMax;
        /// <summary>
        /// Here the rect is sizeDelta alone at origin 0,0. Unity's rect also takes the anchors into
        /// account and places x and y at minus the pivot times the size.
        /// </summary>
        public Rect rect { get { return new Rect(0, 0, sizeDelta.x, sizeDelta.y); } }
    }
}
