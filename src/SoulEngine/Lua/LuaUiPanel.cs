/*
 * A UiPanel driven by a Lua script named after its GameObject. Awake turns panel methods into
 * delegates and registers the script, which must return a table. Registration sets those delegates
 * and the panel references into the table and caches its hook functions, after which Awake calls
 * the Lua Awake. Each lifecycle and UI override runs the base behaviour first and then the
 * matching Lua function, if the script defined one.
 */
using System;
using SoulEngine.UI;
using UnityEngine;
using XLua;


namespace SoulEngine.Lua
{
    public class LuaUiPanel : UiPanel
    {
        public LuaTable LuaScript
        {
            get;
            private set;
        }

        protected LuaFunction AwakeFunction;
        protected LuaFunction StartFunction;
        protected LuaFunction UpdateFunction;
        protected LuaFunction OnDestroyFunction;
        protected LuaFunction BtnClickFunction;

        /// <summary>
        /// Panel methods kept as typed delegates so the Lua table can store callable functions.
        /// They are filled in Awake before registration, which is what sets them into the table.
        /// </summary>
        protected Func<string, object[], UiPanel> NewPanelFunction;
        protected Func<string, object[], UiPanel> NewChildPanelFunction;
        protected Func<string, UiPanel> GetChildPanelFunction;
        protected Func<string, LuaTable> AddUiMediatorFunction;
        protected LuaFunction ShowFunction;
        protected LuaFunction HideFunction;
        protected LuaFunction CloseFunction;
        protected Action HideAllChildPanelFunction;
        public string LuaScriptName;

        protected override void Awake()
        {
            base.Awake();
            NewPanelFunction = NewPanel;
            NewChildPanelFunction = NewChildPanel;
            GetChildPanelFunction = GetChildPanel;
            AddUiMediatorFunction = AddUiMediator;
            HideAllChildPanelFunction = HideAllChildPanel;
            // The Lua file loaded is the GameObject's name, so the object must be named after its
            // script.
            RegisterToLuaTable(gameObject.name);
            if (AwakeFunction != null)
            {
                AwakeFunction.Call();
            }
        }

        protected override void Start()
        {
            base.Start();
            if (StartFunction != null)
            {
                StartFunction.Call();
            }
        }

        protected override void Update()
        {
            base.Update();
            if (UpdateFunction != null)
            {
                UpdateFunction.Call();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (OnDestroyFunction != null)
            {
                OnDestroyFunction.Call();

            }
        }


        /// <summary>
        /// The clicked button's GameObject is passed to the Lua BtnClick.
        /// </summary>
        public override void BtnClick(GameObject btn)
        {
            base.BtnClick(btn);
            if (BtnClickFunction != null)
            {
                BtnClickFunction.Call(btn);
            }
        }

        public override void Show()
        {
            base.Show();
            if (ShowFunction != null)
            {
                ShowFunction.Call();
            }
        }

        public override void Hide()
        {
            base.Hide();
            if(HideFunction != null)
            {
                HideFunction.Call();
            }
        }

        /// <summary>
        /// The Lua Close runs after the base close, whatever isAssetBundle is.
        /// </summary>
        public override void Close(bool isAssetBundle = true)
        {
            base.Close(isAssetBundle);
            if (CloseFunction != null)
            {
                CloseFunction.Call();
            }
        }

        /// <summary>
        /// 以当前的panel作为关联来添加
        /// </summary>
        public LuaTable AddUiMediator(string mediatorName)
        {
            // The new mediator gets this panel's table as its Panel and runs its Lua Awake before
            // the mediator's table is returned. The result is null if that script returns no
            // table.
            LuaUiMeditor ui = gameObject.AddComponent<LuaUiMeditor>();
            ui.RegisterToLuaTable(mediatorName,LuaScript);
            return ui.LuaScript;
        }
        public void RegisterToLuaTable(string luaFileName)
        {
            LuaScriptName = luaFileName;
            object[] luaScript = UnitySingleton<LuaManager>.Instance.DoString(luaFileName);


            LuaScript = luaScript[0] as LuaTable;
            if (LuaScript == null)
            {
                Log.Error("lua script no table callback...." + luaFileName);
                // Returning here leaves the hooks unread, so the overrides run only their base
                // behaviour.
                return;
            }
            LuaScript.Set("NewPanel", NewPanelFunction);
            LuaScript.Set("NewChildPanel", NewChildPanelFunction);
            LuaScript.Set("GetChildPanel", GetChildPanelFunction);
            LuaScript.Set("HideAllChildPanel", HideAllChildPanelFunction);
            LuaScript.Set("AddUiMediator", AddUiMediatorFunction);
            LuaScript.Set("transform", transform);
            LuaScript.Set("gameObject", gameObject);
            // Args and ParentPanel are stored as they are now, and UIComponents as a new table
            // built from its current entries. Later reassignment on the panel doesn't reach the
            // script.
            LuaScript.Set("Args", Args);
            LuaScript.Set("UiPanel", this);
            LuaScript.Set("UIComponents", UIComponents.ToLuaTable());
            LuaScript.Set("ParentPanel", ParentPanel);

            // A function the script doesn't define reads back as null, which each override checks
            // before calling.
            LuaScript.Get("Awake", out AwakeFunction);
            LuaScript.Get("Start", out StartFunction);
            LuaScript.Get("Update", out UpdateFunction);
            LuaScript.Get("OnDestroy", out OnDestroyFunction);

            LuaScript.Get("BtnClick", out BtnClickFunction);

            LuaScript.Get("Show", out ShowFunction);
            LuaScript.Get("Hide", out HideFunction);
            LuaScript.Get("Close", out CloseFunction);

        }

    }
}
