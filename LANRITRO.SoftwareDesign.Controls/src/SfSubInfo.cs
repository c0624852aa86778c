/*
 * Keeps the width of the PART_PositionBorder template part equal to the measured width of a linked
 * TextBox's text plus margins plus the width of a string SubInfo, capped at the available width,
 * and sizes an optional Placeholder element or grid column to the SubInfo width plus margins. The
 * SubInfo width is cached in _textWidth and measured in this control's font, while the typed text
 * is measured in the TextBox's font, both at the current DPI. Every change that can alter either
 * width (text, font, margin, DPI, template, load, measure) ends in UpdatePosition, so the cached
 * fields must be current before it runs.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LANRITRO.SoftwareDesign.Controls
{
    [TemplatePart(Name = PartPositionBorderName, Type = typeof(Border))]
    public class SfSubInfo : ContentControl
    {
        static SfSubInfo()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SfSubInfo), new FrameworkPropertyMetadata(typeof(SfSubInfo)));
        }

        /// <summary>
        /// The margin callback acts only on SfSubInfo instances; set on any other element, the
        /// attached value is stored but changes nothing here.
        /// </summary>
        public static readonly DependencyProperty SubInfoMarginProperty = DependencyProperty.RegisterAttached("SubInfoMargin", typeof(Thickness), typeof(SfSubInfo), new FrameworkPropertyMetadata(default(Thickness), OnSubInfoMarginChanged));

        public static readonly DependencyProperty SubInfoProperty = DependencyProperty.RegisterAttached("SubInfo", typeof(object), typeof(SfSubInfo), new FrameworkPropertyMetadata(null, OnSubInfoChanged));

        public static readonly DependencyProperty SubInfoTemplateProperty = DependencyProperty.RegisterAttached("SubInfoTemplate", typeof(DataTemplate), typeof(SfSubInfo), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Marked Inherits, so a value set here flows down to descendants in the element tree that
        /// read SubInfoForeground.
        /// </summary>
        public static readonly DependencyProperty SubInfoForegroundProperty = DependencyProperty.RegisterAttached("SubInfoForeground", typeof(SolidColorBrush), typeof(SfSubInfo), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Changing TextSource moves the TextChanged subscription to the new TextBox but does not
        /// recompute the width at once; that waits for the next text change, measure, load or other
        /// trigger.
        /// </summary>
        public static readonly DependencyProperty TextSourceProperty = DependencyProperty.Register(nameof(TextSource), typeof(TextBox), typeof(SfSubInfo), new FrameworkPropertyMetadata(null, OnTextSourceChanged));

        public static readonly DependencyProperty PlaceholderProperty = DependencyProperty.Register(nameof(Placeholder), typeof(object), typeof(SfSubInfo), new FrameworkPropertyMetadata(null, OnPlaceholderChanged));

        public static readonly DependencyProperty SubInfoTextStyleProperty = DependencyProperty.RegisterAttached("SubInfoTextStyle", typeof(Style), typeof(SfSubInfo), new PropertyMetadata(null));

        private const string PartPositionBorderName = "PART_PositionBorder";

        /// <summary>
        /// DPI scale taken from the visual tree when the template is applied and replaced in
        /// OnDpiChanged; its PixelsPerDip goes into every FormattedText measurement.
        /// </summary>
        private DpiScale _dpiInfo;

        /// <summary>
        /// Cached SubInfoMargin, updated only by the margin callback; its Left and Right are added
        /// to both the typed-text width and the placeholder width.
        /// </summary>
        private Thickness _margin;

        private Border _positionBorder;

        /// <summary>
        /// Width of the string SubInfo in this control's font, trailing whitespace included; zero
        /// until a string SubInfo has been measured.
        /// </summary>
        private double _textWidth;

        public SfSubInfo()
        {
            Loaded += OnLoaded;
        }

        public TextBox TextSource
        {
            get => (TextBox)GetValue(TextSourceProperty);
            set => SetValue(TextSourceProperty, value);
        }

        public object Placeholder
        {
            get => GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            UpdatePosition(ActualWidth);
        }

        public static void SetSubInfoForeground(DependencyObject element, SolidColorBrush value)
        {
            element.SetValue(SubInfoForegroundProperty, value);
        }

        public static SolidColorBrush GetSubInfoForeground(DependencyObject element)
        {
            return (SolidColorBrush)element.GetValue(SubInfoForegroundProperty);
        }

        public static void SetSubInfoTemplate(DependencyObject element, DataTemplate value)
        {
            element.SetValue(SubInfoTemplateProperty, value);
        }

        public static DataTemplate GetSubInfoTemplate(DependencyObject element)
        {
            return (DataTemplate)element.GetValue(SubInfoTemplateProperty);
        }

        public static void SetSubInfo(DependencyObject element, object value)
        {
            element.SetValue(SubInfoProperty, value);
        }

        public static object GetSubInfo(DependencyObject element)
        {
            return element.GetValue(SubInfoProperty);
        }

        public static void SetSubInfoMargin(DependencyObject element, Thickness value)
        {
            element.SetValue(SubInfoMarginProperty, value);
        }

        public static Thickness GetSubInfoMargin(DependencyObject element)
        {
            return (Thickness)element.GetValue(SubInfoMarginProperty);
        }

        public static void SetSubInfoTextStyle(DependencyObject element, Style value)
        {
            element.SetValue(SubInfoTextStyleProperty, value);
        }

        public static Style GetSubInfoTextStyle(DependencyObject element)
        {
            return (Style)element.GetValue(SubInfoTextStyleProperty);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // DPI is read before the first UpdatePosition because both measurements pass its
            // PixelsPerDip.
            _dpiInfo = VisualTreeHelper.GetDpi(this);
            // A template without this part is tolerated: UpdatePosition then only resizes the
            // placeholder.
            _positionBorder = GetTemplateChild(PartPositionBorderName) as Border;

            UpdatePosition(ActualWidth);
        }

        protected override void OnDpiChanged(DpiScale oldDpi, DpiScale newDpi)
        {
            base.OnDpiChanged(oldDpi, newDpi);

            _dpiInfo = newDpi;
            UpdatePosition(ActualWidth);
        }

        protected override Size MeasureOverride(Size constraint)
        {
            // Uses the offered width instead of ActualWidth and skips the placeholder; with an
            // unbounded (infinite) constraint the cap has no effect and the border gets the full
            // text-plus-SubInfo width.
            UpdatePosition(constraint.Width, false);
            return base.MeasureOverride(constraint);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (sender is SfSubInfo info)
            {
                info.UpdatePosition(info.ActualWidth);
            }
        }

        private static void OnSubInfoMarginChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SfSubInfo info)
            {
                info._margin = (Thickness)e.NewValue;
                info.UpdatePosition(info.ActualWidth);
            }
        }

        private void UpdatePosition(double width, bool updatePlaceholder = true)
        {
            // Placeholder width is SubInfo plus margins, e.g. _textWidth 30 with margins 4 and 4
            // gives 38.
            if (updatePlaceholder && Placeholder != null)
            {
                UpdatePlaceholder(_textWidth + _margin.Left + _margin.Right);
            }

            if (TextSource == null || _positionBorder == null)
            {
                return;
            }

            var typeface = new Typeface(TextSource.FontFamily, TextSource.FontStyle, TextSource.FontWeight, TextSource.FontStretch);

            var formattedText = new FormattedText(TextSource.Text, CultureInfo.InvariantCulture, TextSource.FlowDirection, typeface, TextSource.FontSize, null, _dpiInfo.PixelsPerDip);

            // The expression equals min(typed + margins + _textWidth, width). Example: typed 50,
            // margins 4 and 4, _textWidth 30, width 200 gives min(58, 170) + 30 = 88; width 70
            // gives min(58, 40) + 30 = 70, so the border never grows past the given width.
            _positionBorder.Width = Math.Min(formattedText.WidthIncludingTrailingWhitespace + _margin.Left + _margin.Right, width - _textWidth) + _textWidth;
        }

        private void UpdatePlaceholder(double newWidth)
        {
            // Only a FrameworkElement (its Width) or a ColumnDefinition (a pixel GridLength) is
            // resized; any other placeholder type is ignored.
            switch (Placeholder)
            {
                case FrameworkElement frameworkElement:
                    frameworkElement.Width = newWidth;
                    break;
                case ColumnDefinition columnDefinition:
                    columnDefinition.Width = new GridLength(newWidth);
                    break;
            }
        }

        private static void OnSubInfoChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Any SubInfo value other than a string, including null, leaves the cached _textWidth
            // as it was and triggers no update.
            if (!(d is SfSubInfo sfSubInfo) || !(e.NewValue is string subInfoText))
            {
                return;
            }

            sfSubInfo.UpdateSubInfoTextWidth(subInfoText);
        }

        private static void OnPlaceholderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is SfSubInfo sfSubInfo))
            {
                return;
            }

            // Sizes a newly set placeholder at once from the cached width and margin, without
            // waiting for a layout pass.
            sfSubInfo.UpdatePlaceholder(sfSubInfo._textWidth + sfSubInfo._margin.Left + sfSubInfo._margin.Right);
        }

        private static void OnTextSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is SfSubInfo sfSubInfo))
            {
                return;
            }

            if (e.OldValue is TextBox oldTextBox)
            {
                oldTextBox.TextChanged -= sfSubInfo.OnTextChanged;
            }

            if (e.NewValue is TextBox newTextBox)
            {
                newTextBox.TextChanged += sfSubInfo.OnTextChanged;
            }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (GetSubInfo(this) is not string subInfoText)
            {
                return;
            }

            // The SubInfo is re-measured only when one of these five font properties changes; a
            // non-string SubInfo returns before this check.
            if (e.Property == FontFamilyProperty || e.Property == FontStyleProperty || e.Property == FontWeightProperty || e.Property == FontSizeProperty || e.Property == FontStretchProperty)
            {
                UpdateSubInfoTextWidth(subInfoText);
            }
        }

        private void UpdateSubInfoTextWidth(string subInfoText)
        {
            // The SubInfo is measured in this control's font, not the TextBox's, so the two widths
            // can come from different typefaces.
            var typeface = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);
            var formattedText = new FormattedText(subInfoText, CultureInfo.InvariantCulture, FlowDirection, typeface, FontSize, null, _dpiInfo.PixelsPerDip);

            _textWidth = formattedText.WidthIncludingTrailingWhitespace;
            UpdatePosition(ActualWidth);
        }
    }
}
