using Prism.Events;

namespace LANRITRO.IOLink.Tool.Core;

/// <summary>
///     A pub sub event that is used to refresh the can-execute-changed property of the RequestNavigateCommand of every
///     TabItem that was created with the command.
/// </summary>
public class RefreshNavigateCommandsEvent : PubSubEvent<string> {
}
