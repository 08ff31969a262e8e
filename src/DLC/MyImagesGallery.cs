namespace DLC
{
	public static class MyImagesGallery
	{
		/// <summary>True while the player is in My Images, so a return from a game reopens it.</summary>
		public static bool OpenGallery;
	}
}
