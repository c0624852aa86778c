/*
 * Gives read-only access to the currently active color Theme.
 */
using System.Windows;

namespace LANRITRO.SoftwareDesign.Infrastructure.Contracts;
public interface IThemeService
{
  Theme ActiveTheme { get; }
}
