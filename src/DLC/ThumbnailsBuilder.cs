using System;
using UnityEngine;

namespace DLC
{
	/// <summary>Builds a clickable preview for each picture of a package, on the frame after it is added.</summary>
	public class ThumbnailsBuilder : MonoBehaviour
	{
		public static event Action OnPreviewBuilded;

		public PictureSet pictureSet;
		public Action<Picture> onPictureClick;

		public static GameObject AddItem(GameObject parent, string name)
		{
			GameObject item = NGUITools.AddChild(parent);
			item.name = name;
			item.AddComponent<UILabel>().text = name;
			return item;
		}

		void Start()
		{
			foreach (Picture picture in pictureSet.Pictures)
				UIEventListener.Get(AddItem(gameObject, picture.PictureName)).onClick = go => onPictureClick(picture);
			if (OnPreviewBuilded != null)
				OnPreviewBuilded();
		}
	}
}
