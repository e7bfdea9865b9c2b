/*
 * Checks the bridge between C# and the Lua scripts. The constructor initialises the UI manager,
 * loads the Lua files and takes the shared LuaEnv, so every test can run Lua and read back what it
 * left in globals or script tables. Components and panels run through UnityHost frames or direct
 * calls. Delegates, packets, sprite animation and ball callbacks are set up from Lua and checked
 * on the C# side. Lua numbers come back as doubles, so integer inputs are expected as 3.0 or 5.0.
 */
using System;
using System.Collections.Generic;
using SoulEngine;
using SoulEngine.Lua;
using SoulEngine.Net;
using SoulEngine.UI;
using UnityEngine;
using UnityEngine.UI;
using XLua;
using Xunit;

public class LuaTests : GameTest
{
    readonly LuaEnv env;

    public LuaTests()
    {
        UnitySingleton<UiManager>.Instance.Init();
        UnitySingleton<LuaManager>.Instance.LoadLuaFiles();
        env = UnitySingleton<LuaManager>.Instance.GetLuaEnv();
    }

    [Fact]
    public void LuaComponentRunsItsScriptThroughTheFrameLoop()
    {
        GameObject obj = new GameObject("Obj");
        // A name with no matching script table yields null instead of a component.
        Assert.Null(obj.AddLuaComponent("NoTable"));
        obj.AddLuaComponent("Comp");
        // Update runs four times: in the three stepped frames, and once more in the next frame,
        // because Destroy only takes effect at the end of a frame.
        UnityHost.Step(3);
        UnityEngine.Object.Destroy(obj);
        UnityHost.Step();

        // The component's table stays readable after the object is destroyed, so its log can still
        // be checked.
        LuaTable comp = obj.GetLuaComponent("Comp");
        Assert.Equal("Awake Obj Start OnDestroy", comp.Get<string>("log"));
        Assert.Equal(4, comp.Get<int>("updates"));
        Assert.Null(obj.GetLuaComponent("Missing"));
        Assert.Null(env.Global.Get<object>("ran"));
    }

    [Fact]
    public void LuaPanelSeesArgsComponentsClicksAndOpensChildPanels()
    {
        LuaUiPanel panel = (LuaUiPanel)UnitySingleton<UiManager>.Instance.NewPanel("Shop", new object[] { "gold" });
        Assert.Same(UiRoot.uiRoot.UiCanvas.transform, panel.transform.parent);

        // Invoking onClick runs the Lua click handler at once, with no frame step.
        panel.UIComponents["BuyBtn"].GetComponent<Button>().onClick.Invoke();

        LuaTable script = panel.LuaScript;
        Assert.Equal("gold Title BuyBtn", script.Get<string>("log"));
        Assert.True(script.Get<bool>("found"));
        // The tip panel that the Shop script opens is parented under the Shop panel, sees its
        // parent's name and starts inactive.
        LuaUiPanel tip = script.Get<LuaUiPanel>("tip");
        Assert.Same(panel.transform, tip.transform.parent);
        Assert.Equal("Shop", tip.LuaScript.Get<string>("parent"));
        Assert.False(tip.gameObject.activeSelf);
        Assert.Equal("Shop", script.Get<LuaTable>("mediator").Get<string>("panel"));
    }

    [Fact]
    public void ToLuaTableKeysListsByPositionAndKeepsDictionaryKeys()
    {
        LuaTable list = new List<string> { "a", "b", "c" }.ToLuaTable();
        LuaTable map = new Dictionary<int, string> { { 7, "gold" } }.ToLuaTable();

        env.Global.Set("list", list);
        // # gives 3.0 and index 3 gives "c", so list items sit at Lua positions 1 to n.
        Assert.Equal(new object[] { 3.0, "a", "c" }, env.DoString("return #list, list[1], list[3]"));
        Assert.Equal("gold", map[7]);
        // Dictionary keys keep their int type, so the string "7" finds nothing.
        Assert.Null(map["7"]);
    }

    [Fact]
    public void LuaDelegatesCallTheLuaFunctionWithTheirArgument()
    {
        // The function stores its first argument in the global got, or 'none' when called with no
        // arguments, which shows whether each delegate passed its value on.
        LuaFunction record = (LuaFunction)env.DoString("return function(...) got = select('#', ...) > 0 and ... or 'none' end")[0];
        LuaDelegete callback = new LuaDelegete(record);
        GameObject obj = new GameObject("Obj");
        JoystickData joystick = new JoystickData();
        SReadPacket packet = new SReadPacket(new byte[] { 0, 1 });
        WWW www = new WWW("url");
        var cases = new (Type, object[], object)[]
        {
            (typeof(string), new object[] { "s" }, "s"), (typeof(int), new object[] { 5 }, 5.0),
            (typeof(float), new object[] { 1.5f }, 1.5), (typeof(bool), new object[] { true }, true),
            (typeof(Vector3), new object[] { Vector3.up }, Vector3.up), (typeof(GameObject), new object[] { obj }, obj),
            (typeof(JoystickData), new object[] { joystick }, joystick), (typeof(SReadPacket), new object[] { packet }, packet),
            (typeof(WWW), new object[] { www }, www),
            // TweenCallback and any unlisted type get a parameterless delegate.
            (typeof(DG.Tweening.TweenCallback), new object[0], "none"),
            (typeof(Color), new object[0], "none"),
        };
        foreach (var (type, args, expected) in cases)
        {
            env.Global.Set("got", "unset");
            // GetDelegate builds a delegate of the signature for each type; int 5 and float 1.5
            // arrive as the Lua numbers 5.0 and 1.5.
            callback.GetDelegate(type).DynamicInvoke(args);
            Assert.Equal(expected, env.Global.Get<object>("got"));
        }
    }

    [Fact]
    public void LuaWritesPacketsThroughTheWrap()
    {
        object[] results = env.DoString(@"
            local Packet = CS.SoulEngine.Net.SWritePacket
            local p = Packet(1)
            p:WriteByte(255) p:WriteShort(-2) p:WriteInt(258) p:WriteInt64(2^40)
            p:WriteBoolean(true) p:WriteString('hé') p:WriteBytes('ab')
            local full = Packet(1)
            full:WriteBytes(string.rep('a', Packet.LenLimit - 2))
            local _, bad = pcall(function() return Packet('x') end)
            return p, bad, pcall(function() full:WriteByte(1) end)");

        // Writes are big-endian: -2 as a short gives 255 254, 258 as an int gives 0 0 1 2, 2^40 as
        // an int64 gives 0 0 1 0 0 0 0 0, and 'hé' is a two-byte length of 3 followed by its UTF-8
        // bytes.
        Assert.Equal(new byte[] { 0, 1, 255, 255, 254, 0, 0, 1, 2, 0, 0, 1, 0, 0, 0, 0, 0, 1, 0, 3, (byte)'h', 0xC3, 0xA9, (byte)'a', (byte)'b' },
            ((SWritePacket)results[0]).GetBytes());
        // A string passed to the constructor fails in the wrap with an invalid-arguments error.
        Assert.Contains("invalid arguments", (string)results[1]);
        // A byte written past the limit throws in C#, and pcall returns that as false plus a
        // message starting with c# exception:.
        Assert.Equal(false, results[2]);
        Assert.Contains("c# exception:", (string)results[3]);
    }

    [Fact]
    public void LuaSpriteAnimationShowsEachFrameThenFinishesOnce()
    {
        Image image = new GameObject("Coin").AddComponent<Image>();
        env.Global.Set("image", image);
        env.DoString(@"
            finished = ''
            local anim = CS.SoulEngine.SpriteAnimation()
            anim.image = image
            anim:Set('Anim/Coin', 0.5, 0.25, function() finished = finished .. image.sprite.name end)
            anim:Play()");
        var shown = new List<string>();

        // At 60 frames a second, sample 25 comes before 0.5 s, and samples 35, 50 and 65 fall in
        // consecutive 0.25 s steps after it, matching the delay and frame time given to Set.
        for (int frame = 0; frame < 120; frame++)
        {
            UnityHost.Step();
            shown.Add(image.sprite?.name);
        }

        Assert.Equal(new string[] { null, "0", "1", "2" }, new[] { shown[25], shown[35], shown[50], shown[65] });
        // The finish callback runs once, after the last frame, so finished holds a single "2".
        Assert.Equal("2", env.Global.Get<string>("finished"));
    }

    [Fact]
    public void LuaScoreAndKillCallbacksFireForTheLocalUsersBallOnly()
    {
        LocalDadaMgr.UserData.userName = "Me";
        BaseBall me = SceneBuilder.Ball<BaseBall>("Me", Vector3.zero);
        BaseBall bot = SceneBuilder.Ball<BaseBall>("Bot", new Vector3(20, 0, 0));
        me.playerName = "Me";
        bot.playerName = "Bot";
        bot.score = 40;
        env.Global.Set("balls", new[] { me, bot });
        env.DoString(@"
            log = ''
            for i = 0, 1 do
                balls[i].addLusScore = function(n) log = log .. ' +' .. n end
                balls[i].LuaKillPlayer = function(killer, victim) log = log .. ' ' .. killer.name .. '>' .. victim.name end
            end");

        // Only the ball named after the local user reaches Lua. Its score logs +5, and its kill
        // logs Me>Bot followed by +4 from the score the kill gives. The bot's score and kill log
        // nothing.
        me.AddScore(SceneBuilder.Building("h1aa_0", new Vector3(50, 0, 0), 2), 5);
        bot.AddScore(SceneBuilder.Building("h1aa_1", new Vector3(60, 0, 0), 2), 5);
        me.Kill(bot);
        bot.Kill(me);

        Assert.Equal(" +5 Me>Bot +4", env.Global.Get<string>("log"));
    }
}
