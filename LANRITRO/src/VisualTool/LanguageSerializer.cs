namespace LANRITRO.UI.Language
{
	/// <summary>
	/// The names in a language file of the licence texts (Language_License.xml): one Language
	/// element per language (attribute Id, the two-letter code), holding an element per text,
	/// named after the control that shows it, with the text in its attribute Text.
	/// </summary>
	public static class LanguageSerializer
	{
		public const string TagNameLanguage = "Language";
		public const string TagNameLanguageId = "Id";
		public const string AttributeNameText = "Text";
		public const string NameOfControlDisclaimerTextBlock = "DisclaimerTextBlock";
		public const string NameOfControlRegionalDisclaimerTextBox = "RegionalDisclaimerTextBox";
		public const string NameOfControlReadAcceptTextBlock = "ReadAcceptTextBlock";
		public const string NameOfControlAccecptTextBlock = "AcceptTextBlock";
		public const string NameOfControlDeclineTextBlock = "DeclineTextBlock";
	}
}
