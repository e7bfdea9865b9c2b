/*
 * Gives Lua scripts access to SoulEngine.SpriteAnimation through xLua. __Register puts two
 * methods, Set and Play, on the instance metatable, along with a getter and a setter for each of
 * nine fields, and puts a no-argument constructor on the class table. Each callback looks up the
 * ObjectTranslator for the calling Lua state and takes the target object from stack slot 1. It
 * then converts any argument from slot 2 onward to the C# type and performs the call or the field
 * access. Getters push one value and return 1, while methods and setters return 0. Any C#
 * exception becomes a Lua error carrying the exception text.
 */
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua.CSObjectWrap
{
    using System;
	using XLua;

    public class SoulEngineSpriteAnimationWrap
    {
        /// <summary>
        /// The 0, 2, 9, 9 passed to BeginObjectRegister equal the number of metamethods, methods,
        /// getters and setters registered below. Adding or removing a field means changing both the
        /// registration list and these counts. Each field name appears once under GETTER_IDX and
        /// once under SETTER_IDX, so all nine fields are both readable and writable from Lua.
        /// </summary>
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(SoulEngine.SpriteAnimation);
			Utils.BeginObjectRegister(type, L, translator, 0, 2, 9, 9, -1);
			
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Set", _m_Set);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Play", _m_Play);
			
			// Getter and setter names are the C# member names exactly, including _objs,
			// FinshCallBack and JiangeTime, so scripts must use these spellings.
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "loadType", _g_get_loadType);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "ResPath", _g_get_ResPath);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "_objs", _g_get__objs);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "DelayTime", _g_get_DelayTime);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "JiangeTime", _g_get_JiangeTime);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "image", _g_get_image);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "FinshCallBack", _g_get_FinshCallBack);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "CurTime", _g_get_CurTime);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "count", _g_get_count);
			
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "loadType", _s_set_loadType);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "ResPath", _s_set_ResPath);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "_objs", _s_set__objs);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "DelayTime", _s_set_DelayTime);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "JiangeTime", _s_set_JiangeTime);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "image", _s_set_image);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "FinshCallBack", _s_set_FinshCallBack);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "CurTime", _s_set_CurTime);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "count", _s_set_count);
            
			
			
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    // Only the constructor goes on the class table; no static members of SpriteAnimation
		    // are exposed.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
            
			
			Utils.EndClassRegister(type, L, translator);
        }
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            
			try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    // A top of exactly 1 means the call carried only the class table, that is,
			    // SpriteAnimation() with no arguments. Passing any argument raises the top and
			    // ends in the invalid-arguments error below.
			    if(LuaAPI.lua_gettop(L) == 1)
                {
					
					var gen_ret = new SoulEngine.SpriteAnimation();
					// The pushed object is the single result, hence the return of 1.
					translator.Push(L, gen_ret);
                    
					return 1;
                }
            }
            catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to SoulEngine.SpriteAnimation constructor!");
            
        }
        
		
        
		
        
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_Set(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Set reads its four arguments from slots 2 to 5, after the receiver in slot 1, in
                // the order name, delay time, jiange time, callback.
                SoulEngine.SpriteAnimation gen_to_be_invoked = (SoulEngine.SpriteAnimation)translator.FastGetCSObj(L, 1);
            
			
			    {
				    string _name = LuaAPI.lua_tostring(L, 2);
				    // lua_tonumber yields a double that is narrowed to float, so 0.1 arrives as
				    // about 0.1000000015; the same applies to the next argument.
				    float _delayTime = (float)LuaAPI.lua_tonumber(L, 3);
				    float _jiangeTime = (float)LuaAPI.lua_tonumber(L, 4);
				    // The translator turns the Lua value in slot 5 into a System.Action, which
				    // lets a Lua function be handed to Set as that delegate.
				    System.Action _fishDele = translator.GetDelegate<System.Action>(L, 5);
				    
					    gen_to_be_invoked.Set( _name, _delayTime, _jiangeTime, _fishDele );
				    
				    
				    
				    return 0;
			    }
            } catch(Exception gen_e) {
                // An exception thrown inside Set, including one raised while converting its
                // arguments, becomes a Lua error naming the C# exception.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_Play(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoulEngine.SpriteAnimation gen_to_be_invoked = (SoulEngine.SpriteAnimation)translator.FastGetCSObj(L, 1);
            
			
			    {
				    
					    // Play takes no arguments, so only the receiver in slot 1 is read.
					    gen_to_be_invoked.Play(  );
				    
				    
				    
				    return 0;
			    }
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
        
		
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_loadType(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoulEngine.SpriteAnimation gen_to_be_invoked = (SoulEngine.SpriteAnimation)translator.FastGetCSObj(L, 1);
                // loadType is a SoulEngine.LoadType value, pushed through the translator's
                // dedicated push method for that type rather than the generic Push.
                translator.PushSoulEngineLoadType(L, gen_to_be_invoked.loadType);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // The return sits after the try, so it runs only when the push succeeded; a failure
            // leaves through luaL_error instead.
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_ResPath(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoulEngine.SpriteAnimation gen_to_be_invoked = (SoulEngine.SpriteAnimation)translator.FastGetCSObj(L, 1);
                // ResPath crosses to Lua as a Lua string.
                LuaAPI.lua_pushstring(L, gen_to_be_invoked.ResPath);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get__objs(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoulEngine.SpriteAnimation gen_to_be_invoked = (SoulEngine.SpriteAnimation)translator.FastGetCSObj(L, 1);
                // _objs, a UnityEngine.Object array, goes through the generic Push as a C# object.
                translator.Push(L, gen_to_be_invoked._objs);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_DelayTime(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoulEngine.SpriteAnimation gen_to_be_invoked = (SoulEngine.SpriteAnimation)translator.FastGetCSObj(L, 1);
                // Float fields widen to a Lua number here and in the JiangeTime and CurTime
                // getters.
                LuaAPI.lua_pushnumber(L, gen_to_be_invoked.DelayTime);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_JiangeTime(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoulEngine.SpriteAnimation gen_to_be_invoked = (SoulEngine.SpriteAnimation)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushnumber(L, gen_to_be_invoked.JiangeTime);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_image(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoulEngine.SpriteAnimation gen_to_be_invoked = (SoulEngine.SpriteAnimation)translator.FastGetCSObj(L, 1);
                // image and FinshCallBack are both pushed as C# objects through the generic Push.
                translator.Push(L, gen_to_be_invoked.image);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_FinshCallBack(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoulEngine.SpriteAnimation gen_to_be_invoked = (SoulEngine.SpriteAnimation)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.FinshCallBack);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_CurTime(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoulEngine.SpriteAnimation gen_to_be_invoked = (SoulEngine.SpriteAnimation)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushnumber(L, gen_to_be_invoked.CurTime);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_count(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoulEngine.SpriteAnimation gen_to_be_invoked = (SoulEngine.SpriteAnimation)translator.FastGetCSObj(L, 1);
                // count is an int and is pushed as a Lua integer.
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.count);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_loadType(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoulEngine.SpriteAnimation gen_to_be_invoked = (SoulEngine.SpriteAnimation)translator.FastGetCSObj(L, 1);
                // The translator's typed Get converts slot 2 to LoadType before the assignment.
                SoulEngine.LoadType gen_value;translator.Get(L, 2, out gen_value);
				gen_to_be_invoked.loadType = gen_value;
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Setters push nothing, so they report zero results.
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_ResPath(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoulEngine.SpriteAnimation gen_to_be_invoked = (SoulEngine.SpriteAnimation)translator.FastGetCSObj(L, 1);
                // ResPath takes whatever lua_tostring returns for slot 2.
                gen_to_be_invoked.ResPath = LuaAPI.lua_tostring(L, 2);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set__objs(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoulEngine.SpriteAnimation gen_to_be_invoked = (SoulEngine.SpriteAnimation)translator.FastGetCSObj(L, 1);
                // GetObject is asked for UnityEngine.Object[] from slot 2, and the cast gives the
                // result the field's type.
                gen_to_be_invoked._objs = (UnityEngine.Object[])translator.GetObject(L, 2, typeof(UnityEngine.Object[]));
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_DelayTime(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoulEngine.SpriteAnimation gen_to_be_invoked = (SoulEngine.SpriteAnimation)translator.FastGetCSObj(L, 1);
                // As in Set, the Lua number is narrowed from double to float; a value such as 1e40
                // is beyond float range and becomes infinity.
                gen_to_be_invoked.DelayTime = (float)LuaAPI.lua_tonumber(L, 2);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_JiangeTime(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoulEngine.SpriteAnimation gen_to_be_invoked = (SoulEngine.SpriteAnimation)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.JiangeTime = (float)LuaAPI.lua_tonumber(L, 2);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_image(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoulEngine.SpriteAnimation gen_to_be_invoked = (SoulEngine.SpriteAnimation)translator.FastGetCSObj(L, 1);
                // GetObject is asked for a UnityEngine.UI.Image from slot 2, and the cast gives
                // the result the field's type.
                gen_to_be_invoked.image = (UnityEngine.UI.Image)translator.GetObject(L, 2, typeof(UnityEngine.UI.Image));
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_FinshCallBack(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoulEngine.SpriteAnimation gen_to_be_invoked = (SoulEngine.SpriteAnimation)translator.FastGetCSObj(L, 1);
                // A Lua function in slot 2 is wrapped as a System.Action and replaces the current
                // FinshCallBack; this is the same conversion Set applies to its last argument.
                gen_to_be_invoked.FinshCallBack = translator.GetDelegate<System.Action>(L, 2);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_CurTime(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoulEngine.SpriteAnimation gen_to_be_invoked = (SoulEngine.SpriteAnimation)translator.FastGetCSObj(L, 1);
                // CurTime is written like the other timing fields, again narrowed from double to
                // float.
                gen_to_be_invoked.CurTime = (float)LuaAPI.lua_tonumber(L, 2);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_count(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoulEngine.SpriteAnimation gen_to_be_invoked = (SoulEngine.SpriteAnimation)translator.FastGetCSObj(L, 1);
                // count reads slot 2 as an int through xlua_tointeger.
                gen_to_be_invoked.count = LuaAPI.xlua_tointeger(L, 2);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
		
		
		
		
    }
}
