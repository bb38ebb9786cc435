// Stand-in for the Unity engine: rendering and UI components (nothing is drawn: there is no renderer), UI events,
// and scene loading through builders that the host registers. Not Unity's code.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
    }

    public class AudioListener : Behaviour { }

    public class Material : Object
    {
        public Color color = Color.white;
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material(Material source = null)
        {
            if (source != null) { color = source.color; name = source.name; colors = new Dictionary<string, Color>(source.colors); }
        }

        public void SetColor(string propertyName, Color value)
        {
            if (propertyName == "_Color") color = value;
            else colors[propertyName] = value;
        }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        Material instance;

        /// <summary>This renderer's own copy of its material, made on first use, as in Unity.</summary>
        public Material material
        {
            get
            {
                if (instance == null || instance != sharedMaterial) sharedMaterial = instance = new Material(sharedMaterial);
                return instance;
            }
            set => sharedMaterial = value;
        }
    }

    public class MeshRenderer : Renderer { }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action call) => listeners.Add(call);
        public void Invoke() { foreach (Action call in listeners.ToArray()) Engine.Guard(call); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.black;
    }

    public class Image : Behaviour { }

    public class Slider : Behaviour
    {
        public float maxValue = 1;
        float current;
        /// <summary>
        /// The lower bound is fixed at 0 here, unlike Unity's Slider, which clamps to a settable
        /// minValue and raises onValueChanged on each change.
        /// </summary>
        public float value { get => current; set => current = Mathf.Clamp(value, 0, maxValue); }
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    /// <summary>
    /// Unity also has LoadSceneMode.Additive, which this stub lacks.
    /// </summary>
    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static Scene active;
        static int pending = -1;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>The host registers the scenes of the build in their order, each with the code that makes it.</summary>
        public static void Add(string name, Action build) => scenes.Add((name, build));

        public static Scene GetActiveScene() => active;
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;
        /// <summary>
        /// An unknown name gives -1, so nothing loads and no error is raised, unlike Unity, which
        /// logs an error.
        /// </summary>
        public static void LoadScene(string sceneName) => pending = scenes.FindIndex(s => s.name == sceneName);

        internal static void Reset()
        {
            scenes.Clear();
            sceneLoaded = null;
            pending = -1;
            active = default;
        }

        // A load asked for in one frame happens at the start of the next.
        internal static void LoadPending()
        {
            if (pending < 0) return;
            int index = pending;
            pending = -1;
            foreach (GameObject g in Engine.objects.ToArray()) if (g.transform.parent == null && !g.keep) Engine.Kill(g);
            active = new Scene { name = scenes[index].name, buildIndex = index };
            Engine.loadTime = Time.time;
            Engine.Build(scenes[index].build);
            Engine.Guard(() => sceneLoaded?.Invoke(active, LoadSceneMode.Single));
        }
    }
}
