/*
 * Decides whether each named ad placement may show, using three gates: an SDK config switch, a
 * per-day show cap and a cooldown, with counts and times persisted in PlayerPrefs. Each name must
 * be registered with AddAdsItem before AdsReady or ShowAds, since the gate checks index adsItems
 * by name. When the SDK reports a finished ad through AdsCallback, the daily count rises, the next
 * allowed time is stored, and the callback from the last ShowAds call runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MimeZa;

namespace MimeZa
{
    public class AdsManager : Singleton<AdsManager>
    {
        private Dictionary<string, AdsItem> adsItems = new Dictionary<string, AdsItem>();
        private bool isInit = false;
        /// <summary>
        /// Zero turns every ad off; Init reads it once from the SDK, on the first registration.
        /// </summary>
        private int adsShowType = 0;
        /// <summary>
        /// Holds one pending callback only, so a second successful ShowAds replaces the first one's
        /// callback.
        /// </summary>
        private Action<string> AdsSucCallback = null;
        public void AddAdsItem(string name, int coolTime, int dayNum)
        {
            this.adsItems[name] = new AdsItem()
            {
                Name = name,
                CoolTime = coolTime,
                EveryDayShowNum = dayNum
            };
            // Registration resets a stale daily count, so the reset only happens when AddAdsItem
            // runs.
            InitDayNum(name);
            Init();
        }

        public void Init()
        {
            if (!isInit)
            {
                adsShowType = SDKManager.Instance.GetAdsConfig();
                isInit = true;
            }
        }
        public bool AdsReady(string name)
        {
            if (this.adsShowType == 0) {
                return false;
            }
            if (!IsCanDayNum(name))
            {
                return false;
            }
            if (!IsCoolDone(name))
            {
                return false;
            }
            // The local gates run first; the SDK then has the final say.
            return SDKManager.Instance.CanShowAds(name);
        }

        public void HideAds(string name)
        {
            SDKManager.Instance.HideAds(name);
        }

        public void ShowAds(string name, Action<string> callback = null)
        {
            if (!this.adsItems.ContainsKey(name))
            {
                Debug.LogError("没有添加广告，请调用AddAdsItem方法添加广告参数");
                return;
            }

            if (this.adsShowType == 0) {
                return;
            }
            if (!IsCanDayNum(name))
            {
                return;
            }
            if (!IsCoolDone(name))
            {
                return;
            }

            // Stored only after every gate passes, so a blocked call leaves the earlier callback
            // in place.
            this.AdsSucCallback = callback;
            SDKManager.Instance.ShowAds(name, string.Empty);
        }

        public void AdsCallback(string name, string type)
        {
            if (this.adsItems.ContainsKey(name))
            {
                AddDayNum(name);
                SetCoolTime(name);
            }
            if (this.AdsSucCallback != null)
            {
                this.AdsSucCallback(name);
            }
        }

        #region 冷却
        private bool IsCoolDone(string name)
        {
            if (this.adsItems[name].CoolTime > 0)
            {
                // The stored value is the next allowed time, not the last show time: with CoolTime
                // 30 and a show at 1000, 1030 is stored, and the gate opens only once CurrentTime
                // passes 1030.
                return TimeTools.CurrentTime > this.GetCoolTime(name);
            }
            return true;
        }
        private long GetCoolTime(string name)
        {
            string lastAdsTimeWrite = PlayerPrefs.GetString($"AdsManager.CoolTime.{name}", "0");
            if (long.TryParse(lastAdsTimeWrite, out long lastAdsShowTimeStamp))
            {
                return lastAdsShowTimeStamp;
            }
            // A missing or unparsable value gives 0, which is read as long expired.
            return 0;
        }

        private void SetCoolTime(string name)
        {
            // A daily cap needs the stamp too, as InitDayNum reads its day.
            if (this.adsItems[name].CoolTime > 0 || this.adsItems[name].EveryDayShowNum > 0)
            {
                PlayerPrefs.SetString($"AdsManager.CoolTime.{name}", (TimeTools.CurrentTime + this.adsItems[name].CoolTime).ToString());
            }
        }


        #endregion

        #region 每日数量
        private bool IsCanDayNum(string name)
        {
            if (this.adsItems[name].EveryDayShowNum > 0)
            {
                // With a cap of 3 and a stored count of 3, this returns false.
                return this.adsItems[name].EveryDayShowNum > GetDayNum(name);
            }
            return true;
        }
        private void InitDayNum(string name)
        {
            if (this.adsItems[name].EveryDayShowNum > 0)
            {
                // The stamp holds show time plus CoolTime, so its day can come after the day of
                // the show; both sides are short date strings in the current culture.
                string lastAdsDay = TimeTools.Unix2DateTime(GetCoolTime(name)).ToString("d");
                if (System.DateTime.Now.ToString("d") != lastAdsDay)
                {
                    PlayerPrefs.SetInt($"AdsManager.DayNum.{name}", 0);
                }
            }
        }

        private int GetDayNum(string name) {
            return PlayerPrefs.GetInt($"AdsManager.DayNum.{name}", 0);
        }
        private void AddDayNum(string name)
        {
            if (this.adsItems[name].EveryDayShowNum > 0)
            {
                PlayerPrefs.SetInt($"AdsManager.DayNum.{name}", this.GetDayNum(name) + 1);
            }
        }


        #endregion
    }
}
