/*
 * The constructor instantiates the view prefab under the UI root. OnViewConstructed fills the
 * title, package buttons and preview grid, and PrepareViewBeforeShow sets the lock overlay and
 * wires the settings and close buttons. A click pushes another controller, or, for a purchased
 * set, records the set and picture and starts a game.
 */
using Assets.Scripts.Shared;
using Assets.Scripts.Shared.Engine.UI;
using DLC;

namespace Game.UI
{
	/// <summary>
	/// The menu screen of a package: a button for each package, and the package's picture previews; a
	/// picture starts a game, a new one unless the picture has a save.
	/// </summary>
	public class PlayPackageViewController : ViewControllerBase
	{
		protected readonly PictureSet pictureSet;
		private readonly PlayPackageView view;

		public PlayPackageViewController(PictureSet pictureSet) : base(typeof(PlayPackageViewController))
		{
			this.pictureSet = pictureSet;
			viewObject = NGUITools.AddChild(m_uiRoot.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.PLAY_PACKAGE_VIEW));
			view = viewObject.GetComponent<PlayPackageView>();
		}

		public override void OnViewConstructed()
		{
			base.OnViewConstructed();
			view.labelTitle.text = pictureSet.Alias;
			foreach (PictureSet set in Content.PictureSets)
				UIEventListener.Get(ThumbnailsBuilder.AddItem(view.packages, set.Alias)).onClick = go => openPackage(set);
			ThumbnailsBuilder builder = view.previews.AddComponent<ThumbnailsBuilder>();
			builder.pictureSet = pictureSet;
			builder.onPictureClick = onPictureClick;
			UIManager.HideLoadingView();
		}

		public override void PrepareViewBeforeShow()
		{
			base.PrepareViewBeforeShow();
			view.lockedWidget.SetActive(!pictureSet.IsPurchased);
			UIEventListener.Get(view.btnSettings).onClick = go => NavigationController.PushViewController(new SettingsViewController());
			UIEventListener.Get(view.btnClose).onClick = go => HandleBackAction();
		}

		public override void HandleBackAction()
		{
			base.HandleBackAction();
			NavigationController.PopViewController();
		}

		private void onPictureClick(Picture picture)
		{
			// Clicks on an unpurchased set's pictures are ignored; lockedWidget, set in
			// PrepareViewBeforeShow, marks that state.
			if (!pictureSet.IsPurchased)
				return;
			GameState.PictureSetAlias = pictureSet.Alias;
			Content.LastUsed = picture;
			// StartGame gets true, a new game, only when the picture has no saved game.
			GameManager.StartGame(!SaveGameManager.isAnySavedGameExixtsInPicture(picture));
		}

		private static void openPackage(PictureSet set)
		{
			// Special types get their own controllers, which look their set up in Content again;
			// only ordinary packages are recorded in LastOpenPackage and opened with the clicked
			// set.
			switch (set.PictureSetType)
			{
				case PictureSetType.MY_IMAGES:
					NavigationController.PushViewController(new MyImagesPlayPackageViewController());
					break;
				case PictureSetType.IMAGE_OF_THE_DAY:
					NavigationController.PushViewController(new ImageOfTheDayViewController());
					break;
				case PictureSetType.SPECIAL_EVENT:
					NavigationController.PushViewControllerPopUp(new SpecialEventViewController());
					break;
				default:
					GameManager.LastOpenPackage = set.Alias;
					NavigationController.PushViewController(new PlayPackageViewController(set));
					break;
			}
		}
	}
}
