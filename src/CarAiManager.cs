/*
 * Places each car at a random starting waypoint and starts it on its road. Awake finds the child
 * CarManager and RoadManager. Start then runs after their Awake has filled carList and roadList,
 * and for each car it draws rotated roads until the first waypoint is at least 5 units from every
 * car.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarAiManager : MonoBehaviour
{
    private CarManager carManager;
    private RoadManager roadManager;
    
    void Awake()
    {
        carManager = transform.Find("CarsManager").GetComponent<CarManager>();
        roadManager = transform.Find("RoadsManager").GetComponent<RoadManager>();
    }

	// Use this for initialization
	void Start ()
    {
		for(int i=0;i< carManager.carList.Count;i++)
        {
            // Each car starts its road at a point no other car stands near, at the game's move speed.
            List<Vector3> wps = RandomRoad();
            // The check covers all cars, including ones not yet placed, at their current
            // positions.
            while (CheckIsNear(wps[0]))
            {
                wps = RandomRoad();
            }
            carManager.carList[i].transform.localPosition = wps[0];
            carManager.carList[i].path.wps = wps;
            carManager.carList[i].SetPathConfig(GlobalData.MoveSpeed);
        }
	}


    List<Vector3> RandomRoad()
    {
        var road = roadManager.roadList[Random.Range(0, roadManager.roadList.Count)];
        // Example: waypoints A, B, C, D with i = 2 give C, D, A, B, so the loop keeps its order
        // but starts at C.
        int i = Random.Range(0, road.wps.Count);
        List<Vector3> newList = new List<Vector3>();
        List<Vector3> oldList = new List<Vector3>();
        for (int j = 0; j < road.wps.Count; j ++ )
        {
            if(j < i)
            {
                oldList.Add(road.wps[j]);
            }
            else
            {
                newList.Add(road.wps[j]);
            }
        }
        newList.AddRange(oldList);
        return newList;
    }


    /// <summary>
    /// 判断下个近的时候是否有车存在
    /// </summary>
    /// <param name="stayVector3"></param>
    /// <returns></returns>
    bool CheckIsNear(Vector3 stayVector3)
    {
        bool isNear = false;
        for (int i = 0; i < carManager.carList.Count; i++)
        {
            Vector3 localPos = carManager.carList[i].transform.localPosition;
            
            var dis = Vector3.Distance(stayVector3, localPos);
            
            // Any car closer than 5 units marks the point as taken.
            if(dis <5)
            {
                isNear = true;
            }
            
        }
        return isNear;

    }

    // Update is called once per frame
    void Update ()
    {
		
	}
}
