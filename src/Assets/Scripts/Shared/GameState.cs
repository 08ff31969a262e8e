namespace Assets.Scripts.Shared
{
	public static class GameState
	{
		public static string PictureSetAlias = string.Empty;

		/// <summary>The difficulty of the next game.</summary>
		public static int Mode = SettingsManager.GetInt(SettingsManager.lastUsedMode, 0);

		public static bool isStartedNewGame;

		/// <summary>The most pieces a game may have; 0 for no limit.</summary>
		public static int PiecesLimit;

		public static int PictureIndex { get; private set; }

		public static void SetIndex(int index) { PictureIndex = index; }

		public static bool GetRotation() { return SettingsManager.GetBoolean("rotation"); }

		public static void ResetPieciesLimit() { PiecesLimit = 0; }
	}
}
