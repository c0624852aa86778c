/*
 * A ButtonBase with its own default style and a Status dependency property of type
 * StatusPillState, Off by default, which the class stores for its style or template and does not
 * act on itself.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using LANRITRO.SoftwareDesign.Infrastructure.Types;

namespace LANRITRO.SoftwareDesign.Controls
{
    public class SfStatusPill : ButtonBase
    {
        static SfStatusPill()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SfStatusPill), new FrameworkPropertyMetadata(typeof(SfStatusPill)));
        }

        public static readonly DependencyProperty StatusProperty = DependencyProperty.Register(nameof(Status), typeof(StatusPillState), typeof(SfStatusPill), new PropertyMetadata(StatusPillState.Off));

        public StatusPillState Status
        {
            get => (StatusPillState)GetValue(StatusProperty);
            set => SetValue(StatusProperty, value);
        }

        public SfStatusPill()
        {
        }
    }
}
