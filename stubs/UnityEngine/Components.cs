// Stand-in for the Unity engine: the built-in components the scripts use. Nothing is drawn, heard
// or simulated: they hold the values the scripts and the host set; Animator records its parameters,
// AudioSource what plays, NavMeshAgent walks straight to its destination.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state == name; }
    }

    public class Animator : Behaviour
    {
        /// <summary>Host: the name of the state the animator is in.</summary>
        public string currentState = "";
        /// <summary>Host: every parameter set, by name (triggers hold true until reset).</summary>
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1f;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = currentState }; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetTrigger(string name) { parameters[name] = true; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool b && b; }
        public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) && v is int i ? i : 0; }
        public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float f ? f : 0f; }
    }

    public class Animation : Behaviour
    {
        /// <summary>Host: the clips played, in order.</summary>
        public readonly List<string> played = new List<string>();
        public bool Play(string animation) { played.Add(animation); return true; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>Host: the one-shot clips played, in order.</summary>
        public readonly List<AudioClip> oneShots = new List<AudioClip>();
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// volumeScale is ignored and isPlaying stays unchanged here; Unity plays the clip once at
        /// the source's volume times volumeScale.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { oneShots.Add(clip); }
    }

    public class Camera : Behaviour
    {
        public float aspect = 16f / 9f, fieldOfView = 60f, orthographicSize = 5f;
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }
    }

    public class Collider : Component { public bool enabled = true; }
    public class BoxCollider : Collider { }
    public class SphereCollider : Collider { }

    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>Host: whether a camera sees it.</summary>
        public bool isVisible;
        public Material material = new Material();
    }
    public class MeshRenderer : Renderer { }
    public class MeshFilter : Component { public Mesh mesh; }
    public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; }

    public class TextMesh : Component
    {
        public string text = "";
        public float characterSize = 1f;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component { public float startRotation; }
    public class ParticleEmitter : Component { public bool emit = true; }
    public class GUITexture : Behaviour { public Rect pixelInset; public Texture texture; }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        /// <summary>
        /// The force is added straight onto velocity, with no mass and no frame time, unlike
        /// Unity's default ForceMode.Force.
        /// </summary>
        public void AddForce(Vector3 force) { velocity += force; }
    }

    public class NavMeshAgent : Behaviour
    {
        Vector3 target;
        bool hasTarget, stopped;
        public float speed = 3.5f, stoppingDistance;
        public bool updateRotation = true;
        public Vector3 destination { get { return target; } set { SetDestination(value); } }
        public bool SetDestination(Vector3 target) { this.target = target; hasTarget = true; return true; }
        public void Stop() { stopped = true; }
        public void Resume() { stopped = false; }

        internal void Move(float dt)
        {
            if (!enabled || stopped || !hasTarget) return;
            Vector3 p = transform.position;
            if (Vector3.Distance(p, target) <= stoppingDistance) return;
            Vector3 next = Vector3.MoveTowards(p, target, speed * dt);
            if (updateRotation && (next - p).sqrMagnitude > 0) transform.rotation = Quaternion.LookRotation(new Vector3(next.x - p.x, 0, next.z - p.z));
            transform.position = next;
        }
    }

    /// <summary>A flat terrain at height 0.</summary>
    public class Terrain : Behaviour
    {
        public static Terrain activeTerrain;
        public float detailObjectDensity = 1f;
        /// <summary>
        /// Every point gives height 0 here; Unity samples the terrain's height at the position.
        /// </summary>
        public float SampleHeight(Vector3 worldPosition) { return 0f; }
    }
}
