/*
 * Fades buildings that stand between the camera and the player, and draws screen-edge arrows
 * pointing toward other balls that are out of view. Each frame, Update casts a ray from the camera
 * toward the player's offset position. It fades the hit "Building" hierarchies through SetAlpha
 * and restores those no longer hit, with _currentRends holding this frame's set and _lastRends the
 * earlier one. It then walks the scene pool's player list, keeps one arrow per other ball in
 * _dict, aims and places each arrow with SetOthersAt, and hides it while IsInViewport sees the
 * ball. The "GameOver" event and OnDestroy destroy all arrows and stop new ones from being made.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using SoulEngine;

public class CameraBehaviour : MonoBehaviour
{
    /// <summary>
    /// Added to the parent's position to form the ray's target point, so the ray can aim above or
    /// beside the player's pivot.
    /// </summary>
    public Vector3 rayOffset;

    public GameObject arrowPrefab;
    /// <summary>
    /// Extra canvas units added to the arrow's distance from the canvas centre, before the position
    /// is clamped to the canvas edges.
    /// </summary>
    public int arrowOffset;

    private Transform _transform;
    private Camera _camera;
    /// <summary>
    /// The camera's parent transform; Update aims the ray at its position, so this camera must sit
    /// under the player object.
    /// </summary>
    private Transform _player;
    /// <summary>
    /// Renderers faded this frame; the list is cleared at the end of every Update.
    /// </summary>
    private List<MeshRenderer> _currentRends;
    /// <summary>
    /// Renderers faded in earlier frames that are still hit; any that a frame's ray misses are
    /// restored and dropped.
    /// </summary>
    private List<MeshRenderer> _lastRends;
    
    private RectTransform _canvasRT;

    /// <summary>
    /// Tint written to each faded material; its alpha channel sets how see-through the alpha shader
    /// draws it.
    /// </summary>
    public Color32 color = new Color32(112, 124, 174, 61);
    [Range(0, 100)]
    public float distancePercent = 80;

    /// <summary>
    /// Gates arrow creation; OnGameOver clears it so no new arrows appear after the game ends.
    /// </summary>
    private bool _respawnArrow = true;
    /// <summary>
    /// One arrow object per other ball, reused across frames and destroyed by OnGameOver.
    /// </summary>
    private Dictionary<BaseBall, GameObject> _dict = new Dictionary<BaseBall, GameObject>();

    void Start ()
    {
        _transform = transform;
        _camera = GetComponent<Camera>();
        _player = _transform.parent;
        _currentRends = new List<MeshRenderer>();
        _lastRends = new List<MeshRenderer>();
        // A trigger collider on the camera lets OnTriggerStay and OnTriggerExit fade whatever
        // overlaps the camera.
        var b = gameObject.AddComponent<BoxCollider>();
        b.isTrigger = true;

        if(arrowPrefab == null)
        {
            arrowPrefab = SResources.Load("Prefabs/Arrow", LoadType.Resources) as GameObject;
        }
        // The literal matches EventMesg.GAME_GAMEOVER.
        EventControl.AddListener(this, "GameOver", OnGameOver);
        // SetOthersAt reads this canvas size to keep arrows inside the screen.
        _canvasRT = UiRoot.uiRoot.UiCanvas.Canvas.GetComponent<RectTransform>();

    }

    private void OnDestroy()
    {
        // Destroys the remaining arrows before the listeners are removed.
        OnGameOver();
        EventControl.RemvoeListener(this);
    }

    public void OnGameStart(int value)
    {
        _respawnArrow = true;
    }

    private void OnGameOver()
    {
        _respawnArrow = false;
        foreach (KeyValuePair< BaseBall, GameObject> valuePair in _dict)
        {
            Destroy(valuePair.Value);
        }
        _dict.Clear();
    }

    /// <summary>
    /// Any collider inside the camera's trigger is faded, whatever its tag, and restored when it
    /// leaves.
    /// </summary>
    void OnTriggerStay(Collider c)
    {
        SetAlpha(c.transform, true);
    }

    void OnTriggerExit(Collider c)
    {
        SetAlpha(c.transform, false);
    }

    void SetAlpha(Transform t, bool alpha)
    {
        var rends = t.GetComponentsInChildren<MeshRenderer>();
        if(rends != null)
        {
            foreach (var item in rends)
            {
                // Renderer.materials gives this renderer its own material instances, so the shader
                // and tint changes stay off the shared assets.
                Material[] mats = item.materials;
                var name = alpha ? "Mobile/Diffuse Alpha" : "Mobile/Diffuse";
                foreach (var mat in mats)
                {
                    mat.shader = Shader.Find(name);
                    // Only fading writes the tint; restoring swaps just the shader back.
                    if(alpha)
                    {
                        mat.color = color;
                    }
                }
            }
        }
    }

    void Update ()
    {
        var p = _player.position + rayOffset;
        var d = p - _transform.position;//方向
        var distance = Vector3.Distance(_transform.position, p);//摄像机和人物的距离
        // Example: a distance of 20 with distancePercent 80 gives per = 16, so hitPos lies 0.8 of
        // the way along d and the ray length hitDistance is 16.
        var per = distance / 100 * distancePercent;//制定总长度的百分比
        var hitPos = _transform.position + per / distance * d;
        var hitDistance = Vector3.Distance(_transform.position, hitPos);
        //射线检测
        var rayAlls = Physics.RaycastAll(_transform.position, d, hitDistance);
        foreach (var item in rayAlls)
        {
            var tag = item.collider.gameObject.tag;
            if(tag == "Building")
            {
                // The whole hierarchy under the hit is faded, and each of its renderers is tracked
                // for restoring.
                SetAlpha(item.transform, true);
                foreach (MeshRenderer r in item.transform.GetComponentsInChildren<MeshRenderer>())
                {
                    if(!_currentRends.Contains(r))
                        _currentRends.Add(r);
                }
            }
        }

        //恢复不透明
        for(int i = _lastRends.Count - 1; i >= 0; i--)
        {
            var item = _lastRends[i];
            if(!_currentRends.Contains(item))
            {
                if(item)
                {
                    SetAlpha(item.transform, false);
                }
                _lastRends.RemoveAt(i);
            }
        }
        // Except keeps only newcomers, so a renderer hit on consecutive frames is listed once.
        _lastRends.AddRange(_currentRends.Except(_lastRends));
        _currentRends.Clear();


        var mPlayer = UnitySingleton<ScenePool>.Instance.Player;

        // Arrows are neither made nor moved while there is no local player or the list is empty.
        if(mPlayer == null || UnitySingleton<ScenePool>.Instance.PlayerList.Count < 1)
        {
            return;
        }
        foreach (var item in UnitySingleton<ScenePool>.Instance.PlayerList)
        {
            // The local player never gets an arrow.
            if(item.Equals(mPlayer))
                continue;
            if(!_dict.ContainsKey(item) && _respawnArrow)
            {
                GameObject ui = GameObject.Instantiate(arrowPrefab, UiRoot.uiRoot.UiCanvas.transform);
                // Being the first sibling draws the arrow beneath the canvas's other children.
                ui.transform.SetAsFirstSibling();
                ui.GetComponentInChildren<Image>().color = item.skinColor;
                _dict.Add(item, ui);
            }
            if(_dict != null && _dict.Count > 0)
            {
                // A dead ball's arrow is hidden but kept in _dict.
                if(item.isDead)
                {
                    _dict[item].SetActive(false);
                    continue;
                }


                SetOthersAt(mPlayer.transform.position, item.transform.position, _dict[item]);
                
                bool isInViewport = IsInViewport(item.transform.position);
                // The arrow shows only while the ball is off screen.
                _dict[item].SetActive(!isInViewport);
            }
        }
    }

    //设置标记的具体位置
    private void SetOthersAt(Vector3 playerPos, Vector3 otherPos, GameObject ui)
    {
        // Flattens the offset onto the ground plane and then maps world x,z to screen x,y.
        var v = new Vector3(otherPos.x, 0, otherPos.z) - new Vector3(playerPos.x, 0, playerPos.z);
        v = new Vector3(v.x, v.z, 0); //成为二维向量

        //计算Ui箭头的偏移角度
        var angle = Vector3.Angle(Vector3.up, v);
        var newVector = Vector3.Cross(Vector3.up, v);
        // Vector3.Angle is unsigned (0 to 180). The cross of up with v is (0, 0, -v.x), so the
        // sign turns negative when the ball lies to the right. A ball due east, v = (1, 0), gives
        // a z rotation of -90.
        angle *= Mathf.Sign(Vector3.Dot(newVector, Vector3.forward));
        ui.transform.eulerAngles = new Vector3(0, 0, angle);

        var w = _canvasRT.sizeDelta.x * 0.5f; //可见区域半宽
        var h = _canvasRT.sizeDelta.y * 0.5f; //可见区域半高

        // Example: a 1080 by 1920 canvas gives w = 540 and h = 960. With arrowOffset 0, a ball due
        // east gives v = (960, 0), which is clamped to (540, 0) on the right edge.
        v = v.normalized * ((w > h ? w : h) + arrowOffset); //与中心点的偏移距离
        if(v.x > w)
            v.x = w;
        if(v.x < -w)
            v.x = -w;

        if(v.y > h)
            v.y = h;
        if(v.y < -h)
            v.y = -h;
        ui.GetComponent<RectTransform>().anchoredPosition3D = v;
    }

    //设置是否在可见区域
    private bool IsInViewport(Vector3 worldPos)
    {
        Vector3 pos = _camera.WorldToViewportPoint(worldPos);
        Vector3 target = (worldPos - _transform.position).normalized;
        // A positive dot means the point lies in front of the camera, because viewport coordinates
        // alone can fall within 0 to 1 for points behind it.
        float dot = Vector3.Dot(_transform.forward, target);
        //这里要用this.transform.forward和target的点乘而不是this.transform.position和target的点乘来判断目前镜头和物体的角度是因为，镜头可能此时的位置非常靠近物体，导致照样正常转动gun标记方位
        if(dot > 0 && (pos.x >= 0 && pos.x <= 1) && (pos.y >= 0 && pos.y <= 1))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
