// Stand-in for the Unity engine (not on these machines): objects, components, cloning and messages,
// only as far as the game in src/ and the example host call them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		/// <summary>
		/// A destroyed object equals null, as in Unity.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		internal virtual GameObject Owner { get { return null; } }

		/// <summary>
		/// The object leaves at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (!(obj is null)) {
				Host.doomed.Add(obj);
			}
		}

		public static Object FindObjectOfType(Type type)
		{
			return Host.All<Component>().FirstOrDefault(type.IsInstanceOfType);
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Host.All<T>().ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return Instantiate(original, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T clone = Instantiate(original, null);
			clone.Owner.transform.position = position;
			return clone;
		}

		/// <summary>
		/// Clones the whole object tree; fields that point inside the tree point at the clone's own
		/// parts, and each cloned renderer gets its own copy of its material.
		/// </summary>
		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			if (original is Material material) {
				return new Material(material) as T;
			}
			var map = new Dictionary<Object, Object>();
			Clone(original.Owner, parent, map);
			foreach (Component part in map.Values.OfType<Component>()) {
				for (Type type = part.GetType(); type != typeof(Object); type = type.BaseType) {
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object value = field.GetValue(part);
						if (value is Object obj && map.TryGetValue(obj, out Object mapped)) {
							field.SetValue(part, mapped);
						} else if (value is Material shared) {
							field.SetValue(part, new Material(shared));
						} else if (value is Object[] array) {
							array = (Object[])array.Clone();
							for (int i = 0; i < array.Length; i++) {
								if (!(array[i] is null) && map.TryGetValue(array[i], out mapped)) {
									array[i] = mapped;
								}
							}
							field.SetValue(part, array);
						}
					}
				}
			}
			foreach (Component part in map.Values.OfType<Component>()) {
				Host.Send(part, "Awake");
			}
			return (T)map[original];
		}

		static void Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			var clone = new GameObject(original.name) { tag = original.tag, layer = original.layer };
			map[original] = clone;
			map[original.transform] = clone.transform;
			clone.transform.parent = parent;
			clone.transform.localPosition = original.transform.localPosition;
			foreach (Component part in original.components.Skip(1)) {
				var copy = (Component)part.MemberwiseClone();
				clone.components.Add(copy);
				map[part] = copy;
			}
			foreach (Transform child in original.transform.children) {
				Clone(child.gameObject, clone.transform, map);
			}
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal readonly List<Component> components = new List<Component>();
		internal bool live = true;

		public GameObject(string name)
		{
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Host.objects.Add(this);
		}

		internal override GameObject Owner { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }

		public static GameObject Find(string name)
		{
			return Host.objects.FirstOrDefault(obj => obj.name == name);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			if (live) {
				Host.Send(component, "Awake");
			}
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent) {
				T found = t.gameObject.GetComponent<T>();
				if (found != null) {
					return found;
				}
			}
			return default;
		}

		/// <summary>
		/// Prefabs are kept out of the scene, so they are never updated.
		/// </summary>
		internal void SetLive(bool value)
		{
			live = value;
			Host.objects.Remove(this);
			if (value) {
				Host.objects.Add(this);
			}
			foreach (Transform child in transform.children) {
				child.gameObject.SetLive(value);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal override GameObject Owner { get { return gameObject; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
	}

	public class Transform : Component
	{
		internal Vector3 localPosition;
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 position
		{
			get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
		}

		/// <summary>
		/// Keeps the world position; a child of a prefab is a prefab too.
		/// </summary>
		public Transform parent
		{
			get { return parentTransform; }
			set {
				Vector3 world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
				if (value != null && !value.gameObject.live) {
					gameObject.SetLive(false);
				}
			}
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void Invoke(string methodName, float time)
		{
			Host.invokes.Add((this, methodName, Time.time + time));
		}
	}
}
