using System;

namespace XLua.CSObjectWrap
{
    // Generated registration: maps each wrapped type to its wrap's __Register.
    public class XLua_Gen_Initer_Register__
    {
        public static void Init(LuaEnv luaenv, ObjectTranslator translator)
        {
            translator.DelayWrapLoader(typeof(SoulEngine.Net.SWritePacket), SoulEngineNetSWritePacketWrap.__Register);
            translator.DelayWrapLoader(typeof(SoulEngine.SpriteAnimation), SoulEngineSpriteAnimationWrap.__Register);
        }
    }
}

namespace XLua
{
    public partial class ObjectTranslator
    {
        // Runs before the first translator (and so the first env's initers) is made.
        static ObjectTranslator()
        {
            LuaEnv.AddIniter(XLua.CSObjectWrap.XLua_Gen_Initer_Register__.Init);
        }
    }
}
