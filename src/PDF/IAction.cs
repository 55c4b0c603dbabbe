namespace PDF
{
	/// <summary>
	/// An action that an environment runs on its UI thread.
	/// </summary>
	public interface IAction
	{
		void Run();
	}
}
