using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace LANRITRO.SoftwareDesign.Controls;
/// <summary>
/// Lays out fixed-size ItemWidth x ItemHeight cells left to right and wraps to a new line, creating
/// containers only for the rows near the viewport and recycling the rest. Only vertical scrolling
/// is tracked by the extent; the horizontal extent always equals the viewport width.
/// </summary>
public class VirtualizingWrapPanel : VirtualizingPanel, IScrollInfo
{
    // Used to attach a virtual index to every panel child
    #region Members
    private static readonly DependencyProperty VirtualItemIndexProperty =
        DependencyProperty.RegisterAttached("VirtualItemIndex", typeof(int), typeof(VirtualizingWrapPanel), new PropertyMetadata(-1));

    /// <summary>
    /// Both dimensions default to 1.0 and divide viewport sizes and offsets, so a zero value would
    /// yield infinite or NaN line counts.
    /// </summary>
    public static readonly DependencyProperty ItemHeightProperty =
        DependencyProperty.Register("ItemHeight", typeof(double), typeof(VirtualizingWrapPanel), new PropertyMetadata(1.0, HandleItemDimensionChanged));

    public static readonly DependencyProperty ItemWidthProperty =
        DependencyProperty.Register("ItemWidth", typeof(double), typeof(VirtualizingWrapPanel), new PropertyMetadata(1.0, HandleItemDimensionChanged));

    private const double ScrollLineAmount = 16.0;

    private Size _extentSize;

    private bool _isInMeasure;

    private ItemsControl _itemsControl;

    private IRecyclingItemContainerGenerator _itemsGenerator;

    private Point _offset;

    private Size _viewportSize;
    #endregion
    #region CTOR
    /// <summary>
    /// ItemsControl.GetItemsOwner and ItemContainerGenerator are only usable once the panel is
    /// hosted, so setup waits for the dispatcher; until then measure returns an empty layout.
    /// </summary>
    public VirtualizingWrapPanel()
    {
        // Delay the call to Initialize
        Dispatcher?.BeginInvoke(Initialize);
    }
    #endregion
    #region Properties
    public Dictionary<UIElement, Rect> ChildLayouts { get; } = new Dictionary<UIElement, Rect>();
    public double ItemHeight { get { return (double)GetValue(ItemHeightProperty); } set { SetValue(ItemHeightProperty, value); } }

    public double ItemWidth { get { return (double)GetValue(ItemWidthProperty); } set { SetValue(ItemWidthProperty, value); } }

    #endregion
    #region IScrollInfo
    public bool CanHorizontallyScroll { get; set; }
    public bool CanVerticallyScroll { get; set; }
    public double ExtentHeight => _extentSize.Height;

    public double ExtentWidth => _extentSize.Width;

    public double HorizontalOffset => _offset.X;

    public ScrollViewer ScrollOwner { get; set; }

    public double VerticalOffset => _offset.Y;

    public double ViewportHeight => _viewportSize.Height;

    public double ViewportWidth => _viewportSize.Width;

    public void LineDown()
    {
        SetVerticalOffset(VerticalOffset + ScrollLineAmount);
    }

    public void LineLeft()
    {
        SetHorizontalOffset(HorizontalOffset + ScrollLineAmount);
    }

    public void LineRight()
    {
        SetHorizontalOffset(HorizontalOffset - ScrollLineAmount);
    }

    public void LineUp()
    {
        SetVerticalOffset(VerticalOffset - ScrollLineAmount);
    }

    public Rect MakeVisible(Visual visual, Rect rectangle)
    {
        var transformation = visual.TransformToAncestor(this);
        var rectangleForParentControl = transformation.TransformBounds(rectangle);

        double? targetVerticalOffset = null;

        if (rectangleForParentControl.Y < 0)
        {
            // Scroll up if the item is above the viewport

            targetVerticalOffset = VerticalOffset + rectangleForParentControl.Y;
        }

        // Uses ItemHeight rather than the rectangle height, so the test assumes every item is one
        // cell tall.
        if (rectangleForParentControl.Y + ItemHeight > ActualHeight)
        {
            // Scroll down if the item is below the viewport

            targetVerticalOffset = Math.Floor(VerticalOffset + (rectangleForParentControl.Y + ItemHeight - ActualHeight)) / ItemHeight
                                   * ItemHeight + 1;
        }

        if (targetVerticalOffset != null)
        {
            SetVerticalOffset(targetVerticalOffset.Value);
            if (Dispatcher != null)
            {
                // Focus is deferred to Render priority so it runs after the measure triggered by
                // the offset change has realized the containers.
                Dispatcher.BeginInvoke(
                    () =>
                    {
                        // MaketVisible can get called frequently by WPF.
                        // Always calling Focus on the element, even if it's already focused, can cause issues.
                        // E.g. flickering in combobox (DevExpress), if there's one or more in the panel

                        (visual as FrameworkElement)?.Focus();
                    },
                    System.Windows.Threading.DispatcherPriority.Render);
            }
        }

        // Returns an empty rectangle rather than the visible part, so the ScrollViewer does not
        // adjust further.
        return default(Rect);
    }

    public void MouseWheelDown()
    {
        SetVerticalOffset(VerticalOffset + (ScrollLineAmount * SystemParameters.WheelScrollLines));
    }

    public void MouseWheelLeft()
    {
        SetHorizontalOffset(HorizontalOffset - (ScrollLineAmount * SystemParameters.WheelScrollLines));
    }

    public void MouseWheelRight()
    {
        SetHorizontalOffset(HorizontalOffset + (ScrollLineAmount * SystemParameters.WheelScrollLines));
    }

    public void MouseWheelUp()
    {
        SetVerticalOffset(VerticalOffset - (ScrollLineAmount * SystemParameters.WheelScrollLines));
    }

    public void PageDown()
    {
        SetVerticalOffset(VerticalOffset + ViewportHeight);
    }

    public void PageLeft()
    {
        SetHorizontalOffset(HorizontalOffset + ItemWidth);
    }

    public void PageRight()
    {
        SetHorizontalOffset(HorizontalOffset - ItemWidth);
    }

    public void PageUp()
    {
        SetVerticalOffset(VerticalOffset - ViewportHeight);
    }

    public void SetHorizontalOffset(double offset)
    {
        // Offsets changed while measuring would invalidate the measure in progress and could loop,
        // so those requests are dropped.
        if (_isInMeasure)
        {
            return;
        }

        // If the extent is smaller than the viewport the max is negative, and Math.Min then wins,
        // giving a negative offset.
        offset = RangeCoerce(offset, 0, ExtentWidth - ViewportWidth);
        _offset = new Point(offset, _offset.Y);
        InvalidateScrollInfo();
        InvalidateMeasure();
    }

    public void SetVerticalOffset(double offset)
    {
        if (_isInMeasure)
        {
            return;
        }

        offset = RangeCoerce(offset, 0, ExtentHeight - ViewportHeight);
        _offset = new Point(_offset.X, offset);
        InvalidateScrollInfo();
        InvalidateMeasure();
    }
    #endregion
    #region Methods
    private static int GetVirtualItemIndex(DependencyObject obj)
    {
        return (int)obj.GetValue(VirtualItemIndexProperty);
    }

    private static void HandleItemDimensionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        VirtualizingWrapPanel panel = d as VirtualizingWrapPanel;

        panel?.InvalidateMeasure();
    }

    private static void SetVirtualItemIndex(DependencyObject obj, int value)
    {
        obj.SetValue(VirtualItemIndexProperty, value);
    }

    /// <summary>
    /// Only the vertical offset is clamped here; after a resize that shrinks the content, a stale
    /// offset would otherwise realize items past the end.
    /// </summary>
    private void EnsureScrollOffsetIsWithinConstrains(ExtentInfo extentInfo)
    {
        _offset.Y = RangeCoerce(_offset.Y, 0, extentInfo.MaxVerticalOffset);
    }
    #endregion
    #region Layoout&Measure
    private ExtentInfo GetExtentInfo(Size viewPortSize)
    {
        if (_itemsControl == null)
        {
            return new ExtentInfo();
        }

        // Calculate how many items fit per row
        int itemsPerRow = Math.Max((int)Math.Floor(viewPortSize.Width / ItemWidth), 1);

        // Calculate how many rows we need to hold all of the items
        // Division, but rounding up
        int totalRows = (int)Math.Ceiling((double)_itemsControl.Items.Count / itemsPerRow);

        // The extent is never smaller than the viewport, so MaxVerticalOffset is never negative.
        // Example: 10 items, 3 per row, 50 high gives 4 rows, 200 tall; a 120 viewport gives max
        // offset 80.
        double extentHeight = Math.Max(totalRows * ItemHeight, viewPortSize.Height);
        double maxVerticalOffset = extentHeight - viewPortSize.Height;

        return new ExtentInfo
        {
            ItemsPerLine = itemsPerRow,
            TotalLines = totalRows,
            ExtentHeight = extentHeight,
            MaxVerticalOffset = maxVerticalOffset
        };
    }

    private ItemLayoutInfo GetLayoutInfo(Size availableSize, double itemHeight, ExtentInfo extentInfo)
    {
        if (_itemsControl == null)
        {
            return new ItemLayoutInfo();
        }

        int firstVisibleLine = (int)Math.Floor(VerticalOffset / itemHeight);

        // Starts one item before the first visible line so the neighbour of the top-left cell
        // stays realized for keyboard navigation. Example: 3 per row, offset 120, height 50: line
        // 2, first index 5.
        int firstRealizedItemIndex = Math.Max((extentInfo.ItemsPerLine * firstVisibleLine) - 1, 0);

        double firstRealizedItemLeft = ((firstRealizedItemIndex % extentInfo.ItemsPerLine) * ItemWidth) - HorizontalOffset;
        double firstRealizedLineTop = ((firstRealizedItemIndex / extentInfo.ItemsPerLine) * itemHeight) - VerticalOffset;

        // When the first realized item sits on the previous line, the first visible line starts
        // one ItemHeight lower.
        double firstVisibleLineTop = firstVisibleLine == 0 ? firstRealizedLineTop : firstRealizedLineTop + ItemHeight;

        // Calculate how many lines fit the available size
        int visibleLines = (int)Math.Ceiling((availableSize.Height - firstVisibleLineTop) / itemHeight);

        // Two extra items beyond the visible lines are realized as a margin; the Min keeps the
        // index within the item count, and an empty list gives -1 so the loop does not run.
        int lastRealizedItemIndex = Math.Min(firstRealizedItemIndex + (visibleLines * extentInfo.ItemsPerLine) + 2, _itemsControl.Items.Count - 1);

        return new ItemLayoutInfo
        {
            FirstRealizedItemIndex = firstRealizedItemIndex,
            FirstRealizedItemLeft = firstRealizedItemLeft,
            FirstRealizedLineTop = firstRealizedLineTop,
            LastRealizedItemIndex = lastRealizedItemIndex
        };
    }

    private void Initialize()
    {
        _itemsControl = ItemsControl.GetItemsOwner(this);
        _itemsGenerator = (IRecyclingItemContainerGenerator)ItemContainerGenerator;

        // Invalidate and measure to create child items
        InvalidateMeasure();
    }

    private void InvalidateScrollInfo()
    {
        if (ScrollOwner != null)
        {
            ScrollOwner.InvalidateScrollInfo();
        }
    }

    private double RangeCoerce(double value, double min, double max)
    {
        return Math.Min(Math.Max(value, min), max);
    }

    /// <summary>
    /// Every child's index is reset to -1 here; measure then reassigns indices to the ones it
    /// reuses, and RemoveRedundantChildren drops whichever stay at -1.
    /// </summary>
    private void RecycleItems(ItemLayoutInfo layoutInfo)
    {
        foreach (UIElement child in Children)
        {
            int virtualItemIndex = GetVirtualItemIndex(child);

            // Check if the current index is outside of the current view
            if (virtualItemIndex < layoutInfo.FirstRealizedItemIndex || virtualItemIndex > layoutInfo.LastRealizedItemIndex)
            {
                // Get the generator position of the current child
                GeneratorPosition generatorPosition = _itemsGenerator.GeneratorPositionFromIndex(virtualItemIndex);

                // Check if we actually got a valid position
                if (generatorPosition.Index >= 0)
                {
                    _itemsGenerator.Recycle(generatorPosition, 1);
                }
            }

            SetVirtualItemIndex(child, -1);
        }
    }

    private void RemoveRedundantChildren()
    {
        // Iterate the children of this panel
        for (int i = Children.Count - 1; i >= 0; i--)
        {
            UIElement child = Children[i];

            // If the current child wasn't used, discard it
            if (GetVirtualItemIndex(child) == -1)
            {
                base.RemoveInternalChildRange(i, 1);
            }
        }
    }

    private void UpdateScrollInfo(Size availableSize, ExtentInfo extentInfo)
    {
        _viewportSize = availableSize;
        _extentSize = new Size(availableSize.Width, extentInfo.ExtentHeight);

        InvalidateScrollInfo();
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        // For each child set its arrange rectangle as defined in the layouts
        //
        foreach (UIElement child in this.Children)
        {
            // Every child must have an entry from the last measure; a child without one throws
            // KeyNotFoundException.
            child.Arrange(ChildLayouts[child]);
        }

        return finalSize;
    }

    protected override Size MeasureOverride(Size availableSize)
    {
        if (_itemsControl == null)
        {
            return new Size(double.IsInfinity(availableSize.Width) ? 0 : availableSize.Width,
                double.IsInfinity(availableSize.Height) ? 0 : availableSize.Height);
        }

        _isInMeasure = true;

        // Reset the collection that holds the child layouts
        ChildLayouts.Clear();

        // Determine some rudimentary measurements
        ExtentInfo extentInfo = GetExtentInfo(availableSize);

        // Ensure that the current scroll position is within bounds
        EnsureScrollOffsetIsWithinConstrains(extentInfo);

        // Calculate where the first item should appear
        ItemLayoutInfo layoutInfo = GetLayoutInfo(availableSize, ItemHeight, extentInfo);

        // Recycle invisible items
        RecycleItems(layoutInfo);

        // Determine where our first item is
        GeneratorPosition startPos = _itemsGenerator.GeneratorPositionFromIndex(layoutInfo.FirstRealizedItemIndex);

        // childIndex tracks the slot in Children, which must follow the item order for the
        // generator to stay consistent.
        int childIndex = 0;
        double childLeft = layoutInfo.FirstRealizedItemLeft;
        double childTop = layoutInfo.FirstRealizedLineTop;

        // Lay out items
        using (_itemsGenerator.StartAt(startPos, GeneratorDirection.Forward, true))
        {
            for (int itemIndex = layoutInfo.FirstRealizedItemIndex; itemIndex <= layoutInfo.LastRealizedItemIndex; ++itemIndex, ++childIndex)
            {
                bool newlyRealized;

                // Get or create our child
                var child = (UIElement)_itemsGenerator.GenerateNext(out newlyRealized);
                SetVirtualItemIndex(child, itemIndex);

                if (newlyRealized)
                {
                    // Figure out if we need to insert the child at the end or somewhere in the middle
                    base.InsertInternalChild(childIndex, child);
                }
                else
                {
                    // Check if the child isn't already where it should be.
                    // This can happen after "inserting" items in the middle of the _children collection
                    if (childIndex < Children.Count)
                    {
                        if (!Equals(Children[childIndex], child))
                        {
                            var wrongChildIndex = Children.IndexOf(child);

                            if (wrongChildIndex >= 0)
                            {
                                // Move the item
                                base.RemoveInternalChildRange(wrongChildIndex, 1);
                            }

                            base.InsertInternalChild(childIndex, child);
                        }
                    }
                    else
                    {
                        // The child has already been created, let's be sure it's in the right spot
                        base.AddInternalChild(child);
                    }
                }

                // Prepare the item
                _itemsGenerator.PrepareItemContainer(child);

                // Measure the child
                child.Measure(new Size(ItemWidth, ItemHeight));

                ChildLayouts.Add(child, new Rect(childLeft, childTop, ItemWidth, ItemHeight));

                // Determine where the next child should be
                if ((childLeft + (ItemWidth * 2)) > availableSize.Width)
                {
                    // We can't fit another item in this row, so move down to the next line
                    childTop += ItemHeight;
                    // Resets to 0 rather than subtracting HorizontalOffset, so only the first line
                    // honours a horizontal offset.
                    childLeft = 0;
                }
                else
                {
                    childLeft += ItemWidth;
                }
            }
        }

        // Remove items that weren't used during this run
        RemoveRedundantChildren();

        // Update the extent and other scroll related properties
        UpdateScrollInfo(availableSize, extentInfo);

        var result = new Size(double.IsInfinity(availableSize.Width) ? 0 : availableSize.Width,
            double.IsInfinity(availableSize.Height) ? 0 : availableSize.Height);
        // The flag is cleared only on the normal path; an exception during measure would leave
        // scroll requests ignored.
        _isInMeasure = false;
        return result;
    }

    protected override void OnItemsChanged(object sender, ItemsChangedEventArgs args)
    {
        base.OnItemsChanged(sender, args);

        switch (args.Action)
        {
            case NotifyCollectionChangedAction.Remove:
            case NotifyCollectionChangedAction.Replace:
                if (args.ItemUICount > 0)
                {
                    RemoveInternalChildRange(args.Position.Index, args.ItemUICount);
                }
                break;
            case NotifyCollectionChangedAction.Move:
                if (args.ItemUICount > 0)
                {
                    RemoveInternalChildRange(args.OldPosition.Index, args.ItemUICount);
                }
                break;
        }

        // Re-measure to account for the new items
        InvalidateMeasure();
    }
    #endregion

    // External controls need information about visible children.
    public ItemLayoutInfo GetVisibleItemsRange()
    {
        // Uses the size from the last measure, so the range is stale until the next layout pass.
        return GetLayoutInfo(_viewportSize, ItemHeight, GetExtentInfo(_viewportSize));
    }

    #region Helper classes

    // Describes the visible items in one dimension
    // For virtualization we currently only need the index number of items that lay at the edge of the viewport.
    internal class ExtentInfo
    {
        public double ExtentHeight;

        public int ItemsPerLine;

        public double MaxVerticalOffset;

        public int TotalLines;
    }
    #endregion
}
