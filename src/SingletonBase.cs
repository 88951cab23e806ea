using UnityEngine;

/// <summary>
/// One instance per type: the one in the scene, or a new object made for it that is kept across
/// scene loads.
/// </summary>
public class SingletonBase<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<T> ();
				if (_instance == null)
				{
					GameObject holder = new GameObject (typeof(T).Name);
					DontDestroyOnLoad (holder);
					_instance = holder.AddComponent<T> ();
				}
			}
			return _instance;
		}
	}
}
