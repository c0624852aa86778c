/*
 * Chooses whether a popup closes on a click or when a selection changes.
 */
namespace LANRITRO.SoftwareDesign.Infrastructure.Types;
public enum ClosePopupBehaviorMode
{
    Click,
    SelectionChanged
}
