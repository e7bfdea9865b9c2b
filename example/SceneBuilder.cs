// The objects the game's round scene holds, built in code as the host's stand-in for the scene file.
using System.Collections.Generic;
using DG.Tweening;
using SoulEngine;
using UnityEngine;
using UnityEngine.UI;

public static class SceneBuilder
{
    /// <summary>
    /// The round's scene: camera rig, joystick, spawn nodes, a grid of buildings, the balls and the traffic.
    /// </summary>
    public static Joystick BuildGameScene()
    {
        Joystick joystick = BuildBasics();
        // Codes and sizes: huts 2, houses 3, shops 5, towers 9 (the scores are in Excel/score).
        string[] codes = { "h1aa", "h1aa", "h1aa", "h1aa", "h1aa", "h2ab", "h2ab", "h2ab", "s3ac", "t5ad" };
        float[] sizes = { 2, 2, 2, 2, 2, 3, 3, 3, 5, 9 };
        for (int i = 0; i < 144; i++)
        {
            int kind = UnityEngine.Random.Range(0, codes.Length);
            Building(codes[kind] + "_" + i, new Vector3(-68.75f + i % 12 * 12.5f, 0, -68.75f + i / 12 * 12.5f), sizes[kind]);
        }

        Ball<Player>("Player", Vector3.zero);
        Ball<Robot>("Robot1", new Vector3(25, 0, 25));
        Ball<Robot>("Robot2", new Vector3(-25, 0, 25));
        Ball<Robot>("Robot3", new Vector3(0, 0, -25));

        Transform traffic = new GameObject("CarAiManager").transform;
        Transform cars = Child(traffic, "CarsManager");
        for (int i = 0; i < 3; i++)
        {
            Box(i == 1 ? "c2bb" : "c1ba", new Vector3(0, 0, -120 + i * 4), new Vector3(2, 1.5f, 4)).transform.SetParent(cars);
        }
        cars.gameObject.AddComponent<CarManager>();
        Transform roads = Child(traffic, "RoadsManager");
        Child(roads, "Ring").gameObject.AddComponent<DOTweenPath>().wps = new List<Vector3>() { new Vector3(-100, 0, -100), new Vector3(100, 0, -100), new Vector3(100, 0, 100), new Vector3(-100, 0, 100) };
        Child(roads, "InnerRing").gameObject.AddComponent<DOTweenPath>().wps = new List<Vector3>() { new Vector3(-85, 0, 85), new Vector3(85, 0, 85), new Vector3(85, 0, -85), new Vector3(-85, 0, -85) };
        roads.gameObject.AddComponent<RoadManager>();
        traffic.gameObject.AddComponent<CarAiManager>();
        return joystick;
    }

    /// <summary>
    /// What every round needs: the camera rig, the joystick and the spawn nodes.
    /// </summary>
    public static Joystick BuildBasics()
    {
        Transform rig = new GameObject("FollowCamera").transform;
        Child(rig, "SceneCamera").gameObject.AddComponent<Camera>();
        rig.gameObject.AddComponent<FollowCamera>();
        Joystick joystick = new GameObject("Joystick").AddComponent<Joystick>();
        joystick.transform.position = new Vector3(200, 300, 0);

        Transform nodes = new GameObject("GenerateNodes").transform;
        foreach (Vector3 position in new[] { new Vector3(60, 0, 60), new Vector3(-60, 0, 60), new Vector3(60, 0, -60), new Vector3(-60, 0, -60) })
        {
            Child(nodes, "Node").position = position;
        }
        return joystick;
    }

    public static Transform Child(Transform parent, string name)
    {
        Transform child = new GameObject(name).transform;
        child.SetParent(parent);
        return child;
    }

    public static GameObject Box(string name, Vector3 position, Vector3 size)
    {
        GameObject box = new GameObject(name);
        box.transform.position = position;
        BoxCollider collider = box.AddComponent<BoxCollider>();
        collider.size = size;
        collider.center = new Vector3(0, size.y / 2, 0);
        box.AddComponent<MeshRenderer>();
        return box;
    }

    /// <summary>
    /// A building whose name starts with its score code, in a box of the given size.
    /// </summary>
    public static Building Building(string name, Vector3 position, float size)
    {
        return Box(name, position, Vector3.one * size).AddComponent<Building>();
    }

    /// <summary>
    /// A ball with the children BaseBall looks up: the spinning model, the swallowed buildings' parent,
    /// the direction mark and the skin on the ground.
    /// </summary>
    public static T Ball<T>(string name, Vector3 position) where T : BaseBall
    {
        GameObject ball = new GameObject(name);
        ball.transform.position = position;
        ball.AddComponent<SphereCollider>();
        ball.AddComponent<Rigidbody>();
        Child(Child(ball.transform, "Tr_Model"), "model").gameObject.AddComponent<MeshRenderer>();
        Child(ball.transform, "BuildingsParent");
        Child(Child(ball.transform, "Tr_Ball"), "SjxImage").gameObject.AddComponent<Image>();
        Child(Child(ball.transform, "BallSkin"), "SkinImage").gameObject.AddComponent<Image>();
        return ball.AddComponent<T>();
    }
}
