/*
 * The contract CommandEventDispatcher implements: subscribing commands by event name, removing
 * them per name or everywhere, dispatching, and clearing.
 */
using LANNOLIX.Commands;

namespace LANNOLIX.EventDispatch
{
	public interface ICommandEventDispatcher<T>
	{
		void Subscribe(string eventName, IParamCommand<CommandEvent<T>> onEvent);
		void Subscribe(string[] eventNames, IParamCommand<CommandEvent<T>> onEvent);
		void Unsubscribe(string eventName, IParamCommand<CommandEvent<T>> onEvent);
		void UnsubscribeFromAll(IParamCommand<CommandEvent<T>> onEvent);
		void Dispatch(CommandEvent<T> message);
		void Clear();
	}
}
