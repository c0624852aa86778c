/*
 * A Label with its own default style and a Status dependency property of type StatusTagState,
 * Neutral by default; the class only stores the value for its style or template to use.
 */
using System.Windows;
using System.Windows.Controls;
using LANRITRO.SoftwareDesign.Infrastructure.Types;

namespace LANRITRO.SoftwareDesign.Controls
{
    public class SfStatusTag : Label
    {
        static SfStatusTag()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SfStatusTag), new FrameworkPropertyMetadata(typeof(SfStatusTag)));
        }

        public static readonly DependencyProperty StatusProperty = DependencyProperty.Register(nameof(Status), typeof(StatusTagState), typeof(SfStatusTag), new PropertyMetadata(StatusTagState.Neutral));

        public StatusTagState Status
        {
            get => (StatusTagState)GetValue(StatusProperty);
            set => SetValue(StatusProperty, value);
        }
    }
}
