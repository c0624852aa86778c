/*
 * A wizard step exposing its GlobalWizardState and whether a next step follows it.
 */
using LANRITRO.SoftwareDesign.Infrastructure.Types;

namespace LANRITRO.SoftwareDesign.Infrastructure.Contracts;

public interface ISfGlobalWizardStep
{
    GlobalWizardState Status { get; set; }

    bool HasNextStep { get; set; }
}
