/*
 * Widget references of the one-button message popup that PopUpOKViewViewController fills.
 */
namespace Game.UI
{
	using Assets.Scripts.Shared.Engine.UI;
	using UnityEngine;

	public class PopUpOKView : ViewBase
	{
		public UILabel labelTitle, labelMessage, labelButton;

		public GameObject btnOk, btnClose;
	}
}
