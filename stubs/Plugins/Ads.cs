// Stand-in for the ChartBoost and AdWhirl ad plugins: they say what they would show and show nothing.
using UnityEngine;

public static class ChartBoost
{
	public static void Cache_Interstitial() { }
	public static void Show_Interstitial() { EngineHost.Print("ad: interstitial"); }
}

public static class AdWhirl
{
	public static void CreateBanner() { EngineHost.Print("ad: banner"); }
	public static void DestroyBanner() { EngineHost.Print("ad: banner removed"); }
}
