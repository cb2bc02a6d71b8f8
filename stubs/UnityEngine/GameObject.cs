// Stand-in for Unity (the host engine, not rebuilt): game objects, components, their messages
// (Awake, Start, OnDestroy) and coroutines, run one frame at a time by the host's Application.RunFrame.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class GameObject : Object
	{
		private readonly List<Component> _components = new List<Component>();
		private bool _active = true;

		public GameObject(string name)
		{
			this.name = name;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			_components.Add(component);
			if (_active)
			{
				component.Wake();
			}
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in _components)
			{
				if (component is T found)
				{
					return found;
				}
			}
			return default;
		}

		// Components added while inactive wake when the object is activated.
		public void SetActive(bool value)
		{
			_active = value;
			if (_active)
			{
				foreach (Component component in _components.ToArray())
				{
					component.Wake();
				}
			}
		}

		internal void Remove(Component component)
		{
			_components.Remove(component);
		}

		internal override void OnDestroyed()
		{
			foreach (Component component in _components.ToArray())
			{
				DestroyImmediate(component);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		internal virtual void Wake()
		{
		}

		internal override void OnDestroyed()
		{
			gameObject.Remove(this);
		}
	}

	public class MonoBehaviour : Component
	{
		private static readonly List<MonoBehaviour> _pendingStarts = new List<MonoBehaviour>();
		private static readonly List<Coroutine> _coroutines = new List<Coroutine>();

		private bool _awake;

		// Runs the routine up to its first yield now, and on from there each frame.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var coroutine = new Coroutine(this, routine);
			if (coroutine.Step())
			{
				_coroutines.Add(coroutine);
			}
			return coroutine;
		}

		internal override void Wake()
		{
			if (_awake)
			{
				return;
			}
			_awake = true;
			SendMessage("Awake");
			_pendingStarts.Add(this);
		}

		internal override void OnDestroyed()
		{
			if (_awake)
			{
				SendMessage("OnDestroy");
			}
			_pendingStarts.Remove(this);
			_coroutines.RemoveAll(coroutine => coroutine.owner == this);
			base.OnDestroyed();
		}

		private object SendMessage(string methodName)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return method?.Invoke(this, null);
		}

		// One frame: the pending Starts, then each running coroutine up to its next yield.
		internal static void RunFrame()
		{
			Coroutine[] running = _coroutines.ToArray();
			MonoBehaviour[] starting = _pendingStarts.ToArray();
			_pendingStarts.Clear();

			foreach (MonoBehaviour behaviour in starting)
			{
				if (behaviour.SendMessage("Start") is IEnumerator routine)
				{
					behaviour.StartCoroutine(routine);
				}
			}
			foreach (Coroutine coroutine in running)
			{
				if (_coroutines.Contains(coroutine) && !coroutine.Step())
				{
					_coroutines.Remove(coroutine);
				}
			}
		}
	}

	public sealed class Coroutine
	{
		private readonly Stack<IEnumerator> _routines = new Stack<IEnumerator>();

		internal readonly MonoBehaviour owner;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			_routines.Push(routine);
		}

		// Runs to the next yield; a yielded IEnumerator runs nested to its end, anything else
		// (null, a finished AsyncOperation) waits a frame. False once the routine has ended.
		internal bool Step()
		{
			while (_routines.Count > 0)
			{
				IEnumerator routine = _routines.Peek();
				if (!routine.MoveNext())
				{
					_routines.Pop();
				}
				else if (routine.Current is IEnumerator nested)
				{
					_routines.Push(nested);
				}
				else
				{
					return true;
				}
			}
			return false;
		}
	}
}
