namespace PDF
{
	/// <summary>
	/// Signs a document's digest; handed in by the caller.
	/// </summary>
	public interface ISigner
	{
	}
}
