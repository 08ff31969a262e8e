/*
 * Holds the loaded content: picture sets, ad networks by key and the minimal app version. The
 * static constructor loads it all on first use. Lookups return null for an unknown alias or key.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Shared;

namespace DLC
{
	/// <summary>The packages and ad networks that ContentLoader loads.</summary>
	public static class Content
	{
		public static Picture LastUsed;
		internal static Dictionary<string, NetworkInfo> Networks;
		internal static string MinimalAppVersion;

		static Content() { ContentLoader.Load(); }

		public static List<PictureSet> PictureSets { get; internal set; }

		public static PictureSet GetPictureSet(string alias) { return PictureSets.FirstOrDefault(set => set.Alias == alias); }

		public static NetworkInfo GetNetwork(string key) { return Networks.TryGetValue(key, out NetworkInfo network) ? network : null; }

		public static PictureSet GetActivePictureSet() { return GetPictureSet(GameState.PictureSetAlias); }
	}
}
