/*
 * Unity component that publishes itself as a static instance, survives scene loads, and starts ad
 * setup in Start. It parses JSON ad results and relays them to AdsManager.
 */
using UnityEngine;


namespace MimeZa
{
    public class SDKHandler:MonoBehaviour
    {
        public static SDKHandler Instance;

        private void Awake()
        {
            // A later Awake replaces Instance, so only the newest handler receives callbacks.
            Instance = this; 

            DontDestroyOnLoad(this);
        }

        void Start()
        {
            Singleton<AdsManager>.Instance.Init();
        }

        public void AdsCallback(string info)
        {
            AdsBackInfo backInfo = JsonUtility.FromJson<AdsBackInfo>(info);
            Debug.Log(backInfo.senceName + "," + backInfo.adsType);
            Singleton<AdsManager>.Instance.AdsCallback(backInfo.senceName, backInfo.adsType);
        }
    }
}
