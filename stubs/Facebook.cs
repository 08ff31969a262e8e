// Stand-in for the Facebook SDK (a sign-in service): nobody is ever signed in here.
namespace Facebook.Unity
{
	public static class FB
	{
		public static bool IsLoggedIn { get { return false; } }
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; private set; }
		public string UserId { get; private set; }
	}
}
