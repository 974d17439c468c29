// Stand-in for Unity's value-holding components and assets: Camera (orthographic viewport maths,
// Camera.main by the MainCamera tag), Renderer/SpriteRenderer/LineRenderer, Sprite, Material,
// Shader, Animator (holds its parameters; triggers and Play log one line), AudioSource (Play logs
// one line) and AudioClip. Nothing is drawn or played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; } = true;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public int pixelWidth => (int)(Screen.width * rect.width);
        public int pixelHeight => (int)(Screen.height * rect.height);
        public float aspect => pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f;

        public static Camera main
        {
            get
            {
                foreach (var go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    var c = go.GetComponent<Camera>();
                    if (c != null && c.enabled)
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Uses only the orthographic formula around the transform's position and ignores its
        /// rotation and the orthographic flag; Unity projects through the camera's real view, so a
        /// rotated or perspective camera gives other points there.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var p = transform.position;
            return new Vector3(p.x + (v.x - 0.5f) * 2f * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2f * orthographicSize, p.z + v.z);
        }

    }

    public sealed class Sprite : Object
    {
    }

    public sealed class Shader : Object
    {
        public Shader(string name) => this.name = name;

        /// <summary>
        /// Always returns a new Shader with the given name, unlike Unity, which returns null for a
        /// shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader(name);
    }

    public class Material : Object
    {
        [NonSerialized] readonly Dictionary<string, object> props = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (var kv in source.props)
            {
                props[kv.Key] = kv.Value;
            }
        }

        public Shader shader { get; set; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        public void SetColor(string name, Color value) => props[name] = value;
        public Color GetColor(string name) => props.TryGetValue(name, out var v) && v is Color c ? c : Color.white;
        public void SetFloat(string name, float value) => props[name] = value;
        public float GetFloat(string name) => props.TryGetValue(name, out var v) && v is float f ? f : 0f;
    }

    public class Renderer : Component
    {
        Material mat;

        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }

        /// <summary>Like Unity, the first read makes a per-renderer copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (mat == null && sharedMaterial != null)
                {
                    mat = new Material(sharedMaterial);
                }
                return mat;
            }
            set
            {
                mat = value;
                sharedMaterial = value;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];

        public int positionCount
        {
            get => points.Length;
            set => Array.Resize(ref points, Math.Max(0, value));
        }

        public void SetPosition(int index, Vector3 position) => points[index] = position;
    }

    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public float speed { get; set; } = 1f;
        public string currentState { get; private set; } = "";

        void Put(string name, object value) => parameters[name] = value;

        public void SetBool(string name, bool value) => Put(name, value);
        public void SetFloat(string name, float value) => Put(name, value);
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0f;

        /// <summary>
        /// Layer and normalizedTime are ignored, and the state name is only recorded and logged;
        /// Unity starts that state on the given layer at that normalized time.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            currentState = stateName;
            Debug.Log("[Animator] " + name + " play " + stateName);
        }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }

        public void Play()
        {
            Debug.Log("[Audio] " + name + " plays " + (clip != null ? clip.name : "nothing") + (loop ? " (loop)" : ""));
        }
    }
}
