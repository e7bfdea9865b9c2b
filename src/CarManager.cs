/*
 * Collects the child cars, starts them when the game starts, and halts cars that have something
 * ahead. Awake adds a CarAI to each child and subscribes to the game start and game over events.
 * After the game starts, Update runs CarHitCheck about twice a second. That check stops a car
 * whose forward ray meets another car or a building, and restarts a stopped, live car once its way
 * is clear.
 */
using System.Collections.Generic;
using UnityEngine;
using SoulEngine;

public class CarManager : MonoBehaviour
{
    
    /// <summary>
    /// 整体控制车辆
    /// </summary>
    public List<CarAI> carList;

    public bool isStart;
    float timer = 0;
    void Awake()
    {
        isStart = false;
        carList = new List<CarAI>();
        for(int i=0;i<gameObject.transform.childCount;i++)
        {
            var obj = transform.GetChild(i).gameObject.AddComponent< CarAI>();

            if (obj == null)
            {
                obj =  transform.GetChild(i).GetComponent<CarAI>(); 

            }

            carList.Add(obj);

        }

        EventControl.AddListener(this, EventMesg.GAME_GAMESTARTPLAY, OnGameStart);
        EventControl.AddListener(this, EventMesg.GAME_GAMEOVER, OnGameOver);

    }


    void Update ()
    {
        if(isStart)
        {
            timer += Time.deltaTime;
            // The timer resets to zero instead of subtracting 0.5, so at 60 frames per second the
            // check runs about every 31st frame.
            if (timer > 0.5f)
            {
                timer = 0;
                CarHitCheck();

            }
        }
	}

    void CarHitCheck()
    {
        for (int i = 0; i < carList.Count; i++)
        {
            if (carList[i] != null && carList[i].gameObject.activeInHierarchy)
            {
                RaycastHit hit;
                // The ray starts one unit above the car's pivot and reaches 10 units ahead.
                if (Physics.Raycast(carList[i].transform.position + Vector3.up, carList[i].transform.forward, out hit, 10))
                {
                    //检测到的碰撞主体不为自己，并且有isCar脚本
                    if (hit.transform.GetComponent<CarAI>() != null || hit.transform.GetComponent<Building>() != null)
                    {
                        // A hit on the car's own collider neither stops nor starts it.
                        if (hit.transform != carList[i].transform)
                        {
                            carList[i].StopAI();
                        }
                    }
                    else
                    {
                        // Cars marked dead by Kill stay stopped.
                        if (!carList[i].isMoving && !carList[i].IsDead())
                        {
                            carList[i].StartAI();
                        }
                    }

                }
                else
                {
                    if (!carList[i].isMoving && !carList[i].IsDead())
                    {
                        carList[i].StartAI();
                    }
                }

            }
        }
    }


    void OnGameStart()
    {
        isStart = true;
        for (int i = 0; i < carList.Count; i++)
        {
            if (carList[i] != null && carList[i].gameObject.activeInHierarchy)
            {
                carList[i].StartAI();
                // Colliders that CarAI's Awake disabled are enabled here, only for active cars.
                carList[i].EnableBoxCollider(true);
            }
        }
    }

    void OnGameOver()
    {
    }


    void OnDestroy()
    {
        EventControl.RemvoeListener(this, EventMesg.GAME_GAMESTARTPLAY, OnGameStart);
        EventControl.RemvoeListener(this, EventMesg.GAME_GAMEOVER, OnGameOver);

    }
}
