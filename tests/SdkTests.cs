/*
 * Checks the ad limits and SDK hooks after the constructor adds an SDKHandler and steps one frame.
 * Ad state lives in PlayerPrefs under AdsManager.DayNum and AdsManager.CoolTime keys, so the tests
 * write those keys directly to move a cooldown or a day into the past. The last test captures
 * Console output to see the analytics event and the crash report.
 */
using System;
using System.IO;
using MimeZa;
using UnityEngine;
using Xunit;

public class SdkTests : GameTest
{
    AdsManager ads = Singleton<AdsManager>.Instance;

    public SdkTests()
    {
        new GameObject("SDKHandler").AddComponent<SDKHandler>();
        UnityHost.Step();
    }

    [Fact]
    public void AdsCallBackCountAndStopAtTheDailyCap()
    {
        int shown = 0;
        ads.AddAdsItem("daily", 0, 2);

        // Each shown ad runs its callback and adds one to the day count, up to the cap of 2.
        ads.ShowAds("daily", name => shown++);
        Assert.Equal(1, shown);
        Assert.Equal(1, PlayerPrefs.GetInt("AdsManager.DayNum.daily", 0));
        ads.ShowAds("daily", name => shown++);
        Assert.False(ads.AdsReady("daily"));
        // A third show at the cap runs no callback.
        ads.ShowAds("daily", name => shown++);
        Assert.Equal(2, shown);
        // Adding the item again, as the next launch does, keeps today's count.
        ads.AddAdsItem("daily", 0, 2);
        Assert.False(ads.AdsReady("daily"));

        // A name that was never added shows nothing.
        ads.ShowAds("unknown", name => shown++);
        Assert.Equal(2, shown);
    }

    [Fact]
    public void AdsWaitForTheCooldownAndCountsResetOnANewDay()
    {
        ads.AddAdsItem("cool", 60, 0);
        ads.ShowAds("cool");
        Assert.False(ads.AdsReady("cool"));
        // Moving the stored cooldown time one second into the past ends the 60 s cooldown.
        PlayerPrefs.SetString("AdsManager.CoolTime.cool", (TimeTools.CurrentTime - 1).ToString());
        Assert.True(ads.AdsReady("cool"));

        PlayerPrefs.SetInt("AdsManager.DayNum.day", 3);
        // A stored time two days old makes AddAdsItem reset a day count of 3 to 0.
        PlayerPrefs.SetString("AdsManager.CoolTime.day", (TimeTools.CurrentTime - 2 * 86400).ToString());
        ads.AddAdsItem("day", 0, 3);
        Assert.Equal(0, PlayerPrefs.GetInt("AdsManager.DayNum.day", -1));
        Assert.True(ads.AdsReady("day"));
    }

    [Fact]
    public void SdkServicesReachAnalyticsChannelAndCrashReporter()
    {
        Environment.SetEnvironmentVariable("SOULGAME_CHANNEL", "test-channel");
        StringWriter console = new StringWriter();
        TextWriter original = Console.Out;
        Console.SetOut(console);
        try
        {
            SDKManager.Instance.EventResult("3", "1");
            // Its Update throws on the next step, and Bugly reports the exception along with its
            // message.
            new GameObject("Faulty").AddComponent<Faulty>();
            UnityHost.Step();
        }
        finally
        {
            // Console output is restored even if a call above throws.
            Console.SetOut(original);
        }

        Assert.Contains("[Umeng] event Level_3 = 1", console.ToString());
        Assert.Contains("[Bugly] exception reported: ", console.ToString());
        Assert.Contains("faulty update", console.ToString());
        Assert.Equal("test-channel", SDKManager.Instance.GetChannelName());
        Assert.False(SDKManager.Instance.HasNotchInScreen());
    }

    class Faulty : MonoBehaviour
    {
        void Update()
        {
            throw new InvalidOperationException("faulty update");
        }
    }
}
