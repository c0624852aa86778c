using Ardalis.SmartEnum;

namespace LANRITRO.SoftwareDesign.Infrastructure.Contracts;
/// <summary>
/// Theme options; look them up by name or value through the lookup extensions.
/// </summary>
public sealed class Theme : SmartEnum<Theme>
{
    /// <summary>
    /// Constant for the value of the element <see cref="Theme.Light"/>.
    /// </summary>
    public const int LightValue = 1;
    /// <summary>
    /// Constant for the value of the element <see cref="Theme.Dark"/>.
    /// </summary>
    public const int DarkValue = 2;

    /// <summary>
    /// Creates a new instance of the class <see cref="Theme"/>.
    /// </summary>
    public Theme(string name, int value) : base(name, value) { }

    /// <summary>
    /// Light color theme.
    /// </summary>
    public static readonly Theme Light = new(nameof(Light), LightValue);

    /// <summary>
    /// Dark color theme.
    /// </summary>
    public static readonly Theme Dark = new(nameof(Dark), DarkValue);
}
