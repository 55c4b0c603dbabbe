namespace PDF
{
	/// <summary>
	/// Result codes of the PDF SDK; 0 and NoData count as success.
	/// </summary>
	public enum ErrorCode
	{
		Success = 0,
		NoData = -984,
		DiskFull = -988,
		Unsupported = -989,
		AccessDenied = -993,
		InvalidArgument = -996,
		Failed = -997,
		NothingToDo = -998,
		NoObject = -999,
		OutOfMemory = -1000
	}
}
