// Stand-in for the Unity engine: UnityEngine.UI, UnityEngine.SceneManagement, UnityEngine.EventSystems,
// UnityEngine.Assertions and TMPro, with the values they keep as Unity does.
using System;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable { }

    public class ToggleGroup : Behaviour { }

    public class Toggle : Selectable
    {
        bool on;
        public ToggleGroup group;
        /// <summary>Turning one on turns the others of its group off.</summary>
        public bool isOn
        {
            get => on;
            set
            {
                on = value;
                if (!value || group == null) return;
                foreach (var go in Engine.All())
                    if (go.GetComponent<Toggle>() is Toggle other && other != this && other.group == group) other.on = false;
            }
        }
    }

    public class Slider : Selectable
    {
        float max = 1, val;
        public float maxValue { get => max; set { max = value; this.value = val; } }
        /// <summary>Clamped to 0..maxValue.</summary>
        public float value { get => val; set => val = Math.Clamp(value, 0, Math.Max(0, max)); }
    }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition = 1;
    }

    public class ContentSizeFitter : Behaviour
    {
        public void SetLayoutHorizontal() { }
        public void SetLayoutVertical() { }
    }

    public class HorizontalLayoutGroup : Behaviour
    {
        public TextAnchor childAlignment;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly string sceneName;
        internal Scene(string name) { sceneName = name; }
        public string name => sceneName;
        public static bool operator ==(Scene a, Scene b) => a.sceneName == b.sceneName;
        public static bool operator !=(Scene a, Scene b) => !(a == b);
        public override bool Equals(object o) => o is Scene s && s == this;
        public override int GetHashCode() => sceneName?.GetHashCode() ?? 0;
    }

    public static class SceneManager
    {
        internal static Scene active;
        public static Scene GetActiveScene() => active;
        /// <summary>The loaded scene of that name, else an invalid scene.</summary>
        public static Scene GetSceneByName(string name) => active.name == name ? active : default;
        /// <summary>The scene is built at the end of this frame and the operation is done a frame later.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Engine.pendingLoad = new AsyncOperation { sceneName = sceneName };
            return Engine.pendingLoad;
        }
    }
}

// Only imported by the scripts: a namespace needs a type to exist.
namespace UnityEngine.EventSystems { class Imported { } }

namespace UnityEngine.Assertions { class Imported { } }

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
        public float fontSize = 36;
    }

    public class TMP_InputField : UnityEngine.UI.Selectable
    {
        public string text = "";
    }
}
