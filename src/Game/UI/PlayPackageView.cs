/*
 * Holds the package screen's widgets, which PlayPackageViewController fills and wires to handlers.
 */
namespace Game.UI
{
	using Assets.Scripts.Shared.Engine.UI;
	using UnityEngine;

	public class PlayPackageView : ViewBase
	{
		public UILabel labelTitle;

		public GameObject packages, previews, lockedWidget, btnSettings, btnClose;
	}
}
