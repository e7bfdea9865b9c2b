/*
 * Keeps buildings between the camera and its parent object see-through. Each Update casts a ray
 * over a share of the camera-to-target distance and fades every "Building" hierarchy it hits
 * through SetAlpha. It then restores renderers faded in an earlier frame that this frame's ray
 * missed; _currentRends holds this frame's hits and _lastRends the faded set. A trigger collider
 * on the camera fades anything overlapping it in the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SoulEngine;

public class CameraTransparent : MonoBehaviour
{
    public Vector3 rayOffset;

    private Transform _transform;
    private Transform _player;
    private List<MeshRenderer> _currentRends;
    private List<MeshRenderer> _lastRends;

    public Shader transparentShader;
    public Color32 color = new Color32(112, 124, 174, 61);
    [Range(0, 100)]
    public float distancePercent = 80;

    void Start ()
    {
        _transform = transform;
        _player = _transform.parent;
        _currentRends = new List<MeshRenderer>();
        _lastRends = new List<MeshRenderer>();
        // An existing BoxCollider is reused and made a trigger instead of adding a second one.
        if(gameObject.IsExistComponent("BoxCollider"))
        {
            BoxCollider b = gameObject.GetComponent<BoxCollider>();
            b.isTrigger = true;
        }
        else
        {
            var b = gameObject.AddComponent<BoxCollider>();
            b.isTrigger = true;
        }

    }

    private void OnDestroy()
    {
        EventControl.RemvoeListener(this);
    }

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
                Material[] mats = item.materials;
                var name = alpha ? "Mobile/Diffuse Alpha" : "Mobile/Diffuse";
                foreach (var mat in mats)
                {
                    // Materials switch between the alpha and plain mobile diffuse shaders, looked
                    // up by name on each call.
                    mat.shader = Shader.Find(name);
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
        // Example: a distance of 20 at 80 percent gives a ray 16 units long.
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
        // Only renderers not already listed are appended.
        _lastRends.AddRange(_currentRends.Except(_lastRends));
        _currentRends.Clear();
    }
}
