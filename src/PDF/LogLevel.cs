namespace PDF
{
	/// <summary>
	/// Severity of a log message.
	/// </summary>
	public enum LogLevel
	{
		Debug = 0,
		Info = 1,
		Warning = 2,
		Error = 3
	}
}
