/*
 * Implements every ISDK member by throwing NotSupportedException, so any call made through an
 * IosSDK instance fails at runtime. SDKManager, as shown, constructs AndroidSDK, not this class.
 */
using MimeZa;
using System;
using UnityEngine;

namespace MimeZa
{
    public class IosSDK : ISDK
    {
        public bool CanShowAds(string name)
        {
            throw new System.NotSupportedException();
        }

        public int GetAdsConfig()
        {
            throw new System.NotSupportedException();
        }

        public string GetMetaValue(string name)
        {
            throw new System.NotSupportedException();
        }

        public bool HasNotchInScreen()
        {
            throw new System.NotSupportedException();
        }

        public void HideAds(string name)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Because this throws, no ad result is sent on to SDKHandler through this class.
        /// </summary>
        public void ShowAds(string name, string type)
        {
            throw new System.NotSupportedException();
        }

        public void Vibrate(int time)
        {
            throw new System.NotSupportedException();
        }
    }
    
}
