/*
 * Runs the settings screen. The constructor instantiates the settings prefab under the UI root and
 * keeps its SettingsView. OnViewCreation builds a navigable list of supported languages positioned
 * on the loaded culture. PrepareViewBeforeShow wires button, slider, static and language-change
 * handlers and redraws every section, and PrepareViewBeforeHide removes that wiring.
 * CurrentTabState picks which of three tab bodies is shown. Profile edits go back to settings
 * storage through SaveProfile, while support actions zip local data for an email, upload content,
 * or start a sync or fetch and report the outcome in pop-ups.
 */
using Assets.Scripts.Shared;
using Assets.Scripts.Shared.Engine.UI;
using Assets.Scripts.Shared.Socialization;
using DLC;
using SmartLocalization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game.UI
{
	public class SettingsViewController : ViewControllerBase
	{
		/// <summary>
		/// Raising this makes a shown settings view redraw its music section; the handler is
		/// attached only between show and hide.
		/// </summary>
		public static System.Action UpdateMusicSectionSettingStateAction;

		/// <summary>
		/// Raised after either sticking button writes Constants.EnablePuzzleStiking, so other code
		/// can react to the new value.
		/// </summary>
		public static System.Action OnStickingUpdate;

		/// <summary>
		/// Tab chosen for display; this class assigns only GAME_OPTIONS, PROFILE and SUPPORT.
		/// </summary>
		private enum TABS_STATES
		{
			UNDEFINED,
			GAME_OPTIONS,
			PROFILE,
			SUPPORT
		}

		private SmartLocalization.LanguageManager _languageManager;

		/// <summary>
		/// Supported languages with a current index; its First and Last items decide which language
		/// arrow is disabled.
		/// </summary>
		private NavigationList<SmartCultureInfo> _availableLanguages;

		/// <summary>
		/// Result of the last restoration callback; it picks the localization key for the restore
		/// button label.
		/// </summary>
		private bool PurchasedRestored;

		private SettingsView settingsView;

		/// <summary>
		/// Stays true until selectStartTab first runs, so the start tab is chosen once per
		/// controller and later shows keep the tab the user left open.
		/// </summary>
		private bool isInit = true;

		private TABS_STATES CurrentTabState = TABS_STATES.PROFILE;

		/// <summary>
		/// Set while the connectivity ping started by the update-content button is pending, and
		/// cleared inside its callback.
		/// </summary>
		private bool isUpdateContentClicked;

		public SettingsViewController() : base(typeof(SettingsViewController))
		{
			// The prefab is parented under the UI root here, so the view exists before the
			// lifecycle overrides run.
			viewObject = NGUITools.AddChild(m_uiRoot.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.SETTINGS_VIEW));
			settingsView = viewObject.GetComponent<SettingsView>();
		}

		public override void OnViewCreation()
		{
			base.OnViewCreation();
			_languageManager = SmartLocalization.LanguageManager.Instance;
			_availableLanguages = new NavigationList<SmartCultureInfo>(_languageManager.GetSupportedLanguages());
			// Starts the navigation on the culture already loaded, so the arrows and label match
			// the active language on first show.
			_availableLanguages.CurrnetIndex = _availableLanguages.IndexOf(SmartLocalization.LanguageManager.Instance.CurrentlyLoadedCulture);
		}

		public override void OnViewConstructed()
		{
			base.OnViewConstructed();
			// Fills the fields from stored values; SaveProfile later compares the fields against
			// these same stored values.
			settingsView.emailInputField.value = SettingsManager.GetString("user_email", string.Empty);
			settingsView.userNameInputField.value = Constants.USER_NICKNAME;
		}

		public override void PrepareViewBeforeShow()
		{
			base.PrepareViewBeforeShow();
			// The removal in PrepareViewBeforeHide matches this entry by target and method, so
			// the two calls cancel out even though each builds a new delegate.
			UpdateMusicSectionSettingStateAction += UpdateMusicSectionState;
			Synchronization.OnUploadEnd += OnUploadComplited;
			DLC.Purchases.StoreEventHandler.OnStoreTransactionsRestorationCompleted += StoreTransactionsRestorationComplete;
			// Assigning onClick replaces any earlier handler, so repeated shows do not stack
			// clicks; hide sets each back to null.
			UIEventListener.Get(settingsView.btnRestorePurchases.gameObject).onClick = OnRestorePurchasesBtnClicked;
			UIEventListener.Get(settingsView.btnBack).onClick = OnBackClick;
			UIEventListener.Get(settingsView.btnContactSupport).onClick = OnSendContentBtnClick;
			UIEventListener.Get(settingsView.profileTab.gameObject).onClick = OnProfileTabClick;
			UIEventListener.Get(settingsView.supportTab.gameObject).onClick = OnSupportTabClick;
			UIEventListener.Get(settingsView.gameOptionsTab.gameObject).onClick = OnGameOptionsTabClick;
			UIEventListener.Get(settingsView.btnSyncPackages).onClick = OnUpdateContentBtnClicked;
			UIEventListener.Get(settingsView.btnUploadContent.gameObject).onClick = OnSyncContentBtnClick;
			UIEventListener.Get(settingsView.overlay).onClick = OnOverlayClick;
			UIEventListener.Get(settingsView.btnShowPlayList).onClick = OnShowMediaLibraryClick;
			UIEventListener.Get(settingsView.btnStopNAtivePlayer.gameObject).onClick = OnStopBtnClick;
			UIEventListener.Get(settingsView.btnNextSong).onClick = OnNextSongClick;
			UIEventListener.Get(settingsView.btnPrevSong).onClick = OnPrevSongClick;
			UIEventListener.Get(settingsView.btnRateUs).onClick = OnRateUsClick;
			UIEventListener.Get(settingsView.btnStickingOn.gameObject).onClick = OnBtnStickingOn;
			UIEventListener.Get(settingsView.btnStickingOff.gameObject).onClick = OnBtnStickingOff;
			UIEventListener.Get(settingsView.btnPrevLang.gameObject).onClick = OnBtnPrevLangClick;
			UIEventListener.Get(settingsView.btnNextLang.gameObject).onClick = OnBtnNextLangClick;
			UIEventListener.Get(settingsView.btnReportIssue).onClick = OnReportIssueBtnClick;
			// Slider handlers go into lists rather than replacing, which is why hide clears both
			// lists.
			settingsView.sliderSound.onChange.Add(new EventDelegate(OnSoundChange));
			settingsView.sliderSound.value = MusicPlayer.SoundVolume;
			settingsView.sliderMusic.onChange.Add(new EventDelegate(OnMusicChange));
			settingsView.sliderMusic.value = MusicPlayer.MusicVolume;
			// A language change redraws the language row, the restore label and the music labels;
			// both subscriptions are removed on hide.
			_languageManager.OnChangeLanguage += UpdateLanguagesTogglesState;
			_languageManager.OnChangeLanguage += UpdateMusicSectionLabels;
			SetAvatar();
			UpdateStickingTogglesState();
			UpdateLanguagesTogglesState(null);
			// The start tab is chosen before UpdateTabsVisibility so the body shown matches the
			// state just picked.
			selectStartTab();
			UpdateTabsVisibility();
			UpdateTabsStorageVisiblity();
			UpdateRestorePurchasedLabel();
			UpdateMusicSectionState();
			// The Android settings block is always shown and the iOS block always hidden.
			settingsView.settingsAndroid.SetActive(true);
			settingsView.settingsIOS.SetActive(false);
		}

		public override void ShowView()
		{
			base.ShowView();
			// Sliders are refreshed once the view is visible so their drawn position matches the
			// values set during preparation.
			settingsView.sliderSound.ForceUpdate();
			settingsView.sliderMusic.ForceUpdate();
		}

		public override void HandleBackAction()
		{
			base.HandleBackAction();
			NavigationController.PopViewController();
		}

		public override void PrepareViewBeforeHide()
		{
			base.PrepareViewBeforeHide();
			UpdateMusicSectionSettingStateAction -= UpdateMusicSectionState;
			Synchronization.OnUploadEnd -= OnUploadComplited;
			DLC.Purchases.StoreEventHandler.OnStoreTransactionsRestorationCompleted -= StoreTransactionsRestorationComplete;
			UIEventListener.Get(settingsView.profileTab.gameObject).onClick = null;
			UIEventListener.Get(settingsView.supportTab.gameObject).onClick = null;
			UIEventListener.Get(settingsView.gameOptionsTab.gameObject).onClick = null;
			UIEventListener.Get(settingsView.btnRestorePurchases.gameObject).onClick = null;
			UIEventListener.Get(settingsView.btnSyncPackages).onClick = null;
			UIEventListener.Get(settingsView.btnContactSupport).onClick = null;
			UIEventListener.Get(settingsView.btnUploadContent.gameObject).onClick = null;
			UIEventListener.Get(settingsView.btnBack).onClick = null;
			UIEventListener.Get(settingsView.btnReportIssue).onClick = null;
			UIEventListener.Get(settingsView.btnRateUs).onClick = null;
			UIEventListener.Get(settingsView.btnStopNAtivePlayer.gameObject).onClick = null;
			UIEventListener.Get(settingsView.btnNextSong).onClick = null;
			UIEventListener.Get(settingsView.btnPrevSong).onClick = null;
			UIEventListener.Get(settingsView.btnShowPlayList).onClick = null;
			UIEventListener.Get(settingsView.btnStickingOn.gameObject).onClick = null;
			UIEventListener.Get(settingsView.btnStickingOff.gameObject).onClick = null;
			UIEventListener.Get(settingsView.btnPrevLang.gameObject).onClick = null;
			UIEventListener.Get(settingsView.btnNextLang.gameObject).onClick = null;
			_languageManager.OnChangeLanguage -= UpdateLanguagesTogglesState;
			_languageManager.OnChangeLanguage -= UpdateMusicSectionLabels;
			// Both sliders' lists are cleared here, so each show adds its handlers once.
			settingsView.sliderSound.onChange.Clear();
			settingsView.sliderMusic.onChange.Clear();
		}

		/// <summary>
		/// Only the "menu" scene shows the storage tabs; the table is repositioned so the remaining
		/// rows close the gap.
		/// </summary>
		private void UpdateTabsStorageVisiblity()
		{
			string name = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
			settingsView.tabsStorage.SetActive(name.Equals("menu"));
			settingsView.TabsCoreTable.Reposition();
		}

		private void OnBackClick(GameObject go)
		{
			NavigationController.PopViewController();
		}

		private void OnOverlayClick(GameObject go)
		{
			NavigationController.PopViewController();
		}

		public override void DisposeView()
		{
			// Saves profile edits, then asks the server for balances with true, before the base
			// class disposes the view.
			SaveProfile();
			Assets.Scripts.Shared.Socialization.ServerManager.GetBalances(true);
			base.DisposeView();
		}

		/// <summary>
		/// Runs once. In the "menu" scene with both a nickname and a stored email, it opens game
		/// options and sets the three tab toggles itself; if either is empty it opens profile so
		/// the user can fill it in. In any other scene it opens game options.
		/// </summary>
		private void selectStartTab()
		{
			if (isInit)
			{
				if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("menu"))
				{
					if (!string.IsNullOrEmpty(Constants.USER_NICKNAME) && !string.IsNullOrEmpty(SettingsManager.GetString("user_email", string.Empty)))
					{
						CurrentTabState = TABS_STATES.GAME_OPTIONS;
						settingsView.supportTab.Set(false);
						settingsView.profileTab.Set(false);
						settingsView.gameOptionsTab.Set(true);
					}
					else
					{
						CurrentTabState = TABS_STATES.PROFILE;
					}
				}
				else
				{
					CurrentTabState = TABS_STATES.GAME_OPTIONS;
				}
				isInit = false;
			}
		}

		private void OnProfileTabClick(GameObject go)
		{
			CurrentTabState = TABS_STATES.PROFILE;
			UpdateTabsVisibility();
		}

		private void OnGameOptionsTabClick(GameObject go)
		{
			CurrentTabState = TABS_STATES.GAME_OPTIONS;
			UpdateTabsVisibility();
		}

		private void OnSupportTabClick(GameObject go)
		{
			CurrentTabState = TABS_STATES.SUPPORT;
			UpdateTabsVisibility();
			// The support tab also redraws the purchase block and enables the upload button only
			// when synchronization is available.
			UpdateBlockWidgetVisibility();
			UpdateSyncBtnVisibility(Synchronization.SynchronizationAvailable);
		}

		/// <summary>
		/// Exactly one tab body is active for each state, and the table is repositioned after the
		/// switch.
		/// </summary>
		private void UpdateTabsVisibility()
		{
			settingsView.gameOptionsTabCore.SetActive(CurrentTabState == TABS_STATES.GAME_OPTIONS);
			settingsView.profileTabCore.SetActive(CurrentTabState == TABS_STATES.PROFILE);
			settingsView.supportTabCore.SetActive(CurrentTabState == TABS_STATES.SUPPORT);
			settingsView.TabsCoreTable.Reposition();
		}

		/// <summary>
		/// Marks each empty field as required and saves the profile whatever the input. Only when
		/// both fields are filled does it store them, upload content and open the non-premium
		/// report email.
		/// </summary>
		private void OnReportIssueBtnClick(GameObject go)
		{
			string email = settingsView.emailInputField.value;
			string nickName = settingsView.userNameInputField.value;
			settingsView.userNameRequiredField.SetActive(string.IsNullOrEmpty(nickName));
			settingsView.emailNameRequiredField.SetActive(string.IsNullOrEmpty(email));
			SaveProfile();
			settingsView.InputFieldsTable.Reposition();
			if (!string.IsNullOrEmpty(email) && !string.IsNullOrEmpty(nickName))
			{
				Constants.USER_NICKNAME = nickName;
				SettingsManager.SetString("user_email", email);
				SendContentToServer();
				SendReportIssueEmail(false);
			}
		}

		/// <summary>
		/// Writes a listing of every file under persistentDataPath and a user-data text into the
		/// temporary cache, zips them with the saved games, content storage, progress and
		/// saved-games info, then deletes the two text files. It returns the zip path, or an empty
		/// string after logging any exception; either value goes on as the email attachment.
		/// </summary>
		private string GetContentZipPath()
		{
			try
			{
				string allContentPath = FileUtils.CombinePath(Application.temporaryCachePath, "AllContent.txt");
				string zipPath = FileUtils.CombinePath(Application.temporaryCachePath, "Content.zip");
				string userDataPath = FileUtils.CombinePath(Application.temporaryCachePath, "UserData.txt");
				StringBuilder buffer = new StringBuilder();
				FileUtils.GetAllFilesInDirectory(Application.persistentDataPath).ToList().ForEach(delegate(string fileName)
				{
					buffer.Append(fileName + "\n");
				});
				File.WriteAllText(allContentPath, buffer.ToString());
				File.WriteAllText(userDataPath, GetUserDataShippingData());
				List<string> list = FileUtils.GetAllFilesInDirectory(URLManager.SavedGamesPath).ToList();
				list.Add(ContentLoader.GetStoragePath());
				list.Add(URLManager.ProgressStoragePath);
				list.Add(allContentPath);
				list.Add(userDataPath);
				list.Add(URLManager.SavedGamesInfoPath);
				FileUtils.ZipFile(zipPath, "ZIP_PASSWORD_PLACEHOLDER", list.ToArray());
				FileUtils.DeleteFile(allContentPath);
				FileUtils.DeleteFile(userDataPath);
				return zipPath;
			}
			catch (Exception exception)
			{
				Debug.LogException(exception);
				return string.Empty;
			}
		}

		/// <summary>
		/// Produces the coin and piggy bank balances followed by the server's shipping data, e.g.
		/// 120 coins and 5 in the piggy bank give "user_balance = 120 \n piggy_balance = 5 \n" and
		/// then that data line.
		/// </summary>
		private string GetUserDataShippingData()
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendFormat("user_balance = {0} \n piggy_balance = {1} \n", Store.Utils.StoreHelper.GetCurrencyCoinsCount(), CurrencyRewardManager.CurrentPiggyBankBalance);
			stringBuilder.AppendLine(Assets.Scripts.Shared.Socialization.ServerManager.GetUserShippingData());
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Reads the whole content storage file and sends it under the name "Content.xml";
		/// OnRequstSucsess shows the confirmation pop-up when the request succeeds.
		/// </summary>
		private void SendContentToServer()
		{
			string storagePath = ContentLoader.GetStoragePath();
			string content = File.ReadAllText(storagePath);
			Assets.Scripts.Shared.Socialization.ServerManager.SendContent("Content.xml", content, OnRequstSucsess);
		}

		/// <summary>
		/// The subject names the nickname followed by the hardware ID, or the ID alone when the
		/// nickname is empty, e.g. nickname "Ann" gives "Report Issue from Ann " plus the ID. The
		/// premium flag picks the other address and adds the premium body text. When the sender
		/// returns false, a pop-up explains that no email account is set up.
		/// </summary>
		private void SendReportIssueEmail(bool isPremium = false)
		{
			string templateNickName = (!string.IsNullOrEmpty(Constants.USER_NICKNAME)) ? (Constants.USER_NICKNAME + " " + ServerConst.HARDWARE_ID) : ServerConst.HARDWARE_ID;
			string contentZipPath = GetContentZipPath();
			string address = (!isPremium) ? "support@studio.example" : "premium-support@studio.example";
			string body = (!isPremium) ? string.Empty : Constants.PREMIUM_EMAIL_MESSAGE;
			if (!EmailSender.ReportIssue(address, "Report Issue from " + templateNickName, body, contentZipPath))
			{
				string title = Constants.TITLE_WINDOW_NOT_SETUP_EMAIL_ACCOUNT;
				string msg = Constants.MESSAGE_WINDOW_NOT_SETUP_EMAIL_ACCOUNT;
				string text = Constants.TEXT_BUTTON_CLOSE_POP_UP_IOS;
				NavigationController.PushViewControllerPopUp(new PopUpOKViewViewController(title, msg, delegate
				{
					NavigationController.PopViewController();
				}, text, true));
			}
		}

		private void OnRequstSucsess()
		{
			NavigationController.PushViewControllerPopUp(new PopUpOKViewViewController(Constants.REPORT_ISSUE_TITLE, Constants.REPORT_ISSUE_MESSAGE));
		}

		/// <summary>
		/// True only for non-empty text that differs from the field's placeholder, so a field left
		/// showing its default text is not stored.
		/// </summary>
		private bool isNeedSave(string text, string defaultText)
		{
			return !text.Equals(defaultText) && !string.IsNullOrEmpty(text);
		}

		/// <summary>
		/// Uses the saved player's avatar icon when a save exists and its sprite loads; otherwise
		/// it falls back to icon "0".
		/// </summary>
		private void SetAvatar()
		{
			if (PlayerInfo.IsPlayerSaveExist)
			{
				PlayerInfo playerInfo = new PlayerInfo();
				playerInfo.LoadPlayerInfo();
				Sprite sprite = Resources.Load<Sprite>(URLManager.GetPathIconUsersInResources(playerInfo.InternalAvatar));
				settingsView.avatar.sprite2D = (sprite != null) ? sprite : Resources.Load<Sprite>(URLManager.GetPathIconUsersInResources(0.ToString()));
			}
			else
			{
				settingsView.avatar.sprite2D = Resources.Load<Sprite>(URLManager.GetPathIconUsersInResources(0.ToString()));
			}
		}

		/// <summary>
		/// Proceeds when the name or email differs from the stored value, or when the profile was
		/// never flagged as updated. It writes only fields that pass isNeedSave, sets the flag so
		/// unchanged later calls skip, saves player info and registers the user with the server
		/// manager.
		/// </summary>
		private void SaveProfile()
		{
			PlayerInfo playerInfo = new PlayerInfo();
			if (!settingsView.userNameInputField.value.Equals(Constants.USER_NICKNAME) || !settingsView.emailInputField.value.Equals(SettingsManager.GetString("user_email", string.Empty)) || !SettingsManager.GetBoolean("is_profile_updated"))
			{
				if (isNeedSave(settingsView.userNameInputField.value, settingsView.userNameInputField.defaultText))
				{
					Constants.USER_NICKNAME = settingsView.userNameInputField.value;
				}
				if (isNeedSave(settingsView.emailInputField.value, settingsView.emailInputField.defaultText))
				{
					SettingsManager.SetString("user_email", settingsView.emailInputField.value);
				}
				SettingsManager.SetBoolean("is_profile_updated", true);
				playerInfo.SavePlayerInfo();
				Assets.Scripts.Shared.Socialization.ServerManager.RegisterFacebookUser();
			}
		}

		private void OnNextSongClick(GameObject go)
		{
			MusicPlayer.Instance.Next();
		}

		/// <summary>
		/// When the user playlist is not playing, it opens the media picker at a frame made of the
		/// widget's second screen corner (x, y) plus the widget's width and height. Otherwise
		/// PlayUserPlaylist(false) is called. The music section is redrawn in both cases.
		/// </summary>
		private void OnShowMediaLibraryClick(GameObject go)
		{
			if (!MusicPlayer.Instance.UserPlaylistPlaying)
			{
				Vector2 widgetSize = UIManager.WidgetSizeInScreenSpace(settingsView.NativeIosMediaPickerViewContoller);
				Vector3[] corners = UIManager.WidgetCornersInScreenSpace(settingsView.NativeIosMediaPickerViewContoller);
				float[] frame = new float[4]
				{
					corners[1].x,
					corners[1].y,
					widgetSize.x,
					widgetSize.y
				};
				MusicPlayer.Instance.ShowMediaLibrary(frame);
			}
			else
			{
				MusicPlayer.Instance.PlayUserPlaylist(false);
			}
			UpdateMusicSectionState();
		}

		/// <summary>
		/// The parameter is unused; it lets this method subscribe to OnChangeLanguage. A stopped
		/// player shows START_PLAYING, and a playing user playlist shows DEFAULT_PLAYLIST_KEY.
		/// </summary>
		private void UpdateMusicSectionLabels(SmartLocalization.LanguageManager lang = null)
		{
			settingsView.StopTrackLabel.text = ((!MusicPlayer.Instance.PlayerStopped) ? Constants.STOP_PLAYING : Constants.START_PLAYING);
			settingsView.PlaylistLabel.text = ((!MusicPlayer.Instance.UserPlaylistPlaying) ? Constants.PLAYLIST_KEY : Constants.DEFAULT_PLAYLIST_KEY);
		}

		private void UpdateMusicSectionState()
		{
			// The button shows "Play" while the player is stopped and "Stop" while it plays.
			settingsView.stopBtnSprite.spriteName = ((!MusicPlayer.Instance.PlayerStopped) ? "Stop" : "Play");
			UpdateMusicSectionLabels();
		}

		/// <summary>
		/// Toggles between playing and stopped, then redraws the button and labels to match.
		/// </summary>
		private void OnStopBtnClick(GameObject go)
		{
			if (MusicPlayer.Instance.PlayerStopped)
			{
				MusicPlayer.Instance.Play();
			}
			else
			{
				MusicPlayer.Instance.Stop();
			}
			UpdateMusicSectionState();
		}

		private void OnPrevSongClick(GameObject go)
		{
			MusicPlayer.Instance.Prev();
		}

		private void OnLoopSongClick(GameObject go)
		{
			MusicPlayer.Instance.Loop();
		}

		private void OnBtnStickingOn(GameObject go)
		{
			Constants.EnablePuzzleStiking = true;
			if (OnStickingUpdate != null)
			{
				OnStickingUpdate();
			}
		}

		private void OnBtnNextLangClick(GameObject go)
		{
			// MoveNext supplies the next language's code, which is stored before
			// ChangeSystemLanguage applies it.
			DLC.Localization.SmartLocalizationManager.CurrentLanguage = _availableLanguages.MoveNext.languageCode;
			DLC.Localization.SmartLocalizationManager.ChangeSystemLanguage();
		}

		private void OnBtnPrevLangClick(GameObject go)
		{
			DLC.Localization.SmartLocalizationManager.CurrentLanguage = _availableLanguages.MovePrevious.languageCode;
			DLC.Localization.SmartLocalizationManager.ChangeSystemLanguage();
		}

		/// <summary>
		/// Disables the arrow whose end item is the current language, e.g. with three languages and
		/// the first one current, the previous arrow is disabled and the next arrow is enabled.
		/// </summary>
		private void updateLangButtonState(GameObject go, SmartCultureInfo info)
		{
			UIButtonColor button = go.GetComponent<UIButtonColor>();
			if (_availableLanguages.Current == info)
			{
				button.isEnabled = false;
				button.SetState(UIButtonColor.State.Disabled, true);
			}
			else
			{
				button.isEnabled = true;
				button.SetState(UIButtonColor.State.Normal, true);
			}
		}

		private void OnBtnStickingOff(GameObject go)
		{
			Constants.EnablePuzzleStiking = false;
			if (OnStickingUpdate != null)
			{
				OnStickingUpdate();
			}
		}

		/// <summary>
		/// Stores the slider value as the sound volume; exactly 0 disables sound and any other
		/// value, e.g. 0.3, enables it.
		/// </summary>
		private void OnSoundChange()
		{
			MusicPlayer.SoundVolume = settingsView.sliderSound.value;
			if (settingsView.sliderSound.value == 0f)
			{
				MusicPlayer.isSoundEnabled = false;
			}
			else
			{
				MusicPlayer.isSoundEnabled = true;
			}
		}

		/// <summary>
		/// Same rule as sound: the value goes to the music volume, and only 0 turns music off.
		/// </summary>
		private void OnMusicChange()
		{
			MusicPlayer.SeMusicVolume(settingsView.sliderMusic.value);
			if (settingsView.sliderMusic.value == 0f)
			{
				MusicPlayer.isMusicEnabled = false;
			}
			else
			{
				MusicPlayer.isMusicEnabled = true;
			}
		}

		/// <summary>
		/// Also redraws the restore label, because its text comes from a localization key.
		/// </summary>
		private void UpdateLanguagesTogglesState(SmartLocalization.LanguageManager languageManager = null)
		{
			settingsView.labelCurrentLangName.text = _languageManager.CurrentlyLoadedCulture.nativeName;
			updateLangButtonState(settingsView.btnPrevLang, _availableLanguages.First);
			updateLangButtonState(settingsView.btnNextLang, _availableLanguages.Last);
			UpdateRestorePurchasedLabel();
		}

		/// <summary>
		/// Both toggles mirror one flag, so exactly one of them is on.
		/// </summary>
		private void UpdateStickingTogglesState()
		{
			bool enablePuzzleStiking = Constants.EnablePuzzleStiking;
			settingsView.btnStickingOn.value = enablePuzzleStiking;
			settingsView.btnStickingOff.value = !enablePuzzleStiking;
		}

		/// <summary>
		/// Disables the upload button and shows loading before syncing; OnUploadComplited
		/// re-enables the button only when the sync failed.
		/// </summary>
		private void OnSyncContentBtnClick(GameObject go)
		{
			UpdateSyncBtnVisibility(false);
			UIManager.ShowLoadingView();
			Synchronization.SyncUserContent();
		}

		private void OnRateUsClick(GameObject sender)
		{
			Application.OpenURL(Constants.RATE_US_URL);
		}

		private void OnRestorePurchasesBtnClicked(GameObject go)
		{
			RestorePurchasesRequired();
		}

		/// <summary>
		/// Checks connectivity by pinging the server. If reachable, it subscribes to
		/// OnFetchCompleted before Fetch so the result is caught, and shows loading with 40 as its
		/// argument; otherwise it shows the no-connection pop-up.
		/// </summary>
		private void OnUpdateContentBtnClicked(GameObject go)
		{
			isUpdateContentClicked = true;
			InternetStatus.IsInternetAvailableByServerPing(delegate(bool isAvailable)
			{
				if (isAvailable)
				{
					ContentLoader.OnFetchCompleted += OnFetchComplited;
					ContentLoader.Fetch(false);
					UIManager.ShowLoadingWhileMonoDownloading(40f, null);
				}
				else
				{
					onInternetConnectionLost();
				}
				isUpdateContentClicked = false;
			});
		}

		/// <summary>
		/// The contact-support button sends the premium variant of the report email.
		/// </summary>
		private void OnSendContentBtnClick(GameObject go)
		{
			SendReportIssueEmail(true);
		}

		private void RestorePurchasesRequired()
		{
			DLC.Purchases.RestorePurchasesService.RestorePurchases();
		}

		/// <summary>
		/// A failed restoration only records false. On success it redraws the purchase block and
		/// package status and disables the button; UpdateRestorePurchasedLabel then replaces the
		/// text DisableFurtherRestoration just set with the localized restored label.
		/// </summary>
		public void StoreTransactionsRestorationComplete(bool success)
		{
			PurchasedRestored = success;
			if (success)
			{
				UpdateBlockWidgetVisibility();
				Store.Utils.StoreHelper.UpdatePackagesStatus();
				DisableFurtherRestoration();
				UpdateRestorePurchasedLabel();
			}
		}

		private void DisableFurtherRestoration()
		{
			settingsView.RestorePurchasesLabel.text = "Purchases restored !";
			// Disabling the component leaves the button shown but stops it from acting as a
			// button.
			settingsView.btnRestorePurchases.enabled = false;
		}

		private void UpdateRestorePurchasedLabel()
		{
			string key = (!PurchasedRestored) ? "SettingsView.btnRestorePurchasesLabel" : "Restore_Purchases_Label";
			settingsView.RestorePurchasesLabel.text = LanguageManager.Instance.GetTextValue(key);
		}

		/// <summary>
		/// The upload button is left enabled only when synchronization failed. A successful sync
		/// that downloaded content loads it, flags the follow-up pop-up and reloads the "menu"
		/// scene, showing the failure pop-up if that throws. A successful upload without a download
		/// shows a congratulations pop-up, and a failed one shows the failure pop-up.
		/// </summary>
		private void OnUploadComplited(bool isContentDownload, bool isBonusReceived)
		{
			UpdateSyncBtnVisibility(!Synchronization.IsSuccesfullSynch);
			UIManager.HideLoadingView();
			if (Synchronization.IsSuccesfullSynch)
			{
				if (isContentDownload)
				{
					try
					{
						ContentLoader.Load();
						Synchronization.IsNeedShowPopUp = true;
						Assets.Scripts.Shared.SceneManager.LoadSceneAsync("menu");
					}
					catch (Exception exception)
					{
						Debug.LogException(exception);
						showPopUpFailedUploadPersonalContent();
					}
				}

				else
				{
					string title = LanguageManager.Instance.GetTextValue("CongratulationsView.CongratsLabel");
					string msg = Constants.MESSAGE_SUCCESSFULLY_DOWNLOAD_PERSONAL_CONTENT;
					NavigationController.PushViewControllerPopUp(new PopUpOKViewViewController(title, msg, delegate
					{
						NavigationController.PopViewController();
					}));
				}
			}
			else
			{
				showPopUpFailedUploadPersonalContent();
			}
		}

		private void showPopUpFailedUploadPersonalContent()
		{

			string title = Constants.TITLE_FAILED_UPDATE_PERSONAL_CONTENT;
			string msg = Constants.MSG_FAILED_UPDATE_PERSONAL_CONTENT;
			NavigationController.PushViewControllerPopUp(new PopUpOKViewViewController(title, msg, delegate
			{
				NavigationController.PopViewController();
			}));
		}

		/// <summary>
		/// Sets both the drawn state and the collider, so a button that looks disabled also
		/// receives no clicks.
		/// </summary>
		private void UpdateSyncBtnVisibility(bool active)
		{
			settingsView.btnUploadContent.SetState((!active) ? UIButtonColor.State.Disabled : UIButtonColor.State.Normal, true);
			settingsView.btnUploadContent.GetComponent<BoxCollider2D>().enabled = active;
		}

		private void UpdateBlockWidgetVisibility()
		{
			// The blocked widget stays visible until any product has been purchased.
			settingsView.blockedWidget.SetActive(!DLC.Purchases.GoodOldPuzzlesStore.isAnyProductPurchased());
		}

		private void OnFetchComplited(bool isComplited)
		{
			// Unsubscribes first, so each fetch started from this screen is handled once.
			ContentLoader.OnFetchCompleted -= OnFetchComplited;
			UIManager.HideLoadingView();
			if (isComplited)
			{
				string title = LanguageManager.Instance.GetTextValue("CongratulationsView.CongratsLabel");
				string msg = Constants.MESSAGE_SUCCESSFULLY_SYNC_PACKAGES;
				NavigationController.PushViewControllerPopUp(new PopUpOKViewViewController(title, msg, delegate
				{
					NavigationController.PopViewController();
				}));
			}
			else
			{
				onInternetConnectionLost();
			}
		}

		private void onInternetConnectionLost()
		{
			NavigationController.PushViewControllerPopUp(new PopUpOKViewViewController(Constants.NO_INTERNET_CONNECTION_TITLE, Constants.NO_INTERNET_CONNECTION_MSG));
			// Loading is hidden after a 0.6-second delay instead of at once.
			UIManager.HideLoadingViewWithDelay(0.6f);
		}
	}
}
