namespace LANRITRO.SoftwareDesign.Infrastructure.Types;

/// <summary>
/// State of one step of the global wizard.
/// </summary>
public enum GlobalWizardState
{
    Pending,
    Active,
    Completed
}
