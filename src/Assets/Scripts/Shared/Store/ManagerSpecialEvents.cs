using System.Linq;
using Assets.Scripts.Shared.Socialization;
using DLC;

namespace Assets.Scripts.Shared.Store
{
	public class ManagerSpecialEvents
	{
		public static readonly ManagerSpecialEvents Instance = new ManagerSpecialEvents();

		/// <summary>Sends the special event's name, the percent of its pictures played and the pieces limit.</summary>
		public void TrackSpecialEvent()
		{
			PictureSet specialEvent = Content.PictureSets.First(set => set.isSpecialEventPackage);
			int played = specialEvent.Pictures.Count(SaveGameManager.isAnySavedGameExixtsInPicture);
			ServerManager.SendSpecialEventInfo(specialEvent.Alias, (played * 100 / specialEvent.Pictures.Count).ToString(), GameState.PiecesLimit.ToString());
		}
	}
}
