/*
 * Holds a character info panel's references: overlay, close and start buttons, an info label, and
 * scale and position tweens.
 */
namespace Game.UI
{
	using Assets.Scripts.Shared.Engine.UI;
	using UnityEngine;

	public class CharacterInfoView : ViewBase
	{
		public GameObject btnOverlay;

		public GameObject btnClose;

		public GameObject btnStart;

		public UILabel labelInfo;

		public TweenScale tweenScale;

		public TweenPosition tweenPosition;
	}
}
