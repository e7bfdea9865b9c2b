/*
 * Tests that build a small scene in a setup callback passed to StartGame, advance frames with
 * UnityHost.Step and check two camera features. In the first, buildings between a camera and what
 * it looks at get a see-through material and get their normal one back once moved away. In the
 * second, arrow UI objects are made for other balls, and the active ones have a fixed anchored
 * position and rotation. Game over removes all of them, and the next start brings some back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SoulEngine;
using SoulEngine.UI;
using UnityEngine;
using Xunit;

public class CameraTests : GameTest
{
    /// <summary>
    /// This is the camera's offset from its parent. InTheWay scales it to place buildings along
    /// that line, and the first test uses it as the Eye camera's local position.
    /// </summary>
    static readonly Vector3 Eye = new Vector3(0, 15.2f, -17.46f);

    // Two buildings across the ray from the camera to its parent, one of them with its renderer on a
    // child, and one around the camera's trigger box.
    static Building[] InTheWay(Vector3 target)
    {
        // The box is centred on the point a quarter of the way to the eye. With Eye (0, 15.2,
        // -17.46), that point is at y 3.8; the object sits 2 lower at y 1.8, and the box centre
        // lifts it back, so the 4-unit box spans y 1.8 to 5.8 around the ray.
        GameObject kid = new GameObject("h1aa_kid");
        kid.transform.position = target + Eye / 4 - Vector3.up * 2;
        BoxCollider box = kid.AddComponent<BoxCollider>();
        box.size = Vector3.one * 4;
        box.center = Vector3.up * 2;
        SceneBuilder.Child(kid.transform, "Mesh").gameObject.AddComponent<MeshRenderer>();
        // The midpoint building and the one at the eye are placed 2 below their points, like the
        // kid, and the kid gets its Building last, after its child renderer exists.
        return new[] { SceneBuilder.Building("h1aa_ray", target + Eye / 2 - Vector3.up * 2, 4), SceneBuilder.Building("h1aa_box", target + Eye - Vector3.up * 2, 4), kid.AddComponent<Building>() };
    }

    static Material Look(Building building)
    {
        return building.GetComponentsInChildren<MeshRenderer>()[0].sharedMaterial;
    }

    [Fact]
    public void BuildingsInTheCamerasWayFadeAndComeBack()
    {
        Building[] buildings = null;
        StartGame(() =>
        {
            SceneBuilder.BuildBasics();
            SceneBuilder.Ball<Player>("Player", Vector3.zero);
            Transform eye = SceneBuilder.Child(new GameObject("Target").transform, "Eye");
            eye.parent.position = new Vector3(100, 0, 100);
            eye.localPosition = Eye;
            eye.gameObject.AddComponent<Camera>();
            eye.gameObject.AddComponent<CameraTransparent>();
            // One set of buildings is placed around the player at the origin, and a second around
            // the Target that the Eye camera hangs from, 100 units away on x and z.
            buildings = InTheWay(Vector3.zero).Concat(InTheWay(eye.parent.position)).ToArray();
        });
        UnityHost.Step(2);

        foreach (Building building in buildings)
        {
            Assert.Equal("Mobile/Diffuse Alpha", Look(building).shader.name);
            Assert.Equal<Color>(new Color32(112, 124, 174, 61), Look(building).color);
            // (-60, 0, 60) is away from the line to the eye in both sets, so the next frame should
            // no longer see them in the way.
            building.transform.position = new Vector3(-60, 0, 60);
        }
        foreach (MonoBehaviour camera in new MonoBehaviour[] { Object.FindObjectOfType<CameraBehaviour>(), Object.FindObjectOfType<CameraTransparent>() })
        {
            // A renderer the ray keeps hitting is tracked once, not once a frame.
            var rends = (List<MeshRenderer>)camera.GetType().GetField("_lastRends", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(camera);
            Assert.Equal(rends.Distinct().Count(), rends.Count);
        }
        UnityHost.Step();
        // A single extra step is enough for every building, including the kid whose renderer is on
        // a child, to go back to the opaque shader.
        Assert.All(buildings, building => Assert.Equal("Mobile/Diffuse", Look(building).shader.name));
    }

    static GameObject[] Arrows()
    {
        // Passing true also collects inactive arrows, so hidden ones are still counted.
        return UiRoot.uiRoot.UiCanvas.GetComponentsInChildren<RectTransform>(true).Where(arrow => arrow.name == "Arrow(Clone)").Select(arrow => arrow.gameObject).ToArray();
    }

    static void AssertArrows(int count, int shown)
    {
        GameObject[] arrows = Arrows();
        Assert.Equal(count, arrows.Length);
        Assert.Equal(shown, arrows.Count(arrow => arrow.activeSelf));
        foreach (GameObject arrow in arrows.Where(arrow => arrow.activeSelf))
        {
            Assert.Equal(new Vector3(540, 0, 0), arrow.GetComponent<RectTransform>().anchoredPosition3D);
            // The last argument compares z to 3 decimal places, so small float error in the Euler
            // conversion still passes.
            Assert.Equal(270, arrow.transform.eulerAngles.z, 3);
        }
    }

    [Fact]
    public void RivalsOffScreenHaveEdgeArrowsUntilGameOver()
    {
        BaseBall dead = null;
        StartGame(() =>
        {
            SceneBuilder.BuildBasics();
            SceneBuilder.Ball<Player>("Player", Vector3.zero);
            SceneBuilder.Ball<BaseBall>("East", new Vector3(100, 0, 0));
            SceneBuilder.Ball<BaseBall>("Near", new Vector3(0, 0, 5));
            dead = SceneBuilder.Ball<BaseBall>("Dead", new Vector3(-100, 0, 0));
            GameObject.Find("FollowCamera/SceneCamera").AddComponent<ArrowManager>();
        });
        // The ball is killed before any frame is stepped, so the arrow manager's first update
        // already sees it dead.
        dead.Dead();
        UnityHost.Step(2);
        AssertArrows(6, 2);

        EventControl.DispatchEvent("GameOver");
        UnityHost.Step(2);
        // Game over must remove the arrow objects themselves, not just hide them.
        Assert.Empty(Arrows());

        EventControl.DispatchEvent("GameStartPlay");
        UnityHost.Step();
        AssertArrows(3, 1);
    }
}
