/*
 * Reads every TextAsset under the Resources folder Lua into a name-to-text map and runs a script
 * by name in one Lua environment, made on first use. LoadLuaFiles must run before DoString can
 * find any script. A missing name logs an error, and both that and a null result give a
 * one-element array holding null.
 */
using System.Collections.Generic;
using UnityEngine;
using XLua;

namespace SoulEngine.Lua
{
    /// <summary>
    /// Holds the one Lua environment and the Lua scripts read from Resources/Lua, by name.
    /// </summary>
    public class LuaManager : MonoBehaviour
    {
        private LuaEnv _luaEnv;
        private readonly Dictionary<string, string> _scripts = new Dictionary<string, string>();

        public void LoadLuaFiles()
        {
            foreach (var asset in Resources.LoadAll<TextAsset>("Lua"))
            {
                // A name such as "Foo.lua" is stored as "Foo", so callers look scripts up without
                // the extension.
                var name = asset.name.EndsWith(".lua") ? asset.name.Substring(0, asset.name.Length - 4) : asset.name;
                _scripts[name] = asset.text;
            }
        }

        public LuaEnv GetLuaEnv()
        {
            return _luaEnv ?? (_luaEnv = new LuaEnv());
        }

        public object[] DoString(string name)
        {
            string text;
            if (!_scripts.TryGetValue(name, out text))
            {
                Log.Error("lua script not found: " + name);
                return new object[] { null };
            }
            return GetLuaEnv().DoString(text, name) ?? new object[] { null };
        }
    }
}
