/*
 * Shows and hides a Unity Ads banner.
 */
using UnityEngine.Advertisements;

public static class QuangCao
{
	public static void ShowBanner()
	{
		Advertisement.ShowBanner();
	}

	public static void HideBanner()
	{
		Advertisement.HideBanner();
	}
}
