namespace LANRITRO.Base.Constants
{
	public static class DelimiterGroups
	{
		/// <summary>
		/// Characters that separate the items of a list written as text, such as "1 2 3" or
		/// "1,2;3".
		/// </summary>
		public static readonly char[] ArrayData = { ' ', ',', ';' };
	}
}
