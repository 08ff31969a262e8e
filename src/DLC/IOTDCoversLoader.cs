using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DLC
{
	/// <summary>The covers of the image of the day's pictures, from Resources/Covers.</summary>
	public static class IOTDCoversLoader
	{
		static readonly List<Sprite> covers = new List<Sprite>();

		public static void Load(PictureSet set) { covers.AddRange(set.Pictures.Select(picture => Resources.Load<Sprite>("Covers/" + picture.PictureName)).Where(cover => cover != null)); }

		public static void Dispose()
		{
			covers.Clear();
			Resources.UnloadUnusedAssets();
		}
	}
}
