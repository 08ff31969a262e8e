/*
 * Writes one save file per picture, named after the picture, and records each picture name once in
 * the saved-games list.
 */
using System.IO;
using System.Linq;
using Assets.Scripts.Shared;

namespace DLC
{
	/// <summary>One save file a picture, under URLManager.SavedGamesPath, listed in URLManager.SavedGamesInfoPath.</summary>
	public static class SaveGameManager
	{
		static string savePath(Picture picture) { return FileUtils.CombinePath(URLManager.SavedGamesPath, picture.PictureName + ".save"); }

		public static bool isAnySavedGameExixtsInPicture(Picture picture) { return File.Exists(savePath(picture)); }

		/// <summary>Starts a new save for Content.LastUsed.</summary>
		public static void Reset(bool rotation)
		{
			// Overwrites any earlier save with the current mode and the given rotation;
			// Content.LastUsed must be set first.
			File.WriteAllText(savePath(Content.LastUsed), "mode=" + GameState.Mode + "\nrotation=" + rotation + "\n");
			string[] listed = File.Exists(URLManager.SavedGamesInfoPath) ? File.ReadAllLines(URLManager.SavedGamesInfoPath) : new string[0];
			// The name is appended only when absent, so repeated resets leave a single entry.
			if (!listed.Contains(Content.LastUsed.PictureName))
				File.AppendAllLines(URLManager.SavedGamesInfoPath, new[] { Content.LastUsed.PictureName });
		}
	}
}
