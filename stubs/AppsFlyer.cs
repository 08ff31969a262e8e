// Stand-in for the AppsFlyer analytics service: each call logs what it would send.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AppsFlyer
{
	/// <summary>
	/// Only logs; unlike the real AppsFlyer SDK, nothing is sent or tracked.
	/// </summary>
	static void Send(string call, params object[] values) { Debug.Log("AppsFlyer." + call + "(" + string.Join(", ", values) + ")"); }

	public static void setAppsFlyerKey(string key) { Send("setAppsFlyerKey", key); }
	public static void setIsDebug(bool shouldEnable) { Send("setIsDebug", shouldEnable); }
	public static void setAppID(string appleAppId) { Send("setAppID", appleAppId); }
	public static void setGCMProjectNumber(string googleGCMNumber) { Send("setGCMProjectNumber", googleGCMNumber); }
	public static void createValidateInAppListener(string aObject, string callbackMethod, string callbackFailedMethod) { Send("createValidateInAppListener", aObject, callbackMethod, callbackFailedMethod); }
	public static void loadConversionData(string callbackObject, string callbackMethod, string callbackFailedMethod) { Send("loadConversionData", callbackObject, callbackMethod, callbackFailedMethod); }

	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		Send("trackRichEvent", eventName, string.Join(" ", eventValues.Select(pair => pair.Key + "=" + pair.Value)));
	}
}
