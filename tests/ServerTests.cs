/*
 * Checks the game's traffic with the test server through ServerManager, ContentLoader,
 * Synchronization and Statistics, then reads what the server recorded in its Requests, Profiles
 * and Scores. Effects are asserted after Program.Settle; one test also checks before it, to show
 * that the restore lands only then. Id is this device's hardware id, which keys this player's
 * profile, scores and URLs on the server.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Net.Http;
using Assets.Scripts.Shared;
using Assets.Scripts.Shared.Socialization;
using Assets.Scripts.Shared.Statistics;
using Assets.Scripts.Shared.Store;
using DLC;
using Game.UI;
using Soomla.Store;
using Store.Utils;
using Xunit;

public class ServerTests : GameTest
{
	static readonly string Id = ServerConst.HARDWARE_ID;

	[Fact]
	public void StartUpRegistersThePlayerFromTheServersProfile()
	{
		Assert.True(PlayerInfo.IsPlayerSaveExist);
		// The avatar stored locally at start-up equals the one in the server's profile.
		Assert.Equal(GameServer.Profiles[Id]["avatar"], new PlayerInfo().InternalAvatar);
		Assert.True(Statistics.IsCoinsRewarded);
		Assert.True(Sent("/bank/total/" + Id));
		Assert.True(Sent("/purchaseHistoryApi/show/" + Id));
		Assert.True(Sent("/deviceApi/save/" + Id + "?platform=Android"));
	}

	[Fact]
	public void WipedCoinsFollowTheServersBalanceAboveAndBelowTheLocalOne()
	{
		// With a local count c, the server is set to c+40 coins and 3 in the piggy bank, and the
		// fetch adopts both; then 25 coins are added locally, giving c+65, and the same fetch
		// brings the count back to c+40, so the server's balance wins whether higher or lower.
		int coins = StoreHelper.GetCurrencyCoinsCount();
		restoreFrom(coins + 40, 3);
		Assert.Equal(coins + 40, StoreHelper.GetCurrencyCoinsCount());
		Assert.Equal(3, CurrencyRewardManager.CurrentPiggyBankBalance);
		StoreInventory.GiveItem("puzzle.currency.coin", 25);
		restoreFrom(coins + 40, 3);
		Assert.Equal(coins + 40, StoreHelper.GetCurrencyCoinsCount());
	}

	/// <summary>
	/// Sets the server's balances, then fetches them with true, settling after each call so that
	/// the change is stored before it is read.
	/// </summary>
	static void restoreFrom(int serverCoins, int serverPiggy)
	{
		ServerManager.ChangeBalance(serverCoins, serverPiggy);
		Program.Settle();
		ServerManager.GetBalances(true);
		Program.Settle();
	}

	[Fact]
	public void RegisteredPurchasesAreRestored()
	{
		ServerManager.SendPurchaseEvent("puzzle.package.wildanimals");
		Program.Settle();
		// The check gives nothing back at once, so the balance is still 0; only after settling is
		// the package given and counted as bought.
		ServerManager.CheckWipedPurchases();
		Assert.Equal(0, StoreInventory.GetItemBalance("puzzle.package.wildanimals"));
		Program.Settle();
		Assert.Equal(1, StoreInventory.GetItemBalance("puzzle.package.wildanimals"));
		Assert.True(Content.GetPictureSet("WildAnimals").IsPurchased);
	}

	[Fact]
	public async Task AFinishedGameSavesTheScoreAndGeneratesOneForPlayersWithNone()
	{
		// Pictures[1] is the Cherries picture that the scores below are keyed by.
		Content.LastUsed = Content.GetPictureSet("JuicyFruits").Pictures[1];
		string level = GameState.Mode.ToString(), rotation = GameState.GetRotation().ToString();
		// friend has no score yet for this image, level and rotation, while rival already has 50.
		await Client.GetStringAsync(Address + "/puzzle/profile/login/friend");
		await Client.GetStringAsync(Address + "/puzzle/highscore/score/rival?score=50&image=Cherries&level=" + level + "&rotataion=" + rotation);
		// Completing with 100 saves it for this device; friend gets a generated score from 70 to
		// 130, rival keeps 50, and a score request is sent for friend.
		Statistics.CompleteGame(100);
		Program.Settle();
		Assert.Equal(100, GameServer.Scores[(Id, "Cherries", level, rotation)]);
		Assert.InRange(GameServer.Scores[("friend", "Cherries", level, rotation)], 70, 130);
		Assert.Equal(50, GameServer.Scores[("rival", "Cherries", level, rotation)]);
		Assert.True(Sent("/highscore/score/friend?"));
	}

	[Fact]
	public void ProfileSaveSendsNameAndEmail()
	{
		// The & and + in the name and email check that both values reach the server's profile
		// intact.
		Constants.USER_NICKNAME = "Mila & Jo";
		SettingsManager.SetString("user_email", "mila+1@example.com");
		ServerManager.RegisterFacebookUser();
		Program.Settle();
		Assert.Equal("Mila & Jo", GameServer.Profiles[Id]["name"]);
		Assert.Equal("mila+1@example.com", GameServer.Profiles[Id]["email"]);
	}

	[Fact]
	public void EventsReachTheServers()
	{
		bool sent = false;
		// Makes one call of each kind and settles once; the callback shows that SendContent
		// finished.
		ServerManager.SendContent("Content.xml", "<Content />", () => sent = true);
		ServerManager.SendLikeOrDislike("Apples", false);
		ServerManager.SaveCurrentPiggyBankBalanceInServer(9);
		// The special event report sends this value as availablePieces.
		GameState.PiecesLimit = 64;
		ManagerSpecialEvents.Instance.TrackSpecialEvent();
		ServerManager.SendAdsBtnClick();
		ServerManager.SendPriviewBtnClick();
		// A change of -15 is sent as outcome 15, and a change of 0 sends no income request.
		ServerManager.TrackUserCoins(-15);
		ServerManager.TrackUserCoins(0);
		ServerManager.TrackGameState("JuicyFruits", 2, true);
		Program.Settle();
		Assert.True(sent);
		Assert.True(Sent("POST /puzzle/feedback/index?id=" + Id + " subject=Content.xml&message=%3CContent+%2F%3E"));
		Assert.True(Sent("/likeImage/like/" + Id + "?image=Apples&like=false"));
		Assert.True(Sent("/bank/sync/" + Id + "?money=" + StoreHelper.GetCurrencyCoinsCount() + "&piggy=9"));
		Assert.True(Sent("event=Halloween&user=" + Id + "&percentCompleted="));
		Assert.True(Sent("&availablePieces=64"));
		Assert.True(Sent("event=ADS_IN_GAME_MENU_CLICK"));
		Assert.True(Sent("event=PREVIEW_BTN_CLICK"));
		Assert.True(Sent("/gold/outcome/15"));
		Assert.False(Sent("/gold/income/0"));
		Assert.True(Sent("/gameHistoryApi/" + Id + "?package=JuicyFruits&image=2&game=True"));
	}

	[Fact]
	public void UrlExistsAndHardwareIdChecks()
	{
		Assert.True(ServerManager.URLExists(ServerConst.SERVER_URL));
		// Nothing answers on port 1, so the check is false.
		Assert.False(ServerManager.URLExists("http://127.0.0.1:1/"));
		// Only this device's own id matches.
		Assert.True(ServerManager.IsNeedHardwareID(Id));
		Assert.False(ServerManager.IsNeedHardwareID("another-device"));
	}

	[Fact]
	public void FetchStoresAndLoadsTheServersContentAndFailsWhenTheServerIsDown()
	{
		// Cuts the local file down to one set; a fetch then brings back the server's five sets and
		// clears expiry, and a fetch while the server is down reports false, giving the results
		// true then false.
		List<bool> results = new List<bool>();
		ContentLoader.OnFetchCompleted += results.Add;
		File.WriteAllText(ContentLoader.GetStoragePath(), "<Content minAppVersion=\"1.0\"><PictureSet alias=\"JuicyFruits\" type=\"REGULAR\" /></Content>");
		ContentLoader.Load();
		ContentLoader.Fetch(false);
		Program.Settle();
		Assert.Equal(5, Content.PictureSets.Count);
		Assert.False(ContentLoader.IsExpired);
		WhileServerIsDown(() => ContentLoader.Fetch(false));
		ContentLoader.OnFetchCompleted -= results.Add;
		Assert.Equal(new[] { true, false }, results);
	}

	[Fact]
	public async Task SyncUploadsTheLocalContentOrDownloadsADifferentCopy()
	{
		// The two copies differ only in the picture name Lemons, so the server's copy is
		// different.
		string local = File.ReadAllText(ContentLoader.GetStoragePath()), other = local.Replace("Lemons", "Limes");
		List<string> ends = new List<string>();
		// Each end records whether content was downloaded, whether a bonus was received and
		// whether the sync succeeded.
		System.Action<bool, bool> onEnd = (isContentDownload, isBonusReceived) => ends.Add(isContentDownload + " " + isBonusReceived + " " + Synchronization.IsSuccesfullSynch);
		Synchronization.OnUploadEnd += onEnd;
		Synchronization.SyncUserContent();
		Program.Settle();
		Synchronization.SyncUserContent();
		Program.Settle();
		await Client.PostAsync(ServerConst.USER_CONTENT_SYNC_URL, new StringContent(other));
		Synchronization.SyncUserContent();
		Program.Settle();
		string downloaded = File.ReadAllText(ContentLoader.GetStoragePath());
		// Puts the local copy back before the failing sync, so later tests keep the original
		// content.
		File.WriteAllText(ContentLoader.GetStoragePath(), local);
		WhileServerIsDown(Synchronization.SyncUserContent);
		Synchronization.OnUploadEnd -= onEnd;
		Assert.Equal(other, downloaded);
		// The first end is skipped; the next three are an equal copy (no download, success), a
		// different server copy (download, success) and a server that is down (failure).
		Assert.Equal(new[] { "False False True", "True False True", "False False False" }, ends.GetRange(1, 3));
	}
}
