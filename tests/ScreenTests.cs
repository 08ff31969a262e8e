/*
 * Drives the menu screens by clicking objects found by name, and checks labels, shown parts and
 * the requests that the test server recorded. The constructor runs before each test: it reloads
 * the menu only if another scene is active, pops to the root controller and settles, so each test
 * starts on the package screen. openSettings clicks the settings button and takes the settings
 * view from the controller that ends up on top.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Assets.Scripts.Shared;
using Assets.Scripts.Shared.Engine.UI;
using Assets.Scripts.Shared.Socialization;
using DLC;
using Game.UI;
using UnityEngine;
using Xunit;

public class ScreenTests : GameTest
{
	public ScreenTests()
	{
		// A test may leave the game scene active; otherwise the current menu is kept.
		if (SceneManager.ActiveSceneName != SceneManager.MENU_SCENE)
			restartMenu();
		NavigationController.PopToRootController();
		Program.Settle();
	}

	static void restartMenu()
	{
		SceneManager.LoadSceneAsync(SceneManager.MENU_SCENE);
		Program.Settle();
	}

	/// <summary>
	/// GameObject.Find returns only active objects, so this also tells whether a tab part is shown.
	/// </summary>
	static bool active(string name) { return GameObject.Find(name) != null; }

	/// <summary>
	/// Throws if no active object has this name, which fails the test.
	/// </summary>
	static string label(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }

	static SettingsView openSettings()
	{
		Click("btnSettings");
		return ((SettingsViewController)Top).viewObject.GetComponent<SettingsView>();
	}

	[Fact]
	public void BootOpensTheLastPackageAfterAFetchAndWarnsOfAnObsoleteVersion()
	{
		// Clears the chosen package and sets the fetch time to 0, so the boot starts with no
		// package and an old fetch, and content must be fetched again.
		GameState.PictureSetAlias = string.Empty;
		SettingsManager.SetString("package_code", string.Empty);
		SettingsManager.SetString("content_fetch_time", "0");
		SceneManager.LoadSceneAsync(SceneManager.MENU_SCENE);
		// After one frame of the load, a tip label is shown only if the internet is available.
		EngineHost.Frame();
		Assert.Equal(InternetStatus.IsInternetAvailable, active("UILabel") && label("UILabel").StartsWith("Tip: "));
		Program.Settle();
		// With no stored package, the menu opens JuicyFruits.
		Assert.Equal("JuicyFruits", label("labelTitle"));
		Assert.False(ContentLoader.IsExpired && InternetStatus.IsInternetAvailable);

		string content = File.ReadAllText(ContentLoader.GetStoragePath());
		// Raises the stored content's minimum app version from 1.0 to 1.1 and restarts the menu
		// with it; the file is written back and reloaded before the assert, so later tests keep
		// normal content even if the assert fails.
		File.WriteAllText(ContentLoader.GetStoragePath(), content.Replace("minAppVersion=\"1.0\"", "minAppVersion=\"1.1\""));
		ContentLoader.Load();
		restartMenu();
		File.WriteAllText(ContentLoader.GetStoragePath(), content);
		ContentLoader.Load();
		Assert.Equal("Update needed", label("labelTitle"));
	}

	[Fact]
	public void APictureStartsAGameAndTheReturnReopensItsPackage()
	{
		// Clicking a picture starts a game, stores the mode as the last used mode and leaves a
		// saved game for the picture.
		Click("Cherries");
		Assert.Equal(SceneManager.GAME_SCENE, SceneManager.ActiveSceneName);
		Assert.Equal(GameState.Mode, SettingsManager.GetInt(SettingsManager.lastUsedMode, -1));
		Assert.True(SaveGameManager.isAnySavedGameExixtsInPicture(Content.LastUsed));
		restartMenu();
		// Back in the menu, the picture's package is open again.
		Assert.Equal("JuicyFruits", label("labelTitle"));
		// Each special package reopens on its own controller type after the return; the back
		// action then leaves it so that the next package button can be found.
		foreach (var (package, picture, screen) in new[] { ("ImageOfTheDay", "Lighthouse", typeof(ImageOfTheDayViewController)), ("MyImages", "MyPhoto1", typeof(MyImagesPlayPackageViewController)), ("Halloween", "Bats", typeof(SpecialEventViewController)) })
		{
			Click(package);
			Click(picture);
			restartMenu();
			Assert.IsType(screen, Top);
			Top.HandleBackAction();
		}
		// Playing the Halloween picture also reports its event to the server.
		Assert.True(Sent("event=Halloween"));
	}

	[Fact]
	public void SettingsStartOnGameOptionsForAKnownPlayerAndOnTheProfileOtherwise()
	{
		// A nickname together with a stored email opens settings on game options; once the email
		// is cleared, settings open on the profile.
		Constants.USER_NICKNAME = "Anna";
		SettingsManager.SetString("user_email", "anna@example.com");
		openSettings();
		Assert.True(active("gameOptionsTabCore") && !active("profileTabCore"));
		Click("btnBack");
		SettingsManager.SetString("user_email", string.Empty);
		openSettings();
		Assert.True(active("profileTabCore") && !active("gameOptionsTabCore"));
	}

	[Fact]
	public void TabsSwitchTheShownPart()
	{
		openSettings();
		Click("supportTab");
		// Only the chosen tab's part is active.
		Assert.True(active("supportTabCore") && !active("profileTabCore") && !active("gameOptionsTabCore"));
		Click("gameOptionsTab");
		Assert.True(active("gameOptionsTabCore") && !active("supportTabCore"));
	}

	[Fact]
	public void BackButtonOverlayAndBackKeyCloseSettingsSavingTheProfile()
	{
		// The same checks run for three ways out: the back button, a click on the overlay, and an
		// Escape key press in one frame.
		foreach (Action close in new Action[] { () => Click("btnBack"), () => Click("overlay"), () => EngineHost.Frame(KeyCode.Escape) })
		{
			openSettings();
			// Only requests after this index are searched, so a bank total request from start-up
			// or an earlier loop cannot pass the check.
			int requests = GameServer.Requests.Count;
			close();
			Program.Settle();
			Assert.IsType<PlayPackageViewController>(Top);
			Assert.True(GameServer.Requests.FindIndex(requests, request => request.Contains("/bank/total/")) >= 0);
		}
	}

	[Fact]
	public void NicknameAndEmailAreSavedAndSentToTheServer()
	{
		SettingsView view = openSettings();
		// Values typed into the fields are applied when the screen closes: stored locally and
		// saved in the server's profile under this device's hardware id.
		view.userNameInputField.value = "Olga";
		view.emailInputField.value = "olga@example.com";
		Click("btnBack");
		Assert.Equal("Olga", Constants.USER_NICKNAME);
		Assert.Equal("olga@example.com", SettingsManager.GetString("user_email", string.Empty));
		Assert.Equal("Olga", GameServer.Profiles[ServerConst.HARDWARE_ID]["name"]);
		Assert.Equal("olga@example.com", GameServer.Profiles[ServerConst.HARDWARE_ID]["email"]);
	}

	[Fact]
	public void ReportIssueNeedsBothFieldsThenSendsTheContentAndAMail()
	{
		SettingsView view = openSettings();
		// With both fields empty, the report shows both required markers.
		view.userNameInputField.value = view.emailInputField.value = string.Empty;
		Click("btnReportIssue");
		Assert.True(active("userNameRequiredField") && active("emailNameRequiredField"));
		view.userNameInputField.value = "Ivan";
		view.emailInputField.value = "ivan@example.com";
		// With both fields filled, the report posts to the feedback endpoint and leaves
		// Content.zip in the temporary cache.
		Click("btnReportIssue");
		Assert.True(Sent("POST /puzzle/feedback/index"));
		Assert.True(File.Exists(Path.Combine(Application.temporaryCachePath, "Content.zip")));
		Assert.Equal("Thank you!", label("labelTitle"));
		Click("btnOk");
		// While MAIL_OUTBOX is unset, the report goes on to a No mail account dialog.
		Assert.Equal("No mail account", label("labelTitle"));
		Click("btnOk");
		// Contact support writes one text mail and exactly one zip into a fresh outbox; the
		// variable is cleared at once so that other tests still see no mail account.
		string outbox = Directory.CreateTempSubdirectory().FullName;
		Environment.SetEnvironmentVariable("MAIL_OUTBOX", outbox);
		Click("btnContactSupport");
		Environment.SetEnvironmentVariable("MAIL_OUTBOX", null);
		Assert.Contains("To: premium-support@studio.example", File.ReadAllText(Directory.GetFiles(outbox, "*.txt")[0]));
		Assert.Single(Directory.GetFiles(outbox, "*.zip"));
	}

	[Fact]
	public void MusicButtonsPlayStopAndSwitchThePlaylist()
	{
		// An empty mp3 file in the persistent Music folder gives the player's own playlist one
		// song.
		Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "Music"));
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "Music", "song.mp3"), string.Empty);
		openSettings();
		// Stopping first means the button's first click starts playback, after which its label
		// offers to stop.
		MusicPlayer.Instance.Stop();
		Click("btnStopNAtivePlayer");
		Assert.Equal("Stop music", label("StopTrackLabel"));
		Assert.Equal("main_theme_android", BackgroundMusicSource.Source().clip.name);
		// Next and previous step between the game's themes.
		Click("btnNextSong");
		Assert.Equal("calm_theme", BackgroundMusicSource.Source().clip.name);
		Click("btnPrevSong");
		Assert.Equal("main_theme_android", BackgroundMusicSource.Source().clip.name);
		// Switching the playlist plays the player's own file, whose clip takes the file name; a
		// second click switches back, and the label always names the other list.
		Click("btnShowPlayList");
		Assert.Equal("song.mp3", BackgroundMusicSource.Source().clip.name);
		Assert.Equal("Game music", label("PlaylistLabel"));
		Click("btnShowPlayList");
		Assert.Equal("My music", label("PlaylistLabel"));
		Click("btnStopNAtivePlayer");
		Assert.Equal("Play music", label("StopTrackLabel"));
	}

	[Fact]
	public void SlidersSetTheVolumesAndZeroTurnsAChannelOff()
	{
		SettingsView view = openSettings();
		// Pushing and popping a pop-up over settings must not hook the music slider again, so it
		// keeps exactly one change handler.
		NavigationController.PushViewController(new PopUpOKViewViewController("Title", "Message"));
		NavigationController.PopViewController();
		Assert.Single(view.sliderMusic.onChange);
		// A value of 0 turns a channel off and mutes the music source; any other value turns it
		// back on, and the music volume follows the slider, here 0.6.
		view.sliderMusic.value = 0f;
		view.sliderSound.value = 0.4f;
		Assert.True(!MusicPlayer.isMusicEnabled && BackgroundMusicSource.Source().mute && MusicPlayer.isSoundEnabled);
		view.sliderMusic.value = 0.6f;
		view.sliderSound.value = 0f;
		Assert.True(MusicPlayer.isMusicEnabled && !MusicPlayer.isSoundEnabled);
		Assert.Equal(0.6f, BackgroundMusicSource.Source().volume);
	}

	[Fact]
	public void StickingTogglesSwitchIt()
	{
		openSettings();
		Click("btnStickingOff");
		Assert.False(Constants.EnablePuzzleStiking);
		Click("btnStickingOn");
		Assert.True(Constants.EnablePuzzleStiking);
	}

	[Fact]
	public void LanguageArrowsChangeTheLanguageAndStopAtTheEnds()
	{
		SettingsView view = openSettings();
		// The list starts at English, so the previous arrow is disabled; one step reaches Russian,
		// the last entry, which disables next and translates the labels.
		Assert.False(view.btnPrevLang.GetComponent<UIButton>().isEnabled);
		Click("btnNextLang");
		Assert.Equal("русский", label("labelCurrentLangName"));
		Assert.Equal("Восстановить покупки", label("RestorePurchasesLabel"));
		Assert.False(view.btnNextLang.GetComponent<UIButton>().isEnabled);
		Click("btnPrevLang");
		Assert.Equal("English", label("labelCurrentLangName"));
		Assert.True(view.btnNextLang.GetComponent<UIButton>().isEnabled);
	}

	[Fact]
	public void RestorePurchasesAsksTheStoreAndDisablesItself()
	{
		SettingsView view = openSettings();
		Click("btnRestorePurchases");
		// After a restore, the label confirms it and the button is disabled.
		Assert.Equal("Purchases restored", label("RestorePurchasesLabel"));
		Assert.False(view.btnRestorePurchases.enabled);
	}

	[Fact]
	public async Task ContentSyncShowsItsOutcome()
	{
		// Gives the server the same content as the local file before the upload.
		await Client.PostAsync(ServerConst.USER_CONTENT_SYNC_URL, new System.Net.Http.StringContent(File.ReadAllText(ContentLoader.GetStoragePath())));
		openSettings();
		Click("supportTab");
		Click("btnUploadContent");
		Assert.Equal("Congratulations!", label("labelTitle"));
		Click("btnOk");
		// With the server unreachable, the same sync ends in the failure dialog.
		WhileServerIsDown(() => Synchronization.SyncUserContent());
		Assert.Equal("Sync failed", label("labelTitle"));
	}

	[Fact]
	public void UpdatePackagesFetchesOrTellsThatTheServerIsDown()
	{
		openSettings();
		// With the server up, the check reports up to date; with it unreachable, it reports no
		// connection.
		Click("btnSyncPackages");
		Assert.Equal("The packages are up to date.", label("labelMessage"));
		Click("btnOk");
		WhileServerIsDown(() => Click("btnSyncPackages"));
		Assert.Equal("No connection", label("labelTitle"));
	}

	[Fact]
	public void RateUsOpensTheStore()
	{
		openSettings();
		// Opening a URL is logged to the console here, so the captured output shows the rate URL
		// was opened.
		Assert.Contains("OpenURL " + Constants.RATE_US_URL, Logged(() => Click("btnRateUs")));
	}
}
