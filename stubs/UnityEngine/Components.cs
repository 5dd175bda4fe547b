// Stand-in for the Unity engine (UnityEngine): the built-in components and assets the scripts use.
// Each holds its plain state; there is no renderer, no sound output and no physics but the
// collider step of Engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Texture : Object { }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Material
    {
        public Texture mainTexture;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public bool applyRootMotion;
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) ? (float)v : 0; }
        public void SetTrigger(string name) { parameters[name] = true; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public class Camera : Behaviour { }

    public class SkinnedMeshRenderer : Component
    {
        public Material material { get; } = new Material();
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        // World boxes from position and scale; rotation is left out. Touching counts.
        internal bool Overlaps(BoxCollider other)
        {
            Vector3 depth = Depth(other, out _);
            return depth.x >= -1e-4f && depth.y >= -1e-4f && depth.z >= -1e-4f;
        }

        // Moves this object out of other along the axis where the two boxes overlap least.
        internal void PushOutOf(BoxCollider other)
        {
            Vector3 depth = Depth(other, out Vector3 apart);
            if (depth.x <= 0 || depth.y <= 0 || depth.z <= 0) return;
            if (depth.x <= depth.y && depth.x <= depth.z) transform.position += new Vector3(Math.Sign(apart.x) * depth.x, 0, 0);
            else if (depth.y <= depth.z) transform.position += new Vector3(0, Math.Sign(apart.y) * depth.y, 0);
            else transform.position += new Vector3(0, 0, Math.Sign(apart.z) * depth.z);
        }

        // How far the two world boxes overlap on each axis (negative: the gap), and the vector
        // from other's centre to this one's.
        Vector3 Depth(BoxCollider other, out Vector3 apart)
        {
            Vector3 sa = transform.lossyScale, sb = other.transform.lossyScale;
            Vector3 ca = transform.position + Vector3.Scale(sa, center);
            Vector3 cb = other.transform.position + Vector3.Scale(sb, other.center);
            Vector3 ha = Vector3.Scale(sa, size) / 2, hb = Vector3.Scale(sb, other.size) / 2;
            apart = ca - cb;
            return new Vector3(Math.Abs(ha.x) + Math.Abs(hb.x) - Math.Abs(apart.x),
                Math.Abs(ha.y) + Math.Abs(hb.y) - Math.Abs(apart.y), Math.Abs(ha.z) + Math.Abs(hb.z) - Math.Abs(apart.z));
        }
    }

    public class Collision
    {
        internal Collision(Collider other) { collider = other; }
        public Collider collider { get; }
        public Transform transform { get { return collider.transform; } }
        public GameObject gameObject { get { return collider.gameObject; } }
    }
}
