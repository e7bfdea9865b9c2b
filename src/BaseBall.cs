/*
 * Holds the shared state and behaviour of the balls: score, size, kill counters and the child
 * transforms that make up their look. Score is the single input to size. AddScore (after absorbing
 * a building) and Kill (after beating a ball) both recompute scale and pass it to
 * SetScaleAndPositionY, which resizes the model, skin and collider. Dead hides the ball, spawns a
 * bump effect and schedules a respawn at a random free spot. Update keeps the skin and absorbed
 * buildings aligned, clamps the ball inside the arena and runs the kill streak timer. Lua
 * callbacks fire only for the ball whose name matches the local user.
 */
using UnityEngine;
using DG.Tweening;
using System;
using SoulEngine;
using XLua;

public class BaseBall : MonoBehaviour
{
    public int score = 0;
    public int killPlayerCount = 0;
    /// <summary>
    /// doubleKill counts kills since the last death; timeDoubleKill counts kills within the running
    /// streak window and is also cleared when killDownTime runs out.
    /// </summary>
    public int doubleKill = 0;
    public int timeDoubleKill = 0;
    public float scale = 1f;
    public int AdsorbCount = 0;
    public string playerName = string.Empty;
    public string colorString = "ffffff";
    public Color skinColor = Color.white;
    public bool isDead = false;
    public bool killDownFinish = true;
    /// <summary>
    /// Seconds left in the streak window opened by Kill; counted down only while killDownFinish is
    /// false.
    /// </summary>
    public float killDownTime = 0f;
    public bool lightOff = false;

    public int Level;
    public float MoveSpeed;

    public Transform trModel;
    public Transform trBuildingsParent;
    public Transform trBall;
    public Transform trBallSkin;
    public Rigidbody rigidbody;
    public SphereCollider sphereCollider;
    public GameObject bumpEffect;
    public Spin spin;

    public LuaFunction addLusScore;
    public LuaFunction LuaKillPlayer;

    public void Awake()
    {
        trModel = transform.GetChildByName("Tr_Model");
        trBuildingsParent = transform.GetChildByName("BuildingsParent");
        trBall = transform.GetChildByName("Tr_Ball");
        trBallSkin = transform.GetChildByName("BallSkin");

        // Must run before anything reads sphereCollider or rigidbody, since those fields are
        // filled there.
        AddCollisionAndTriggerComponent();
        AddSpinComponent();

        killDownFinish = true;
        killDownTime = 0f;
        lightOff = false;
    }

    public void Update()
    {
        // The skin follows the model's ground position at a fixed small height, and the buildings
        // parent copies the model's rotation so absorbed buildings roll with the ball.
        trBallSkin.position = new Vector3(trModel.position.x, 0.03f, trModel.position.z);
        trBuildingsParent.localEulerAngles = transform.GetChildByName("model").localEulerAngles;

        // Keeps the ball's edge inside the arena: the centre is pushed back to plus or minus fMax
        // on the offending axis, keeping its sign. E.g. BoundaryDistance 100 and scale 4 give fMax
        // 98, so x -99.5 becomes -98; y is also reset to 0.
        float fMax = GlobalData.BoundaryDistance - scale / 2;
        if (Mathf.Abs(transform.position.x) >= fMax)
        {
            float x = fMax * transform.position.x / Mathf.Abs(transform.position.x);
            transform.position = new Vector3(x, 0, transform.position.z);
        }
        if (Mathf.Abs(transform.position.z) >= fMax)
        {
            float z = fMax * transform.position.z / Mathf.Abs(transform.position.z);
            transform.position = new Vector3(transform.position.x, 0, z);
        }

        // When the window lapses, timeDoubleKill resets but doubleKill does not.
        if (!killDownFinish)
        {
            killDownTime -= Time.deltaTime;
            if (killDownTime < 0f)
            {
                killDownFinish = true;
                timeDoubleKill = 0;
            }
        }
    }

    public void Kill(BaseBall player)
    {
        // Each kill restarts a 5 second window in which further kills add to timeDoubleKill.
        killDownTime = 5;
        killDownFinish = false;
        player.Dead();
        killPlayerCount++;
        doubleKill++;
        timeDoubleKill++;
        if (playerName == LocalDadaMgr.UserData.userName)
        {
            if (LuaKillPlayer != null)
                LuaKillPlayer.Call(this, player);
        }

        // The winner gains a tenth of the loser's score by integer division, so a loser with 95
        // points gives 9; scale becomes 1 + score/100, e.g. score 150 gives 2.5.
        score += player.score / 10;
        scale = 1 + score * 0.01f;
        SetScaleAndPositionY(scale);

        if (playerName == LocalDadaMgr.UserData.userName)
        {
            if (addLusScore != null)
                addLusScore.Call(player.score / 10);
        }
    }

    public void Dead()
    {
        doubleKill = 0;
        timeDoubleKill = 0;

        // The effect is sized by the square root of scale, so a scale 4 ball gets one twice normal
        // size, and it takes the ball's skin colour.
        GameObject bumpEffect = UnityExtend.CreateGameObjectByPath("Effect/bump");
        Renderer renderer = bumpEffect.GetComponentInChildren<Renderer>();
        renderer.transform.localScale = Vector3.one * Mathf.Sqrt(scale);
        renderer.material.color = skinColor;
        bumpEffect.transform.position = transform.position;

        // The ball is hidden here and only the timer below brings it back, after 2 seconds.
        // OnDestroy cancels the same key, which is this ball's own.
        isDead = true;
        gameObject.SetActive(false);

        UnityExtend.HideAllChild(trBuildingsParent);
        if (playerName == LocalDadaMgr.UserData.userName)
        {
            SSoundManager.PlaySound("Sounds/jog");
        }
        // The timer key comes from the instance ID, so each ball has its own pending respawn.
        SoulEngine.TimerManager.Invoke("BaseBall" + GetInstanceID(), 2f, () =>
        {
            bumpEffect.SetActive(false);
            Destroy(bumpEffect);
            isDead = false;
            gameObject.SetActive(true);
            // Respawn picks a random generate node and adds an integer offset of -30 to 29 on x
            // and z and 1 on y, retrying while any ball in the pool overlaps the spot.
            int index = UnityEngine.Random.Range(0, UnitySingleton<ScenePool>.Instance.trGenerateNodes.childCount);
            Vector3 pos = UnitySingleton<ScenePool>.Instance.trGenerateNodes.GetChild(index).position;
            Vector3 tempPos = pos + new Vector3(UnityEngine.Random.Range(-30, 30), 1, UnityEngine.Random.Range(-30, 30));
            while (IsNearReborn(tempPos))
            {
                UnityEngine.Debug.LogError(" tempPos 2222222 ==== " + transform.name); 
                index = UnityEngine.Random.Range(0, UnitySingleton<ScenePool>.Instance.trGenerateNodes.childCount);
                pos = UnitySingleton<ScenePool>.Instance.trGenerateNodes.GetChild(index).position;
                tempPos = pos + new Vector3(UnityEngine.Random.Range(-30, 30), 1, UnityEngine.Random.Range(-30, 30));
            }
            transform.position = tempPos;
        });
    }

    bool IsNearReborn(Vector3 pos)
    {
        bool isNear = false;
        UnitySingleton<ScenePool>.Instance.PlayerList.ForEach(script =>
        {
            // Two balls count as overlapping when their centres are no farther apart than the mean
            // of their scales.
            if (Vector3.Distance(script.transform.position, pos) <= (script.scale + scale) / 2)
            {
                isNear = true;
                return;
            }
        });
        return isNear;
    }

    void AddSpinComponent()
    {
        spin = transform.GetChildByName("model").gameObject.AddComponent<Spin>();
        spin.Set(Vector3.right, GlobalData.SpinSpeed);
    }

    public void SetScaleAndPositionY(float arg)
    {
        // The model grows over a 0.5 second tween and is lowered by a tenth of arg, while the skin
        // and collider change at once.
        trModel.DOScale(Vector3.one * arg, 0.5f);
        trModel.localPosition = new Vector3(0f, -0.10f * arg, 0f);
        trBallSkin.localScale = Vector3.one * arg;
        trBuildingsParent.position = transform.GetChildByName("model").position;
        
        // Radius and centre height are equal, so the sphere's bottom rests on the object's origin
        // plane.
        sphereCollider.radius = arg * 0.98f;
        sphereCollider.center = new Vector3(0f, arg * 0.98f, 0f);

        // lightOff is set only when a call lands in one of the bands (4,5), (8,9), (12,13) or
        // (16,17) with it clear. Any other call clears it, including a second call inside the same
        // band, since the !lightOff check then fails.
        if ((arg > 4f && arg < 5f) && !lightOff)
        {
            lightOff = true;
        }
        else if ((arg > 8f && arg < 9f) && !lightOff)
        {
            lightOff = true;
        }
        else if ((arg > 12f && arg < 13f) && !lightOff)
        {
            lightOff = true;
        }
        else if ((arg > 16f && arg < 17f) && !lightOff)
        {
            lightOff = true;
        }
        else
        {
            lightOff = false;
        }

        // Only the local user's ball dims scene lighting, passing half the scale; e.g. score 350
        // gives scale 4.5 and CloseLight(2.25).
        if (lightOff && playerName == LocalDadaMgr.UserData.userName)
        {
            UnitySingleton<ScenePool>.Instance.CloseLight(arg / 2);
        }
    }

    void AddCollisionAndTriggerComponent()
    {
        gameObject.AddComponent<CollisionController>().Set(this);
        // The SphereCollider and Rigidbody are looked up, not added, so the ball's object must
        // already carry both.
        sphereCollider = gameObject.GetComponent<SphereCollider>();
        rigidbody = gameObject.GetComponent<Rigidbody>();
        rigidbody.mass = 100f;
    }

    /// <summary>
    /// 改变皮肤
    /// </summary>
    /// <param name="index">Index.</param>
    public void ChangeSkin(int index)
    {
        UnityEngine.Object obj = SResources.Load("Materials/Ball/Skin_" + index);
        MeshRenderer meshRenderer = transform.GetChildByName("model").GetComponent<MeshRenderer>();
        meshRenderer.sharedMaterial = obj as Material;

        // Only indices 1 to 42 read a colour from column 4 of the skin config; other indices
        // change the material but keep the previous colour.
        if (index > 0 && index < 43)
        {
            string[] configs = ConfigMgr.SkinConfig[index.ToString()];
            colorString = configs[4];//颜色
            skinColor = UnityExtend.ConvertToColor(colorString);

            transform.GetImageByName("SkinImage").color = skinColor;
            transform.GetImageByName("SjxImage").color = skinColor;
        }
    }

    public void AddScore(Building buildingScript, int addscore)
    {
        // Uses the same score-to-scale rule as Kill, with the building's points added in full.
        AdsorbCount++;
        buildingScript.Adsorb(trBuildingsParent);
        score += addscore;
        scale = 1 + score * 0.01f;
        SetScaleAndPositionY(scale);

        if (playerName == LocalDadaMgr.UserData.userName)
        {
            if(addLusScore != null)
                addLusScore.Call(addscore);
        }
    }

    void OnDestroy()
    {
        SoulEngine.TimerManager.CancleInvoke("BaseBall" + GetInstanceID());
    }
}
