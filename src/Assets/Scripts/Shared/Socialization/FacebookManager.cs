/*
 * Gives the logged-in Facebook user's ID, empty when not logged in, and builds player info from
 * saved data.
 */
using Facebook.Unity;

namespace Assets.Scripts.Shared.Socialization
{
	public class FacebookManager : MonoSingleton<FacebookManager>
	{
		public PlayerInfo userInfo;

		public static string GetPlayerID { get { return FB.IsLoggedIn ? AccessToken.CurrentAccessToken.UserId : string.Empty; } }

		public PlayerInfo getUsetInfo() { return new PlayerInfo(); }
	}
}
