/*
 * Answers every ad and device query with a fixed value and turns actions into log lines. ShowAds
 * also feeds a JSON ad result straight back through SDKHandler, so the callback path runs without
 * a native layer.
 */
using System;
using UnityEngine;

namespace MimeZa
{
    public class EditorSDK : ISDK
    {
        public bool CanShowAds(string name)
        {
            return true;
        }

        public int GetAdsConfig()
        {
            return 1;
        }

        public string GetMetaValue(string name)
        {
            throw new System.NotSupportedException();
        }

        public bool HasNotchInScreen()
        {
            return true;
        }

        public void HideAds(string name)
        {
            Debug.Log("Hide Ads: " + name);
        }
        public void ShowAds(string name,string type)
        {
            Debug.Log("Show Ads: " + name);
            // The keys senceName and adsType must match the AdsBackInfo fields for JsonUtility to
            // fill them, and SDKHandler.Instance must already be set by its Awake.
            SDKHandler.Instance.AdsCallback("{\"senceName\":\""+name+"\",\"adsType\":\""+type+"\"}");
        }

        public void Vibrate(int time)
        {
            Debug.Log("Vibrate Time: " + time);
        }
    }
}
