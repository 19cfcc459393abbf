// Stand-ins for the ad services (not rebuilt): Unity's UnityEngine.Advertisements and AdMediator.
// No ad is served here; they say what they were asked.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isInitialized;
		public static bool IsReady() { return false; }
		public static void Initialize(string gameId, bool testMode) { Console.WriteLine("Ads: initialize " + gameId + (testMode ? " in test mode" : "")); }

		public static void Show(string placementId, ShowOptions options)
		{
			Console.WriteLine("Ads: show " + placementId + ": no ad is served here");
			options.resultCallback?.Invoke(ShowResult.Failed);
		}
	}
}

public static class AdMediator
{
	public static void initAdNetworks() { Console.WriteLine("AdMediator: ad networks started"); }
	public static void showVideo() { Console.WriteLine("AdMediator: video shown"); }
}
