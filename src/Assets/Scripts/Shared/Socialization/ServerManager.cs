/*
 * Sends the player's data and game events to a remote server over HTTP and applies some of the
 * server's replies locally. On Awake the component registers the device user, reports device info
 * and subscribes to game completion. A completed game saves the score, then fetches the records
 * table; for each other entry whose score is zero, it posts a score generated from the current
 * game's duration. After a new player is created from the registration reply, balances are fetched
 * and compared with the local store to restore coins, the piggy bank value and purchases, with the
 * two static balance fields carrying parsed values between those steps.
 */
using System;
using System.Collections.Generic;
using BestHTTP;
using Facebook.Unity;
using Fabric.Internal.ThirdParty.MiniJSON;
using UnityEngine;
using Assets.Scripts.Shared.Statistics;
using Store.Utils;
using SmartLocalization;
using Soomla.Store;

namespace Assets.Scripts.Shared.Socialization
{
    public class ServerManager : MonoBehaviour
    {
        /// <summary>
        /// Last balances parsed from the server by parseBalances. They stay 0 until a reply
        /// containing the matching key arrives, and CheckWipedCurrency treats both being 0 as
        /// having no server balance to restore.
        /// </summary>
        public static int piggyBalanceServer;
        public static int generalBalanceServer;

        /// <summary>
        /// Allows only one score-save request in flight. It is cleared in the reply callback, so
        /// game completions that arrive while a request is pending are dropped, not queued.
        /// </summary>
        private static bool _saveUserScoreInProgress = false;

        private void Awake()
        {
            // InfoDeviceRequest sends only when a player save already exists. On a first run
            // nothing goes out here, and createNewUser sends it again once the save has been
            // written.
            RegisterUser();
            InfoDeviceRequest();
            // SaveUserScore is static, so each Awake adds another subscription. The matching
            // removal in OnDestroy keeps one live instance from making each game completion invoke
            // the handler more than once.
            Statistics.Statistics.OnGameComplete += SaveUserScore; 
        }

        private void OnDestroy()
        {
            Statistics.Statistics.OnGameComplete -= SaveUserScore; 
        }

        private void RegisterUser()
        {
            Debug.Log(ServerConst.REGISTER_USER_REQUEST);
            HTTPRequest request = new HTTPRequest(new Uri(ServerConst.REGISTER_USER_REQUEST),
                (req, resp)=>
                {
                    // A null response ends the callback silently, without logging and without
                    // creating a player.
                    if (resp == null)
                        return;
                    logResponse(req, resp);
                    createNewUser(resp);         
                });
            request.Send();
        }

        private void createNewUser(HTTPResponse resp)
        {
            // A player is created only on the first registration that returns 200. When a save
            // already exists, the registration reply is only logged.
            if (PlayerInfo.IsPlayerSaveExist || resp.StatusCode != 200)
                return;

            // Expects a JSON object with name, avatar and email fields. A value that is not a
            // string becomes null through the as cast.
            var dict = Json.Deserialize(resp.DataAsText) as Dictionary<string, object>; 
            string name = dict["name"] as string;
            string avatar = dict["avatar"] as string;
            string email = dict["email"] as string;
            PlayerInfo info = new PlayerInfo();
            info.Init(name,true);
            // The same hash is compared in processUser to skip the player's own entry in the
            // records table.
            info.HardwareID = ServerConst.GetUniqueUserID_MD5Hash();
            info.InternalAvatar = avatar;
            info.Email = email;
            info.SavePlayerInfo();
            MonoSingleton<FacebookManager>.Instance.userInfo = info;
            Debug.Log("New player created");
            // Passing true makes GetBalances also run the wiped-currency and wiped-purchase checks
            // once balances arrive, restoring server-side state onto this fresh save.
            GetBalances(needCheckWipedSave:true);
            InfoDeviceRequest();
        }

        public static void RegisterFacebookUser()
        {
            try
            {
                Debug.Log(ServerConst.REGISTER_FACEBOOK_USER_REQUEST);
                HTTPRequest request = new HTTPRequest(new Uri(ServerConst.REGISTER_FACEBOOK_USER_REQUEST),
                    delegate (HTTPRequest req, HTTPResponse resp)
                    {
                        logResponse(req, resp);
                    });
                request.Send();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        static void SaveUserScore(CompleteGameEventArgs args)
        {
            if (_saveUserScoreInProgress)
                return;
            Debug.Log("<color=lime> " + ServerConst.SAVE_USER_SCORE_REQUEST + "</color>");
            _saveUserScoreInProgress = true;
            HTTPRequest request = new HTTPRequest(new Uri(ServerConst.SAVE_USER_SCORE_REQUEST),
                                delegate (HTTPRequest req, HTTPResponse resp)
                                {
                                    _saveUserScoreInProgress = false;
                                    logResponse(req, resp);
                                    // The records table is requested once the save reply arrives,
                                    // whatever its status. logResponse and parseRecordsTable both
                                    // tolerate a null response.
                                    GetRecordsTable(args);
                                });
            request.Send();
        }

        static void SaveFriendScore(string id, int score, string image, int level, bool rotation)
        {
            string sendingString = ServerConst.GetCustomSaveScoreRequest(id, score, image, level, rotation, true);
            Debug.Log(sendingString);
            HTTPRequest request = new HTTPRequest(new Uri(sendingString),
                                delegate (HTTPRequest req, HTTPResponse resp)
                                {
                                    logResponse(req, resp);
                                });
            request.Send();
        }

        static void GetRecordsTable(CompleteGameEventArgs args)
        {
            Debug.Log(ServerConst.GET_RECORD_TABLE_REQUEST);
            HTTPRequest request = new HTTPRequest(new Uri(ServerConst.GET_RECORD_TABLE_REQUEST),
                                delegate(HTTPRequest req, HTTPResponse resp)
                                {
                                    logResponse(req, resp);
                                    parseRecordsTable(resp);
                                });
            request.Send();
        }

        static void parseRecordsTable(HTTPResponse response)
        {
            if (response == null || response.StatusCode != 200 
                || string.IsNullOrEmpty(response.DataAsText))
                return;
            try
            {
                // Expects a JSON array of user objects. Because the try wraps the whole loop, an
                // exception from any entry stops processing of the entries after it and logs a
                // single message.
                var users = Json.Deserialize(response.DataAsText) as List<object>;
                foreach(var user in users)
                {
                    processUser(user);
                }
            }
            catch(Exception e)
            {
                Debug.Log("Can't parse records table");
            }
        }

        static void processUser(object friend)
        {
            Dictionary<string, object> dict = (friend as Dictionary<string, object>);

            string hardwareIdKey = "hardwareId";
            string hardwareId = dict[hardwareIdKey] as string;
            // The player's own record is identified by the hashed hardware ID and never gets a
            // generated score.
            if (hardwareId == ServerConst.GetUniqueUserID_MD5Hash())
                return;

            //Score
            string scoreKey = "score";
            int score = System.Convert.ToInt32(dict[scoreKey]);
            // Only entries with a score of exactly 0 get a generated score. It is posted under
            // that entry's hardware ID with the current picture name, game mode and rotation.
            if (score ==0 )
            {
                SaveFriendScore(hardwareId, getGeneratedFriendScore(), DLC.Content.LastUsed.PictureName, GameState.Mode, GameState.GetRotation());
            }
        }

        static int getGeneratedFriendScore()
        {
            float maxScorePercent = 0.3f;
            int currentGameScore = Statistics.Statistics.GetGameDuration();

            // The game duration is offset by up to ±30%. For example, with a duration of 100 and a
            // random value of 0.2, expectedValue is 20 and the result is 80. The cast truncates
            // toward zero, so results fall roughly between 70 and 130.
            int expectedValue =  (int)(currentGameScore * UnityEngine.Random.Range(-1 * maxScorePercent, maxScorePercent));
            return currentGameScore - expectedValue;  
        }

        static void logResponse(HTTPRequest request, HTTPResponse response)
        {
            try
            {
                // Logs only when both request and response exist. Any exception raised while
                // reading the response for the log is logged instead of thrown.
                if (request != null && response != null)
                    Debug.Log("Request= " + request.Uri + " resp status= " + response.StatusCode + " resp msg= " + response.Message + " resp data= " + response.DataAsText);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        public static void SendContent(string title, string Message, System.Action OnReqeustSended = null)
        {
            try
            {
                HTTPRequest request = new HTTPRequest(new Uri(ServerConst.CONTENT_URL),
                                delegate(HTTPRequest req, HTTPResponse resp)
                                {
                                    logResponse(req, resp);
                                    // The optional callback runs only for a non-null, successful
                                    // response. Failures are just logged.
                                    if (OnReqeustSended != null && resp != null && resp.IsSuccess)
                                        OnReqeustSended();
                                });
                // Sent as a POST whose form body holds subject and message fields.
                request.Method = HTTPMethods.Post;
                request.AddField("subject", title);
                request.AddField("message", Message);
                request.Send();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        public static void GetBalances(bool needCheckWipedSave)
        {
            // Sends when a save exists, or when the caller explicitly asks for the wiped-save
            // check, which is the case right after createNewUser.
            if (PlayerInfo.IsPlayerSaveExist || needCheckWipedSave)
            {
                HTTPRequest request = new HTTPRequest(new Uri(ServerConst.GET_AMOUNT_AND_PIGGY_BALANCE),
                                    delegate (HTTPRequest req, HTTPResponse resp)
                                    {
                                        if (resp == null)
                                            return;
                                        logResponse(req, resp);
                                        parseBalances(resp);
                                        // The wiped checks run after parseBalances so they see the
                                        // fresh values. If the reply was not 200, the static
                                        // fields keep whatever they held before.
                                        if(needCheckWipedSave)
                                        {
                                            CheckWipedCurrency();
                                            CheckWipedPurchases();
                                        }
                                    });
                request.Send();
            }
        }

        public static void SendPurchaseEvent(string purchaseId)
        {
            try
            {
                HTTPRequest request = new HTTPRequest(new Uri(ServerConst.REGUSTER_PURCHASE_URL(purchaseId)),
                          delegate (HTTPRequest req, HTTPResponse resp)
                          {
                              logResponse(req, resp);
                          });
                request.Send();
            }
            catch (Exception e)
            {
            }
        }

        public static void TrackGameState(string PackageAlias, int ImagePositionInPackage, bool isNewGameStarted)
        {
            HTTPRequest request = new HTTPRequest(new Uri(ServerConst.TRACK_GAME_URL(PackageAlias, ImagePositionInPackage, isNewGameStarted)),
                    delegate (HTTPRequest req, HTTPResponse resp)
                    {
                        logResponse(req, resp);
                    });
            request.Send();
        }

        public static void CheckWipedPurchases()
        {
            HTTPRequest request = new HTTPRequest(new Uri(ServerConst.USER_SHIPPING_DATA_URL),
                delegate (HTTPRequest req, HTTPResponse resp)
                {
                    logResponse(req, resp);
                    // A null or failed reply is replaced by an empty string, so the parse and
                    // restore steps still run.
                    string purchasesString = resp != null && resp.IsSuccess ? resp.DataAsText : string.Empty;
                    var hashset = PurchaseParser.Parse(purchasesString);

                    PurchaseParser.RestorePurchases(hashset);
                });
            request.Send();
        }

        static void CheckWipedCurrency()
        {
            // Local coins are set to match the server. For example, server 50 and local 30 gives a
            // difference of 20, which is given. Local 80 gives -30, so 30 are taken. Equal counts
            // call TakeItem with 0.
            if (generalBalanceServer > 0 || piggyBalanceServer > 0)
            {
                int currentCoins = StoreHelper.GetCurrencyCoinsCount();
                int difference = generalBalanceServer - currentCoins;
                if (difference > 0)
                {
                    StoreInventory.GiveItem("puzzle.currency.coin", difference);
                }
                else
                {
                    //if wiped account, and after reinstall purchesed some coins
                    StoreInventory.TakeItem("puzzle.currency.coin", -difference);
                }

                // The local piggy bank setting is overwritten with the server value whenever
                // either server balance is positive.
                SettingsManager.SetInt(SettingsManager.CurrentBalancePiggyBank, piggyBalanceServer);

            }
            else if (!Statistics.Statistics.IsCoinsRewarded)
            {
                // Runs only when the server reports no balances and coins were not already
                // rewarded, so a genuinely new player gets the starting currencies once.
                CurrencyRewardManager.SetInitialCurrencies();
            }
        }

        static void parseBalances(HTTPResponse resp)
        {
            if (resp.StatusCode != 200
                || string.IsNullOrEmpty(resp.DataAsText))
                return;

            string amountKey = "amount";
            string piggyKey = "piggy";

            // Each key is read only if present. A missing key leaves the earlier value of its
            // static field unchanged.
            Dictionary<string, object> dict = Json.Deserialize(resp.DataAsText) as Dictionary<string, object>;
            if (dict.ContainsKey(amountKey))
                generalBalanceServer = System.Convert.ToInt32(dict[amountKey]);
            if (dict.ContainsKey(piggyKey))
                piggyBalanceServer = System.Convert.ToInt32(dict[piggyKey]);
        }

        public static void SendLikeOrDislike(string id, bool like)
        {
            try
            {
                HTTPRequest request = new HTTPRequest(new Uri(ServerConst.LIKE_DISLIKE_URL(id, like)),
                            delegate (HTTPRequest req, HTTPResponse resp)
                            {
                                logResponse(req, resp);
                              
                            });
                request.Send();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        public static void ChangeBalance(int amount, int piggyBalance)
        {
            // The balance is sent only for players with a save. Without one the call does nothing.
            if(PlayerInfo.IsPlayerSaveExist)
            {
                HTTPRequest request = new HTTPRequest(new Uri(ServerConst.SET_AMOUNT(amount.ToString(), piggyBalance.ToString())),
                                    delegate (HTTPRequest req, HTTPResponse resp)
                                    {
                                        logResponse(req, resp);
                                    });
                request.Send();
            }
        }

        public static void SaveCurrentPiggyBankBalanceInServer(int piggyBalance)
        {
            // Nothing is sent while offline.
            if (InternetStatus.IsInternetAvailable)
            {
                // If the store read throws, currency stays 0 and that 0 is what is sent along with
                // the piggy balance.
                int currency = 0;
                try
                {
                    currency = StoreInventory.GetItemBalance("puzzle.currency.coin");
                }
                catch (Exception e)
                {
                    Debug.Log("Unable to get the balance Soomla  " + e);
                }

                ServerManager.ChangeBalance(currency, piggyBalance);
            }
        }


        public static string GetUserShippingData()
        {
            string purchases = string.Empty;
            try
            {
                // Unlike the HTTPRequest calls, WebClient.DownloadString blocks the calling thread
                // until the download finishes. Any failure is logged and the method returns an
                // empty string.
                using (System.Net.WebClient wc = new System.Net.WebClient())
                {
                    purchases = wc.DownloadString(new Uri(ServerConst.USER_SHIPPING_DATA_URL));
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            Debug.Log("USER SHIPPING URI = " + ServerConst.USER_SHIPPING_DATA_URL);
            Debug.Log("USER SHIPPING DATA = " + purchases);
            return purchases;
        }

        public static bool URLExists(string url, int timeout = 1500)
        {
            bool result = false;

            // Sends a HEAD request so only headers are fetched, with the timeout in milliseconds.
            // Only WebException is caught, which includes timeouts and error status codes; other
            // exception types propagate to the caller.
            System.Net.WebRequest webRequest = System.Net.WebRequest.Create(url);
            webRequest.Timeout = timeout;
            webRequest.Method = "HEAD";

            System.Net.HttpWebResponse response = null;

            try
            {
                response = (System.Net.HttpWebResponse)webRequest.GetResponse();
                result = true;
            }
            catch (System.Net.WebException webException)

            {
                Debug.Log(url + " doesn't exist: " + webException.Message);
            }
            finally
            {
                // The response is closed on the success path to release its connection.
                if (response != null)
                    response.Close();
            }

            return result;
        }

        public static bool IsNeedHardwareID(string id)
        {
            // True only when a save exists and the id equals the configured hardware ID constant.
            return PlayerInfo.IsPlayerSaveExist && ServerConst.HARDWARE_ID.Equals(id);
        }

        public static void InfoDeviceRequest()
        {
            if(PlayerInfo.IsPlayerSaveExist)
            {
                HTTPRequest request = new HTTPRequest(new Uri(ServerConst.INFO_DEVICE),
                    delegate (HTTPRequest req, HTTPResponse resp)
                    {
                        logResponse(req, resp);
                    });
                request.Send();
            }
        }

        public static void SendSpecialEventInfo(string nameEvent, string percentCompleted, string availablePieces)
        {
            HTTPRequest request = new HTTPRequest(new Uri(ServerConst.ADD_SPECIAL_EVENT(nameEvent, percentCompleted, availablePieces)),
                    delegate (HTTPRequest req, HTTPResponse resp)
                    {
                        logResponse(req, resp);
                    });
            request.Send();
        }

        public static void SendAdsBtnClick()
        {
            HTTPRequest request = new HTTPRequest(new Uri(ServerConst.EVENT_WITHOUT_PARAMETRS("ADS_IN_GAME_MENU_CLICK")),
                    delegate (HTTPRequest req, HTTPResponse resp)
                    {
                        logResponse(req, resp);
                    });
            request.Send();
        }

        public static void TrackUserCoins(int CoinsCount)
        {
            if (CoinsCount == 0)
                return;
            // The sign travels as a flag and the magnitude as an absolute value. For example, -25
            // is sent as 25 with isSub true, and 0 sends nothing.
            bool isSub = CoinsCount < 0;
            CoinsCount = Mathf.Abs(CoinsCount);

            HTTPRequest request = new HTTPRequest(new Uri(ServerConst.TRACK_USER_COINS(CoinsCount,isSub)),
            delegate (HTTPRequest req, HTTPResponse resp)
            {
                logResponse(req, resp);
            });
            request.Send();
        }

        public static void SendPriviewBtnClick()
        {
            HTTPRequest request = new HTTPRequest(new Uri(ServerConst.EVENT_WITHOUT_PARAMETRS("PREVIEW_BTN_CLICK")),
                    delegate (HTTPRequest req, HTTPResponse resp)
                    {
                        logResponse(req, resp);
                    });
            request.Send();
        }
    }
}
