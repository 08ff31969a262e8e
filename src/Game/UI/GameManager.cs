/*
 * Drives the menu scene: on Awake it attaches a UIManager and either waits for a content fetch or
 * opens the menu right away. TriggerMenu resets the navigation stack and pushes the package screen
 * for the selected or last stored package. When coming back from a game to an image-of-the-day,
 * my-images or special-event package, it first shows the last regular package and opens the
 * special screen once thumbnails are built, through ThumbnailsBuilder handlers that unsubscribe
 * themselves. StartGame prepares game state and loads the game scene, and Dispose releases menu
 * resources when SceneManager leaves the menu.
 */
using Soomla.Store;
using UnityEngine;
using DLC;
using System;
using Game.UI;
using System.Linq;
using Assets.Scripts.Shared.Store;
using Store.Utils;
using Assets.Scripts.Shared.Engine.UI;
using Assets.Scripts.Shared;
using Assets.Scripts.Shared.Statistics;

namespace Game.UI
{
	/// <summary>
	/// Initializes managers and creates main screen
	/// </summary>
	public class GameManager : MonoBehaviour
	{
		public static bool IsOpenedLastPlayerPackage;
		
		private static UIManager _uiManager;
		private static PictureSetType _lastPictureSetType = PictureSetType.REGULAR;

		public static bool IsWillOpenNotRegularPackage
		{
			get
			{
				PictureSet selectedSet = Content.GetPictureSet(GameState.PictureSetAlias);
				return selectedSet.PictureSetType == PictureSetType.IMAGE_OF_THE_DAY ||
					selectedSet.PictureSetType == PictureSetType.MY_IMAGES ||
						selectedSet.isSpecialEventPackage;
			}
		}
		
		void Awake()
		{
			InitUIManager();
			// A fetch runs only when online and the cached content is expired; the menu then waits
			// for onContentFetched, which unsubscribes itself so one fetch triggers the menu once.
			if (InternetStatus.IsInternetAvailable && ContentLoader.IsExpired)
			{
				ContentLoader.OnFetchCompleted += onContentFetched;
				ContentLoader.Fetch(true);
				UIManager.ShowLoadingWhileMonoDownloading(5f, null);
			}
			else
			{
				TriggerMenu();
			}
		}

		void onContentFetched(bool isDownloaded)
		{
			ContentLoader.OnFetchCompleted -= onContentFetched;
			TriggerMenu();
		}

		void onSpecialOfferJSONDownloaded()
		{
			TriggerMenu();
		}
		
		public static void TriggerMenu ()
		{
			NavigationController.PopToRootController();

			GameState.ResetPieciesLimit();
			// An empty alias falls back to LastOpenPackage, which never returns a special package.
			GameState.PictureSetAlias = GameState.PictureSetAlias == string.Empty ? 
				LastOpenPackage :  GameState.PictureSetAlias;
			PictureSet selectedSet = Content.GetPictureSet(GameState.PictureSetAlias);
			if(MyImagesGallery.OpenGallery)
				ThumbnailsBuilder.OnPreviewBuilded += OpenGalleryOnBuilded;
			if(SceneManager.IsReturnFromGameScene || 
				(SceneManager.MenuSceneRestarted && MyImagesGallery.OpenGallery ))
			{
				_lastPictureSetType = PictureSetType.REGULAR;
				if(IsWillOpenNotRegularPackage)
				{
					IsOpenedLastPlayerPackage = true;
					if(!MyImagesGallery.OpenGallery)
						ThumbnailsBuilder.OnPreviewBuilded += OnMainMenuBuilded;
					// Remembers the special type for openLastPlayedPackage and replaces the
					// selection with the last regular package; the early return leaves
					// processGameMessages to OnMainMenuBuilded.
					_lastPictureSetType = selectedSet.PictureSetType;
					selectedSet = Content.GetPictureSet(LastOpenPackage);
					NavigationController.PushViewController(new PlayPackageViewController(selectedSet));
					return;
				}
			}
			else
			{
				if(!Statistics.IsEmbededPackageOpen)
				{
					Statistics.IsEmbededPackageOpen = true;
				}
			}

			
			NavigationController.PushViewController(new PlayPackageViewController(selectedSet));
			processGameMessages();
		}

		public static void StartGame(bool startedNewGame)
		{
			UIManager.ShowLoadingView();
			SettingsManager.SetInt(SettingsManager.lastUsedMode, GameState.Mode);
			GameState.SetIndex(Content.LastUsed.IndexInPictureSet);

			GiveMagnetToUser(Content.LastUsed);

			// For the package with alias "Started" the index is recomputed as the position of the
			// last used picture within the active set, overriding the value set above.
			if(Content.GetActivePictureSet().Alias == "Started")
				GameState.SetIndex(Content.GetActivePictureSet().Pictures.ToList().FindIndex(item => item == Content.LastUsed ));

			GameState.isStartedNewGame = startedNewGame;
			
			if (startedNewGame)
			{
				// Only a new game resets the saved game, using the current rotation.
				SaveGameManager.Reset(GameState.GetRotation());
			}
			
			NavigationController.PopToRootController();
			
			// The returned operation is handed to UIManager so the loading view can show its
			// progress.
			AsyncOperation async = Assets.Scripts.Shared.SceneManager.LoadSceneAsync(SceneManager.GAME_SCENE);

			UIManager.StartShowingAsyncOperationProgress(async);

		}

		static void GiveMagnetToUser(Picture pic)
		{
			try
			{
				// One magnet is granted only when the picture has no saved game and the player
				// holds none; store errors are logged instead of thrown, so starting the game
				// continues.
				if (!SaveGameManager.isAnySavedGameExixtsInPicture(pic) &&
					StoreHelper.CurrencyMagnetCount == 0)
				{
					StoreInventory.GiveItem("puzzle.powerups.magnet", 1);
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		public static void OpenGalleryOnBuilded()
		{
			ThumbnailsBuilder.OnPreviewBuilded -= OpenGalleryOnBuilded;
			OpenGalleryPackage();
		}

		static void OnMainMenuBuilded()
		{
			ThumbnailsBuilder.OnPreviewBuilded -= OnMainMenuBuilded;
			openLastPlayedPackage();
			processGameMessages();
		}

		static void OpenGalleryPackage()
		{
			NavigationController.PushViewController(new MyImagesPlayPackageViewController());
		}

		static void openLastPlayedPackage()
		{
			// A REGULAR type opens nothing more, since the regular package screen is already
			// pushed.
			switch(_lastPictureSetType)
			{
				case PictureSetType.MY_IMAGES:
					OpenGalleryPackage();
					break;
				case PictureSetType.IMAGE_OF_THE_DAY:
					ThumbnailsBuilder.OnPreviewBuilded += onPreviewBuilded;
					NavigationController.PushViewController(new ImageOfTheDayViewController());
					break;
				case PictureSetType.SPECIAL_EVENT:
					IsOpenedLastPlayerPackage = false;
					UIManager.HideLoadingView();
					ManagerSpecialEvents.Instance.TrackSpecialEvent();
					NavigationController.PushViewControllerPopUp(new SpecialEventViewController());
					break;
			}
		}

		static void onPreviewBuilded()
		{
			ThumbnailsBuilder.OnPreviewBuilded -= onPreviewBuilded;
			IsOpenedLastPlayerPackage = false;
		}

		static void processGameMessages()
		{
			if(AppVersionSaver.AppSettings.IsCurrentAppVersionObsolete)
				UIManager.ShowGameObsoletePopUp();
		}
		
		private void InitUIManager()
		{
			_uiManager = gameObject.AddComponent<UIManager>();
			_uiManager.Init();
		}

		public static void Dispose()
		{
			ThumbnailsBuilder.OnPreviewBuilded -= OnMainMenuBuilded;
			_uiManager.Dispose();
			_uiManager = null;
			IOTDCoversLoader.Dispose ();
		}
		#region last open package
		public static string LastOpenPackage{
			get{
				string code =  SettingsManager.GetString("package_code", string.Empty);
				Debug.Log("LAST CODE " + code);

				PictureSet s = Content.GetPictureSet(code);
				// Empty, unknown or special-package codes are replaced by "JuicyFruits", which is
				// also stored so later reads return it directly.
				if(code == string.Empty || (s == null || (s != null && isSpecialPackage(s))))
				{
					SettingsManager.SetString("package_code","JuicyFruits");
					return "JuicyFruits";
				}
				return code; 
			}set{
				SettingsManager.SetString("package_code", value);
			}
		}

		static bool isSpecialPackage(PictureSet set)
		{
			return set.IsMyImages || set.IsImageOfTheDay || set.isSpecialEventPackage;
		}

		#endregion last open package
	}
}
