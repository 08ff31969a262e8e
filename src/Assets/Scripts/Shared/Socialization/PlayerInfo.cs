/*
 * Holds the player's avatar and hardware ID in fields that are read from settings on construction.
 * SavePlayerInfo alone writes them back, and it also marks the save as existing. The name and
 * email are not cached: they read and write settings directly.
 */
using Game.UI;

namespace Assets.Scripts.Shared.Socialization
{
	/// <summary>The player's profile; a new one starts from what is saved.</summary>
	public class PlayerInfo
	{
		public string InternalAvatar;
		public string ExternalAvatar;
		public string HardwareID;

		public PlayerInfo() { LoadPlayerInfo(); }

		public static bool IsPlayerSaveExist { get { return SettingsManager.GetBoolean("player_saved"); } }

		public string UserName { get { return Constants.USER_NICKNAME; } set { Constants.USER_NICKNAME = value; } }

		public string Email { get { return SettingsManager.GetString("user_email", string.Empty); } set { SettingsManager.SetString("user_email", value); } }

		/// <summary>A player with an internal avatar has none from a social network.</summary>
		public void Init(string name, bool isInternalAvatar)
		{
			UserName = name;
			// A false flag leaves the external avatar as it was.
			if (isInternalAvatar)
				ExternalAvatar = string.Empty;
		}

		public void SavePlayerInfo()
		{
			SettingsManager.SetString("player_internal_avatar", InternalAvatar);
			SettingsManager.SetString("player_external_avatar", ExternalAvatar);
			SettingsManager.SetString("player_hardware_id", HardwareID);
			SettingsManager.SetBoolean("player_saved", true);
		}

		public void LoadPlayerInfo()
		{
			InternalAvatar = SettingsManager.GetString("player_internal_avatar", "0");
			ExternalAvatar = SettingsManager.GetString("player_external_avatar", string.Empty);
			// Until something is saved, the hardware ID defaults to ServerConst.HARDWARE_ID and
			// the internal avatar to "0".
			HardwareID = SettingsManager.GetString("player_hardware_id", ServerConst.HARDWARE_ID);
		}
	}
}
