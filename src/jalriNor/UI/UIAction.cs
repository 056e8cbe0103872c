namespace jalriNor.UI
{
	/// <summary>
	/// The kind of UI action reported to UIActionHandler.
	/// </summary>
	public enum UIAction
	{
		Click
	}
}
