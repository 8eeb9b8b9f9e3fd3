// Stand-in for the Unity ad SDK (UnityEngine.Advertisements): no ad is served; it only keeps whether the banner is shown.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool BannerShown { get; private set; }
        public static void ShowBanner() { BannerShown = true; }
        public static void HideBanner() { BannerShown = false; }
    }
}
