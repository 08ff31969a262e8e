using UnityEngine;

namespace Assets.Scripts.Shared.Engine.UI
{
	/// <summary>A screen's widgets, assigned in its prefab.</summary>
	public class ViewBase : MonoBehaviour { }
}
