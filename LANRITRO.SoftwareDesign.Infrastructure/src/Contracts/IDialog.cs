/*
 * A dialog with untyped header and content, whose Closed event carries a nullable bool result.
 */
using System;

namespace LANRITRO.SoftwareDesign.Infrastructure.Contracts;

public interface IDialog
{
    object Header { get; set; }
    object Content { get; set; }
    event EventHandler<bool?> Closed;
}
