using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SoulEngine
{
    /// <summary>
    /// Loads the round's scene beside the start scene, fills ScenePool from it and plays one round of
    /// GlobalData.GameDownTime seconds.
    /// </summary>
    public class SceneMgr : MonoBehaviour
    {
        public const string GameScene = "Game";

        public void Init()
        {
            // Additive, so GameStart and its save timer stay.
            SceneManager.sceneLoaded += OnSceneLoaded;
            SceneManager.LoadScene(GameScene, LoadSceneMode.Additive);
        }

        void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
            ScenePool pool = UnitySingleton<ScenePool>.Instance;
            Player player = FindObjectOfType<Player>();
            pool.Player = player;
            pool.PlayerList = new List<BaseBall>(FindObjectsOfType<BaseBall>());
            pool.BuildingList = new List<Building>(FindObjectsOfType<Building>());
            pool.trGenerateNodes = GameObject.Find("GenerateNodes").transform;

            player.playerName = LocalDadaMgr.UserData.userName;
            player.ChangeSkin(LocalDadaMgr.UserData.skinId);
            // Bots take names in list order from a random start, so no two share one.
            int nameIndex = Random.Range(0, ConfigMgr.Names.Length);
            foreach (Robot robot in FindObjectsOfType<Robot>())
            {
                robot.playerName = ConfigMgr.Names[nameIndex++ % ConfigMgr.Names.Length];
            }

            FollowCamera followCamera = FindObjectOfType<FollowCamera>();
            followCamera.Init();
            followCamera.DefaultSetting();
            player.followCamera = followCamera;

            GlobalData.GameStart = true;
            followCamera.PlaySetting(player.transform);
            EventControl.DispatchEvent(EventMesg.GAME_GAMESTARTPLAY);
            Invoke("GameOver", GlobalData.GameDownTime);
        }

        void GameOver()
        {
            GlobalData.GameStart = false;
            EventControl.DispatchEvent(EventMesg.GAME_GAMEOVER);
            LocalDadaMgr.SetMaxScore(UnitySingleton<ScenePool>.Instance.Player.score);
        }
    }
}
