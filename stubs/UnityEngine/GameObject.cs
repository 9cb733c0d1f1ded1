// Stand-in for Unity's GameObject: a named holder of components; AddComponent runs Awake, OnEnable and Start at once.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GameObject : Object
	{
		readonly List<Component> _components = new List<Component>();
		readonly Transform _transform;
		bool _active = true;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			_transform = new Transform();
			_transform.gameObject = this;
			_transform.name = name;
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy { get { return _active && !destroyed; } }
		public void SetActive(bool value) { _active = value; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			component.name = name;
			_components.Add(component);
			Host.components.Add(component);
			MonoBehaviour mono = component as MonoBehaviour;
			if (mono != null)
			{
				mono.CallMessage("Awake");
				if (!mono.destroyed && mono.enabled) mono.CallMessage("OnEnable");
				if (!mono.destroyed) mono.CallMessage("Start");
			}
			return component;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			if (type.IsInstanceOfType(_transform)) return _transform;
			foreach (Component component in _components)
				if (!component.destroyed && type.IsInstanceOfType(component)) return component;
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (Component component in _components)
				if (!component.destroyed && component is T) found.Add((T)component);
			return found.ToArray();
		}

		// A copy named "<name>(Clone)" with a fresh component of each type (their Awake, OnEnable and Start run).
		internal GameObject Clone()
		{
			GameObject copy = new GameObject(name + "(Clone)");
			foreach (Component component in _components.ToArray())
				if (!component.destroyed) copy.AddComponent(component.GetType());
			return copy;
		}

		internal void RemoveComponent(Component component)
		{
			if (component.destroyed) return;
			MonoBehaviour mono = component as MonoBehaviour;
			if (mono != null)
			{
				if (mono.enabled) mono.CallMessage("OnDisable");
				mono.CallMessage("OnDestroy");
			}
			component.destroyed = true;
			_components.Remove(component);
			Host.components.Remove(component);
		}

		internal void DestroyAll()
		{
			foreach (Component component in _components.ToArray()) RemoveComponent(component);
			destroyed = true;
		}
	}
}
