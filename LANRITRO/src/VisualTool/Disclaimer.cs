/*
 * Reads the disclaimer dialog's texts in every language from Language_License.xml beside the
 * assembly and keeps the set for the current culture. The constructor does all the work;
 * ShowDisclaimerAsync then takes RegionalDisclaimer for the dialog's title, text and three button
 * captions.
 */
namespace LANRITRO.VisualTool
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.Linq;
	using System.Windows;
	using System.Xml.Linq;
	using LANRITRO.UI.Language;

	[SuppressMessage("Style", "IDE0053:Use expression body for lambdas", Justification = "<Pending>")]
	internal class Disclaimer
	{
		/// <summary>
		/// The texts of one language, matched by Id against a two-letter language name such as
		/// "de".
		/// </summary>
		public struct TextModule
		{
			public string Id;
			public string DisclaimerHeader;
			public string ReadAccept;
			public string Accept;
			public string Decline;
			public string Disclaimer;

			public TextModule(string id, string disclaimerHeader, string readAccept, string accept, string decline, string disclaimer)
			{
				Id = id;
				DisclaimerHeader = disclaimerHeader;
				ReadAccept = readAccept;
				Accept = accept;
				Decline = decline;
				Disclaimer = disclaimer;
			}
		}

		private TextModule regionalDisclaimer;

		public TextModule RegionalDisclaimer
		{
			get => regionalDisclaimer;
			private set => regionalDisclaimer = value;
		}

		public Disclaimer()
		{
			string languageFile = new System.IO.FileInfo(this.GetType().Assembly.Location)!.DirectoryName + @"\Language_License.xml";

			// Without the file the text stays null and the list of languages is empty.
			string? xml = System.IO.File.Exists(languageFile) ? System.IO.File.ReadAllText(languageFile) : null;

			IEnumerable<TextModule> languages = xml == null ?
				Enumerable.Empty<TextModule>() :
				(from i in XElement.Parse(xml).Elements(LanguageSerializer.TagNameLanguage)
				 select new TextModule()
				 {
					 // A missing element or attribute leaves its field null rather than failing
					 // the parse.
					 Id = i.Attribute(LanguageSerializer.TagNameLanguageId)?.Value,
					 Decline = i.Element(LanguageSerializer.NameOfControlDeclineTextBlock)?.Attribute(LanguageSerializer.AttributeNameText)?.Value,
					 Disclaimer = i.Element(LanguageSerializer.NameOfControlRegionalDisclaimerTextBox)?.Attribute(LanguageSerializer.AttributeNameText)?.Value,
					 DisclaimerHeader = i.Element(LanguageSerializer.NameOfControlDisclaimerTextBlock)?.Attribute(LanguageSerializer.AttributeNameText)?.Value,
					 ReadAccept = i.Element(LanguageSerializer.NameOfControlReadAcceptTextBlock)?.Attribute(LanguageSerializer.AttributeNameText)?.Value,
					 Accept = i.Element(LanguageSerializer.NameOfControlAccecptTextBlock)?.Attribute(LanguageSerializer.AttributeNameText)?.Value
				 });

			// Under de-DE, for example, the entry with Id "de" is chosen. If neither that nor an
			// "en" entry exists, First throws; ShowDisclaimerAsync catches and logs it and shows
			// no dialog.
			CultureInfo currentCulture = CultureInfo.CurrentCulture;

			// fetch local language content; fallback to en
			this.regionalDisclaimer = languages.Any((l) => l.Id == currentCulture!.TwoLetterISOLanguageName) ?
				languages.Where((l) => l.Id == currentCulture!.TwoLetterISOLanguageName).First() :
				languages.Where((l) => l.Id == "en").First();
		}
	}

}
