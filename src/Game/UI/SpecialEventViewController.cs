using System.Linq;
using DLC;

namespace Game.UI
{
	/// <summary>The special event's package, shown as a popup.</summary>
	public class SpecialEventViewController : PlayPackageViewController
	{
		public SpecialEventViewController() : base(Content.PictureSets.First(set => set.isSpecialEventPackage)) { }
	}
}
