using System.Collections.Generic;

namespace DLC
{
	public enum PictureSetType
	{
		REGULAR,
		IMAGE_OF_THE_DAY,
		MY_IMAGES,
		SPECIAL_EVENT
	}

	public class Picture
	{
		public string PictureName;
		public int IndexInPictureSet;
	}

	public class NetworkInfo
	{
		/// <summary>The ad network's share of banner requests.</summary>
		public int weight;
	}

	/// <summary>A package of pictures; one with a ProductId is paid for and playable once purchased.</summary>
	public class PictureSet
	{
		public string Alias;
		public PictureSetType PictureSetType;
		public string ProductId;
		public List<Picture> Pictures;
		public bool IsPurchased;

		public bool IsMyImages { get { return PictureSetType == PictureSetType.MY_IMAGES; } }
		public bool IsImageOfTheDay { get { return PictureSetType == PictureSetType.IMAGE_OF_THE_DAY; } }
		public bool isSpecialEventPackage { get { return PictureSetType == PictureSetType.SPECIAL_EVENT; } }
	}
}
