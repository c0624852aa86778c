/*
 * One onboarding step, holding a description and a line of supporting sub-information.
 */
namespace LANRITRO.SoftwareDesign.Infrastructure.Contracts;

public interface IDialogOnboardingStep
{
    string Description { get; set; }
    string SubInfo { get; set; }
}
