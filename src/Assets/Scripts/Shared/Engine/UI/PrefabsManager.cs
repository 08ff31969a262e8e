/*
 * Loads a UI prefab from Resources by its feature's name, so SETTINGS_VIEW loads
 * Prefabs/SETTINGS_VIEW.
 */
using UnityEngine;

namespace Assets.Scripts.Shared.Engine.UI
{
	public static class PrefabsManager
	{
		public enum PREFABS_FEATURES
		{
			SETTINGS_VIEW,
			POP_UP_OK_VIEW,
			PLAY_PACKAGE_VIEW,
			LOADING_VIEW
		}

		public static GameObject LoadPrefab(PREFABS_FEATURES feature) { return Resources.Load<GameObject>("Prefabs/" + feature); }
	}
}
