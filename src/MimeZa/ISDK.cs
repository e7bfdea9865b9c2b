namespace MimeZa
{
    /// <summary>
    /// What the platform's SDK bridge offers the game: ads, meta values and the device.
    /// </summary>
    public interface ISDK
    {
        bool CanShowAds(string name);
        int GetAdsConfig();
        string GetMetaValue(string name);
        bool HasNotchInScreen();
        void HideAds(string name);
        void ShowAds(string name, string type);
        void Vibrate(int time);
    }
}
