// Stand-in for the Android native plug-in's SA.Pattern.Singleton (plain stand-in: a component
// singleton whose Instance is made on a new kept object when none exists yet).
using UnityEngine;

namespace SA.Pattern
{
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T instance;

		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					Object.DontDestroyOnLoad(go);
					instance = go.AddComponent<T>();
				}
				return instance;
			}
		}
	}
}
