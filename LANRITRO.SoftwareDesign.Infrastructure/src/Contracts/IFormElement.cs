/*
 * A form group: a header over an observable list of form item elements.
 */
using System.Collections.ObjectModel;

namespace LANRITRO.SoftwareDesign.Infrastructure.Contracts;

public interface IFormElement
{
    string GroupHeader { get; set; }
    ObservableCollection<IFormItemElement> FormItemElements { get; set; }
}
