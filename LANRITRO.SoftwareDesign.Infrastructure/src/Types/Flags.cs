/*
 * Flag choices, each tagged with a Description key; None is zero with an empty description, and
 * the others count up from one.
 */
using System.ComponentModel;

namespace LANRITRO.SoftwareDesign.Infrastructure.Types;

public enum Flags
{
    [Description("")]
    None = 0,
    [Description("Flag.DE")]
    DE,
    [Description("Flag.US")]
    US,
    [Description("Flag.CN")]
    CN

}
