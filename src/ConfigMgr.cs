/*
 * Loads the score and skin tables through CSVHelper, and the player name list split into lines,
 * into static fields; Init must fill them before use.
 */
using System.Collections.Generic;
using UnityEngine;


public class ConfigMgr  
{
	public static string[] Names;
	public static Dictionary<string , string[]> ScoreConfig=new Dictionary<string, string[]>();
    public static Dictionary<string , string[]> SkinConfig=new Dictionary<string, string[]>();
	public static void Init(){

        ScoreConfig = CSVHelper.Read("Excel/score");
        SkinConfig = CSVHelper.Read("Excel/skin");
		Names=Resources.Load<TextAsset>("Excel/playerNeme").text.Split(new char[]{'\n'});
	}

}	
