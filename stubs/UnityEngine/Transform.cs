// Plain stand-in of the Unity engine: a transform with a world position that follows its parent's,
// yaw-pitch-roll angles in degrees (yaw 0 faces +Z) and a local scale.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Transform parent;
        readonly List<Transform> children = new List<Transform>();
        Vector3 angles;

        public Vector3 position
        {
            // Unlike Unity, the parent's rotation and scale do not act on the position: the world
            // position is just the parent's plus localPosition.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        // Each angle reads back in [0, 360).
        public Vector3 eulerAngles
        {
            // These angles are not combined with the parent's, unlike Unity's eulerAngles, which
            // are world angles.
            get { return angles; }
            set { angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
        }

        public Vector3 forward
        {
            get
            {
                float yaw = angles.y * Mathf.Deg2Rad;
                float pitch = angles.x * Mathf.Deg2Rad;
                return new Vector3(Mathf.Sin(yaw) * Mathf.Cos(pitch), -Mathf.Sin(pitch), Mathf.Cos(yaw) * Mathf.Cos(pitch));
            }
        }

        public Vector3 lossyScale
        {
            get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = world;
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position = position + translation;
        }

        // Turns the yaw and the pitch toward the target; the roll is cleared.
        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            if (d == Vector3.zero)
            {
                return;
            }
            float flat = Mathf.Sqrt(d.x * d.x + d.z * d.z);
            eulerAngles = new Vector3(-Mathf.Atan2(d.y, flat) * Mathf.Rad2Deg, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0f);
        }

        static float Wrap(float angle)
        {
            angle %= 360f;
            return angle < 0f ? angle + 360f : angle;
        }
    }
}
