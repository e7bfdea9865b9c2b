using UnityEngine;

namespace SoulEngine
{
    /// <summary>
    /// The root of the game's UI, made by UiManager.Init.
    /// </summary>
    public class UiRoot : MonoBehaviour
    {
        public static UiRoot uiRoot;
        public UiCanvas UiCanvas;
    }

    /// <summary>
    /// The screen-sized canvas that panels and arrows go under.
    /// </summary>
    public class UiCanvas : MonoBehaviour
    {
        public Canvas Canvas;
    }
}
