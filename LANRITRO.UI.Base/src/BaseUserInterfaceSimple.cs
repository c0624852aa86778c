namespace LANRITRO.UI
{
    /// <summary>
    /// BaseUserInterfaceSimple, base of the screens that belong to no device (system and thread
    /// info, localization, tools, connections, projects, plug-in screens): all they need is in
    /// BaseUserInterface.
    /// </summary>
    public class BaseUserInterfaceSimple : BaseUserInterface
    {
    }
}
