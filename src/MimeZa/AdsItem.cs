using System;

namespace MimeZa
{
    public class AdsItem
    {
        public string Name;
        /// <summary>Seconds after a shown ad before the next; 0 for none.</summary>
        public int CoolTime;
        /// <summary>Shows allowed a day; 0 for no cap.</summary>
        public int EveryDayShowNum;
    }

    /// <summary>
    /// What the SDK reports back for a shown ad.
    /// </summary>
    [Serializable]
    public class AdsBackInfo
    {
        public string senceName;
        public string adsType;
    }
}
