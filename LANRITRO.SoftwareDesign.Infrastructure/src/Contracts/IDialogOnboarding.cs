/*
 * Describes a stepped onboarding dialog: a title, an observable list of steps, the current step
 * and its index, and commands for moving forward and back, each taking a DependencyProperty
 * parameter.
 */
using LANRITRO.SoftwareDesign.Infrastructure.Mvvm;
using System.Collections.ObjectModel;
using System.Windows;

namespace LANRITRO.SoftwareDesign.Infrastructure.Contracts;

public interface IDialogOnboarding
{
    ObservableCollection<IDialogOnboardingStep> OnboardingSteps { get; }
    IDialogOnboardingStep CurrentStep { get; }
    int CurrentStepIndex { get; }
    string Title { get; set; }
    DelegateCommand<DependencyProperty> MoveNextCommand { get; }
    DelegateCommand<DependencyProperty> MoveBackCommand { get; }
}
