// The host's part, as Unity and the game's scenes would do it: builds the start scene (GameStart,
// SDKHandler) and the round's scene in code, steps frames, drags the joystick as a player would, and
// prints what happens until the round ends.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MimeZa;
using SoulEngine;
using UnityEngine;
using UnityEngine.EventSystems;

static class Program
{
    /// <summary>
    /// Set when the registered builder runs for the round's scene; the pointer calls and Steer
    /// depend on it.
    /// </summary>
    static Joystick joystick;
    /// <summary>
    /// Frames since the last Print in which at least one building used the faded shader; Print
    /// resets it.
    /// </summary>
    static int fadedFrames;

    static void Main()
    {
        // A fixed seed, so the random building kinds and the bots' starting name index repeat from
        // run to run.
        UnityEngine.Random.InitState(7);
        // The lambda keeps the joystick the builder returns, so Main and Steer can drive it.
        UnityHost.Scenes[SceneMgr.GameScene] = () => joystick = SceneBuilder.BuildGameScene();
        new GameObject("SDKHandler").AddComponent<SDKHandler>();
        new GameObject("GameStart").AddComponent<GameStart>();
        UnityHost.Step();
        Console.WriteLine("started: user data in " + Application.persistentDataPath + "/RollBallData.json");

        ScenePool pool = UnitySingleton<ScenePool>.Instance;
        Console.WriteLine("round on: " + GlobalData.GameStart + ", balls: " + string.Join(", ", pool.PlayerList.Select(Name)));
        // Last isDead seen for each ball, so the loop prints only when a ball dies or comes back.
        Dictionary<BaseBall, bool> dead = pool.PlayerList.ToDictionary(ball => ball, ball => false);
        // Pressing at the stick's centre gives zero offset and power 0, but it marks the stick as
        // touched, so its Update passes data to OnTouchMove every frame until OnPointerUp.
        joystick.OnPointerDown(new PointerEventData() { position = joystick.transform.position });
        // Runs until the round's end clears GlobalData.GameStart.
        for (int frame = 1; GlobalData.GameStart; frame++)
        {
            // Re-aims every 15th frame; in between, the stick keeps its last drag.
            if (frame % 15 == 0)
            {
                Steer(pool);
            }
            UnityHost.Step();
            fadedFrames += pool.BuildingList.Any(building => building.GetComponent<MeshRenderer>().material.shader.name == "Mobile/Diffuse Alpha") ? 1 : 0;
            foreach (BaseBall ball in pool.PlayerList.Where(ball => ball.isDead != dead[ball]))
            {
                dead[ball] = ball.isDead;
                // A time of 12.3 prints as " 12.3s", padded to five places with one decimal.
                Console.WriteLine(string.Format("{0,5:0.0}s {1} {2}", Time.time, Name(ball), ball.isDead ? "was eaten" : "is back at " + ball.transform.position));
            }
            // Every 600th frame prints a status line, and Print resets the faded count.
            if (frame % 600 == 0)
            {
                Print(pool);
            }
        }
        // Releasing stops OnTouchMove and fires OnTouchUp.
        joystick.OnPointerUp(new PointerEventData());
        Console.WriteLine("round over after " + Time.time.ToString("0") + "s; the save file holds: " + File.ReadAllText(Application.persistentDataPath + "/RollBallData.json"));

        Singleton<AdsManager>.Instance.AddAdsItem("GameOver", 30, 5);
        Singleton<AdsManager>.Instance.ShowAds("GameOver", name => Console.WriteLine("ad shown: " + name));
        UnityHost.Run(1.5f);
    }

    static string Name(BaseBall ball)
    {
        return ball is Player ? "you" : ball.playerName;
    }

    /// <summary>
    /// Drags toward the nearest smaller rival close by, else toward the nearest building the ball can swallow.
    /// </summary>
    static void Steer(ScenePool pool)
    {
        BaseBall player = pool.Player;
        Vector3 position = player.transform.position;
        // Living rivals smaller than the player and within 30 units; the player itself fails the
        // strict scale test.
        IEnumerable<Transform> targets = pool.PlayerList.Where(ball => !ball.isDead && ball.scale < player.scale && Vector3.Distance(ball.transform.position, position) < 30).Select(ball => ball.transform);
        if (!targets.Any())
        {
            // Otherwise, buildings not yet swallowed, active, and at most twice the player's
            // scale: at scale 1.5 that allows sizes 2 and 3.
            targets = pool.BuildingList.Where(building => !building.isAdsorb && building.gameObject.activeInHierarchy && building.size <= player.scale * 2).Select(building => building.transform);
        }
        Transform target = targets.OrderBy(item => Vector3.Distance(item.position, position)).FirstOrDefault();
        // With no target, the drag points back toward the world origin.
        Vector3 direction = target == null ? -position : target.position - position;
        // World x and z become the stick's screen x and y, and a length of radius gives power 1.
        direction = new Vector3(direction.x, direction.z, 0).normalized * joystick.radius;
        joystick.OnDrag(new PointerEventData() { position = joystick.transform.position + direction });
    }

    static void Print(ScenePool pool)
    {
        Console.WriteLine(string.Format("{0,5:0.0}s ", Time.time) + string.Join(" | ", pool.PlayerList.Select(ball =>
            string.Format("{0}: score {1}, scale {2:0.00}, kills {3}", Name(ball), ball.score, ball.scale, ball.killPlayerCount))));
        Console.WriteLine("       cars at " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<CarAI>().Select(car =>
            string.Format("({0:0},{1:0}){2}", car.transform.position.x, car.transform.position.z, car.isDead ? " killed" : car.isMoving ? "" : " stopped"))));
        Transform canvas = UiRoot.uiRoot.UiCanvas.transform;
        // Counts every active child of the canvas as a shown arrow.
        Console.WriteLine("       frames with a building faded in front of the camera: " + fadedFrames + ", rival arrows shown: " + Enumerable.Range(0, canvas.childCount).Count(i => canvas.GetChild(i).gameObject.activeSelf));
        fadedFrames = 0;
    }
}
