using System.Linq;
using DLC;

namespace Game.UI
{
	/// <summary>The player's own pictures; while it is open, a return from a game reopens it.</summary>
	public class MyImagesPlayPackageViewController : PlayPackageViewController
	{
		public MyImagesPlayPackageViewController() : base(Content.PictureSets.First(set => set.IsMyImages)) { }

		public override void ShowView()
		{
			base.ShowView();
			MyImagesGallery.OpenGallery = true;
		}

		public override void HandleBackAction()
		{
			MyImagesGallery.OpenGallery = false;
			base.HandleBackAction();
		}
	}
}
