/*
 * Serializable player data that LocalDadaMgr writes to and reads from JSON: profile, medal
 * counters, a skin list, and sound and shake settings.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class UserData
{
    public string userName = string.Empty;
    public float curExp = 0;
    public int skinId = 1;
    public int level = 1;
    public float maxScore = 0;

    #region 勋章

    /// <summary>
    /// 玩家登陆天数
    /// </summary>
    public int LoignTime;
    /// <summary>
    /// 连续记录
    /// </summary>
    public int LoignCount;
    /// <summary>
    /// 游戏总数
    /// </summary>
    public int PlayGameCount;
    /// <summary>
    /// 击杀最大数量
    /// </summary>
    public int KillMaxCount;

    /// <summary>
    /// 胜利总场次
    /// </summary>
    public int Champion;

    /// <summary>
    /// 击飞总数
    /// </summary>
    public int SticksCount;


    #endregion

    /// <summary>
    /// LocalDadaMgr matches entries by id, not by list position.
    /// </summary>
    public List<UserSkin> newSkinList;
    public SettingData SettingData;

    public UserData()
    {
        // A new profile lists skins 1 to 6, each with unlock false.
        newSkinList = new List<UserSkin>()
        {
            new UserSkin(){id = 1, unlock = false},
            new UserSkin(){id = 2, unlock = false},
            new UserSkin(){id = 3, unlock = false},
            new UserSkin(){id = 4, unlock = false},
            new UserSkin(){id = 5, unlock = false},
            new UserSkin(){id = 6, unlock = false}
        };
        SettingData = new SettingData();
    }
}


/// <summary>
/// 皮肤的数据
/// </summary>
[Serializable]
public class UserSkin
{
    public int id;
    public bool unlock;
}

[Serializable]
public class SettingData
{
    public int sound = 1;
    public int shake = 1;
}
