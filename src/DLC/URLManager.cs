/*
 * Builds storage paths under the app's persistent data folder, and the Resources path of an avatar
 * from its id.
 */
using System.IO;
using UnityEngine;

namespace DLC
{
	public static class URLManager
	{
		/// <summary>
		/// Reading this property creates the folder if it is absent.
		/// </summary>
		public static string SavedGamesPath { get { return Directory.CreateDirectory(FileUtils.CombinePath(Application.persistentDataPath, "SavedGames")).FullName; } }
		public static string SavedGamesInfoPath { get { return FileUtils.CombinePath(Application.persistentDataPath, "SavedGames.txt"); } }
		public static string ProgressStoragePath { get { return FileUtils.CombinePath(Application.persistentDataPath, "Progress.xml"); } }

		public static string GetPathIconUsersInResources(string id) { return "Avatars/" + id; }
	}
}
