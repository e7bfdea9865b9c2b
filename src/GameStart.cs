/*
 * Boots the game once: caps the frame rate, sets the asset bundle path, loads config, user data,
 * the scene and UI managers and the Lua files, then saves user data every second through Record.
 */
using SoulEngine;
using SoulEngine.Lua;
using SoulEngine.UI;
using UnityEngine;

public class GameStart : MonoBehaviour
{

    void Start()
    {
        gameObject.name = "[ --- GameStart --- ]";
        //锁定屏幕帧数为60帧
        Application.targetFrameRate = 60;

        SAssetBundleManager.SetAssetBundlePath(SPathTools.GetChangePath(SPathTools.GetPlatformStreamingAssetsPathDataPath(), "Alone", "Art"));
        Application.runInBackground = true;
        ConfigMgr.Init();

        // User data is loaded before Record's first call one second later, which reads and saves
        // it.
        LocalDadaMgr.Init();
        UnitySingleton<SceneMgr>.Instance.Init();
        UnitySingleton<UiManager>.Instance.Init();
        UnitySingleton<LuaManager>.Instance.LoadLuaFiles();
        InvokeRepeating("Record", 1, 1);
    }

    public void Record()
    {
        Debug.Log(" Record level === " + LocalDadaMgr.UserData.level + "  , exp == " + LocalDadaMgr.UserData.curExp + "  , name == " + LocalDadaMgr.UserData.userName + " , skinId === " +LocalDadaMgr.UserData.skinId);
        LocalDadaMgr.Save();
        
    }
}
