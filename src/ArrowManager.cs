/*
 * Shows an edge-of-screen arrow for other balls that are alive but outside this camera's view.
 * Start prepares the trigger collider, the prefab and the canvas size, and subscribes to the start
 * and game-over events. Each frame, Update walks the scene pool's ball list, creating one arrow
 * per ball while _respawnArrow is set. SetOthersAt aims and places an arrow, and IsInViewport
 * decides whether it is hidden. Game over destroys every arrow and blocks new ones until the next
 * start event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SoulEngine;

public class ArrowManager : MonoBehaviour
{
    public GameObject arrowPrefab;//箭头预制件
    public int arrowOffset;//距离四边的距离
    private Transform _transform;
    private Camera _camera;
    private RectTransform _canvasRT; //Canvas 的大小其实就是屏幕大小

    private bool _respawnArrow = true;
    /// <summary>
    /// Maps each tracked ball to its arrow; entries are only removed, all at once, by OnGameOver.
    /// </summary>
    private Dictionary<BaseBall, GameObject> _dict = new Dictionary<BaseBall, GameObject>();

    void Start()
    {
        _transform = transform;
        _camera = GetComponent<Camera>();
        if (UnityExtend.IsExistComponent(gameObject, "BoxCollider"))
            gameObject.GetComponent<BoxCollider>().isTrigger = true;
        else
            gameObject.AddComponent<BoxCollider>().isTrigger = true;

        if (arrowPrefab == null)
        {
            arrowPrefab = SResources.Load("Prefabs/Arrow") as GameObject;
        }
        _canvasRT = UiRoot.uiRoot.UiCanvas.Canvas.GetComponent<RectTransform>();

        EventControl.AddListener(this, "GameStartPlay", OnGameStart);
        EventControl.AddListener(this, "GameOver", OnGameOver);
    }

    private void OnDestroy()
    {
        // The arrows live under the UI canvas rather than under this object, so they are destroyed
        // here explicitly.
        OnGameOver();
        EventControl.RemvoeListener(this, "GameStartPlay", OnGameStart);
        EventControl.RemvoeListener(this, "GameOver", OnGameOver);
    }

    private void OnGameStart()
    {
        _respawnArrow = true;
    }

    private void OnGameOver()
    {
        _respawnArrow = false;
        foreach (var item in _dict)
        {
            Destroy(item.Value);
        }
        _dict.Clear();
    }

    void Update()
    {
        var player = UnitySingleton<ScenePool>.Instance.Player;
        if (player == null || UnitySingleton<ScenePool>.Instance.PlayerList.Count < 1)
            return;

        foreach (var item in UnitySingleton<ScenePool>.Instance.PlayerList)
        {
            if (item.Equals(player))
            {
                continue;
            }

            // 初始化箭头
            if (!_dict.ContainsKey(item) && _respawnArrow)
            {
                var go = Instantiate(arrowPrefab, UiRoot.uiRoot.UiCanvas.transform);
                // Putting the arrow first among the canvas's children makes it draw beneath the
                // other UI.
                go.transform.SetAsFirstSibling();
                var img = go.GetComponentInChildren<Image>();
                img.color = item.skinColor;

                _dict.Add(item, go);
            }

            // 设置箭头显示
            if (_dict != null && _dict.Count > 0)
            {
                if (item.isDead)
                {
                    _dict[item].SetActive(false);
                }
                else
                {
                    SetOthersAt(player.transform.position, item.transform.position, _dict[item]);
                    var isShow = IsInViewport(item.transform.position);
                    _dict[item].SetActive(!isShow);
                }
            }
        }
    }

    private void SetOthersAt(Vector3 playerPos, Vector3 otherPos, GameObject ui)
    {
        // The offset is taken on the ground plane and then laid onto the screen plane, so world z
        // becomes canvas y and height is ignored.
        Vector3 distance = new Vector3(otherPos.x, 0, otherPos.z) - new Vector3(playerPos.x, 0, playerPos.z);
        distance = new Vector3(distance.x, distance.z, 0);

        float angle = Vector3.Angle(Vector3.up, distance);
        Vector3 cross = Vector3.Cross(Vector3.up, distance);
        // The cross product's z equals minus the offset's x, so balls to the right get a negative
        // angle; e.g. offset (1,0) gives 90, then -90, turning the arrow clockwise to point right.
        angle *= Mathf.Sign(Vector3.Dot(cross, Vector3.forward));

        ui.transform.eulerAngles = new Vector3(0, 0, angle);

        float halfWidth = _canvasRT.sizeDelta.x / 2;
        float halfHeight = _canvasRT.sizeDelta.y / 2;
        // The direction is stretched to the larger half-size plus arrowOffset, then clamped per
        // axis; e.g. a 1920x1080 canvas with offset 50 gives radius 1010, so a ball straight right
        // lands at (960,0) and one at 45 degrees at about (714,540).
        distance = distance.normalized * (halfWidth > halfHeight ? halfWidth + arrowOffset : halfHeight + arrowOffset);
        //位置被限制在四个象限上
        if (distance.x > halfWidth)
        {
            distance.x = halfWidth;
        }
        if (distance.x < -halfWidth)
        {
            distance.x = -halfWidth;
        }
        if (distance.y > halfHeight)
        {
            distance.y = halfHeight;
        }
        if (distance.y < -halfHeight)
        {
            distance.y = -halfHeight;
        }
        ui.GetComponent<RectTransform>().anchoredPosition3D = distance;
    }

    private bool IsInViewport(Vector3 worldPos)
    {
        //不超过相机视野
        var viewportPos = _camera.WorldToViewportPoint(worldPos);
        var dir = (worldPos - _transform.position).normalized;
        float dot = Vector3.Dot(_transform.forward, dir);
        // WorldToViewportPoint also maps points behind the camera into 0..1, so the forward dot
        // test is needed to reject them.
        if (dot > 0 && viewportPos.x >= 0 && viewportPos.x <= 1 && viewportPos.y >= 0 && viewportPos.y <= 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

}
