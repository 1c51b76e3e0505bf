// Stand-in for Unity's rendering, animation, audio and physics-2D components (UnityEngine): they keep their state and draw, play or collide nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        private Shader()
        {
        }

        // One shader a name, so two finds of the same name are the same object.
        public static Shader Find(string name)
        {
            Shader shader;
            if (!s_Shaders.TryGetValue(name, out shader))
                s_Shaders[name] = shader = new Shader { name = name };
            return shader;
        }
    }

    public class Material : Object
    {
        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; set; }
    }

    public class Sprite : Object
    {
    }

    // A placeholder clip is silent and 30 s long.
    public class AudioClip : Object
    {
        public float length { get; internal set; } = 30f;
    }

    public class AudioSource : Behaviour
    {
    }

    public class Camera : Behaviour
    {
    }

    public class Renderer : Component
    {
        public int sortingOrder { get; set; }
        public Material material { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class LineRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
    }

    public class PolygonCollider2D : Collider2D
    {
        private readonly Vector2[] m_Path = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

        // The one path is the default unit square around the collider's origin.
        public Vector2[] GetPath(int index)
        {
            return (Vector2[])m_Path.Clone();
        }
    }

    public class AnimationState
    {
        public float speed = 1f;
        public float time;
        // No clip is loaded, so a state lasts nothing.
        public float length;
    }

    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!m_States.TryGetValue(name, out state))
                    m_States[name] = state = new AnimationState();
                return state;
            }
        }

        // No clip is loaded and nothing is drawn, so playing changes nothing.
        public bool Play()
        {
            return true;
        }

        public bool Play(string animation)
        {
            return true;
        }

        // Stops and rewinds every state.
        public void Stop()
        {
            foreach (AnimationState state in m_States.Values)
                state.time = 0;
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string m_Name;

        public AnimatorStateInfo(string name)
        {
            m_Name = name;
        }

        public bool IsName(string name)
        {
            return m_Name == name;
        }
    }

    public class Animator : Behaviour
    {
        private string m_State;

        public float speed { get; set; } = 1f;

        public void Play(string stateName)
        {
            m_State = stateName;
        }

        // The trigger's transition is taken at once: its state is the current one.
        public void SetTrigger(string name)
        {
            m_State = name;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(m_State);
        }
    }

    public class ParticleSystem : Component
    {
        private MinMaxGradient m_StartColor = new MinMaxGradient { colorMin = Color.white, colorMax = Color.white };

        public struct MinMaxGradient
        {
            public Color colorMin;
            public Color colorMax;
        }

        // A view of the system's settings: setting through a copy changes the system, as in Unity.
        public struct MainModule
        {
            private readonly ParticleSystem m_System;

            public MainModule(ParticleSystem system)
            {
                m_System = system;
            }

            public MinMaxGradient startColor
            {
                get { return m_System.m_StartColor; }
                set { m_System.m_StartColor = value; }
            }
        }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
