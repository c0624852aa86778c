/*
 * Precision levels for showing a date and time, from seconds to days, plus a yesterday, today,
 * tomorrow mode.
 */
namespace LANRITRO.SoftwareDesign.Infrastructure.Types;

public enum DateTimePrecisionMode
{
    Seconds,
    Minutes,
    Hours,
    Days,
    YesterdayTodayTomorrow
}
