// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): banners and interstitials that never load an ad and show nothing; calls recorded in AdMobStandIn.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Bottom
    }

    public sealed class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        private AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }

        public int Height { get; private set; }
    }

    public sealed class AdRequest
    {
        private AdRequest()
        {
        }

        public sealed class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public sealed class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            AdUnitId = adUnitId;
            Position = position;
            AdMobStandIn.banners.Add(this);
        }

        public string AdUnitId { get; private set; }

        public AdPosition Position { get; private set; }

        public int LoadCount { get; private set; }

        public int ShowCount { get; private set; }

        public int HideCount { get; private set; }

        // Whether the last Show/Hide call was Show.
        public bool IsShown { get; private set; }

        /// <summary>
        /// Only counts the call. Unlike the real SDK, no ad request is sent and no banner ever
        /// appears, whatever Show and Hide record.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            LoadCount++;
        }

        public void Show()
        {
            ShowCount++;
            IsShown = true;
        }

        public void Hide()
        {
            HideCount++;
            IsShown = false;
        }
    }

    public sealed class InterstitialAd
    {
        public InterstitialAd(string adUnitId)
        {
            AdUnitId = adUnitId;
        }

#pragma warning disable CS0067
        // Never raised: no ad is ever shown.
        public event EventHandler<EventArgs> AdClosed;
#pragma warning restore CS0067

        public string AdUnitId { get; private set; }

        public int LoadCount { get; private set; }

        public int ShowCount { get; private set; }

        public void LoadAd(AdRequest request)
        {
            LoadCount++;
        }

        // Never loaded.
        public bool IsLoaded()
        {
            return false;
        }

        public void Show()
        {
            ShowCount++;
        }
    }

    // What the game made (for hosts and tests); cleared by StandIn.Reset.
    public static class AdMobStandIn
    {
        internal static readonly List<BannerView> banners = new List<BannerView>();

        public static IReadOnlyList<BannerView> Banners
        {
            get { return banners; }
        }

        internal static void ResetState()
        {
            banners.Clear();
        }
    }
}
