// Stand-ins for the ad service (AdmobScript) and the Android bridge (CallAndroidUtil): plain
// stand-ins where each call prints one line naming what would be shown. They show whatever the
// scripts ask for; the scripts' own "ASD119" check decides that.
using System;

public class AdmobScript
{
	public static readonly AdmobScript Instance = new AdmobScript();

	public void Hidebanner()
	{
		Console.WriteLine("Ad: banner hidden");
	}

	public void showMidScene1Add()
	{
		Console.WriteLine("Ad: mid-scene interstitial 1");
	}

	public void showMidScene2Add()
	{
		Console.WriteLine("Ad: mid-scene interstitial 2");
	}
}

public class CallAndroidUtil
{
	public static readonly CallAndroidUtil GetInstance = new CallAndroidUtil();

	public void CallAndroid(string text)
	{
		Console.WriteLine("Android ad: " + text);
	}
}
