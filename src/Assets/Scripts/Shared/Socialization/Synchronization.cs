/*
 * Fetches the server's copy of the content file and compares it with the local file. A successful,
 * different reply overwrites the local file and is reported as a download. An equal or failed
 * reply leads to a POST of the local file, whose JSON answer gives success and whether a bonus was
 * granted. Every path ends in end, which stores success and raises OnUploadEnd.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using BestHTTP;
using DLC;
using Fabric.Internal.ThirdParty.MiniJSON;

namespace Assets.Scripts.Shared.Socialization
{
	/// <summary>
	/// Keeps the player's content in step with the copy on the game server: a copy there that differs
	/// replaces the local one, otherwise the local one is uploaded.
	/// </summary>
	public static class Synchronization
	{
		public static bool IsSuccesfullSynch;
		public static bool IsNeedShowPopUp;

		/// <summary>isContentDownload, isBonusReceived.</summary>
		public static event Action<bool, bool> OnUploadEnd;

		public static bool SynchronizationAvailable { get { return PlayerInfo.IsPlayerSaveExist; } }

		public static void SyncUserContent()
		{
			string path = ContentLoader.GetStoragePath();
			new HTTPRequest(new Uri(ServerConst.USER_CONTENT_SYNC_URL), (req, resp) =>
			{
				if (resp == null)
				{
					// No response at all counts as failure, with nothing downloaded.
					end(false, false, false);
				}
				else if (resp.IsSuccess && resp.DataAsText != File.ReadAllText(path))
				{
					File.WriteAllText(path, resp.DataAsText);
					end(true, true, false);
				}
				else
				{
					HTTPRequest upload = new HTTPRequest(new Uri(ServerConst.USER_CONTENT_SYNC_URL), (uploadReq, uploadResp) =>
					{
						var answer = uploadResp != null && uploadResp.IsSuccess ? Json.Deserialize(uploadResp.DataAsText) as Dictionary<string, object> : null;
						// Success needs an upload reply that parses to a JSON object; the bonus
						// flag is read from its "bonus" entry.
						end(answer != null, false, answer != null && (bool)answer["bonus"]);
					});
					upload.Method = HTTPMethods.Post;
					upload.RawData = Encoding.UTF8.GetBytes(File.ReadAllText(path));
					upload.Send();
				}
			}).Send();
		}

		static void end(bool success, bool isContentDownload, bool isBonusReceived)
		{
			IsSuccesfullSynch = success;
			if (OnUploadEnd != null)
				OnUploadEnd(isContentDownload, isBonusReceived);
		}
	}
}
