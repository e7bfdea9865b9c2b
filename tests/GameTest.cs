using System;
using System.IO;
using SoulEngine;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world, its own persistent data folder and the config tables loaded.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "ballgame-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
        UnityHost.Reset();
        // Bots, respawns and roads draw from Random: a fixed seed makes each run the same.
        UnityEngine.Random.InitState(1);
        GlobalData.GameStart = false;
        ConfigMgr.Init();
        LocalDadaMgr.Init();
    }

    public void Dispose()
    {
        EventControl.RemvoeListener(this);
        UnityHost.Reset();
        Directory.Delete(DataPath, true);
    }

    protected string SaveFile
    {
        get { return Path.Combine(DataPath, "RollBallData.json"); }
    }

    /// <summary>
    /// Starts the game as Unity would: GameStart in the first scene, and build making the round's scene
    /// when SceneMgr loads it. Returns after the first frame, with the round on.
    /// </summary>
    protected ScenePool StartGame(Action build)
    {
        UnityHost.Scenes[SceneMgr.GameScene] = build;
        new GameObject("GameStart").AddComponent<GameStart>();
        UnityHost.Step();
        return UnitySingleton<ScenePool>.Instance;
    }
}
