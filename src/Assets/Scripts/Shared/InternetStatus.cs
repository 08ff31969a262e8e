/*
 * Checks connectivity from the device's reachability flag, or by checking the server URL and
 * passing the result to a callback.
 */
using System;
using Assets.Scripts.Shared.Socialization;
using UnityEngine;

namespace Assets.Scripts.Shared
{
	public static class InternetStatus
	{
		public static bool IsInternetAvailable { get { return Application.internetReachability != NetworkReachability.NotReachable; } }

		public static void IsInternetAvailableByServerPing(Action<bool> callback) { callback(ServerManager.URLExists(ServerConst.SERVER_URL)); }
	}
}
