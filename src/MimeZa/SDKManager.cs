/*
 * Singleton facade that forwards each ISDK call to an AndroidSDK created in its constructor, and
 * sends analytics events. Constructing it also turns off Unity logging and starts analytics and
 * exception handling.
 */
using MimeZa;
using UnityEngine;

namespace MimeZa
{
    public class SDKManager : Singleton<SDKManager>, ISDK
    {
        private ISDK sdk;
        public SDKManager()
        {
            // This silences all Debug.Log output, including the messages logged in EditorSDK and
            // SDKHandler.
            Debug.unityLogger.logEnabled = false;
            // The platform backend is chosen only here, and every ISDK method below delegates to
            // it.
            sdk = new AndroidSDK();
            Umeng.Analytics.Start();
            BuglyAgent.EnableExceptionHandler();
        }
       
        public string GetChannelName()
        {
            return sdk.GetMetaValue("SOULGAME_CHANNEL");
        }


        public bool CanShowAds(string name)
        {
            return sdk.CanShowAds(name);
        }

        public int GetAdsConfig()
        {
            return sdk.GetAdsConfig();
        }

        public bool HasNotchInScreen()
        {
            return sdk.HasNotchInScreen();
        }

        public void HideAds(string name)
        {
            sdk.HideAds(name);
        }

        public void ShowAds(string name,string type)
        {
            sdk.ShowAds(name ,type);
        }

        public void Vibrate(int time)
        {
            sdk.Vibrate(time);
        }
        public string GetMetaValue(string name)
        {
            return sdk.GetMetaValue(name);
        }

        public void Event(string evt)
        {
            Umeng.Analytics.Event(evt);
        }
        public void EventResult(string Level,string Rank)
        {
            // The event id is the level with a Level_ prefix: Level "3" and Rank "A" send event
            // "Level_3" with "A" as the second argument.
            Umeng.Analytics.Event("Level_" + Level, Rank);
        }
    }
}
