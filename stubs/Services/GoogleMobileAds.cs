// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): there is no ad network here.
// Every request fills at once unless a test sets MobileAds.failRequests; a shown ad opens,
// rewards a rewarded video, and closes. Each step prints one line "ad ...".
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static bool failRequests;

        /// <summary>
        /// This stub does nothing here, whereas the real SDK initialises itself with the app id.
        /// </summary>
        public static void Initialize(string appId)
        {
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            /// <summary>
            /// This stub ignores the id, whereas the real builder adds it to the request's test
            /// devices.
            /// </summary>
            public Builder AddTestDevice(string deviceId)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class Reward : EventArgs
    {
    }

    public class Ad
    {
        string kind;
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        protected Ad(string kind_)
        {
            kind = kind_;
        }

        /// <summary>
        /// Loading finishes inside the call here, firing loaded or failed at once; the real SDK
        /// loads in the background and fires these events later.
        /// </summary>
        protected void load()
        {
            if (MobileAds.failRequests)
            {
                Console.WriteLine("ad failed " + kind);
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
                return;
            }
            loaded = true;
            Console.WriteLine("ad loaded " + kind);
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("ad shown " + kind);
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            watched();
            Console.WriteLine("ad closed " + kind);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void watched()
        {
        }
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId) : base("interstitial")
        {
        }

        public void LoadAd(AdRequest request)
        {
            load();
        }

        public void Destroy()
        {
        }
    }

    public class RewardBasedVideoAd : Ad
    {
        public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        RewardBasedVideoAd() : base("rewarded video")
        {
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            load();
        }

        // A new launch (Engine.Reset): the SDK starts again, with no handlers and requests filling.
        internal static void Reset()
        {
            Instance = new RewardBasedVideoAd();
            MobileAds.failRequests = false;
        }

        protected override void watched()
        {
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            Console.WriteLine("ad reward");
            OnAdRewarded?.Invoke(this, new Reward());
        }
    }
}
