/*
 * Converts SoulEngine.LoadType between C# and the Lua stack. Pushing writes it as a plain integer,
 * and reading accepts either a boxed C# object (userdata) or an integer.
 */
using System;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    // Generated pushers for the value types the wraps hand to Lua.
    public partial class ObjectTranslator
    {
        public void PushSoulEngineLoadType(IntPtr L, SoulEngine.LoadType val)
        {
            LuaAPI.xlua_pushinteger(L, (int)val);
        }

        public void Get(IntPtr L, int index, out SoulEngine.LoadType val)
        {
            val = LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA
                ? (SoulEngine.LoadType)FastGetCSObj(L, index) : (SoulEngine.LoadType)LuaAPI.xlua_tointeger(L, index);
        }
    }
}
