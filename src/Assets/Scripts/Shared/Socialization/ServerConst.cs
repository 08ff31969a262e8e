/*
 * Builds the request URLs for the game server and the statistics server by joining strings. Most
 * paths start from SERVER_URL, which reads an environment variable on each access, and carry
 * HARDWARE_ID, a hash of the device identifier that is computed once and cached. Some URLs also
 * read current game state, content or Facebook profile data at the moment they are built, so their
 * value depends on when the caller asks.
 */
using UnityEngine;
using BestHTTP.Extensions;
using System.Text;

namespace Assets.Scripts.Shared.Socialization
{
	public static class ServerConst
	{

		/// <summary>
		/// While true, every SERVER_URL gets the "/puzzle" path appended to the server address.
		/// </summary>
		private static bool isTestServer = true;

		public static string SERVER_URL
		{
			get
			{
				// Falls back to a built-in address only when the variable is unset; an empty value
				// is used as is, because ?? tests for null only.
				string serverAddress = System.Environment.GetEnvironmentVariable("GAME_SERVER_ADDRESS") ?? "http://203.0.113.10:8092";
				if(isTestServer)
					return serverAddress + "/puzzle";
				else
					return serverAddress;
			}
		}

		public static string SERVER_STATISTIC_URL		{ get { return System.Environment.GetEnvironmentVariable("STATISTIC_SERVER_ADDRESS") ?? "http://203.0.113.20:8080";}}


		/// <summary>
		/// These four are static fields, so they take SERVER_URL once when the class is
		/// initialized; later changes to the environment variable do not reach them, unlike the
		/// property-based URLs.
		/// </summary>
		public static string REGISTER_USER_URL = SERVER_URL + "/profile/login/";
		public static string UPDATE_USER_URL = SERVER_URL + "/profile/save/";
		public static string SAVE_USER_SCORE_URL = SERVER_URL + "/highscore/score/";
		public static string GET_RECORD_TABLE_URL = SERVER_URL + "/highscore/result/";

		public static string HARDWARE_ID
		{
			get
			{
				return GetUniqueUserID_MD5Hash();
			}
		}

		public static string LIKE_DISLIKE_URL(string id, bool likeImage)
		{
			// ToLower turns the bool into "true" or "false"; builders that concatenate a bool
			// directly produce "True" or "False".
			return SERVER_URL + "/likeImage/like/" + HARDWARE_ID + "?image=" + id + "&like=" + likeImage.ToString().ToLower();
		}

		public static string CONTENT_URL
		{
			get
			{
				return SERVER_URL + "/feedback/index?id=" + HARDWARE_ID;
			}
		}

		public static string CONTENT_XML_URL
		{
			get
			{
				return SERVER_URL + "/content/xml";
			}
		}

		public static string USER_CONTENT_SYNC_URL
		{
			get
			{
				return SERVER_URL + "/content/user/" + HARDWARE_ID;
			}
		}

		public static string REGISTER_USER_REQUEST
		{
			get
			{
				return REGISTER_USER_URL + GetUniqueUserID_MD5Hash();
			}
		}

		public static string REGUSTER_PURCHASE_URL(string purchaseId)
		{
			return SERVER_URL +"/purchaseHistoryApi/register/" + HARDWARE_ID + "?purchase=" + purchaseId;
		}

		public static string INFO_DEVICE
		{
			get
			{
				return SERVER_URL + "/deviceApi/save/" + HARDWARE_ID + "?platform="+WWW.EscapeURL(Application.platform.ToString())+"&model="+WWW.EscapeURL(SystemInfo.deviceModel);
			}
		}

		public static string TRACK_GAME_URL(string PackageAlias, int ImagePosition, bool isNewGameStarted)
		{
			return SERVER_URL + "/gameHistoryApi/" + HARDWARE_ID + "?" + "package=" + PackageAlias + "&image=" + ImagePosition + 
				"&game=" + isNewGameStarted;
		}

		public static string TRACK_USER_COINS(int CoinsCount, bool IsUserSpentCoins)
		{
			// Example: TRACK_USER_COINS(50, true) gives SERVER_URL + "/gold/outcome/50"; with
			// false the segment is "income". The device hash is not part of this path.
			return SERVER_URL + "/gold/" + (!IsUserSpentCoins ? "income" : "outcome") + "/" + CoinsCount;
		}
	
		public static string USER_SHIPPING_DATA_URL
		{
			get
			{
				return SERVER_URL + "/purchaseHistoryApi/show/" + HARDWARE_ID  ;
			}
		}
		
		public static string SAVE_USER_SCORE_REQUEST
		{
			get
			{
                // Uses the game duration from Statistics as the score, with the last used picture,
                // the current mode and rotation, and marks the request as not generated.
                return GetCustomSaveScoreRequest(GetUniqueUserID_MD5Hash(),
                    Assets.Scripts.Shared.Statistics.Statistics.GetGameDuration(),
                    DLC.Content.LastUsed.PictureName, GameState.Mode, GameState.GetRotation(), false);
			}
		}
			
		
		public static string GetCustomSaveScoreRequest(string id, int score, string image, int level, bool rotation, bool generated)
		{
			return SAVE_USER_SCORE_URL + id +
					"?score=" + score + "&image=" + image +
					"&level=" + level + "&rotataion=" + rotation + "&generated=" + (generated ? "true" : "false");
		}
		
		
		public static string GET_RECORD_TABLE_REQUEST
		{
			get
			{
				return GET_RECORD_TABLE_URL + GetUniqueUserID_MD5Hash() +
				"?&image=" + DLC.Content.LastUsed.PictureName + 				
					"&level=" + GameState.Mode + "&rotataion="+GameState.GetRotation();
			}
		}
		
		public static string REGISTER_FACEBOOK_USER_REQUEST
		{
			get
			{
				StringBuilder builder = new StringBuilder();
				// Only the name is appended without a leading '&', so it has to be the first call
				// after the '?'. Each helper skips its parameter when the value is null or empty
				// and escapes it otherwise.
				builder.Append(UPDATE_USER_URL + GetUniqueUserID_MD5Hash() + "?");
				
				appendUserName(ref builder);				
				appendLanguage(ref builder);				
				appendPhotoLink(ref builder);				
				appendUserID(ref builder);				
				appendEmail(ref builder);
				
				return builder.ToString();
			}
		}
		
		private static void appendUserName(ref StringBuilder sb)
		{
			var userName = MonoSingleton<FacebookManager>.Instance.getUsetInfo().UserName;
			if (!string.IsNullOrEmpty(userName))
			{
				sb.Append("name=");
				sb.Append(WWW.EscapeURL(userName));
			}
		}
		
		private static void appendPhotoLink(ref StringBuilder sb)
		{
			var photo = MonoSingleton<FacebookManager>.Instance.getUsetInfo().ExternalAvatar;
			if (!string.IsNullOrEmpty(photo))
			{
				sb.Append("&photoLink=");
				sb.Append(WWW.EscapeURL(photo));
			}
		}
		
		private static void appendUserID(ref StringBuilder sb)
		{
			var fbId = FacebookManager.GetPlayerID;
			if (!string.IsNullOrEmpty(fbId))
			{
				sb.Append("&fbId=");
				sb.Append(WWW.EscapeURL(fbId));
			}
		}
		
		private static void appendLanguage(ref StringBuilder sb)
		{
			var lang = Localization.language;
			if (!string.IsNullOrEmpty(lang))
			{
				sb.Append("&language=");
				sb.Append(WWW.EscapeURL(lang));
			}
		}
		
		private static void appendEmail(ref StringBuilder sb)
		{
			var email = MonoSingleton<FacebookManager>.Instance.getUsetInfo().Email;
			
			if (!string.IsNullOrEmpty(email))
			{
				sb.Append("&email="); 
				sb.Append(WWW.EscapeURL(email));
			}
		}

		private static string _iserID = string.Empty;

		/// <summary>
		/// Hashes the device identifier on the first call and returns the cached string afterwards;
		/// an empty result would be computed again on the next call.
		/// </summary>
		public static string GetUniqueUserID_MD5Hash()
		{
			if (string.IsNullOrEmpty(_iserID))
			{
				_iserID = SystemInfo.deviceUniqueIdentifier.CalculateMD5Hash();
			}
			return _iserID;
		}
		
		public static string GET_AMOUNT_AND_PIGGY_BALANCE
		{
			get
			{
				return SERVER_URL + "/bank/total/" + HARDWARE_ID;
			}
		}
		
		public static string SET_AMOUNT (string amount, string piggyBalance)
		{
			return SERVER_URL + "/bank/sync/" + HARDWARE_ID + "?money=" + amount + "&piggy=" + piggyBalance;
		}

		static string url_statistic_server(string nameEvent)
		{
			// Shared prefix for the statistics event URLs, with a fixed project name, the event
			// name and the device hash; callers append further query parameters with '&'.
			return  SERVER_STATISTIC_URL + "/bratenex/event/add?project=CoolJigsaw&event="+nameEvent+"&user="+HARDWARE_ID;
		}

		public static string ADD_SPECIAL_EVENT(string nameEvent, string percentCompleted, string availablePieces)
		{
			return url_statistic_server(nameEvent) + "&percentCompleted=" +  percentCompleted + "&availablePieces=" + availablePieces;
		}

		public static string EVENT_WITHOUT_PARAMETRS(string nameEvent)
		{
			return url_statistic_server(nameEvent);
		}
	}
}
