/*
 * Gathers the DOTweenPath of each direct child, in order, into roadList, which CarAiManager
 * samples for car routes; a child without one adds a null entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoadManager : MonoBehaviour
{
    public List<DG.Tweening.DOTweenPath> roadList;
    void Awake()
    {
        roadList = new List<DG.Tweening.DOTweenPath>();
        for(int i=0;i<transform.childCount;i++)
        {
            roadList.Add(transform.GetChild(i).GetComponent< DG.Tweening.DOTweenPath>());

        }
    }

    void Start()
    {

    }

	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
