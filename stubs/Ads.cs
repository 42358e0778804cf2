// Stand-in for the ad services (UnityEngine.Advertisements, the ads helper, the interstitial
// settings, the house ad and the ad loader): no ad is shown; a video ad is reported as watched.
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static void Initialize(string appId, bool testMode) { }
	}
}

public static class UnityAdsHelper
{
	public static void ShowAd(string zone, System.Action handleFinished)
	{
		Debug.Log("Video ad (stand-in): watched");
		handleFinished();
	}
}

public static class vg_interstitial
{
	public static string unityAdsid = "";
}

public class houseadnew : MonoBehaviour
{
	public string link;

	public void Clicked()
	{
		Application.OpenURL(link);
	}
}

public class AdLoader : MonoBehaviour { }
