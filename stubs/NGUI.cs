// Stand-in for NGUI, the UI toolkit: the widgets' state that the game's screens read and write, and their
// click and change events. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour { }

public class UIWidget : MonoBehaviour
{
	public int width = 100, height = 100;
	public Vector3 position;

	/// <summary>Bottom-left, top-left, top-right, bottom-right.</summary>
	public Vector3[] worldCorners
	{
		get
		{
			return new[] { position, new Vector3(position.x, position.y + height, 0f), new Vector3(position.x + width, position.y + height, 0f), new Vector3(position.x + width, position.y, 0f) };
		}
	}
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
}

public class UIInput : MonoBehaviour
{
	public string value = string.Empty;
	public string defaultText = string.Empty;
}

public class UIToggle : MonoBehaviour
{
	public bool value;

	/// <summary>
	/// Only stores the state; NGUI's Set also runs the toggle's onChange handlers.
	/// </summary>
	public void Set(bool state) { value = state; }
}

public class UIButtonColor : Behaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public bool isEnabled = true;
	public State state;

	public void SetState(State state, bool instant) { this.state = state; }
}

public class UIButton : UIButtonColor { }

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback callback;

	public EventDelegate(Callback call) { callback = call; }

	public void Execute() { callback(); }
}

public class UISlider : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	float current;

	public float value
	{
		get { return current; }
		// Runs onChange on every assignment, even of the same value, and never clamps; NGUI clamps
		// to 0–1 and notifies only on a change.
		set
		{
			current = value;
			foreach (EventDelegate handler in onChange.ToArray())
				handler.Execute();
		}
	}

	public void ForceUpdate() { }
}

public class UITable : MonoBehaviour
{
	/// <summary>
	/// Lays nothing out; NGUI repositions the table's children.
	/// </summary>
	public void Reposition() { }
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	public static UIEventListener Get(GameObject go) { return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>(); }
}

public class TweenScale : MonoBehaviour { }

public class TweenPosition : MonoBehaviour { }

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject("New Game Object");
		go.SetParent(parent);
		return go;
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		go.SetParent(parent);
		return go;
	}
}

public static class UIDrawCall
{
	public static void ClearAll() { }
}

public static class Localization
{
	public static string language;
}
