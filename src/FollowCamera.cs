/*
 * Moves and scales a rig whose child SceneCamera is the scene view. Init must run first to find
 * that camera and attach CameraBehaviour; after that, DefaultSetting, PlaySetting and SetPosition
 * place the rig.
 */
using SoulEngine;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FollowCamera : MonoBehaviour
{
    public Camera sceneCamera;
    public CameraBehaviour cameraBehaviour;

    public void Init()
    {
        sceneCamera = transform.Find("SceneCamera").GetComponent<Camera>();
        cameraBehaviour = sceneCamera.gameObject.AddComponent<CameraBehaviour>();
    }
    
    public void DefaultSetting()
    {
        transform.position = new Vector3(55, 0, -75.68f);
        sceneCamera.transform.localPosition = new Vector3(0, 14, -20f);
        sceneCamera.fieldOfView = 60f;
        sceneCamera.transform.localEulerAngles = new Vector3(36f, 0, 0);
        QualitySettings.shadowDistance = 100;
        transform.localScale = Vector3.one;
    }
    

    public void PlaySetting(Transform tr)
    {
        sceneCamera.transform.localPosition = new Vector3(0, 15.2f, -17.46f);
        sceneCamera.transform.localEulerAngles = new Vector3(45f, 0, 0);
        SetPosition(tr);
    }

    public void SetPosition(Transform tr)
    {
        transform.position = tr.position;
    }

    public void ChangeScale(float arg)
    {
        // Example: arg 1 gives sqrt(2) - 0.414 ≈ 1.0, the unit scale; arg 2 gives 2 - 0.414 =
        // 1.586.
        transform.localScale = (Mathf.Sqrt(arg * 2) - 0.414f) * Vector3.one;
    }
}
