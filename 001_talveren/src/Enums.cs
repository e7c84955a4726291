namespace talveren
{
	/// <summary>
	/// Licence types with a name of their own (-1 none, 0 evaluation, 2 and above full).
	/// </summary>
	public enum LicenseTypes
	{
		demo = 1
	}

	/// <summary>
	/// When an auto-archive folder is archived (AutoArchiveFolder.ArchivingTrigger).
	/// </summary>
	public enum ArchivingTriggers
	{
		itemAdd = 0,
		outLookEnd = 1,
		schedule = 2
	}
}
