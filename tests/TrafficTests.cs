/*
 * Builds traffic under a CarAiManager root: two box cars under CarsManager with a CarManager, and
 * one four-point Ring road under RoadsManager with a RoadManager, with CarAiManager added to the
 * root last. The test then checks where cars start on the road, how they move along it, how they
 * stop behind a killed car and how they restart.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Xunit;

public class TrafficTests : GameTest
{
    /// <summary>
    /// An 80 by 80 square, so each car's next waypoint is the following corner.
    /// </summary>
    static readonly List<Vector3> Ring = new List<Vector3>() { new Vector3(-40, 0, -40), new Vector3(40, 0, -40), new Vector3(40, 0, 40), new Vector3(-40, 0, 40) };

    static void Traffic()
    {
        Transform traffic = new GameObject("CarAiManager").transform;
        Transform cars = SceneBuilder.Child(traffic, "CarsManager");
        SceneBuilder.Box("c1ba_a", new Vector3(0, 0, -110), new Vector3(2, 1.5f, 4)).transform.SetParent(cars);
        SceneBuilder.Box("c2bb_b", new Vector3(10, 0, -110), new Vector3(2, 1.5f, 4)).transform.SetParent(cars);
        cars.gameObject.AddComponent<CarManager>();
        Transform roads = SceneBuilder.Child(traffic, "RoadsManager");
        SceneBuilder.Child(roads, "Ring").gameObject.AddComponent<DOTweenPath>().wps = Ring;
        roads.gameObject.AddComponent<RoadManager>();
        traffic.gameObject.AddComponent<CarAiManager>();
    }

    [Fact]
    public void CarsDriveTheirRoadStopBehindAKilledCarAndRestart()
    {
        BaseBall player = StartGame(() => { SceneBuilder.BuildBasics(); SceneBuilder.Ball<Player>("Player", Vector3.zero); Traffic(); }).Player;
        List<CarAI> cars = Object.FindObjectOfType<CarManager>().carList;
        CarAI a = cars[0], b = cars[1];
        UnityHost.Step();

        // The two cars start at different corners, each within 0.2 of its first waypoint and
        // heading for the next corner.
        Assert.NotEqual(a.path.wps[0], b.path.wps[0]);
        foreach (CarAI car in cars)
        {
            Assert.Contains(car.path.wps[0], Ring);
            Assert.Equal(Ring[(Ring.IndexOf(car.path.wps[0]) + 1) % 4], car.path.wps[1]);
            Assert.True(Vector3.Distance(car.transform.position, car.path.wps[0]) < 0.2f);
        }
        UnityHost.Run(1);
        foreach (CarAI car in cars)
        {
            // After one second each car is within 0.5 of the point 10 units along its first leg.
            Assert.True(Vector3.Distance(car.transform.position, Vector3.MoveTowards(car.path.wps[0], car.path.wps[1], 10)) < 0.5f);
        }

        player.transform.position = b.transform.position;
        // Moving the player onto b kills it in one frame.
        UnityHost.Step();
        Assert.True(b.isDead);
        // With b placed 9 units ahead of it, a stops within a second and stays still for the next.
        b.transform.position = a.transform.position + a.transform.forward * 9;
        UnityHost.Run(1);
        Vector3 stopped = a.transform.position;
        UnityHost.Run(1);
        Assert.False(a.isMoving);
        Assert.Equal(stopped, a.transform.position);
        Assert.False(b.isMoving);

        // ReStart puts b back at orgPos at once, and in the following second both cars drive more
        // than 4 units.
        b.ReStart();
        Assert.Equal(b.orgPos, b.transform.position);
        UnityHost.Step();
        Vector3 back = b.transform.position;
        UnityHost.Run(1);
        Assert.True(a.isMoving && b.isMoving);
        Assert.True(Vector3.Distance(stopped, a.transform.position) > 4);
        Assert.True(Vector3.Distance(back, b.transform.position) > 4);
    }
}
