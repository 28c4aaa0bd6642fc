// Stands in for the Unity engine: its objects, components and the scene they live in.
// A plain stand-in written from what this project calls; it draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable 660, 661
	public class Object
	{
		public string name;
		internal bool destroyed;

		// A destroyed object compares equal to null, as the project's checks after Destroy expect.
		public static bool operator ==(Object a, Object b)
		{
			bool aIsNull = (object)a == null || a.destroyed;
			bool bIsNull = (object)b == null || b.destroyed;
			if (aIsNull || bIsNull)
			{
				return aIsNull && bIsNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static void Destroy(Object obj)
		{
			if ((object)obj == null || obj.destroyed)
			{
				return;
			}
			obj.destroyed = true;
			if (obj is GameObject gameObject)
			{
				foreach (Component component in gameObject.components)
				{
					component.destroyed = true;
				}
				foreach (Transform child in gameObject.transform.children)
				{
					Destroy(child.gameObject);
				}
			}
		}

		/// <summary>
		/// Here the copy is always active and the rotation is ignored, unlike Unity, where a clone
		/// keeps the original's active state and takes the given rotation.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = GameObject.Copy(original, null);
			copy.transform.position = position;
			copy.SetActive(true);
			return copy;
		}
	}
#pragma warning restore 660, 661

	public class GameObject : Object
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public bool activeSelf { get; private set; }

		public GameObject(string tname)
		{
			name = tname;
			activeSelf = true;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			scene.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
		}

		public static GameObject Find(string tname)
		{
			return scene.Find(g => !g.destroyed && g.name == tname && g.activeInHierarchy);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			// Unity's serializer gives each public list field left null an empty list.
			foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (field.GetValue(component) == null && typeof(IList).IsAssignableFrom(field.FieldType) && field.FieldType.IsGenericType)
				{
					field.SetValue(component, Activator.CreateInstance(field.FieldType));
				}
			}
			Transform newTransform = component as Transform;
			if (newTransform != null)
			{
				newTransform.SetParent(transform.parent);
				newTransform.localPosition = transform.localPosition;
				components.Remove(transform);
				transform = newTransform;
			}
			components.Add(component);
			if (activeInHierarchy)
			{
				component.RunAwake();
			}
			return component;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component component in components)
			{
				if (component is T && !component.destroyed)
				{
					return component as T;
				}
			}
			return null;
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			if (activeInHierarchy)
			{
				AwakeTree();
			}
		}

		// Awake runs once for each component, the first time its object is active in the scene.
		void AwakeTree()
		{
			foreach (Component component in components.ToArray())
			{
				component.RunAwake();
			}
			foreach (Transform child in transform.children.ToArray())
			{
				if (child.gameObject.activeSelf)
				{
					child.gameObject.AwakeTree();
				}
			}
		}

		// A copy of the hierarchy, inactive, with fresh components of the same types.
		internal static GameObject Copy(GameObject original, Transform parent)
		{
			GameObject copy = new GameObject(original.name);
			copy.activeSelf = false;
			copy.transform.SetParent(parent);
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component component in original.components)
			{
				if (component != original.transform)
				{
					copy.AddComponent(component.GetType()).CopyFrom(component);
				}
			}
			foreach (Transform child in original.transform.children)
			{
				Copy(child.gameObject, copy.transform);
			}
			copy.activeSelf = original.activeSelf;
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		bool awoken;
		Action update;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}

		internal virtual void CopyFrom(Component original)
		{
		}

		/// <summary>
		/// Only Awake, Update and OnMouseDown are ever sent in this stub; Unity also sends Start,
		/// OnEnable and other messages.
		/// </summary>
		internal void RunAwake()
		{
			if (!awoken && !destroyed)
			{
				awoken = true;
				Send("Awake");
			}
		}

		internal void RunUpdate()
		{
			if (awoken && !destroyed)
			{
				if (update == null)
				{
					MethodInfo method = Message("Update");
					update = method == null ? () => { } : (Action)Delegate.CreateDelegate(typeof(Action), this, method);
				}
				update();
			}
		}

		// Messages are found by name, as Unity finds them.
		MethodInfo Message(string message)
		{
			return GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
		}

		internal void Send(string message)
		{
			MethodInfo method = Message(message);
			if (method != null && !destroyed)
			{
				method.Invoke(this, null);
			}
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;

		/// <summary>
		/// Only enabled is copied, so a MonoBehaviour's own fields start at their defaults in a
		/// copy, unlike Unity, which clones serialized fields.
		/// </summary>
		internal override void CopyFrom(Component original)
		{
			enabled = ((Behaviour)original).enabled;
		}
	}

	public class MonoBehaviour : Behaviour
	{
	}
}
