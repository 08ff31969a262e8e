using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Assets.Scripts.Shared;
using Assets.Scripts.Shared.Socialization;
using BestHTTP;
using Store.Utils;
using UnityEngine;

namespace DLC
{
	/// <summary>
	/// Loads the content from its storage, which starts as the shipped Resources/Content.xml, and fetches
	/// it anew from the game server.
	/// </summary>
	public static class ContentLoader
	{
		public static event Action<bool> OnFetchCompleted;

		/// <summary>True when no fetch has succeeded in the last day.</summary>
		public static bool IsExpired
		{
			get { return DateTime.UtcNow - new DateTime(long.Parse(SettingsManager.GetString("content_fetch_time", "0"))) > TimeSpan.FromDays(1); }
		}

		public static string GetStoragePath() { return FileUtils.CombinePath(Application.persistentDataPath, "Content.xml"); }

		public static void Load()
		{
			string path = GetStoragePath();
			if (!File.Exists(path))
				File.WriteAllText(path, Resources.Load<TextAsset>("Content").text);
			XElement content = XElement.Load(path);
			Content.MinimalAppVersion = (string)content.Attribute("minAppVersion");
			Content.Networks = content.Elements("Network").ToDictionary(network => (string)network.Attribute("key"), network => new NetworkInfo { weight = (int)network.Attribute("weight") });
			Content.PictureSets = content.Elements("PictureSet").Select(set => new PictureSet
			{
				Alias = (string)set.Attribute("alias"),
				PictureSetType = Enum.Parse<PictureSetType>((string)set.Attribute("type")),
				ProductId = (string)set.Attribute("productId"),
				Pictures = set.Elements("Picture").Select((picture, index) => new Picture { PictureName = (string)picture.Attribute("name"), IndexInPictureSet = index }).ToList()
			}).ToList();
			StoreHelper.UpdatePackagesStatus();
		}

		/// <summary>The start-up fetch (true) and the player's update (false) fetch alike.</summary>
		public static void Fetch(bool isStartupFetch)
		{
			new HTTPRequest(new Uri(ServerConst.CONTENT_XML_URL), (req, resp) =>
			{
				bool fetched = resp != null && resp.IsSuccess;
				if (fetched)
				{
					File.WriteAllText(GetStoragePath(), resp.DataAsText);
					Load();
					SettingsManager.SetString("content_fetch_time", DateTime.UtcNow.Ticks.ToString());
				}
				if (OnFetchCompleted != null)
					OnFetchCompleted(fetched);
			}).Send();
		}
	}
}
