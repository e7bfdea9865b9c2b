// Stand-in for the Android ad and device bridge (MimeZa.AndroidSDK): ads are on and ready and report
// back at once; meta values come from environment variables; no notch; vibrating only logs.
using System;
using UnityEngine;

namespace MimeZa
{
    public class AndroidSDK : ISDK
    {
        public bool CanShowAds(string name)
        {
            return true;
        }

        public int GetAdsConfig()
        {
            return 1;
        }

        /// <summary>The app manifest's meta-data value, here an environment variable of that name.</summary>
        public string GetMetaValue(string name)
        {
            return Environment.GetEnvironmentVariable(name);
        }

        public bool HasNotchInScreen()
        {
            return false;
        }

        public void HideAds(string name)
        {
            Debug.Log("Hide Ads: " + name);
        }

        public void ShowAds(string name, string type)
        {
            SDKHandler.Instance.AdsCallback("{\"senceName\":\"" + name + "\",\"adsType\":\"" + type + "\"}");
        }

        public void Vibrate(int time)
        {
            Debug.Log("Vibrate Time: " + time);
        }
    }
}
