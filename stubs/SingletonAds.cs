// Stand-in for the ad service: nothing is shown, each call prints what it would show.
using System;

public class SingletonAds
{
	public static readonly SingletonAds Instance = new SingletonAds();

	public void HideBanner()
	{
		Console.WriteLine("[ads] would hide the banner");
	}

	public void ShowLoadedInterstitial()
	{
		Console.WriteLine("[ads] would show the loaded interstitial");
	}

	public void ShowGameOverInterstitial()
	{
		Console.WriteLine("[ads] would show the game-over interstitial");
	}

	public void InitializeGameOver()
	{
		Console.WriteLine("[ads] would load the next game-over interstitial");
	}
}
