/*
 * Bridges C# callbacks to Lua functions and moves C# data into Lua tables. LuaDelegete holds one
 * Lua function and, through GetDelegate, hands out a C# delegate of the type a caller expects,
 * bound by reflection to the matching CallBack overload, which passes its argument on to Lua.
 * LuaTool adds GameObject extensions that attach or find LuaBehaviour components by script name,
 * and collection extensions that build tables inside the Lua environment owned by the LuaManager
 * singleton.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SoulEngine.Net;
using UnityEngine;
using XLua;

namespace SoulEngine.Lua
{
    internal class LuaDelegete
    {
        private LuaFunction _callBackLuaFunction;
        public LuaDelegete(LuaFunction callBack)
        {
            _callBackLuaFunction = callBack;
        }

        /// <summary>
        /// Chooses a delegate type from the argument type, and Delegate.CreateDelegate then binds
        /// the instance method named CallBack whose signature fits it. Returns null when no Lua
        /// function was given. Boolean, Vector2, Vector3 and GameObject get UnityAction delegates,
        /// and the others get Action. Any type not listed falls through to a parameterless Action,
        /// so the Lua function then receives no arguments.
        /// </summary>
        public Delegate GetDelegate(Type type)
        {
            if (_callBackLuaFunction == null) return null;
            if (type == typeof (string))
            {
                return Delegate.CreateDelegate(typeof(Action<string>), this, "CallBack");
            }
            if (type == typeof (float))
            {
                return Delegate.CreateDelegate(typeof(Action<float>), this, "CallBack");
            }
            if (type == typeof (int))
            {
                return Delegate.CreateDelegate(typeof(Action<int>), this, "CallBack");
            }
            if (type == typeof (WWW))
            {
                return Delegate.CreateDelegate(typeof(Action<WWW>), this, "CallBack");
            }
            if (type == typeof (JoystickData))
            {
                return Delegate.CreateDelegate(typeof(Action<JoystickData>), this, "CallBack");
            }
            if (type == typeof(Boolean))
            {
                return Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction<Boolean>), this, "CallBack");
            }
            if (type == typeof(Vector2))
            {
                return Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction<Vector2>), this, "CallBack");
            }
            if (type == typeof(Vector3))
            {
                return Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction<Vector3>), this, "CallBack");
            }
            if (type == typeof(GameObject))
            {
                return Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction<GameObject>), this, "CallBack");
            }
            if (type == typeof(SReadPacket))
            {
                return Delegate.CreateDelegate(typeof(Action<SReadPacket>), this, "CallBack");
            }
            // TweenCallback takes no parameters, so it binds to the parameterless CallBack.
            if (type == typeof(DG.Tweening.TweenCallback))
            {
                return Delegate.CreateDelegate(typeof(DG.Tweening.TweenCallback), this, "CallBack");
            }
            return Delegate.CreateDelegate(typeof(Action), this, "CallBack");
        }

        /// <summary>
        /// Each overload forwards its one argument, or none, to the Lua function. A type added to
        /// GetDelegate needs a matching overload here, or CreateDelegate throws when it can't bind.
        /// </summary>
        public void CallBack()
        {
            _callBackLuaFunction.Call();
        }

        public void CallBack(string arg)
        {
            _callBackLuaFunction.Call(arg);
        }
        public void CallBack(float arg)
        {
            _callBackLuaFunction.Call(arg);
        }
        public void CallBack(int arg)
        {
            _callBackLuaFunction.Call(arg);
        }

        public void CallBack(bool arg)
        {
            _callBackLuaFunction.Call(arg);
        }
        public void CallBack(Vector2 arg)
        {
            _callBackLuaFunction.Call(arg);
        }
        public void CallBack(Vector3 arg)
        {
            _callBackLuaFunction.Call(arg);
        }
        public void CallBack(GameObject arg)
        {
            _callBackLuaFunction.Call(arg);
        }
        public void CallBack(SReadPacket arg)
        {
            _callBackLuaFunction.Call(arg);
        }
        public void CallBack(WWW arg)
        {
            _callBackLuaFunction.Call(arg);
        }
        public void CallBack(JoystickData arg)
        {
            _callBackLuaFunction.Call(arg);
        }
    }
    public static class LuaTool
    {
        /// <summary>
        /// Returns the table the new component holds after registration. An object can carry
        /// several of these components, which GetLuaComponent tells apart by script name.
        /// </summary>
        public static LuaTable AddLuaComponent(this GameObject obj, string scriptName)
        {
            var luaScriptBehavior = obj.AddComponent<LuaBehaviour>();
            luaScriptBehavior.RegisterToLuaTable(scriptName);
            return luaScriptBehavior.LuaScript;
        }

        /// <summary>
        /// Returns the first component whose script name matches, or null if none does.
        /// </summary>
        public static LuaTable GetLuaComponent(this GameObject obj, string scriptName)
        {
            foreach (var comp in obj.GetComponents<LuaBehaviour>())
            {
                if (comp.LuaScriptName == scriptName)
                {
                    return comp.LuaScript;
                }
            }
            return null;
        }
        public static LuaTable ToLuaTable(this IEnumerable objs)
        {
            return CreateLuaTable(objs);
        }

        /// <summary>
        /// The overload is picked at compile time. An IList gets numbered entries, while an
        /// IDictionary, though also enumerable, keeps its own keys instead of being numbered entry
        /// by entry.
        /// </summary>
        public static LuaTable ToLuaTable(this IList objs)
        {
            return CreateLuaTable(objs);
        }

        public static LuaTable ToLuaTable(this IDictionary objs)
        {
            return CreateLuaTable(objs);
        }

        public static LuaTable CreateLuaTable()
        {
            // Runs the chunk "return {}" and takes its first return value, giving an empty table
            // owned by that Lua environment.
            return (LuaTable)UnitySingleton<LuaManager>.Instance.GetLuaEnv().DoString("return {}", "chunk", null)[0];
        }

        /// <summary>
        /// Keys are the position counted from 1, as Lua sequences are, so a list of three items gives
        /// keys 1 to 3 for ipairs and the length operator.
        /// </summary>
        public static LuaTable CreateLuaTable(IEnumerable objs)
        {
            LuaTable luaObjs = CreateLuaTable();
            var idx = 0;
            foreach (var objItem in objs)
            {
                luaObjs[idx + 1] = objItem;
                idx++;
            }
            return luaObjs;
        }

        public static LuaTable CreateLuaTable(IDictionary objs)
        {

            LuaTable luaObjs = CreateLuaTable();
            foreach (var key in objs.Keys)
            {
                luaObjs[key] = objs[key];
            }
            return luaObjs;
        }
    }
}
