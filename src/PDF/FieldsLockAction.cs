namespace PDF
{
	/// <summary>
	/// Fields that a signature locks (/Lock /Action).
	/// </summary>
	public enum FieldsLockAction
	{
		NoFieldLock = 0,
		All = 1,
		Include = 2,
		Exclude = 3
	}
}
