using UnityEngine;

namespace jalriNor.Unity
{
	/// <summary>
	/// Component singleton. The first instance to wake is kept across scene loads; a later
	/// duplicate destroys its own object.
	/// </summary>
	public class SingletonScript<T> : MonoBehaviour
	where T : MonoBehaviour
	{
		protected static T sInstance;

		/// <summary>
		/// The live instance. If none has woken yet, one in the scene is taken, else a new object
		/// named after T is made with that component (its Awake sets sInstance).
		/// </summary>
		public static T Instance
		{
			get
			{
				if (SingletonScript<T>.sInstance == null)
				{
					SingletonScript<T>.sInstance = Object.FindObjectOfType(typeof(T)) as T;
				}
				if (SingletonScript<T>.sInstance == null)
				{
					SingletonScript<T>.sInstance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
				return SingletonScript<T>.sInstance;
			}
		}

		public virtual void Awake()
		{
			if (SingletonScript<T>.sInstance == null || SingletonScript<T>.sInstance == this)
			{
				SingletonScript<T>.sInstance = this as T;
				Object.DontDestroyOnLoad(base.gameObject);
			}
			else
			{
				Object.Destroy(base.gameObject);
			}
		}
	}
}
