using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SoulEngine.UI
{
    /// <summary>
    /// A UI panel: its named children, its buttons' clicks, and the child panels it opened.
    /// </summary>
    public class UiPanel : BaseBehaviour
    {
        public object[] Args;
        public UiPanel ParentPanel;
        public Dictionary<string, GameObject> UIComponents = new Dictionary<string, GameObject>();
        private List<UiPanel> childPanels = new List<UiPanel>();

        protected override void Awake()
        {
            base.Awake();
            foreach (Transform child in GetComponentsInChildren<Transform>(true))
            {
                if (child != transform && !UIComponents.ContainsKey(child.name))
                {
                    UIComponents.Add(child.name, child.gameObject);
                }
            }
            foreach (Button button in GetComponentsInChildren<Button>(true))
            {
                GameObject btn = button.gameObject;
                button.onClick.AddListener(() => BtnClick(btn));
            }
        }

        public virtual void BtnClick(GameObject btn)
        {
        }

        public virtual void Show()
        {
            gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Destroys the panel. Nothing is loaded from asset bundles, so there is nothing to unload.
        /// </summary>
        public virtual void Close(bool isAssetBundle = true)
        {
            if (ParentPanel != null)
            {
                ParentPanel.childPanels.Remove(this);
            }
            Destroy(gameObject);
        }

        public UiPanel NewPanel(string name, object[] args)
        {
            return UnitySingleton<UiManager>.Instance.NewPanel(name, args);
        }

        public UiPanel NewChildPanel(string name, object[] args)
        {
            UiPanel panel = UnitySingleton<UiManager>.Instance.NewPanel(name, args, this);
            childPanels.Add(panel);
            return panel;
        }

        public UiPanel GetChildPanel(string name)
        {
            return childPanels.Find(panel => panel.name == name);
        }

        public void HideAllChildPanel()
        {
            childPanels.ForEach(panel => panel.Hide());
        }
    }

    /// <summary>
    /// A script on a panel's UI object; LuaUiMeditor gives it its Lua behaviour.
    /// </summary>
    public class UiMediator : BaseBehaviour
    {
    }
}
