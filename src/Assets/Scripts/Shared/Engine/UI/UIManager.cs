/*
 * Sets up the menu's UI root and a single loading view that outlives scene changes, and times the
 * hiding of that view. Init must run before any loading-view call, since they all use the view it
 * creates. Each frame Update passes Escape to the top controller; once Time.time reaches
 * hideLoadingTime, it hides the view and runs any timeout callback. A hideLoadingTime of
 * float.MaxValue means no timer is pending.
 */
using System;
using Game.UI;
using SmartLocalization;
using UnityEngine;

namespace Assets.Scripts.Shared.Engine.UI
{
	/// <summary>
	/// Holds the menu's UI root and the loading view, which is kept across scenes; the back key goes to the
	/// top screen.
	/// </summary>
	public class UIManager : MonoBehaviour
	{
		public static UIRoot Root;

		static GameObject loadingView;
		static float hideLoadingTime = float.MaxValue;
		static Action onLoadingTimeout;

		public void Init()
		{
			Root = new GameObject("UI Root").AddComponent<UIRoot>();
			// The loading view is made once per run; a later Init, as after Dispose, only makes a
			// new root.
			if (loadingView == null)
			{
				loadingView = Instantiate(PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.LOADING_VIEW));
				DontDestroyOnLoad(loadingView);
				loadingView.SetActive(false);
			}
		}

		public void Dispose()
		{
			NavigationController.controllers.Clear();
			Destroy(Root.gameObject);
		}

		void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape) && NavigationController.TopController != null)
				NavigationController.TopController.HandleBackAction();
			if (Time.time < hideLoadingTime)
				return;
			// The callback is copied first because HideLoadingView clears onLoadingTimeout.
			Action onTimeout = onLoadingTimeout;
			HideLoadingView();
			if (onTimeout != null)
				onTimeout();
		}

		public static void ShowLoadingView()
		{
			loadingView.GetComponent<UILabel>().text = LoadingTipsManager.sharedInstance != null ? LoadingTipsManager.GetRandomTip() : string.Empty;
			loadingView.SetActive(true);
		}

		public static void HideLoadingView()
		{
			loadingView.SetActive(false);
			hideLoadingTime = float.MaxValue;
			onLoadingTimeout = null;
		}

		public static void HideLoadingViewWithDelay(float delay)
		{
			hideLoadingTime = Time.time + delay;
			// A delayed hide drops any earlier timeout callback, so that hide runs nothing.
			onLoadingTimeout = null;
		}

		public static void ShowLoadingWhileMonoDownloading(float timeout, Action onTimeout)
		{
			ShowLoadingView();
			// A timeout of 5 at Time.time 12 hides the view at 17 and calls onTimeout, unless
			// another hide comes sooner.
			hideLoadingTime = Time.time + timeout;
			onLoadingTimeout = onTimeout;
		}

		public static void StartShowingAsyncOperationProgress(AsyncOperation operation)
		{
			operation.completed += completedOperation => HideLoadingView();
		}

		public static void ShowGameObsoletePopUp()
		{
			LanguageManager language = LanguageManager.Instance;
			NavigationController.PushViewControllerPopUp(new PopUpOKViewViewController(language.GetTextValue("GAME_OBSOLETE_TITLE"), language.GetTextValue("GAME_OBSOLETE_MSG")));
		}

		public static Vector2 WidgetSizeInScreenSpace(UIWidget widget) { return new Vector2(widget.width, widget.height); }

		public static Vector3[] WidgetCornersInScreenSpace(UIWidget widget) { return widget.worldCorners; }
	}
}
