/*
 * A named connection type that forms a tree through its nested sub-types, each carrying a list of
 * parameters, plus a read-only HasParameters flag.
 */
using System.Collections.ObjectModel;

namespace LANRITRO.SoftwareDesign.Infrastructure.Contracts;
public interface IFormConnectionType
{
  string ConnectionName { get; set; } // Verbindungstyp
  ObservableCollection<IFormConnectionType> SubConnectionTypes { get; set; }
  ObservableCollection<IFormConnectionParameter> Parameter { get; set; }
  bool HasParameters { get; }
}
