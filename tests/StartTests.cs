/*
 * Checks the local data and config tables that GameTest loads: the RollBallData.json save file,
 * its migration from PlayerPrefs, the max score, skin unlocks and text width. Most tests read
 * results back from the file, or by calling LocalDadaMgr.Init again to reload UserData from disk.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void GameStartWritesTheSaveFileAndRecordsEverySecond()
    {
        StartGame(() => { SceneBuilder.BuildBasics(); SceneBuilder.Ball<Player>("Player", Vector3.zero); });
        // The file is deleted after start, so the assert shows it is rewritten within the 1.1 s
        // run, with the name set afterwards.
        File.Delete(SaveFile);
        LocalDadaMgr.UserData.userName = "Tester";

        UnityHost.Run(1.1f);

        Assert.Contains("\"userName\":\"Tester\"", File.ReadAllText(SaveFile));
    }

    [Fact]
    public void ConfigTablesLoadByKey()
    {
        Assert.Equal("8", ConfigMgr.ScoreConfig["s3ac"][3]);
        Assert.Equal(6, ConfigMgr.SkinConfig["1"][4].Length);
        Assert.Equal(6, ConfigMgr.SkinConfig["42"][4].Length);
        Assert.False(ConfigMgr.SkinConfig.ContainsKey("43"));
        Assert.Equal(20, ConfigMgr.Names.Length);
        Assert.DoesNotContain("", ConfigMgr.Names);
    }

    [Fact]
    public void SaveDataIsWrittenMigratedAndReadBack()
    {
        Assert.True(File.Exists(SaveFile));

        File.Delete(SaveFile);
        // With no file present, Init reads the old PlayerPrefs JSON, saves it to the file and
        // leaves the PlayerPrefs value empty.
        PlayerPrefs.SetString("RollBallData", "{\"userName\":\"Old\",\"skinId\":7}");
        LocalDadaMgr.Init();
        Assert.Equal("Old", LocalDadaMgr.UserData.userName);
        Assert.Equal(7, LocalDadaMgr.UserData.skinId);
        Assert.Equal("", PlayerPrefs.GetString("RollBallData", "unset"));

        // A later Init with null data reads back the file that the migration wrote.
        LocalDadaMgr.UserData = null;
        LocalDadaMgr.Init();
        Assert.Equal("Old", LocalDadaMgr.UserData.userName);
    }

    [Fact]
    public void MaxScoreIsSavedOnlyWhenBeaten()
    {
        LocalDadaMgr.SetMaxScore(50);
        LocalDadaMgr.UserData.userName = "Unsaved";
        // 40 does not beat 50, so nothing is saved, and the reload brings back an empty name.
        LocalDadaMgr.SetMaxScore(40);

        LocalDadaMgr.Init();
        Assert.Equal(50, LocalDadaMgr.UserData.maxScore);
        Assert.Equal("", LocalDadaMgr.UserData.userName);
    }

    [Fact]
    public void SkinListLooksUpAndCountsUnlocks()
    {
        LocalDadaMgr.AddSkinList(9, true);
        LocalDadaMgr.AddSkinList(10, true);

        Assert.Equal(9, LocalDadaMgr.GetSkin(9).id);
        Assert.Null(LocalDadaMgr.GetSkin(99));
        Assert.True(LocalDadaMgr.IsUnLock(9));
        Assert.False(LocalDadaMgr.IsUnLock(1));
        Assert.False(LocalDadaMgr.IsUnLock(99));
        Assert.Equal(2, LocalDadaMgr.UnLockCount());
        LocalDadaMgr.ClearUnLock();
        Assert.Equal(0, LocalDadaMgr.UnLockCount());
    }

    [Fact]
    public void TextLengthSumsTheFontsAdvances()
    {
        Text text = new GameObject("Label").AddComponent<Text>();
        text.fontSize = 20;

        // At font size 20 the test expects 10 per Latin letter and 20 per Chinese character.
        Assert.Equal(10 * 3 + 20 * 2, LocalDadaMgr.GetTextLength(text, "abc球球"));
    }
}
