using System;
using UnityEngine;

namespace Assets.Scripts.Shared.Engine.UI
{
	/// <summary>
	/// A screen's behaviour. NavigationController calls OnViewCreation, OnViewConstructed, PrepareViewBeforeShow
	/// and ShowView when it shows the screen, PrepareViewBeforeHide when it hides it, and DisposeView when it
	/// drops it.
	/// </summary>
	public class ViewControllerBase
	{
		public GameObject viewObject;
		protected UIRoot m_uiRoot;
		internal bool isPopUp;

		public ViewControllerBase(Type controllerType) { m_uiRoot = UIManager.Root; }

		public virtual void OnViewCreation() { }

		public virtual void OnViewConstructed() { }

		public virtual void PrepareViewBeforeShow() { }

		public virtual void ShowView() { viewObject.SetActive(true); }

		public virtual void HandleBackAction() { }

		public virtual void PrepareViewBeforeHide() { }

		public virtual void DisposeView() { UnityEngine.Object.Destroy(viewObject); }
	}
}
