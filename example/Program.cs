// The start: plays Unity's part. It builds the loading scene, fills the menu and game scenes when they
// load, runs frames, and takes typed input; after each input it prints the top screen.
using System;
using System.Linq;
using System.Threading;
using Assets.Scripts.Shared;
using Assets.Scripts.Shared.Engine.UI;
using Assets.Scripts.Shared.Socialization;
using Game.UI;
using UnityEngine;

/// <summary>
/// Keeps no state except loadingTip. Main runs Start, Settle and Print in that order, and then
/// repeats input, Settle and Print.
/// </summary>
public static class Program
{
	/// <summary>Loads the loading scene, which goes on to the menu; scenes are filled as they load.</summary>
	public static void Start()
	{
		// The handler is attached before the first load, so the loading scene's own load fills it.
		// Each known scene gets its objects as it arrives, and any other name adds nothing.
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += scene =>
		{
			switch (scene.name)
			{
				case Assets.Scripts.Shared.SceneManager.LOADING_SCENE:
					GameObject managers = new GameObject("Managers");
					managers.SetActive(false);
					managers.AddComponent<Assets.Scripts.Shared.SceneManager>();
					managers.AddComponent<ServerManager>();
					managers.AddComponent<LoadingTipsManager>().tipsFile = Resources.Load<TextAsset>("tips");
					// Activation comes last, after tipsFile is assigned, so the components are
					// switched on with the tips already set.
					managers.SetActive(true);
					AppsFlyerHelper.SetupAppsFlyer("DEV_KEY", "APP_ID");
					new GameObject("AppsFlyerHelper").AddComponent<AppsFlyerHelper>();
					GameObject music = new GameObject("BackgroundMusicSource");
					music.AddComponent<AudioSource>();
					music.AddComponent<BackgroundMusicSource>();
					break;
				case Assets.Scripts.Shared.SceneManager.MENU_SCENE:
					new GameObject("GameManager").AddComponent<GameManager>();
					break;
				case Assets.Scripts.Shared.SceneManager.GAME_SCENE:
					new GameObject("Puzzle").AddComponent<Puzzle>();
					break;
			}
		};
		// This load raises sceneLoaded for the loading scene, which the handler above fills.
		UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(Assets.Scripts.Shared.SceneManager.LOADING_SCENE);
	}

	/// <summary>
	/// The loading label's text seen on the last frame, null while hidden; Settle prints only when
	/// it changes.
	/// </summary>
	static string loadingTip;

	/// <summary>Runs frames until no request or scene load is pending, telling when the loading view shows or hides.</summary>
	public static void Settle()
	{
		// Stops after three frames in a row with EngineHost.Busy false; any busy frame resets the
		// count to 0. For example, busy, idle, idle, busy, idle, idle, idle stops after 7 frames.
		for (int idle = 0; idle < 3; idle = EngineHost.Busy ? 0 : idle + 1)
		{
			EngineHost.Frame();
			// When Find gets nothing, tip is null, and that is printed as the view being hidden.
			string tip = GameObject.Find("UILabel")?.GetComponent<UILabel>().text;
			if (tip != loadingTip)
				Console.WriteLine(tip == null ? "(loading view hidden)" : "(loading view: " + tip + ")");
			loadingTip = tip;
			Thread.Sleep(10);
		}
	}

	public static void Main()
	{
		Start();
		Settle();
		Print();
		// Ends at end of input, when ReadLine gives null, or on "quit".
		for (string line; (line = Console.ReadLine()) != null && line != "quit";)
		{
			// At most three parts, so the TEXT of "type NAME TEXT" keeps its spaces: "type Name
			// John Smith" gives ["type", "Name", "John Smith"].
			string[] words = line.Split(' ', 3);
			// Null when the line has no name or nothing by that name is found.
			GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
			try
			{
				switch (words[0])
				{
					case "click":
						// A missing component gives null, which is not == false, so only a
						// component that is present and disabled blocks the click.
						if (target.GetComponent<BoxCollider2D>()?.enabled == false || target.GetComponent<UIButtonColor>()?.isEnabled == false)
							Console.WriteLine(words[1] + " is disabled");
						else
							UIEventListener.Get(target).onClick?.Invoke(target);
						break;
					case "type":
						// With no TEXT, the input is set to empty.
						target.GetComponent<UIInput>().value = words.Length > 2 ? words[2] : string.Empty;
						break;
					case "slide":
						target.GetComponent<UISlider>().value = float.Parse(words[2]);
						break;
					case "back":
						// Runs one frame with Escape pressed, which UIManager.Update hands to the
						// top controller.
						EngineHost.Frame(KeyCode.Escape);
						break;
					case "wait":
						for (DateTime end = DateTime.Now.AddSeconds(double.Parse(words[1])); DateTime.Now < end;)
							Settle();
						break;
					case "scene":
						Assets.Scripts.Shared.SceneManager.LoadSceneAsync(words[1]);
						break;
					default:
						Console.WriteLine("input: click NAME | type NAME TEXT | slide NAME VALUE | back | wait SECONDS | scene NAME | quit");
						break;
				}
			}
			catch (NullReferenceException) when (target == null)
			{
				Console.WriteLine("nothing named " + words[1] + " here");
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			// Runs after every input, failed ones included, so the screen is always printed from a
			// settled state.
			Settle();
			Print();
		}
	}

	static void Print()
	{
		Console.WriteLine("---- scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		ViewControllerBase top = NavigationController.TopController;
		// With no controller, only the scene line is printed.
		if (top == null)
			return;
		GameObject view = top.viewObject;
		Console.WriteLine("[" + top.GetType().Name + "]");
		// Labels with empty text are left out.
		Console.WriteLine("  labels: " + string.Join(" | ", view.GetComponentsInChildren<UILabel>().Where(label => label.text != string.Empty).Select(label => label.name + "=" + label.text)));
		Console.WriteLine("  inputs: " + string.Join(" | ", view.GetComponentsInChildren<UIInput>().Select(input => input.name + "=" + input.value)
			.Concat(view.GetComponentsInChildren<UISlider>().Select(slider => slider.name + "=" + slider.value))));
		Console.WriteLine("  on: " + string.Join(", ", view.GetComponentsInChildren<UIToggle>().Where(toggle => toggle.value).Select(toggle => toggle.name)));
		// Lists only direct children of the view that are inactive themselves.
		Console.WriteLine("  hidden: " + string.Join(", ", view.children.Where(child => !child.activeSelf).Select(child => child.name)));
		// A button counts as disabled if any one of the three conditions holds.
		Console.WriteLine("  disabled: " + string.Join(", ", view.GetComponentsInChildren<UIButtonColor>().Where(button => !button.isEnabled || button.state == UIButtonColor.State.Disabled || !button.enabled).Select(button => button.name)));
	}
}
