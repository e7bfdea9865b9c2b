/*
 * String keys for the event system; CarManager listens on the start-play and game-over keys, and
 * CameraBehaviour uses the literal "GameOver", which equals GAME_GAMEOVER.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 消息事件中心
/// </summary>
public class EventMesg
{

    public const string EVENT_UPDATE = "Update"; //帧更新

    public const string GAME_GAMEREADY = "GameReady";  //游戏准备

    public const string GAME_GAMESTARTPLAY = "GameStartPlay";  //开始游戏，玩家操作

    public const string GAME_GAMEOVER = "GameOver";  //游戏结束

    public const string GAME_ADDSCORE = "AddScore";  //加分

    public const string GAME_KILLPLAYER = "KillPlayer";  //击杀

}
