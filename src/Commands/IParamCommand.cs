namespace LANNOLIX.Commands
{
	public interface IParamCommand<T>
	{
		void Execute(T param);

		/// <summary>
		/// Returns the command to the pool it was obtained from.
		/// </summary>
		void Recycle();
	}
}
