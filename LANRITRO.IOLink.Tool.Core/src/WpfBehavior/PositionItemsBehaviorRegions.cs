/*
 * Attached to a Panel, it styles the panel's children as segments. After any layout pass in which
 * the child count has changed, it marks each FrameworkElement child with a SegmentPosition and
 * gives it ItemMargin unless IgnoreMargin is set. It also applies every Setter declared as XAML
 * content, then zeroes the last child's margin. Changing ItemMargin resets the stored count, so
 * the next layout pass redoes all children.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Microsoft.Xaml.Behaviors;

namespace LANRITRO.IOLink.Tool.Core.WpfBehavior;

/// <summary>
///     Workaround for PrismRegions which don't support styles (and creates a new instance of an attached
///     Behavior for every item)
///
///     Applies a list of attached properties
///     to every child of an Panel (ItemsControl without ItemsSource) and style the "Segmentposition"
/// </summary>
[ContentProperty(nameof(Setters))]
public class PositionItemsBehaviorRegions : Behavior<Panel>, IAddChild {
    /// <summary>
    /// Child count seen at the last update; UpdateChildren compares against it to skip layout
    /// passes in which no child was added or removed.
    /// </summary>
    private int _childCount;

    public static readonly DependencyProperty ItemMarginProperty =
        DependencyProperty.Register(nameof(ItemMargin), typeof(Thickness), typeof(PositionItemsBehaviorRegions),
            new PropertyMetadata(default(Thickness), ItemMarginPropertyChanged));

    public static readonly DependencyProperty SegmentPositionProperty =
        DependencyProperty.RegisterAttached("SegmentPosition", typeof(SegmentPosition),
            typeof(PositionItemsBehaviorRegions),
            new PropertyMetadata(SegmentPosition.None));

    public static readonly DependencyProperty IgnoreMarginProperty =
        DependencyProperty.RegisterAttached("IgnoreMargin", typeof(bool), typeof(PositionItemsBehaviorRegions),
            new PropertyMetadata(false));

    /// <summary>
    ///     Spacing Margin between the items
    /// </summary>
    public Thickness ItemMargin {
        get => (Thickness)GetValue(ItemMarginProperty);
        set => SetValue(ItemMarginProperty, value);
    }

    public SetterBaseCollection Setters { get; } = new();

    /// <summary>
    /// XAML content arrives here through IAddChild, and anything that is not a Setter fails the
    /// cast.
    /// </summary>
    public void AddChild(object value) {
        Setters.Add((Setter)value);
    }

    public void AddText(string text) {
    }

    public static void SetIgnoreMargin(DependencyObject element, bool value) {
        element.SetValue(IgnoreMarginProperty, value);
    }

    public static bool GetIgnoreMargin(DependencyObject element) => (bool)element.GetValue(IgnoreMarginProperty);

    /// <summary>
    /// Setting the count to zero forces the next LayoutUpdated to reapply everything, unless the
    /// panel has no children.
    /// </summary>
    private static void ItemMarginPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
        ((PositionItemsBehaviorRegions)d)._childCount = 0;
    }

    public static SegmentPosition GetSegmentPosition(DependencyObject obj) =>
        (SegmentPosition)obj.GetValue(SegmentPositionProperty);

    public static void SetSegmentPosition(DependencyObject obj, SegmentPosition value) {
        obj.SetValue(SegmentPositionProperty, value);
    }

    protected override void OnAttached() {
        base.OnAttached();

        //postponed to a point where all children are loaded
        AssociatedObject.LayoutUpdated += UpdateChildren;
    }

    private void UpdateChildren(object sender, EventArgs e) {
        // Only a change in count triggers work, so swapping one child for another keeps the count
        // the same and reapplies nothing.
        if (_childCount == AssociatedObject.Children.Count) {
            return; //nothing to change
        }

        _childCount = AssociatedObject.Children.Count;
        var children = AssociatedObject.Children.OfType<FrameworkElement>().ToList();
        if (children.Count == 0) {
            return;
        }

        var setters = Setters.OfType<Setter>().ToList();
        var first = children.First();
        var last = children.Last();

        SetSegmentPosition(first, SegmentPosition.First);
        // With one child, first and last are the same element, so the First set above is
        // overwritten with FirstAndLast; with three children the result is First, Middle, Last.
        SetSegmentPosition(last, _childCount == 1 ? SegmentPosition.FirstAndLast : SegmentPosition.Last);
        foreach (var child in children) {
            if (GetSegmentPosition(child) is not (SegmentPosition.First or SegmentPosition.FirstAndLast or SegmentPosition.Last)) {
                SetSegmentPosition(child, SegmentPosition.Middle);
            }

            if (!GetIgnoreMargin(child)) {
                child.Margin = ItemMargin;
            }

            // Setters run after the margin step, so a setter on Margin overrides both ItemMargin
            // and IgnoreMargin.
            foreach (var setter in setters) {
                child.SetValue(setter.Property, setter.Value);
            }
        }

        // This runs last, so the final child ends with zero margin even if a setter assigned one.
        if (!GetIgnoreMargin(last)) {
            last.Margin = new(0);
        }
    }
}
