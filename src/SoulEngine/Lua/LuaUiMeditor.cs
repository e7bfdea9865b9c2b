/*
 * A UiMediator whose behaviour comes from a Lua script. RegisterToLuaTable runs the named script
 * through the LuaManager and expects a table back. It sets transform, gameObject, this mediator
 * and the owning panel's table into that table, caches its Awake, Start, Update and OnDestroy
 * functions, and then calls Awake. The Unity lifecycle overrides run the base first and then the
 * cached Lua function, when there is one.
 */
using SoulEngine.UI;
using UnityEngine;
using XLua;

namespace SoulEngine.Lua
{
    public class LuaUiMeditor : UiMediator
    {
        public LuaTable LuaScript
        {
            get; private set;
        }

        protected LuaFunction AwakeFunction;
        protected LuaFunction StartFunction;
        protected LuaFunction UpdateFunction;
        protected LuaFunction OnDestroyFunction;
        public string LuaScriptName;

        /// <summary>
        /// The Lua Awake isn't called here, because the script is only known after
        /// RegisterToLuaTable, which calls it instead.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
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

        public void RegisterToLuaTable(string luaFileName, LuaTable panel)
        {
            LuaScriptName = luaFileName;
            object[] luaScript = UnitySingleton<LuaManager>.Instance.DoString(luaFileName);
            LuaScript = luaScript[0] as LuaTable;
            if (LuaScript == null)
            {
                Log.Error("lua script no table callback...." + luaFileName);
            }
            else
            {
                LuaScript.Set("transform", transform);
                LuaScript.Set("gameObject", gameObject);
                LuaScript.Set("UiMediator",this);
                LuaScript.Set("Panel", panel);

                LuaScript.Get("Awake", out AwakeFunction);
                LuaScript.Get("Start", out StartFunction);
                LuaScript.Get("Update", out UpdateFunction);
                LuaScript.Get("OnDestroy", out OnDestroyFunction);
            }
            // When the script returns no table the hooks are never read, so only the error is
            // logged and no Lua Awake runs.
            if (AwakeFunction != null)
            {
                AwakeFunction.Call();
            }
        }

    }
}
