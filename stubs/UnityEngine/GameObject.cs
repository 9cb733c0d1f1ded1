// Stand-in for Unity's GameObject: a named holder of components; AddComponent runs Awake and Start at once.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GameObject : Object
	{
		readonly List<Component> _components = new List<Component>();

		public GameObject(string name) { this.name = name; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			_components.Add(component);
			MonoBehaviour mono = component as MonoBehaviour;
			if (mono != null)
			{
				Host.behaviours.Add(mono);
				mono.CallMessage("Awake");
				mono.CallMessage("Start");
			}
			return component;
		}

		// A copy with a fresh component of each type (their Awake and Start run).
		internal GameObject Clone()
		{
			GameObject copy = new GameObject(name);
			foreach (Component component in _components) copy.AddComponent(component.GetType());
			return copy;
		}

		internal void DestroyAll()
		{
			foreach (Component component in _components)
			{
				component.destroyed = true;
				Host.behaviours.Remove(component as MonoBehaviour);
			}
			destroyed = true;
		}
	}
}
