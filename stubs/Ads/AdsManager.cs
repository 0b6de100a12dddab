// Stand-in for the ad service plugin (GleyPlugins.Torvotor.AdsManager): no ad ever loads. Every show
// request reports that at once through its callback; the settings calls only record what they were told.
using System;
using System.Collections.Generic;

namespace GleyPlugins.Torvotor
{
    public class AdsManager
    {
        static AdsManager instance;

        readonly List<string> told = new List<string>();
        INoAdsPayments noAdsPayments;

        public static AdsManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new AdsManager();
                }
                return instance;
            }
        }

        public bool IsRewardAdLoaded
        {
            get { return false; }
        }

        public bool IsFullScreenLoaded
        {
            get { return false; }
        }

        public void DisableAds()
        {
            told.Add("DisableAds");
        }

        public void ResetAdsPreferences()
        {
            told.Add("ResetAdsPreferences");
        }

        public void ShowRewardAd(Action<bool> onShowed, Action onFailed)
        {
            onFailed();
        }

        public void TryShowFullScreenAd(Action onClosedOrNotLoaded, bool flag)
        {
            if (onClosedOrNotLoaded != null)
            {
                onClosedOrNotLoaded();
            }
        }

        public void EnableNoAdsPayments(INoAdsPayments payments, bool a, bool b)
        {
            noAdsPayments = payments;
            told.Add("EnableNoAdsPayments " + a + " " + b);
        }

        public void SplashScreenInit(Action onDone, float a, bool b, float c)
        {
            onDone();
        }
    }
}
