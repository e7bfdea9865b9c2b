/*
 * Drives one car along a looping DOTween path and offers start, stop, kill and restart calls for
 * the car managers. Awake caches the path, plus the start position and parent for ReStart, and
 * makes sure a Building component exists. CarManager reads isMoving and isDead to decide whether a
 * stopped car may be restarted.
 */
using UnityEngine;
using DG.Tweening;

public class CarAI : MonoBehaviour
{
    //motion的相关参数配置
    public DOTweenPath path;

    public Vector3 orgPos;
    public Transform carsParent;


    //当前Ai的移动状态
    public bool isMoving;
    public bool isDead;
    
    void Awake()
    {
        path = transform.GetComponent<DOTweenPath>();
        if(path == null)
        {
            path = gameObject.AddComponent<DOTweenPath>();
        }
        orgPos = transform.position;
        carsParent = transform.parent;
        isMoving = false;
        isDead = false;

        var build = gameObject.GetComponent<Building>();
        if(build == null)
        {
            gameObject.AddComponent<Building>();
        }
        // Colliders stay off until CarManager turns them on at game start; the car object must
        // already carry a BoxCollider.
        EnableBoxCollider(false);
    }


    void Update ()
    {
        Debug.DrawLine(transform.position + Vector3.up, transform.position + Vector3.up + transform.forward * 10, Color.red);

        if (isMoving && !isDead)
        {
            // While the car drives, x and z tilt is zeroed so it stays upright whatever the path
            // orientation does.
            if (transform.localEulerAngles.x != 0 || transform.localEulerAngles.z != 0)
            {
                transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
            }
        }
    }
    
    #region 逻辑外观方法
    /// <summary>
    /// 开始运动
    /// </summary>
    public void StartAI()
    {
        isMoving = true;
        path.DOPlay();
    }

    /// <summary>
    /// 停止运动
    /// </summary>
    public void StopAI()
    {
        isMoving = false;
        path.DOPause();
    }

    /// <summary>
    /// Setting isDead keeps CarManager from restarting the car.
    /// </summary>
    public void Kill()
    {
        isDead = true;
        StopAI();
    }

    /// <summary>
    /// 配置参数
    /// </summary>
    /// <param name="during"></param>计算起始点到结束点的整段路线所需时间
    public void SetPathConfig(float during)
    {
        isMoving = true;
        // With speed-based tweening, DOTween reads duration as units per second rather than
        // seconds.
        path.isSpeedBased = true;

        path.duration = during;
        path.easeType = Ease.Linear;
        path.loops = -1;//-1无限
        path.loopType = LoopType.Restart;

        path.orientType = DG.Tweening.Plugins.Options.OrientType.ToPath;
        path.lookAhead = 0;
        path.DOPlay();
    }

    public void ReStart()
    {
        // Restores the state saved in Awake and resumes driving with the collider off.
        this.gameObject.SetActive(true);
        transform.position = orgPos;
        transform.localScale = Vector3.one;
        transform.localRotation = Quaternion.identity;
        transform.SetParent(carsParent);
        isDead = false;
        EnableBoxCollider(false);
        StartAI();

    }

    public void EnableBoxCollider(bool args)
    {
        transform.GetComponent<BoxCollider>().enabled = args;
    }

    public bool IsDead()
    {
        return isDead;
    }

    #endregion
}
