namespace PDF
{
	/// <summary>
	/// Changes a certifying signature allows (DocMDP /P); None: no certification.
	/// </summary>
	public enum MDPAccessPermissions
	{
		DocumentAccessNone = 0,
		NoChanges = 1,
		FormFilling = 2,
		FormFillingAndAnnotations = 3
	}
}
