using SoulEngine.Lua;
using UnityEngine;

namespace SoulEngine.UI
{
    public class UiManager : MonoBehaviour
    {
        public void Init()
        {
            GameObject root = new GameObject("UiRoot");
            DontDestroyOnLoad(root);
            UiRoot.uiRoot = root.AddComponent<UiRoot>();

            GameObject canvas = new GameObject("UiCanvas", typeof(RectTransform));
            canvas.transform.SetParent(root.transform);
            UiRoot.uiRoot.UiCanvas = canvas.AddComponent<UiCanvas>();
            UiRoot.uiRoot.UiCanvas.Canvas = canvas.AddComponent<Canvas>();
            canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
            canvas.AddComponent<UnityEngine.UI.GraphicRaycaster>();
        }

        /// <summary>
        /// Makes the panel from the prefab UI/name under parent (or the canvas), with its Lua script
        /// named like the panel. Args and ParentPanel are set before the panel wakes.
        /// </summary>
        public UiPanel NewPanel(string name, object[] args, UiPanel parent = null)
        {
            Transform parentTransform = parent != null ? parent.transform : UiRoot.uiRoot.UiCanvas.transform;
            GameObject obj = Instantiate(SResources.Load("UI/" + name) as GameObject, parentTransform);
            obj.name = name;
            obj.SetActive(false);
            UiPanel panel = obj.AddComponent<LuaUiPanel>();
            panel.Args = args;
            panel.ParentPanel = parent;
            obj.SetActive(true);
            return panel;
        }
    }
}
