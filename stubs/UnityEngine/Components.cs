// Stand-in for the Unity engine: assets (Sprite, Texture2D, RenderTexture) and the built-in components
// (Camera, Animation, Animator, AudioSource, ParticleSystem, renderers, ...). They hold their state and
// draw nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7 }

    public class RenderTexture : Texture
    {
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width; this.height = height; this.depth = depth; this.format = format;
        }
        public void Release() { }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // Only the texture's name is kept: the rect and pivot are ignored and the sprite holds
            // no texture, unlike Unity's, which shows that part of the texture.
            return new Sprite { name = texture != null ? texture.name : "" };
        }
    }

    public class Renderer : Component
    {
        public string sortingLayerName { get; set; } = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject g = GameObject.FindWithTag("MainCamera");
                // With no object tagged MainCamera this falls back to any camera found, where
                // Unity gives null.
                return g != null ? g.GetComponent<Camera>() : FindObjectOfType<Camera>();
            }
        }
        public float orthographicSize { get; set; } = 5f;
        public RenderTexture targetTexture { get; set; }
        public int cullingMask { get; set; } = -1;
    }

    public class AnimationState
    {
        public float speed = 1f;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationState this[string name]
        {
            get
            {
                // An unknown name makes a new state here, where Unity gives null; Play below
                // likewise reports success for any clip name.
                if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState();
                return s;
            }
        }
        public bool Play(string animation) { return true; }
        public void CrossFade(string animation) { }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void Play(string stateName) { }
        public void Play(string stateName, int layer, float normalizedTime) { }
        public void SetTrigger(string name) { }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
    }

    public class AudioSource : Behaviour
    {
        public bool playOnAwake { get; set; } = true;
        public void Play() { }
    }

    public class AudioListener : Behaviour { public static float volume { get; set; } = 1f; }

    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            internal ParticleSystem system;
            public float duration { get { return system.duration; } }
        }
        public MainModule main { get { return new MainModule { system = this }; } }
        public float duration { get; set; } = 1f;
        public void Play(bool withChildren) { }
        public void Stop(bool withChildren) { }
    }

    public struct Particle
    {
        public Vector3 position { get; set; }
        public float energy { get; set; }
        public float startEnergy { get; set; }
    }

    public class ParticleEmitter : Component
    {
        public float minSize { get; set; }
        public float maxSize { get; set; }
        public Vector3 rndVelocity { get; set; }
        public Particle[] particles { get; set; } = new Particle[0];
    }

    public class EllipsoidParticleEmitter : ParticleEmitter { }

    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
    }

    public class Canvas : Behaviour { }

    public class GUILayoutOption { }

    /// <summary>IMGUI has nothing to draw on here: a frame's labels and fields are written to standard output when they change.</summary>
    public static class GUILayout
    {
        static List<string> shown = new List<string>(), drawing = new List<string>();
        /// <summary>
        /// Gives back the text it was given unchanged, as no typing reaches this field.
        /// </summary>
        public static string TextField(string text, params GUILayoutOption[] options) { drawing.Add(text); return text; }
        internal static void EndFrame()
        {
            if (drawing.Count > 0 && !drawing.SequenceEqual(shown)) foreach (string t in drawing) Console.WriteLine("[GUI] " + t);
            shown = drawing;
            drawing = new List<string>();
        }
    }
}
