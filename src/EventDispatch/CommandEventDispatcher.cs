/*
 * Maps each event name to an ordered list of commands. Dispatch runs the list for the message's
 * name in subscription order, passing the whole event to each command.
 */
using System.Collections.Generic;
using LANNOLIX.Commands;

namespace LANNOLIX.EventDispatch
{
	/// <summary>
	/// Runs the commands subscribed to an event's name each time that event is dispatched.
	/// </summary>
	public class CommandEventDispatcher<T> : ICommandEventDispatcher<T>
	{
		private readonly Dictionary<string, List<IParamCommand<CommandEvent<T>>>> _commandsByEventName = new Dictionary<string, List<IParamCommand<CommandEvent<T>>>>();

		public void Subscribe(string eventName, IParamCommand<CommandEvent<T>> onEvent)
		{
			if (!_commandsByEventName.TryGetValue(eventName, out var commands))
			{
				commands = new List<IParamCommand<CommandEvent<T>>>();
				_commandsByEventName[eventName] = commands;
			}
			// A command is added only once per name, so subscribing twice doesn't run it twice.
			if (!commands.Contains(onEvent))
			{
				commands.Add(onEvent);
			}
		}

		public void Subscribe(string[] eventNames, IParamCommand<CommandEvent<T>> onEvent)
		{
			foreach (string eventName in eventNames)
			{
				Subscribe(eventName, onEvent);
			}
		}

		public void Unsubscribe(string eventName, IParamCommand<CommandEvent<T>> onEvent)
		{
			if (_commandsByEventName.TryGetValue(eventName, out var commands))
			{
				// Emptied lists stay in the map, and unknown names or commands are ignored.
				commands.Remove(onEvent);
			}
		}

		public void UnsubscribeFromAll(IParamCommand<CommandEvent<T>> onEvent)
		{
			foreach (var commands in _commandsByEventName.Values)
			{
				commands.Remove(onEvent);
			}
		}

		public void Dispatch(CommandEvent<T> message)
		{
			// A name nobody subscribed to dispatches to nothing.
			if (_commandsByEventName.TryGetValue(message.name, out var commands))
			{
				// A copy, so that a command may unsubscribe while the event is dispatched.
				foreach (var command in commands.ToArray())
				{
					command.Execute(message);
				}
			}
		}

		public void Clear()
		{
			// Subscriptions are dropped without calling Recycle on the commands.
			_commandsByEventName.Clear();
		}
	}
}
