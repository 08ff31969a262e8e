/*
 * Keeps the screens in a list used as a stack, with the last item on top. A full push hides the
 * current top before showing the new screen, but a popup push leaves the screen beneath it active.
 * A pop shows the screen below again only when the dropped screen was not a popup. Every push goes
 * through show, which runs the lifecycle hooks in a fixed order.
 */
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Shared.Engine.UI
{
	/// <summary>The stack of screens; a popup shows over the screen below it without hiding it.</summary>
	public static class NavigationController
	{
		internal static readonly List<ViewControllerBase> controllers = new List<ViewControllerBase>();

		public static ViewControllerBase TopController { get { return controllers.LastOrDefault(); } }

		public static void PushViewController(ViewControllerBase controller)
		{
			if (TopController != null)
			{
				TopController.PrepareViewBeforeHide();
				TopController.viewObject.SetActive(false);
			}
			show(controller);
		}

		public static void PushViewControllerPopUp(ViewControllerBase controller)
		{
			controller.isPopUp = true;
			show(controller);
		}

		/// <summary>Drops the top screen and shows the one below; the root screen stays.</summary>
		public static void PopViewController()
		{
			if (controllers.Count < 2)
				return;
			ViewControllerBase top = TopController;
			// Removing first makes TopController name the screen beneath when it is reshown below.
			controllers.Remove(top);
			top.PrepareViewBeforeHide();
			top.DisposeView();
			if (!top.isPopUp)
			{
				TopController.PrepareViewBeforeShow();
				TopController.ShowView();
			}
		}

		public static void PopToRootController()
		{
			while (controllers.Count > 1)
				PopViewController();
		}

		static void show(ViewControllerBase controller)
		{
			// Adding before the hooks run means TopController already returns this controller
			// inside them.
			controllers.Add(controller);
			controller.OnViewCreation();
			controller.OnViewConstructed();
			controller.PrepareViewBeforeShow();
			controller.ShowView();
		}
	}
}
