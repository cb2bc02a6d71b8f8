/*
 * A named message carrying its sender and a typed payload. Obtain builds a new one on each call.
 */
namespace LANNOLIX.EventDispatch
{
	public class CommandEvent<T>
	{
		public string name;
		public object sender;
		public T data;
	}

	public static class Events
	{
		public static CommandEvent<T> Obtain<T>(string name, object sender, T data)
		{
			return new CommandEvent<T>()
			{
				name	= name,
				sender	= sender,
				data	= data
			};
		}
	}
}
