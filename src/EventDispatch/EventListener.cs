/*
 * Wraps an owner and a callback as a command. Instances come from a static pool for each T and
 * return to it through Recycle, so one listener can serve different owners over time.
 */
using System;
using System.Collections.Generic;
using LANNOLIX.Commands;

namespace LANNOLIX.EventDispatch
{
	/// <summary>
	/// A pooled command that calls back with its owner when an event reaches it.
	/// </summary>
	public class EventListener<T> : IParamCommand<CommandEvent<T>>
	{
		private static readonly Stack<EventListener<T>> _pool = new Stack<EventListener<T>>();

		private object _owner;
		private Action<object, CommandEvent<T>> _onEvent;

		public static IParamCommand<CommandEvent<T>> Obtain<TOwner>(TOwner owner, Action<TOwner, CommandEvent<T>> onEvent)
		{
			EventListener<T> listener = _pool.Count > 0 ? _pool.Pop() : new EventListener<T>();
			listener._owner = owner;
			// The cast restores the owner's type, which lets one pooled class hold callbacks for
			// any owner type.
			listener._onEvent = (obj, evt) => onEvent((TOwner)obj, evt);
			return listener;
		}

		public void Execute(CommandEvent<T> evt)
		{
			_onEvent(_owner, evt);
		}

		public void Recycle()
		{
			_owner = null;
			_onEvent = null;
			_pool.Push(this);
		}
	}
}
