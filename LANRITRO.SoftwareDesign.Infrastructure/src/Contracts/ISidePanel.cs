/*
 * A side panel with a heading and a get-only collection view of its list items.
 */
using System.ComponentModel;

namespace LANRITRO.SoftwareDesign.Infrastructure.Contracts;  

public interface ISidePanel
{
  string Heading { get; set; }
  ICollectionView ListItems { get;  }
}
