/*
 * Holds the observable list of connection types that a connection form offers.
 */
using System.Collections.ObjectModel;

namespace LANRITRO.SoftwareDesign.Infrastructure.Contracts;
public interface IFormConnectionBase
{
    ObservableCollection<IFormConnectionType> Connections { get; set; }
}
