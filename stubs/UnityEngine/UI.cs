// Stand-in for the Unity engine (UnityEngine, .UI, .Events, .EventSystems, .SceneManagement): UI state, fonts, events.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public enum FontStyle { Normal }

    /// <summary>
    /// Unlike Unity's Canvas, this one has no render mode, sorting or scaling settings.
    /// </summary>
    public class Canvas : Behaviour { }

    public struct CharacterInfo
    {
        public int advance;
    }

    /// <summary>Glyph advance: size / 2 rounded half up for chars up to U+2E80, the full size above (CJK).</summary>
    public class Font : Object
    {
        readonly HashSet<(char, int, FontStyle)> requested = new HashSet<(char, int, FontStyle)>();
        public Font(string name) { this.name = name; }

        public void RequestCharactersInTexture(string characters, int size = 0, FontStyle style = FontStyle.Normal)
        {
            foreach (char c in characters) requested.Add((c, size, style));
        }

        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size = 0, FontStyle style = FontStyle.Normal)
        {
            info = default;
            if (!requested.Contains((ch, size, style))) return false;
            info.advance = ch > 0x2E80 ? size : (size + 1) / 2;
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        static readonly Font arial = new Font("Arial");
        public string text = "";
        public Font font = arial;
        public int fontSize = 14;
        public Text() { color = new Color(0.19607843f, 0.19607843f, 0.19607843f); }
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        [NonSerialized] public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class GraphicRaycaster : MonoBehaviour { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        /// <summary>
        /// Only AddListener and Invoke exist in this stub. Unity's UnityEvent also has
        /// RemoveListener, RemoveAllListeners and persistent listeners.
        /// </summary>
        public void Invoke()
        {
            foreach (UnityAction a in calls.ToArray()) a();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    /// <summary>
    /// Scene carries no data in this stub, so sceneLoaded listeners get an empty value with no name
    /// or handle, unlike Unity's Scene.
    /// </summary>
    public struct Scene { }

    /// <summary>
    /// There are no scene files: at the end of the frame LoadScene runs the builder the host put in UnityHost.Scenes
    /// (Single first destroys objects not kept by DontDestroyOnLoad), then raises sceneLoaded.
    /// </summary>
    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        internal static readonly List<(string, LoadSceneMode)> pending = new List<(string, LoadSceneMode)>();
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => pending.Add((sceneName, mode));

        internal static void Load()
        {
            foreach (var (name, mode) in pending.ToArray())
            {
                pending.RemoveAt(0);
                if (!UnityHost.Scenes.TryGetValue(name, out Action build))
                {
                    Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not in UnityHost.Scenes.");
                    continue;
                }
                if (mode == LoadSceneMode.Single)
                    foreach (GameObject g in UnityHost.objects.ToArray())
                        if (g.tr.p == null && !g.kept) UnityHost.DestroyNow(g);
                try
                {
                    build();
                    sceneLoaded?.Invoke(new Scene(), mode);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal static void Reset()
        {
            pending.Clear();
            sceneLoaded = null;
        }
    }
}
