/*
 * The constructor builds the popup and sets its texts and close-button visibility at once, while
 * the click handlers are attached only in PrepareViewBeforeShow.
 */
using System;
using Assets.Scripts.Shared.Engine.UI;
using SmartLocalization;

namespace Game.UI
{
	/// <summary>A message with an OK button; OK runs the given action, or closes the popup when there is none.</summary>
	public class PopUpOKViewViewController : ViewControllerBase
	{
		private readonly PopUpOKView view;
		private readonly Action onOk;

		public PopUpOKViewViewController(string title, string message, Action onOk = null, string buttonText = null, bool hideCloseButton = false)
			: base(typeof(PopUpOKViewViewController))
		{
			viewObject = NGUITools.AddChild(m_uiRoot.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.POP_UP_OK_VIEW));
			view = viewObject.GetComponent<PopUpOKView>();
			view.labelTitle.text = title;
			view.labelMessage.text = message;
			// Without buttonText the label shows the loaded language's PopUp.OK text, read once
			// here.
			view.labelButton.text = buttonText ?? LanguageManager.Instance.GetTextValue("PopUp.OK");
			view.btnClose.SetActive(!hideCloseButton);
			// A missing action becomes the PopViewController method group, so OK then pops the
			// navigation stack; the close button goes through HandleBackAction instead.
			this.onOk = onOk ?? NavigationController.PopViewController;
		}

		public override void PrepareViewBeforeShow()
		{
			base.PrepareViewBeforeShow();
			UIEventListener.Get(view.btnOk).onClick = go => onOk();
			UIEventListener.Get(view.btnClose).onClick = go => HandleBackAction();
		}

		public override void HandleBackAction()
		{
			base.HandleBackAction();
			NavigationController.PopViewController();
		}
	}
}
