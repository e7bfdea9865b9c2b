/*
 * Binds a Lua table's functions to Unity lifecycle and physics messages. RegisterToLuaTable runs a
 * script through LuaManager and takes its first return value as the table. It puts transform,
 * gameObject and this component into that table, reads each callback by name, and then calls Awake
 * at once. The overridden lifecycle methods call the base method first and then the matching Lua
 * function if one was found. The physics messages pass on the Collision or Collider they receive.
 * Until registration sets the function fields, messages are not forwarded to Lua.
 */
using UnityEngine;
using XLua;

namespace SoulEngine.Lua
{
    public class LuaBehaviour : BaseBehaviour
    {
        protected LuaFunction AwakeFunction;
        protected LuaFunction StartFunction;
        protected LuaFunction UpdateFunction;
        protected LuaFunction FixedUpdateFunction;
        protected LuaFunction OnEnableFunction;
        protected LuaFunction OnDisableFunction;
        protected LuaFunction OnDestroyFunction;
        protected LuaFunction OnCollisionEnterFunction;
        protected LuaFunction OnCollisionStayFunction;
        protected LuaFunction OnCollisionExitFunction;
        protected LuaFunction OnTriggerEnterFunction;
        protected LuaFunction OnTriggerStayFunction;
        protected LuaFunction OnTriggerExitFunction;
        public string LuaScriptName;

        public LuaTable LuaScript { get; private set; }

        /// <summary>
        /// The Lua Awake is not called here; it runs at the end of RegisterToLuaTable, after the
        /// function fields have been filled.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Start()
        {
            base.Start();
            StartFunction?.Call();
        }

        protected override void Update()
        {
            base.Update();
            UpdateFunction?.Call();
        }

        protected override void FixedUpdate()
        {
            base.FixedUpdate();
            FixedUpdateFunction?.Call();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            OnEnableFunction?.Call();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            OnDisableFunction?.Call();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            OnDestroyFunction?.Call();
        }

        /// <summary>
        /// These are plain methods, not overrides, and Unity finds them by name. Collision messages
        /// pass the Collision to Lua, and trigger messages pass the Collider.
        /// </summary>
        protected void OnCollisionEnter(Collision col)
        {
            OnCollisionEnterFunction?.Call(col);
        }
        protected void OnCollisionStay(Collision col)
        {
            OnCollisionStayFunction?.Call(col);
        }
        protected void OnCollisionExit(Collision col)
        {
            OnCollisionExitFunction?.Call(col);
        }
        protected void OnTriggerEnter(Collider col)
        {
            OnTriggerEnterFunction?.Call(col);
        }
        protected void OnTriggerStay(Collider col)
        {
            OnTriggerStayFunction?.Call(col);
        }
        protected void OnTriggerExit(Collider col)
        {
            OnTriggerExitFunction?.Call(col);
        }

        public void RegisterToLuaTable(string luaFileName)
        {
            LuaScriptName = luaFileName;
            var result = UnitySingleton<LuaManager>.Instance.DoString(luaFileName);
            // The cast yields null when the script's first return value is not a table, which
            // sends control to the error branch.
            LuaScript = result[0] as LuaTable;

            if (LuaScript == null)
            {
                Log.Error("lua script no table callback...." + luaFileName);
            }
            else
            {
                // These are set before the Get calls and the Awake call, so every Lua callback can
                // reach its transform, GameObject and owning component.
                LuaScript.Set("transform", transform);
                LuaScript.Set("gameObject", gameObject);
                LuaScript.Set("LuaBehaviour", this);

                // A name the table lacks leaves its field empty, and the ?.Call guards then skip
                // that callback.
                LuaScript.Get("Awake", out AwakeFunction);
                LuaScript.Get("Start", out StartFunction);
                LuaScript.Get("Update", out UpdateFunction);
                LuaScript.Get("FixedUpdate", out FixedUpdateFunction);
                LuaScript.Get("OnEnable", out OnEnableFunction);
                LuaScript.Get("OnDisable", out OnDisableFunction);
                LuaScript.Get("OnDestroy", out OnDestroyFunction);
                LuaScript.Get("OnCollisionEnter", out OnCollisionEnterFunction);
                LuaScript.Get("OnCollisionStay", out OnCollisionStayFunction);
                LuaScript.Get("OnCollisionExit", out OnCollisionExitFunction);
                LuaScript.Get("OnTriggerEnter", out OnTriggerEnterFunction);
                LuaScript.Get("OnTriggerStay", out OnTriggerStayFunction);
                LuaScript.Get("OnTriggerExit", out OnTriggerExitFunction);
            }

            // This call sits outside the else, so after a failed load it runs only if an earlier
            // registration set AwakeFunction.
            AwakeFunction?.Call();
        }
    }
}
