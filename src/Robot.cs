/*
 * Runs an AI-controlled ball. Every two seconds, or whenever its goal is reached or lost,
 * SetAction rolls a random number and picks one of three actions: chase a smaller ball, absorb a
 * nearby building, or walk to a random point. Update applies the same size-based speed and spin
 * tiers as the player and calls MoveToTarget, which steers toward the live target transform or the
 * fixed walk point. Building targets are reserved in the scene pool's AdsorbList so other robots
 * skip them.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Linq;
using SoulEngine;

public class Robot : BaseBall
{
    public BaseBall ball;
    Transform trTarget;
    private Vector3 TargetPosition;
    private int playerOdds;
    private int buildingOdds;
    private float ActionLimitTime = 2f;
    private bool IsMoving = true;
    bool sMoving = false;
    void Awake()
    {
        base.Awake();
        // Integer Range excludes the upper bound, so playerOdds is 8 or 9 and buildingOdds is 7, 8
        // or 9.
        playerOdds = UnityEngine.Random.Range(8, 10);
        buildingOdds = UnityEngine.Random.Range(7, 10);
        gameObject.tag = "Player";
        ball = GetComponent<BaseBall>();
        MoveSpeed = GlobalData.MoveSpeed;
    }

    void Start()
    {
        SetAction();
    }


    // Update is called once per frame
    void Update()
    {
        base.Update();

        if (ball.isDead)
        {
            return;
        }
        if (GlobalData.GameStart)
        {
            // The action timer runs only while the game is started and the ball is alive.
            ActionLimitTime -= Time.deltaTime;
            if (ball.scale > 3 && ball.scale <= 6)
            {
                ball.MoveSpeed = 15f;
                ball.spin.Set(Vector3.right, 6f);
            }
            else if (ball.scale > 6 && ball.scale <= 9)
            {
                ball.MoveSpeed = 14f;
                ball.spin.Set(Vector3.right, 5f);
            }
            else if (ball.scale > 9 && ball.scale <= 12)
            {
                ball.MoveSpeed = 13f;
                ball.spin.Set(Vector3.right, 4f);
            }
            else if (ball.scale > 12 && ball.scale <= 20)
            {
                ball.MoveSpeed = 12f;
                ball.spin.Set(Vector3.right, 3f);
            }
            else if (ball.scale > 20)
            {
                ball.MoveSpeed = 10f;
                ball.spin.Set(Vector3.right, 2f);
            }
            else
            {
                ball.MoveSpeed = 17f;
                ball.spin.Set(Vector3.right, 8f);
            }
            MoveToTarget();
            
            
        }
        else
        {
            ball.spin.Set(Vector3.right, 0f);
        }
    }

    void MoveToTarget()
    {
        // After 2 seconds of moving, a fresh action is chosen even if the target has not been
        // reached.
        if (ActionLimitTime <= 0 && IsMoving)
        {
            IsMoving = false;
            SetAction();
        }

        if (IsMoving)
        {
            if (trTarget != null)
            {
                TargetPosition = trTarget.position;
            }

            Vector3 targetNormal = TargetPosition - transform.position;

            float angle = targetNormal.Angle360();
            ball.trBall.localEulerAngles = new Vector3(0f, angle, 0f); 
            float distance = Vector3.Distance(TargetPosition, transform.position);
            // Within one scale of the goal, the ball slows to half its tier speed and half its
            // spin.
            if (distance < ball.scale)
            {
                MoveSpeed = ball.MoveSpeed / 2;
                ball.spin.Set(Vector3.right, ball.spin.Speed / 2);
            }
            else
            {
                ball.spin.Set(Vector3.right, ball.spin.Speed);
            }
            Vector3 moveTargetNormal = targetNormal.normalized * MoveSpeed * Time.deltaTime;
            // Only x and z are applied, in the ball's local space.
            transform.Translate(new Vector3(moveTargetNormal.x, 0, moveTargetNormal.z));
            // A target that has been absorbed or has died ends the current action; a walk point
            // ends once the ball is within 1 unit of it.
            if (trTarget != null)
            {
                if (trTarget.gameObject.tag == "Building")
                {
                    if (trTarget.gameObject.GetComponent<Building>().isAdsorb)
                    {
                        SetAction();
                    }
                }
                else
                {
                    if (trTarget.gameObject.GetComponent<BaseBall>().isDead)
                    {
                        SetAction();
                    }
                }
            }
            else
            {
                if (distance < 1f)
                {
                    SetAction();
                }
            }
        }
    }

    void SetAction()
    {
        sMoving = false;
        ball.spin.Set(Vector3.right, 0f);
        ActionLimitTime = 2f;
        IsMoving = true;
        // number is 0 to 9. E.g. with playerOdds 8 only a 9 tries a ball chase, and with
        // buildingOdds 7 an 8 or 9 tries a building. The same roll can try both in turn before
        // falling back to Walk.
        int number = UnityEngine.Random.Range(0, 10);
        if (number > playerOdds)
        {
            if (AttackPlayer())
                return;
        }

        if (number > buildingOdds)
        {
            if (AttackBuilding())
                return;
        }

        Walk();

    }

    bool AttackPlayer()
    {
        // A ball already being chased is kept and false is returned, leaving the choice to the
        // building roll or Walk.
        if (trTarget != null && trTarget.gameObject.tag != "Building")
            return false;
        trTarget = GetNearestPlayer();

        return trTarget != null;
    }

    bool AttackBuilding()
    {
        trTarget = GetNearestBuilding();
        return trTarget != null;
    }

    void Walk()
    {
        trTarget = null;
        // The walk point is a random integer offset of -30 to 29 on x and z from the current
        // position, at height 0.
        TargetPosition = new Vector3(transform.position.x, 0, transform.position.z);
        TargetPosition = new Vector3(transform.position.x + UnityEngine.Random.Range(-30, 30), 0, transform.position.z + UnityEngine.Random.Range(-30, 30));
    }

    Transform GetNearestBuilding()
    {
        List<DistanceData> list = new List<DistanceData>();
        UnitySingleton<ScenePool>.Instance.BuildingList.ForEach(script =>
        {
            // Candidates must be unreserved, not yet absorbed, small enough for twice this ball's
            // scale, and closer than 40 units.
            if (!UnitySingleton<ScenePool>.Instance.AdsorbList.Contains(script))
            {
                if (ball.scale * 2 >= script.size)
                {
                    if (!script.isAdsorb)
                    {
                        float distance = Vector3.Distance(script.transform.position, transform.position);
                        if (distance < 40)
                        {
                            DistanceData distanceData = new DistanceData();
                            distanceData.tr = script.transform;
                            distanceData.Distance = distance;
                            list.Add(distanceData);
                        }
                    }

                }
            }
                
        });
        list.Sort(ToCompare);
        if (list.Count > 0)
        {
            // The nearest candidate is reserved in AdsorbList before being returned, so other
            // robots skip it.
            UnitySingleton<ScenePool>.Instance.AdsorbList.Add(list[0].tr.GetComponent<Building>());
            return list[0].tr;
        }
        else
        {
            return null;
        }
    }

    Transform GetNearestPlayer()
    {
        List<DistanceData> list = new List<DistanceData>();
        UnitySingleton<ScenePool>.Instance.PlayerList.ForEach(script =>
        {
            // Any strictly smaller ball counts, with no distance limit.
            if (script.scale < ball.scale)
            {
                float distance = Vector3.Distance(script.transform.position, transform.position);
                DistanceData distanceData = new DistanceData();
                distanceData.tr = script.transform;
                distanceData.Distance = distance;
                list.Add(distanceData);
            }
        });
        list.Sort(ToCompare);
        if (list.Count > 0)
        {
            return list[0].tr;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Orders by ascending distance, so index 0 is the nearest.
    /// </summary>
    private int ToCompare(DistanceData left, DistanceData right)
    {
        if (left.Distance < right.Distance)
        {
            return -1;
        }
        else if (left.Distance > right.Distance)
        {
            return 1;
        }
        return 0;
    }

    public class DistanceData
    {
        public Transform tr;
        public float Distance;
    }
}
