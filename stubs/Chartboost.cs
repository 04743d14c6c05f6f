// Stand-in for the Chartboost ad service: no ad is fetched; it keeps which ad would be on screen
// and prints what it does.
using System;

namespace Chartboost
{
	public static class CBBinding
	{
		static string visibleAd;

		public static void init(string appId, string appSignature)
		{
			Console.WriteLine("ads started");
		}

		public static void cacheMoreApps()
		{
			Console.WriteLine("more apps cached");
		}

		public static void pause(bool paused)
		{
			Console.WriteLine(paused ? "ads paused" : "ads resumed");
		}

		public static void destroy()
		{
			Console.WriteLine("ads stopped");
		}

		public static void showInterstitial(string location)
		{
			Show("interstitial");
		}

		public static void showMoreApps()
		{
			Show("more apps");
		}

		static void Show(string ad)
		{
			visibleAd = ad;
			Console.WriteLine("ad on screen: " + ad);
		}

		public static bool isImpressionVisible()
		{
			return visibleAd != null;
		}

		public static bool onBackPressed()
		{
			if (visibleAd == null) return false;
			Console.WriteLine("ad closed: " + visibleAd);
			visibleAd = null;
			return true;
		}
	}
}
