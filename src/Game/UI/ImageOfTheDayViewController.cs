/*
 * Package screen for the first set marked IsImageOfTheDay; IOTDCoversLoader.Load runs on it before
 * the base setup.
 */
using System.Linq;
using DLC;

namespace Game.UI
{
	public class ImageOfTheDayViewController : PlayPackageViewController
	{
		public ImageOfTheDayViewController() : base(Content.PictureSets.First(set => set.IsImageOfTheDay)) { }

		public override void OnViewConstructed()
		{
			IOTDCoversLoader.Load(pictureSet);
			base.OnViewConstructed();
		}
	}
}
