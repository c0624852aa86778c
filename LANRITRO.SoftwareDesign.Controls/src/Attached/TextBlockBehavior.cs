/*
 * Limits a TextBlock's height to a number of text lines. On attach the behavior finds the
 * TextBlock, either the associated element itself or the content of a ContentPresenter. It then
 * sets MaxHeight and MinHeight to the line height times MaxLines and MinLines. Later changes to
 * either property reapply the limits through the change callback. A value of 0 means no limit.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Xaml.Behaviors;

namespace LANRITRO.SoftwareDesign.Controls.Attached;

public class TextBlockBehavior : Behavior<FrameworkElement> {
    private TextBlock? _internalTextBlock;
    /// <summary>
    /// The validate callback rejects negative values; the default of 0 leaves the height uncapped.
    /// </summary>
    public static readonly DependencyProperty MaxLinesProperty = DependencyProperty.Register(
        nameof(MaxLines), typeof(int), typeof(TextBlockBehavior), new FrameworkPropertyMetadata(0, UpdateTextBlockProperties), ValidateIntNotNegative);

    public int MaxLines {
        get => (int)GetValue(MaxLinesProperty);
        set => SetValue(MaxLinesProperty, value);
    }
    
    public static readonly DependencyProperty MinLinesProperty = DependencyProperty.Register(
        nameof(MinLines), typeof(int), typeof(TextBlockBehavior), new FrameworkPropertyMetadata(0, UpdateTextBlockProperties), ValidateIntNotNegative);
    
    public int MinLines {
        get => (int)GetValue(MinLinesProperty);
        set => SetValue(MinLinesProperty, value);
    }
    
    private static void UpdateTextBlockProperties(DependencyObject d, DependencyPropertyChangedEventArgs e) {
        if (d is TextBlockBehavior behavior) {
            behavior.UpdateProperties();
        }
    }
    
    private static double GetLineHeight(TextBlock textBlock) {
        var lineHeight = textBlock.LineHeight;

        // NaN means the TextBlock uses automatic line height, so an estimate is made: FontSize 12
        // with LineSpacing 1.33 gives 15.96, rounded up to 16.
        if (double.IsNaN(lineHeight)) {
            lineHeight = Math.Ceiling(textBlock.FontSize * (textBlock.FontFamily.LineSpacing));
        }

        return lineHeight;
    }
    
    /// <summary>
    /// Checks if a number is not negative.
    /// <param name="value">The value to check.</param>
    /// <returns>Returns True if the value is 0 or larger else False.</returns>
    /// </summary>
    private static bool ValidateIntNotNegative(object value) {
        return (int)value >= 0;
    }

    protected override void OnAttached() {
        base.OnAttached();

        // If the element is neither form, the previous value is kept, which is null on first
        // attach, so UpdateProperties does nothing.
        _internalTextBlock = AssociatedObject switch {
            TextBlock textBlock => textBlock,
            ContentPresenter { Content: TextBlock textBlock } => textBlock,
            _ => _internalTextBlock
        };

        UpdateProperties();
    }

    protected void UpdateProperties() {
        // The change callbacks can run before OnAttached has found a TextBlock, so they must not
        // touch it yet.
        if (_internalTextBlock == null) {
            return;
        }
        
        // With a line height of 16 and MaxLines 3, MaxHeight becomes 48; with MaxLines 0 it
        // becomes infinity.
        _internalTextBlock.MaxHeight = MaxLines == 0 ? double.PositiveInfinity : GetLineHeight(_internalTextBlock) * MaxLines;
        _internalTextBlock.MinHeight = MinLines == 0 ? 0 : GetLineHeight(_internalTextBlock) * MinLines;
    }
}
