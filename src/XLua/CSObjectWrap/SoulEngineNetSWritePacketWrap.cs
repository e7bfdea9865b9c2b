/*
 * Exposes SoulEngine.Net.SWritePacket to Lua scripts through xLua. __Register installs a
 * constructor, the LenLimit constant and one Lua-callable function per write method. Each callback
 * reads its arguments off the Lua stack, converts them to the C# parameter type and forwards the
 * call. Scripts build a packet with SWritePacket(id) and then append values with colon calls such
 * as pkt:WriteInt(5). Every write callback returns 0, so no write gives a result back to Lua; only
 * the constructor returns a value.
 */
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua.CSObjectWrap
{
    using System;
	using XLua;

    public class SoulEngineNetSWritePacketWrap
    {
        /// <summary>
        /// Fills the instance metatable with the seven write methods, then the class table with the
        /// constructor and LenLimit. The 0, 7, 0, 0 given to BeginObjectRegister match the
        /// registrations that follow: no metamethods, seven methods, no getters and no setters.
        /// Keep that method count in step with the list when adding or removing a write method.
        /// </summary>
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(SoulEngine.Net.SWritePacket);
			Utils.BeginObjectRegister(type, L, translator, 0, 7, 0, 0, -1);
			
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteByte", _m_WriteByte);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteBytes", _m_WriteBytes);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteShort", _m_WriteShort);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteInt", _m_WriteInt);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteInt64", _m_WriteInt64);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteBoolean", _m_WriteBoolean);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteString", _m_WriteString);
			
			
			
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    // __CreateInstance is handed over here as the function that runs when scripts call the
		    // class table to build a packet.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 2, 0, 0);
			// LenLimit's value is pushed once, when the registration runs; scripts read this copy,
			// not a live C# field.
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "LenLimit", SoulEngine.Net.SWritePacket.LenLimit);
            
			
			Utils.EndClassRegister(type, L, translator);
        }
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            
			try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                // Slot 1 holds the class table itself, so one script argument gives a stack top of
                // 2. Any other argument count, or an id that is not a number, falls through to the
                // invalid-arguments error below.
                if(LuaAPI.lua_gettop(L) == 2 && (LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TNUMBER))
                {
					// The id is narrowed to short under the default unchecked conversion, so 70000
					// arrives as 4464 (70000 − 65536).
					short _pId = (short)LuaAPI.xlua_tointeger(L, 2);
					
					var gen_ret = new SoulEngine.Net.SWritePacket(_pId);
					// Pushing the new packet hands the script a handle to the C# object, and the
					// return of 1 tells Lua that one result is on the stack.
					translator.Push(L, gen_ret);
					
					
					return 1;
                }
            }
            catch(Exception gen_e) {
                // luaL_error raises a Lua error carrying the exception text, so a failing
                // constructor reaches the script as a Lua error rather than as a C# exception
                // leaving the callback.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to SoulEngine.Net.SWritePacket constructor!");
            
        }
        
		
        
		
        
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteByte(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Slot 1 is the receiver of a colon call such as pkt:WriteByte(v) and slot 2 is
                // the value; every write method below uses the same layout.
                SoulEngine.Net.SWritePacket gen_to_be_invoked = (SoulEngine.Net.SWritePacket)translator.FastGetCSObj(L, 1);
            
			
			    {
				    // Only the low eight bits survive the cast, so 300 is written as 44 and −1 as
				    // 255.
				    byte _vByte = (byte)LuaAPI.xlua_tointeger(L, 2);
				    
					    gen_to_be_invoked.WriteByte( _vByte );
				    
				    
				    
				    return 0;
			    }
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteBytes(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoulEngine.Net.SWritePacket gen_to_be_invoked = (SoulEngine.Net.SWritePacket)translator.FastGetCSObj(L, 1);
            
			
			    {
				    // The value in slot 2 is read as a byte array and passed on whole.
				    byte[] _bts = LuaAPI.lua_tobytes(L, 2);
				    
					    gen_to_be_invoked.WriteBytes( _bts );
				    
				    
				    
				    return 0;
			    }
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteShort(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoulEngine.Net.SWritePacket gen_to_be_invoked = (SoulEngine.Net.SWritePacket)translator.FastGetCSObj(L, 1);
            
			
			    {
				    // As with WriteByte, only the low 16 bits are kept: 40000 becomes −25536.
				    short _vShort = (short)LuaAPI.xlua_tointeger(L, 2);
				    
					    gen_to_be_invoked.WriteShort( _vShort );
				    
				    
				    
				    return 0;
			    }
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteInt(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoulEngine.Net.SWritePacket gen_to_be_invoked = (SoulEngine.Net.SWritePacket)translator.FastGetCSObj(L, 1);
            
			
			    {
				    int _vInt = LuaAPI.xlua_tointeger(L, 2);
				    
					    gen_to_be_invoked.WriteInt( _vInt );
				    
				    
				    
				    return 0;
			    }
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteInt64(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoulEngine.Net.SWritePacket gen_to_be_invoked = (SoulEngine.Net.SWritePacket)translator.FastGetCSObj(L, 1);
            
			
			    {
				    // lua_toint64 is used here instead of xlua_tointeger, whose result is an int,
				    // so values beyond the int range reach WriteInt64 as a full long.
				    long _vInt64 = LuaAPI.lua_toint64(L, 2);
				    
					    gen_to_be_invoked.WriteInt64( _vInt64 );
				    
				    
				    
				    return 0;
			    }
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteBoolean(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoulEngine.Net.SWritePacket gen_to_be_invoked = (SoulEngine.Net.SWritePacket)translator.FastGetCSObj(L, 1);
            
			
			    {
				    // Lua truthiness applies: only nil and false give false, so a script passing 0
				    // writes true.
				    bool _vBoolean = LuaAPI.lua_toboolean(L, 2);
				    
					    gen_to_be_invoked.WriteBoolean( _vBoolean );
				    
				    
				    
				    return 0;
			    }
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteString(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoulEngine.Net.SWritePacket gen_to_be_invoked = (SoulEngine.Net.SWritePacket)translator.FastGetCSObj(L, 1);
            
			
			    {
				    string _vString = LuaAPI.lua_tostring(L, 2);
				    
					    gen_to_be_invoked.WriteString( _vString );
				    
				    
				    
				    return 0;
			    }
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
		
		
		
    }
}
