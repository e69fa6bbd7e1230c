// Stand-ins for the ad, offer-wall and more-games plug-ins (online services not available here):
// AdMob, Adwo, Umeng, DianJin and Yijifen viewers, TapJoy, AppBrain and SMAAD. They record and print
// what they are asked; no ad is shown and no offer pays anything.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PluginLog
{
	// Every request, in order.
	public static readonly List<string> Calls = new List<string>();

	public static void Add(string call)
	{
		Calls.Add(call);
		EngineHost.Output("[plugin] " + call);
	}
}

// A banner: shown or hidden on request; once ads are disabled (bought off) it stays hidden.
public class BannerViewer
{
	public bool isDisabled;
	protected string network;

	protected BannerViewer(string network) { this.network = network; }

	public void setupAds(bool show, int gravity, bool debug)
	{
		if (isDisabled) return;
		PluginLog.Add(network + " banner " + (show ? "shown" : "hidden"));
	}

	public void disableAds(bool debug)
	{
		isDisabled = true;
		PluginLog.Add(network + " ads disabled");
	}
}

public class AdMobViewer : BannerViewer
{
	public AdMobViewer(int channel, int local, bool isMainMenu) : base("AdMob") { }
}

public class AdwoViewer : BannerViewer
{
	public AdwoViewer(int channel, int local, bool isMainMenu) : base("Adwo") { }
}

public class UmengViewer : BannerViewer
{
	public UmengViewer(int channel, int local, bool isMainMenu) : base("Umeng") { }
	public void showExchange(bool debug) { PluginLog.Add("Umeng exchange shown"); }
}

public class DianJinViewer : BannerViewer
{
	public DianJinViewer() : base("DianJin") { }
	public void init(int channel, int local, bool isMainMenu) { PluginLog.Add("DianJin init"); }
	public void showOfferWall(bool debug) { PluginLog.Add("DianJin offer wall shown"); }
	public void destroy() { PluginLog.Add("DianJin destroyed"); }
}

public class YijifenViewer
{
	public void init(int channel, int local, bool isMainMenu) { PluginLog.Add("Yijifen init"); }
	public void showOfferWall(bool debug) { PluginLog.Add("Yijifen offer wall shown"); }
	public void destroy() { PluginLog.Add("Yijifen destroyed"); }
}

// The offer walls' money events: raised by the SDK when an offer pays, which never happens here.
public static class DianJinAndroidManager
{
	public static event Action getUpdateMoneyEvent;
}

public static class YijifenAndroidManager
{
	public static event Action getUpdateMoneyEvent;
}

public static class TapjoyAndroid
{
	public static void init(string appId, string secretKey, bool debug) { PluginLog.Add("TapJoy init"); }
	public static void showOffers() { PluginLog.Add("TapJoy offer wall shown"); }
	public static int getTapPoints() { PluginLog.Add("TapJoy points asked"); return 0; }
}

public static class AppBrainFacade
{
	public static string getSettings(string key, string defaultValue) { return defaultValue; }
	public static void showOfferWall() { PluginLog.Add("AppBrain offer wall shown"); }
}

public static class SmaadFacade
{
	public static void showOfferWall(string zoneId) { PluginLog.Add("SMAAD offer wall shown"); }
}
