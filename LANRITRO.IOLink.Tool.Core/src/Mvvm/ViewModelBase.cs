using Prism.Mvvm;
using System.Collections.Generic;

namespace LANRITRO.IOLink.Tool.Core.Mvvm
{
    /// <summary>
    /// Provides a base class for view models that implement the Prism BindableBase class.
    /// </summary>
    public abstract class ViewModelBase : BindableBase
    {
        /// <summary>
        /// Keyed by command name; the setter allows replacing the whole dictionary, which bound
        /// views will not notice.
        /// </summary>
        public Dictionary<string, Prism.Commands.DelegateCommand> Commands { get; set; } = new Dictionary<string, Prism.Commands.DelegateCommand>();
    }
}
