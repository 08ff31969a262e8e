using System;
using UnityEngine;

namespace DLC
{
	public static class AppVersionSaver
	{
		public static AppSettings AppSettings { get { return new AppSettings(); } }
	}

	public class AppSettings
	{
		/// <summary>True when this version is below the content's minimal app version.</summary>
		public bool IsCurrentAppVersionObsolete { get { return new Version(Application.version) < new Version(Content.MinimalAppVersion); } }
	}
}
