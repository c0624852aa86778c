// Stand-in for WPFLocalizeExtension's Loc markup extension: {lex:Loc Assembly:Dictionary:Key} gives
// the text Key of the resources Dictionary of Assembly (e.g. Properties/Resources.resx) in the culture
// of LocalizeDictionary. The text is read when the XAML loads; a later change of the culture shows
// from the next start on.
using System;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Markup;
using WPFLocalizeExtension.Engine;

[assembly: XmlnsDefinition("http://wpflocalizeextension.codeplex.com", "WPFLocalizeExtension.Extensions")]
[assembly: XmlnsDefinition("http://wpflocalizeextension.codeplex.com", "WPFLocalizeExtension.Engine")]

namespace WPFLocalizeExtension.Extensions
{
    public class LocExtension : MarkupExtension
    {
        private const string ResourcesSuffix = ".resources";

        public LocExtension()
        {
        }

        public LocExtension(string key)
        {
            Key = key;
        }

        [ConstructorArgument("key")]
        public string Key { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var parts = Key.Split(':');
            var assembly = Assembly.Load(parts[0]);
            var baseName = assembly.GetManifestResourceNames().First(name => name.EndsWith("." + parts[1] + ResourcesSuffix));
            return new ResourceManager(baseName[..^ResourcesSuffix.Length], assembly).GetString(parts[2], LocalizeDictionary.Instance.Culture);
        }
    }
}
