/*
 * Keeps one persistent object that loads the menu on startup and sends every scene change through
 * LoadSceneAsync, which records the outgoing scene in PreviousScene, disposes that scene's
 * managers, clears UI and unused assets, then starts the load. The static accessors compare
 * PreviousScene with the active scene so menu code can tell how it was reached.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Game.UI;

namespace Assets.Scripts.Shared
{
	public class SceneManager: MonoSingleton<MonoBehaviour>
	{
		#region CONST_FIELDS
		public const string MENU_SCENE = "menu";
		public const string GAME_SCENE = "game";
		public const string LOADING_SCENE = "loading";
		#endregion

		#region ACCESSORS
		public static bool MenuSceneRestarted
		{
			get
			{
				return PreviousScene.Equals(MENU_SCENE) && ActiveSceneName.Equals(MENU_SCENE);
			}
		}
		public static string ActiveSceneName
		{
			get
			{
				return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
			}
		}
		public static string PreviousScene = string.Empty;

		public static bool IsReturnFromGameScene
		{
			get
			{
				return PreviousScene == GAME_SCENE;
			}
		}
		#endregion

		#region METHODS

		#region MONO_METHODS

		private void Awake()
		{
			DontDestroyOnLoad(this.gameObject);
		}
		
		private void Start()
		{
			LoadSceneAsync(MENU_SCENE);
		}

		#endregion

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			// Read before loading, while the active scene is still the outgoing one; PreviousScene
			// starts empty, so nothing is disposed on the first load.
			PreviousScene = ActiveSceneName;
			disposePreviousScene();

			UIDrawCall.ClearAll();
			Resources.UnloadUnusedAssets();

			AsyncOperation async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);

			GCCollector.GCCollect();

			return async;
		}

		private static void disposePreviousScene()
		{
			if( PreviousScene == GAME_SCENE)
			{
				Puzzle.Instance.Dispose();
			}
			else if(PreviousScene == MENU_SCENE)
			{
				GameManager.Dispose();

				CoinsCounterUpdater.saveScoreBeforeGame();
			}

		}
		#endregion
	}
}
