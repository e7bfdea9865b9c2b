/*
 * Holds the player's UserData in a static field and persists it as one JSON file in the persistent
 * data folder. Init must run before any other call. It reads the file, or on first run moves data
 * from the older PlayerPrefs entry and writes the file. The skin helpers search newSkinList by id,
 * and their changes reach disk only on the next Save.
 */
using UnityEngine;
using System.IO;

public class LocalDadaMgr
{
    public static UserData UserData;
    public static void Init()
    {
        UserData = new UserData();
        // On first run, data found under the PlayerPrefs key replaces the defaults and the key is
        // blanked, so the move happens once; Save then creates the file.
        if (!File.Exists(GetPath()))
        {
            //先看看原来有没有存储在PlayerPrefs中
            string value = PlayerPrefs.GetString("RollBallData", null);
            if (!string.IsNullOrEmpty(value))
            {
                UserData = JsonUtility.FromJson<UserData>(value);
                PlayerPrefs.SetString("RollBallData", string.Empty);
            }
            Save();
        }
        else
        {
            string localData = File.ReadAllText(GetPath());
            Debug.Log(localData + " =======  localData");
            UserData = JsonUtility.FromJson<UserData>(localData);
        }
    }

    public static void Save()
    {
        string json = JsonUtility.ToJson(UserData);
        File.WriteAllText(GetPath(), json);
    }

    static string GetPath()
    {
        return Application.persistentDataPath + "/RollBallData.json";
    }

    /// <summary>
    /// Saves only on a strict increase; an equal score writes nothing.
    /// </summary>
    public static void SetMaxScore(int Score)
    {
        if (UserData.maxScore < Score)
        {
            UserData.maxScore = Score;
            Save();
        }
    }


    //**************================= 商店配置（皮肤） *****************=================

    /// <summary>
    /// 获取皮肤
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static UserSkin GetSkin(int id)
    {
        // Returns the first entry with the id, or null when none matches.
        UserSkin _skin = null;
        foreach (var item in UserData.newSkinList)
        {
            if (item.id == id)
            {
                _skin = item;
                break;
            }
        }
        return _skin;
    }

    public static void AddSkinList(int _id, bool _isNew)
    {
        // Ids are not checked for duplicates; lookups then see only the first entry with that id.
        UserSkin _skin = new UserSkin();
        _skin.id = _id;
        _skin.unlock = _isNew;
        UserData.newSkinList.Add(_skin);
    }

    /// <summary>
    /// 检查解锁
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static bool IsUnLock(int id)
    {
        // An unknown id reads as not unlocked.
        bool unLock = false;
        foreach (var item in UserData.newSkinList)
        {
            if (item.id == id)
            {
                unLock = item.unlock;
                break;
            }
        }
        return unLock;
    }

    public static int UnLockCount()
    {
        int count = 0;
        foreach (var item in UserData.newSkinList)
        {
            if (item.unlock)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// 清除提示解锁
    /// </summary>
    public static void ClearUnLock()
    {
        foreach (var item in UserData.newSkinList)
        {
            item.unlock = false;
        }
    }

    //======================================================

    public static int GetTextLength(UnityEngine.UI.Text text, string str)
    {
        UnityEngine.Font font = text.font;
        int size = text.fontSize;
        // Glyphs must be requested at this size before GetCharacterInfo can return their metrics.
        // The style is always Normal, whatever the Text uses.
        font.RequestCharactersInTexture(str, size, FontStyle.Normal);
        CharacterInfo characterInfo;
        int totalLength = 0;
        for (int i = 0; i < str.Length; i++)
        {
            font.GetCharacterInfo(str[i], out characterInfo, size);
            // Sums horizontal advances, so the result is in pixels at the text's font size.
            totalLength += characterInfo.advance;
        }
        return totalLength;
    }

}
