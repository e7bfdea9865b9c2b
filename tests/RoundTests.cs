/*
 * Plays whole rounds through StartGame. Start builds the basic scene, places a Player at the
 * origin and a Robot at each given position, and keeps the joystick and player for the test body.
 * UnityHost.Step and Run then advance frames and seconds, and the tests read positions, scores,
 * flags and renderer settings from the balls, the buildings and the ScenePool. Some tests build
 * their own scene so they can place buildings or tune robots before the first frame.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using SoulEngine;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class RoundTests : GameTest
{
    Joystick joystick;
    Player player;

    /// <summary>
    /// The lambda runs while the game scene loads, so joystick and player are set only once
    /// StartGame has run it.
    /// </summary>
    ScenePool Start(params Vector3[] robots)
    {
        return StartGame(() =>
        {
            joystick = SceneBuilder.BuildBasics();
            player = SceneBuilder.Ball<Player>("Player", Vector3.zero);
            foreach (Vector3 position in robots)
            {
                SceneBuilder.Ball<Robot>("Robot", position);
            }
        });
    }

    [Fact]
    public void RoundStartsWithNamedBotsAndEndsAfterNinetySecondsSavingTheMaxScore()
    {
        int started = 0, over = 0;
        EventControl.AddListener(this, EventMesg.GAME_GAMESTARTPLAY, () => started++);
        EventControl.AddListener(this, EventMesg.GAME_GAMEOVER, () => over++);

        // The round is already on when this returns, so the start event has fired exactly once.
        ScenePool pool = Start(new Vector3(50, 0, 50), new Vector3(-50, 0, 50));

        Assert.True(GlobalData.GameStart);
        Assert.Equal(1, started);
        Assert.Same(player, pool.Player);
        Assert.Equal(3, pool.PlayerList.Count);
        // Robot names are drawn from the config name list.
        Assert.All(pool.PlayerList.OfType<Robot>(), robot => Assert.Contains(robot.playerName, ConfigMgr.Names));
        player.score = 33;
        // 89 seconds leave the round running. The 90th ends it: GameStart is cleared, game over
        // fires once and 33 is saved as the max score.
        UnityHost.Run(89);
        Assert.Equal(0, over);
        UnityHost.Run(1);
        Assert.False(GlobalData.GameStart);
        Assert.Equal(1, over);
        Assert.Contains("\"maxScore\":33", File.ReadAllText(SaveFile));
    }

    [Fact]
    public void DraggingMovesThePlayerByTierSpeedAndPowerAndTheCameraFollows()
    {
        Start();
        // A press 100 units right of the joystick steers along +x, which turns the ball to a yaw
        // of 90 degrees with spin speed 8.
        joystick.OnPointerDown(new PointerEventData() { position = joystick.transform.position + new Vector3(100, 0, 0) });
        UnityHost.Step();
        // The first frame moves at the speed set in Awake (10), later ones at the scale-1 tier (17).
        UnityHost.Run(1);
        Assert.Equal((10 + 60 * 17) / 60f, player.transform.position.x, 3);
        Assert.Equal(90, player.trBall.localEulerAngles.y, 3);
        Assert.Equal(8, player.spin.Speed);
        // The camera sits exactly on the player after the same frames.
        Assert.Equal(player.transform.position, Object.FindObjectOfType<FollowCamera>().transform.position);

        player.scale = 4;
        joystick.OnDrag(new PointerEventData() { position = joystick.transform.position + new Vector3(0, 50, 0) });
        UnityHost.Run(1);
        // Dragging 50 units up turns motion to +z. The distance is one frame still at 17, then 59
        // frames at 15 (the scale-4 tier), all times 0.5 for the drag's power; the spin drops to
        // 6.
        Assert.Equal((17 + 59 * 15) * 0.5f / 60f, player.transform.position.z, 3);
        Assert.Equal(6, player.spin.Speed);

        joystick.OnPointerUp(new PointerEventData());
        // Releasing the joystick stops the spin at once, with no frame step.
        Assert.Equal(0, player.spin.Speed);
    }

    [Fact]
    public void BallSwallowsOnlyBuildingsItsDiameterReachesAndHidesThemAfterTheTween()
    {
        Building hut = null, house = null, tower = null;
        ScenePool pool = StartGame(() =>
        {
            SceneBuilder.BuildBasics();
            player = SceneBuilder.Ball<Player>("Player", Vector3.zero);
            hut = SceneBuilder.Building("h1aa", new Vector3(1.5f, 0, 0), 2);
            tower = SceneBuilder.Building("t5ad", new Vector3(0, 0, 5), 9);
            house = SceneBuilder.Building("h2ab", new Vector3(50, 0, 50), 3);
        });
        UnityHost.Step();

        // The hut 1.5 units away is swallowed in the first frame and the tower 5 away is not. The
        // hut's 2 points bring the scale to 1.02 and the collider radius to 1.02 times 0.98.
        Assert.True(hut.isAdsorb);
        Assert.False(tower.isAdsorb);
        Assert.Equal(2, player.score);
        Assert.Equal(1.02f, player.scale, 4);
        Assert.Equal(1.02f * 0.98f, player.sphereCollider.radius, 4);
        // The hut stays visible through 5.9 s and is hidden by 6.1 s, once the swallow tween has
        // ended.
        UnityHost.Run(5.9f);
        Assert.True(hut.gameObject.activeSelf);
        UnityHost.Run(0.2f);
        Assert.False(hut.gameObject.activeSelf);

        tower.AwakeUpRigidbody();
        // Mass 5 (the name's second letter) pushed down by 100 * 5 * 5 for one physics step.
        Assert.Equal(-2500 / 5 / 60f, tower.GetComponent<Rigidbody>().velocity.y, 3);

        // With 2.5 passed, the hut's shadows go off while the house's stay on.
        pool.CloseLight(2.5f);
        Assert.Equal(UnityEngine.Rendering.ShadowCastingMode.Off, hut.GetComponent<MeshRenderer>().shadowCastingMode);
        Assert.Equal(UnityEngine.Rendering.ShadowCastingMode.On, house.GetComponent<MeshRenderer>().shadowCastingMode);
        // Outside the bands nothing changes; inside (8, 9) shadows go for buildings below half the scale.
        player.SetScaleAndPositionY(5.5f);
        Assert.Equal(UnityEngine.Rendering.ShadowCastingMode.On, house.GetComponent<MeshRenderer>().shadowCastingMode);
        player.SetScaleAndPositionY(8.5f);
        Assert.Equal(UnityEngine.Rendering.ShadowCastingMode.Off, house.GetComponent<MeshRenderer>().shadowCastingMode);
        Assert.Equal(UnityEngine.Rendering.ShadowCastingMode.On, tower.GetComponent<MeshRenderer>().shadowCastingMode);
    }

    [Fact]
    public void LargerBallEatsSmallerOneWhichComesBackAwayFromOthers()
    {
        Robot small = null, equal = null, twin = null;
        StartGame(() =>
        {
            SceneBuilder.BuildBasics();
            player = SceneBuilder.Ball<Player>("Player", Vector3.zero);
            player.score = 100;
            player.scale = 2;
            player.SetScaleAndPositionY(2);
            small = SceneBuilder.Ball<Robot>("Small", new Vector3(1, 0, 0));
            small.score = 45;
            equal = SceneBuilder.Ball<Robot>("Equal", new Vector3(50, 0, 50));
            twin = SceneBuilder.Ball<Robot>("Twin", new Vector3(50.5f, 0, 50));
        });
        UnityHost.Step();

        // The scale-2 player eats Small, one unit away, which is marked dead and hidden. Equal and
        // Twin overlap each other, but neither dies.
        Assert.True(small.isDead);
        Assert.False(small.gameObject.activeSelf);
        Assert.False(equal.isDead || twin.isDead);
        // The kill raises the score from 100 to 104 and sets both the kill count and the
        // double-kill counter to 1.
        Assert.Equal(104, player.score);
        Assert.Equal(1, player.killPlayerCount);
        Assert.Equal(1, player.timeDoubleKill);
        // Another ball that dies and is destroyed meanwhile must not cancel this respawn.
        BaseBall gone = SceneBuilder.Ball<BaseBall>("Gone", new Vector3(-50, 0, -50));
        gone.Dead();
        Object.Destroy(gone.gameObject);
        // After 2.05 s Small is back, placed farther from the player than the sum of their half
        // scales.
        UnityHost.Run(2.05f);
        Assert.False(small.isDead);
        Assert.True(small.gameObject.activeSelf);
        Assert.True(Vector3.Distance(small.transform.position, player.transform.position) > (small.scale + player.scale) / 2);
        // The double-kill counter still reads 1 at 4.9 s after the kill and is 0 by 5.1 s.
        UnityHost.Run(2.85f);
        Assert.Equal(1, player.timeDoubleKill);
        UnityHost.Run(0.2f);
        Assert.Equal(0, player.timeDoubleKill);
    }

    [Fact]
    public void BotsHeadForTheNearestUnclaimedSwallowableBuildingElseWander()
    {
        Building near = null, next = null;
        Robot first = null, second = null, loner = null;
        ScenePool pool = StartGame(() =>
        {
            SceneBuilder.BuildBasics();
            player = SceneBuilder.Ball<Player>("Player", new Vector3(-100, 0, -100));
            first = SceneBuilder.Ball<Robot>("First", Vector3.zero);
            second = SceneBuilder.Ball<Robot>("Second", Vector3.zero);
            loner = SceneBuilder.Ball<Robot>("Loner", new Vector3(100, 0, 100));
            SceneBuilder.Building("t5ad", new Vector3(0, 0, 6), 9);
            near = SceneBuilder.Building("h1aa", new Vector3(10, 0, 0), 2);
            next = SceneBuilder.Building("h1aa", new Vector3(0, 0, -20), 2);
            SceneBuilder.Building("h1aa", new Vector3(-45, 0, 0), 2);
            // Odds that make every action a building hunt: the roll (0 to 9) always beats buildingOdds.
            foreach (Robot robot in new[] { first, second, loner })
            {
                typeof(Robot).GetField("buildingOdds", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(robot, -1);
                typeof(Robot).GetField("playerOdds", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(robot, 10);
            }
        });
        UnityHost.Step();

        // First claims near at x 10. Second finds near taken and claims next. The tower is never
        // listed. The list keeps claim order.
        Assert.Equal(new[] { near, next }, pool.AdsorbList);
        UnityHost.Run(0.5f);
        Assert.True(first.transform.position.x > 5);
        Assert.True(second.transform.position.z < -5);
        // Loner has nothing to claim and still moves, so it wanders.
        Assert.NotEqual(new Vector3(100, 0, 100), loner.transform.position);
        // Half a second of driving leaves both claims in place.
        Assert.Equal(2, pool.AdsorbList.Count);
    }

    [Fact]
    public void BallsStayInsideTheArena()
    {
        StartGame(() =>
        {
            SceneBuilder.BuildBasics();
            player = SceneBuilder.Ball<Player>("Player", new Vector3(200, 0, -130));
            player.scale = 3;
        });
        UnityHost.Step();

        // The ball starts outside the arena with scale 3 and is clamped to 123.5 on x and -123.5
        // on z, which is 125 less half of 3.
        Assert.Equal(new Vector3(123.5f, 0, -123.5f), player.transform.position);
    }

    [Fact]
    public void SkinsTakeTheTablesColourAndOtherIndicesKeepTheOldOne()
    {
        // The skin id is saved before the round so the player starts with skin 42.
        LocalDadaMgr.UserData.skinId = 42;
        LocalDadaMgr.Save();
        Start();
        Color skin42 = UnityExtend.ConvertToColor(ConfigMgr.SkinConfig["42"][4]);

        Assert.Equal(skin42, player.skinColor);
        Assert.Equal(skin42, player.transform.GetImageByName("SkinImage").color);
        Assert.Equal("Skin_42", player.transform.GetChildByName("model").GetComponent<MeshRenderer>().sharedMaterial.name);
        // Skin 43 has no row in the table. After it and 0, the colour and the colour string remain
        // those of skin 42.
        player.ChangeSkin(43);
        player.ChangeSkin(0);
        Assert.Equal(skin42, player.skinColor);
        Assert.Equal(ConfigMgr.SkinConfig["42"][4], player.colorString);
    }
}
