// Stand-in for Unity's engine (UnityEngine): the built-in components that the game's scripts call.
// Where the engine would render, animate or play, they only hold the state that was set. Written
// from their callers; not Unity's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        public Color startColor = Color.white, endColor = Color.white;

        public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider { }

    public class CapsuleCollider : Collider { }

    public enum ForceMode { Force, VelocityChange }

    // A body of mass 1, with no gravity and no collisions: the host moves it by its velocity.
    public class Rigidbody : Component
    {
        const float physicsStep = 0.02f;
        bool kinematic;

        public Vector3 velocity;
        public Vector3 angularVelocity;

        public bool isKinematic
        {
            get { return kinematic; }
            set
            {
                kinematic = value;
                if (value)
                {
                    velocity = Vector3.zero;
                    angularVelocity = Vector3.zero;
                }
            }
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (!kinematic) velocity += mode == ForceMode.Force ? force * physicsStep : force;
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (!kinematic) angularVelocity += mode == ForceMode.Force ? torque * physicsStep : torque;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string state;

        public bool IsName(string name) { return state == name; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        string state;

        public float speed = 1f;

        public void Play(string stateName) { state = stateName; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state }; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.ContainsKey(name) && bools[name]; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.ContainsKey(name) ? floats[name] : 0f; }
        public void SetLayerWeight(int layerIndex, float weight) { layerWeights[layerIndex] = weight; }
        public float GetLayerWeight(int layerIndex) { return layerWeights.ContainsKey(layerIndex) ? layerWeights[layerIndex] : 1f; }
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// In this stub isPlaying is a writable field that stays true after Play until something
        /// clears it. Unity's isPlaying is read-only and turns false once the system stops.
        /// </summary>
        public bool isPlaying;

        public void Play() { isPlaying = true; }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// As with ParticleSystem here, the flag stays set after Play, whereas Unity's AudioSource
        /// reports false once the clip ends.
        /// </summary>
        public bool isPlaying;

        public void Play() { isPlaying = true; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public Vector3[] normals;
        public Vector2[] uv;
        public Color[] colors;
        public int[] triangles;

        public Mesh() { Clear(); }

        public void Clear()
        {
            vertices = new Vector3[0];
            normals = new Vector3[0];
            uv = new Vector2[0];
            colors = new Color[0];
            triangles = new int[0];
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    // An orthographic camera looking along its own z axis.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>
        /// Returns the first camera found, ignoring tags and enabled state; Unity returns the first
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(); } }

        // z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float halfWidth = orthographicSize * Screen.width / Screen.height;
            Vector3 local = new Vector3((p.x / Screen.width * 2f - 1f) * halfWidth, (p.y / Screen.height * 2f - 1f) * orthographicSize, p.z);
            return transform.position + transform.rotation * local;
        }
    }

    public struct Keyframe
    {
        public float time, value;

        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    // Straight lines between the keys, held flat before the first and after the last.
    public class AnimationCurve
    {
        readonly Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public float Evaluate(float time)
        {
            int i = 1;
            while (i < keys.Length - 1 && time > keys[i].time) i++;
            Keyframe a = keys[i - 1], b = keys[i];
            return Mathf.Lerp(a.value, b.value, (time - a.time) / (b.time - a.time));
        }
    }
}
