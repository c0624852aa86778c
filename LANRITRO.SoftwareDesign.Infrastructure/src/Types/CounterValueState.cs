/*
 * Three display states for a counter value: default, two digits and maximum.
 */
namespace LANRITRO.SoftwareDesign.Infrastructure.Types;

public enum CounterValueState
{
    Default,
    TwoDigits,
    Maximum
}
