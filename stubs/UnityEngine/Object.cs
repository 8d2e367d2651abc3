// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform): only what the game's scripts call. Host.cs runs it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int _nextId;
		int _id = ++_nextId;
		internal bool _destroyed;

		public string name { get; set; }

		public int GetInstanceID() { return _id; }

		// A destroyed object equals null, as in the engine.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a._destroyed, bNull = b is null || b._destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return _id; }

		// Copies the hierarchy and each component's fields; references inside it point at the copies.
		public static T Instantiate<T>(T original) where T : Object
		{
			var map = new Dictionary<Object, Object>();
			var source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var copy = Copy(source, null, map);
			// The copy is always active here; Unity keeps the original's active state.
			copy._active = true;
			foreach (var clone in map.Values)
				for (var type = clone.GetType(); type != typeof(Object); type = type.BaseType)
					foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (field.GetValue(clone) is Object value && map.TryGetValue(value, out var mapped))
							field.SetValue(clone, mapped);
			Host.Activate(copy);
			return (T)map[original];
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { _active = source._active };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.localRotation = source.transform.localRotation;
			foreach (var component in source._components)
				if (!(component is Transform))
				{
					var clone = (Component)component.MemberwiseClone();
					clone._id = ++_nextId;
					clone.gameObject = copy;
					copy._components.Add(clone);
					map[component] = clone;
				}
			foreach (var child in source.transform._children)
				Copy(child.gameObject, copy.transform, map);
			return copy;
		}

		/// <summary>
		/// Takes effect at once here; Unity destroys at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is Component component)
			{
				// OnDestroy is not called for a lone component here, though Unity calls it.
				component.gameObject._components.Remove(component);
				component._destroyed = true;
				return;
			}
			var go = (GameObject)obj;
			if (go._destroyed)
				return;
			foreach (var child in go.transform._children.ToArray())
				Destroy(child.gameObject);
			foreach (var c in go._components)
			{
				if (c is Behaviour b && b._awoken)
					Host.Call(b, "OnDestroy");
				c._destroyed = true;
			}
			go._destroyed = true;
			go.transform.parent?._children.Remove(go.transform);
			Host.World.Remove(go);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			((target as GameObject) ?? ((Component)target).gameObject)._persistent = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (var go in Host.World)
				if (go.activeInHierarchy && go.GetComponent<T>() is T found)
					return found;
			return null;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _active = true;
		internal bool _persistent;

		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			_components.Add(transform);
			Host.World.Add(this);
		}

		public bool activeSelf { get { return _active; } }

		public bool activeInHierarchy
		{
			get { return _active && !_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		// Awake/OnEnable on activation; coroutines of what goes inactive stop.
		public void SetActive(bool value)
		{
			if (_active == value)
				return;
			_active = value;
			if (value)
				Host.Activate(this);
			else
				Host.StopInactiveRoutines();
		}

		public T AddComponent<T>() where T : Component
		{
			var component = Activator.CreateInstance<T>();
			component.gameObject = this;
			_components.Add(component);
			if (component is Behaviour b)
				Host.Wake(b);
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (var c in _components)
				if (c is T found)
					return found;
			return default(T);
		}

		// This object's own components come first.
		public T[] GetComponentsInChildren<T>()
		{
			var list = new List<T>();
			Collect(list);
			return list.ToArray();
		}

		void Collect<T>(List<T> list)
		{
			foreach (var c in _components)
				if (c is T found)
					list.Add(found);
			foreach (var child in transform._children)
				child.gameObject.Collect(list);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool _awoken, _started;

		/// <summary>
		/// Changing this calls no OnEnable or OnDisable here, unlike Unity.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var coroutine = new Coroutine { Owner = this, Routine = routine };
			Host.Routines.Add(coroutine);
			Host.Advance(coroutine);
			return coroutine;
		}

		public void StopAllCoroutines()
		{
			foreach (var c in Host.Routines)
				if (c.Owner == this)
					c.Stopped = true;
		}

		public void Invoke(string methodName, float time)
		{
			Host.Invokes.Add(new Invocation { Owner = this, Method = methodName, At = Time.time + time });
		}
	}

	// Translation only: position = parent's position + localPosition.
	public class Transform : Component
	{
		internal readonly List<Transform> _children = new List<Transform>();
		Transform _parent;

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation;

		public Transform parent
		{
			get { return _parent; }
			set
			{
				var worldPosition = position;
				_parent?._children.Remove(this);
				_parent = value;
				value?._children.Add(this);
				position = worldPosition;
			}
		}

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation.eulerAngles = value; }
		}
	}

	public class RectTransform : Component
	{
		public Vector2 anchoredPosition;
	}

	public class Coroutine
	{
		internal MonoBehaviour Owner;
		internal IEnumerator Routine;
		internal float Until;
		internal int Frame;
		internal bool Stopped;
	}

	class Invocation
	{
		internal MonoBehaviour Owner;
		internal string Method;
		internal float At;
	}

	public class WaitForSeconds
	{
		internal readonly float Seconds;

		public WaitForSeconds(float seconds) { Seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SpaceAttribute : Attribute
	{
		public SpaceAttribute(float height) { }
	}
}
