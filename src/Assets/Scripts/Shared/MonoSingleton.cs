/*
 * Instance returns a T found in the scene, or adds one to a new object.
 */
using UnityEngine;

namespace Assets.Scripts.Shared
{
	public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		public static T Instance
		{
			get
			{
				T instance = FindObjectOfType<T>();
				return instance != null ? instance : new GameObject(typeof(T).Name).AddComponent<T>();
			}
		}
	}
}
