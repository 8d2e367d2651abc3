using UnityEngine;

namespace Lib.Singleton {
	/// <summary>
	/// One instance per type. Instance is the live one, else the one in the scene, else one made
	/// from the prefab that a [Prefab] attribute names, else one on a new GameObject. A persistent
	/// one survives scene loads; a later duplicate destroys its own GameObject.
	/// </summary>
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T _instance;

		[SerializeField] bool _persistent;

		public bool Persistent {
			get { return _persistent; }
			set { _persistent = value; }
		}

		public static T Instance {
			get {
				if (_instance == null)
					_instance = FindObjectOfType<T>() ?? Create();
				return _instance;
			}
		}

		static T Create()
		{
			var prefabAttribute = (PrefabAttribute)System.Attribute.GetCustomAttribute(typeof(T), typeof(PrefabAttribute));
			var prefab = prefabAttribute == null ? null : Resources.Load<GameObject>(prefabAttribute.Name ?? typeof(T).Name);
			if (prefab != null)
				return Instantiate(prefab).GetComponent<T>();
			return new GameObject(typeof(T).Name).AddComponent<T>();
		}

		protected virtual void Awake()
		{
			if (_instance == null)
				_instance = this as T;
			else if (_instance != this) {
				Destroy(gameObject);
				return;
			}

			if (_persistent)
				DontDestroyOnLoad(gameObject);
		}
	}
}
