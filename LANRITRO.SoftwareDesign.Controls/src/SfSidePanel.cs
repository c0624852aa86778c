/*
 * A ListBox with its own default style that carries heading texts and a heading status for its
 * template, and exposes the selected entry as a read-only SelectedDeviceTile. Selection changes go
 * through OnSelectionChanged, which copies the selected item into that property only when the item
 * is an IDeviceTile.
 */
using System.Windows;
using System.Windows.Controls;
using LANRITRO.SoftwareDesign.Infrastructure.Contracts;
using LANRITRO.SoftwareDesign.Infrastructure.Types;

namespace LANRITRO.SoftwareDesign.Controls
{
    public class SfSidePanel : ListBox
    {
        static SfSidePanel()
        {
            // Makes WPF look up the theme style keyed by SfSidePanel instead of the ListBox style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SfSidePanel), new FrameworkPropertyMetadata(typeof(SfSidePanel)));
        }

        public static readonly DependencyProperty HeadingProperty = DependencyProperty.Register(nameof(Heading), typeof(string), typeof(SfSidePanel), new PropertyMetadata(null));

        public static readonly DependencyProperty HeadingAdditionalInformationProperty = DependencyProperty.Register(nameof(HeadingAdditionalInformation), typeof(string), typeof(SfSidePanel), new PropertyMetadata(null));

        public static readonly DependencyProperty HeadingStatusMessageProperty = DependencyProperty.Register(nameof(HeadingStatusMessage), typeof(string), typeof(SfSidePanel), new PropertyMetadata(null));

        /// <summary>
        /// Holds StatusPillState.Off until a value is set.
        /// </summary>
        public static readonly DependencyProperty HeadingStatusProperty = DependencyProperty.Register(nameof(HeadingStatus), typeof(StatusPillState), typeof(SfSidePanel), new PropertyMetadata(StatusPillState.Off));

        /// <summary>
        /// Registered read-only: other code can read or bind SelectedDeviceTile, but writing it
        /// needs this key, as the protected setter uses.
        /// </summary>
        public static readonly DependencyPropertyKey SelectedDeviceTilePropertyKey = DependencyProperty.RegisterReadOnly(nameof(SelectedDeviceTile), typeof(IDeviceTile), typeof(SfSidePanel), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedDeviceTileProperty = SelectedDeviceTilePropertyKey.DependencyProperty;

        public string Heading
        {
            get => (string)GetValue(HeadingProperty);
            set => SetValue(HeadingProperty, value);
        }

        public string HeadingAdditionalInformation
        {
            get => (string)GetValue(HeadingAdditionalInformationProperty);
            set => SetValue(HeadingAdditionalInformationProperty, value);
        }

        public StatusPillState HeadingStatus
        {
            get => (StatusPillState)GetValue(HeadingStatusProperty);
            set => SetValue(HeadingStatusProperty, value);
        }

        public string HeadingStatusMessage
        {
            get => (string)GetValue(HeadingStatusMessageProperty);
            set => SetValue(HeadingStatusMessageProperty, value);
        }

        public IDeviceTile SelectedDeviceTile
        {
            get => (IDeviceTile)GetValue(SelectedDeviceTileProperty);
            protected set => SetValue(SelectedDeviceTilePropertyKey, value);
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            // Only IDeviceTile items are copied; when the selection is cleared or a non-tile item
            // is selected, SelectedDeviceTile keeps the last tile it held rather than becoming
            // null.
            if (SelectedItem is IDeviceTile tile)
            {
                SelectedDeviceTile = tile;
            }
        }
    }
}
