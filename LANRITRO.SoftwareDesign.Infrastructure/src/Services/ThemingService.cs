using System.Windows;
using System.Windows.Input;
using LANRITRO.SoftwareDesign.Infrastructure.Contracts;
using LANRITRO.SoftwareDesign.Infrastructure.Mvvm;

namespace LANRITRO.SoftwareDesign.Infrastructure.Services;

/// <summary>
/// Applies a theme: the theme's dictionary of the SoftwareDesign controls (Themes/Light.xaml,
/// Themes/Dark.xaml) stands in the application's resources in place of the other one. Light is
/// applied from the start.
/// </summary>
public class ThemingService : BindableBase, IThemeService
{
    private const string ThemeFolder = "/LANRITRO.SoftwareDesign.Controls;component/Themes/";

    private Theme _activeTheme;

    private ICommand _changeThemeCommand;

    private ThemingService()
    {
        ChangeTheme(Theme.Light);
    }

    public static ThemingService Instance { get; } = new();

    public Theme ActiveTheme
    {
        get => _activeTheme;
        private set => SetProperty(ref _activeTheme, value);
    }

    /// <summary>Takes the Theme to apply as parameter.</summary>
    public ICommand ChangeThemeCommand => _changeThemeCommand ??= new DelegateCommand<Theme>(ChangeTheme);

    public void ChangeTheme(Theme theme)
    {
        var dictionaries = Application.Current.Resources.MergedDictionaries;
        var applied = dictionaries.FirstOrDefault(dictionary => dictionary.Source?.OriginalString.Contains(ThemeFolder) == true);
        if (applied != null)
            dictionaries.Remove(applied);
        dictionaries.Add(new ResourceDictionary { Source = new Uri(ThemeFolder + theme.Name + ".xaml", UriKind.Relative) });
        ActiveTheme = theme;
    }
}
