namespace AlroNia.Forms.Helpers
{
	/// <summary>
	/// The activity detail menu buttons, in the order their images are given to the menu.
	/// </summary>
	public enum ActivityDetailMenuItem
	{
		Contact,
		Directions,
		Calendar
	}
}
