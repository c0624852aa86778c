/*
 * Reflection helpers that map a view type to its view model type by name and look up SmartEnum
 * options by name or by value. A lookup gathers public static fields from the given type and from
 * subclasses of the SmartEnum type in loaded assemblies whose name contains LANRITRO, sorts them
 * by name and takes the first match. Any failure is rethrown as SmartEnumNotFoundException.
 */
using Ardalis.SmartEnum;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace LANRITRO.SoftwareDesign.Infrastructure.Extensions;

public static class TypeExtensions
{
    /// <summary>
    /// Works by rewriting the assembly-qualified name: X.Views.MainWindow, Asm becomes
    /// X.ViewModels.MainWindowViewModel, Asm. Every "View" in the name is replaced, the assembly
    /// name included, and Type.GetType returns null when no type matches.
    /// </summary>
    public static Type GetViewModelType(this Type viewType) =>
        Type.GetType(
            viewType.AssemblyQualifiedName.Replace("View", "ViewModel")
                .Replace("Dialog,", "DialogViewModel,")
                .Replace("Window,", "WindowViewModel,"));

  /// <summary>
  /// Matches Name exactly and case-sensitively; when First finds nothing, or gathering fails, the
  /// exception is wrapped as the inner exception of SmartEnumNotFoundException.
  /// </summary>
  public static Typ GetTypeFromNameExtension<Typ>(this Type baseType, string name) where Typ : SmartEnum<Typ>
  {
        Typ t;
        try
        {
          t = GetAllOptions<Typ>(baseType).First(t => name == t.Name);
        }
        catch(Exception ex)
        {
          throw new SmartEnumNotFoundException(
          $"No {baseType.Name} with Name \"{name}\" found.", ex);
        }
        
    return t;
  }

  /// <summary>
  /// Same lookup as by name, matching on Value instead.
  /// </summary>
  public static Typ GetTypeFromValueExtension<Typ>(this Type baseType, int value) where Typ : SmartEnum<Typ>
  {
    Typ t;
    try
    {
      t = GetAllOptions<Typ>(baseType).First(t => value == t.Value);
    }
    catch (Exception ex)
    {
      throw new SmartEnumNotFoundException(
      $"No {baseType.Name} with Value \"{value}\" found.", ex);
    }

    return t;
  }

  /// <summary>
  /// Keeps public static fields, inherited ones included, whose field type is assignable to the
  /// given type. For Theme this returns Light and Dark and skips the int constants LightValue and
  /// DarkValue.
  /// </summary>
  public static List<TFieldType> GetFieldsOfType<TFieldType>(this Type type)
      => type.GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)
      .Where(p => type.IsAssignableFrom(p.FieldType))
      .Select(pi => (TFieldType)pi.GetValue(null)).ToList();

  /// <summary>
  /// Gathers options from the given type and from every subclass of Typ found in assemblies already
  /// loaded whose name contains "LANRITRO". Assemblies not yet loaded are not searched.
  /// </summary>
  private static IEnumerable<Typ> GetAllOptions<Typ>(this Type type) where Typ : SmartEnum<Typ>
  {
    Type baseType = typeof(Typ);
    var types = new List<Type>() { type };
    var assemblys = AppDomain.CurrentDomain.GetAssemblies();
    var hawes = assemblys.Where(a => a.GetName().Name.Contains("LANRITRO"));
    foreach (var assy in hawes)
    {
      types.AddRange(assy.GetTypes().Where(t => t.IsSubclassOf(baseType)));
    }
    var enums = new List<Typ>();

    foreach (var t in types)
    {
      var all = GetFieldsOfType<Typ>(t);
      enums.AddRange(all);
    }
    // Sorting by name fixes which option First returns when names or values repeat across the
    // gathered types.
    var x = enums.OrderBy(t => t.Name).ToList();
    return x;
  }


}
