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
            Vector3 sa = transform.lossyScale, sb = other.transform.lossyScale;
            Vector3 ca = transform.position + Vector3.Scale(sa, center);
            Vector3 cb = other.transform.position + Vector3.Scale(sb, other.center);
            Vector3 ha = Vector3.Scale(sa, size) / 2, hb = Vector3.Scale(sb, other.size) / 2;
            return Math.Abs(ca.x - cb.x) <= Math.Abs(ha.x) + Math.Abs(hb.x) + 1e-4f
                && Math.Abs(ca.y - cb.y) <= Math.Abs(ha.y) + Math.Abs(hb.y) + 1e-4f
                && Math.Abs(ca.z - cb.z) <= Math.Abs(ha.z) + Math.Abs(hb.z) + 1e-4f;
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
