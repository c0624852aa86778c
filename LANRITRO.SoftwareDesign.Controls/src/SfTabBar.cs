/*
 * A TabControl whose tabs sit in a template ScrollViewer with left and right overflow buttons as
 * template parts. A button's first click scrolls 90 units with a 300 ms animation, and further
 * clicks before the mouse button is released scroll 4 units at once. Selecting a tab scrolls it
 * clear of the overflow buttons. Animated scrolls run a storyboard on the HorizontalOffset
 * dependency property, whose callback forwards each value to the ScrollViewer, and the last
 * requested offset in _currentDesiredPosition decides which overflow buttons are visible.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Input;

namespace LANRITRO.SoftwareDesign.Controls
{
    [TemplatePart(Name = PartScrollViewerName, Type = typeof(ScrollViewer))]
    [TemplatePart(Name = PartStackPanelName, Type = typeof(StackPanel))]
    [TemplatePart(Name = PartTabOverFlowLeftName, Type = typeof(SfTabOverflow))]
    [TemplatePart(Name = PartTabOverFlowRightName, Type = typeof(SfTabOverflow))]
    public class SfTabBar : TabControl
    {
        static SfTabBar()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SfTabBar), new FrameworkPropertyMetadata(typeof(SfTabBar)));
        }

        /// <summary>
        /// Distance of the first, animated click on an overflow button.
        /// </summary>
        private const double ScrollAnimationOffset = 90d;
        /// <summary>
        /// Distance of each further click that arrives while the button is still held, applied
        /// without animation.
        /// </summary>
        private const double ScrollClickOffset = 4d;

        private const string PartScrollViewerName = "PART_ScrollViewer";
        private const string PartStackPanelName = "PART_StackPanel";
        private const string PartTabOverFlowLeftName = "PART_LeftOverflowButton";
        private const string PartTabOverFlowRightName = "PART_RightOverflowButton";

        /// <summary>
        /// ScrollViewer.HorizontalOffset is read-only and cannot be animated, so the storyboard
        /// animates this property and the callback passes each value to ScrollToHorizontalOffset.
        /// </summary>
        private static readonly DependencyProperty HorizontalOffsetProperty = DependencyProperty.Register(nameof(HorizontalOffset), typeof(double), typeof(SfTabBar),
            new PropertyMetadata(0d, OnHorizontalOffsetChanged));

        /// <summary>
        /// Last clamped target offset, from 0 to ScrollableWidth; overflow button visibility reads
        /// this, not the live scroll position.
        /// </summary>
        private double _currentDesiredPosition;

        private DoubleAnimation _horizontalAnimation;

        /// <summary>
        /// True after an overflow click until a left mouse-up on a button or a button becomes
        /// hidden; chooses between the animated step and the small step.
        /// </summary>
        private bool _isTabOverflowButtonPressed;

        private ScrollViewer _scrollViewer;

        private StackPanel _stackPanel;

        private Storyboard _storyboard;

        private SfTabOverflow _tabOverflowLeft;

        private SfTabOverflow _tabOverflowRight;

        public double HorizontalOffset
        {
            get => (double)GetValue(HorizontalOffsetProperty);
            set => SetValue(HorizontalOffsetProperty, value);
        }

        private static void OnHorizontalOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var scrollViewer = (SfTabBar)d;
            var value = (double)e.NewValue;

            scrollViewer._scrollViewer?.ScrollToHorizontalOffset(value);
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // SfTab items serve as their own tabs; any other item is wrapped in the container
            // TabControl creates by default.
            return item is SfTab;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _storyboard = new Storyboard();
            _horizontalAnimation = new DoubleAnimation
            {
                Duration = new Duration(TimeSpan.FromMilliseconds(300))
            };
            _currentDesiredPosition = 0d;
            _isTabOverflowButtonPressed = false;

            // All four parts must exist in the template: the handlers below use them without null
            // checks.
            _scrollViewer = GetTemplateChild(PartScrollViewerName) as ScrollViewer;
            _tabOverflowRight = GetTemplateChild(PartTabOverFlowRightName) as SfTabOverflow;
            _tabOverflowLeft = GetTemplateChild(PartTabOverFlowLeftName) as SfTabOverflow;
            _stackPanel = GetTemplateChild(PartStackPanelName) as StackPanel;

            _scrollViewer.Loaded += (_, _) => UpdateVisibilityOverflowButtons();
            _scrollViewer.ScrollChanged += (_, _) => UpdateVisibilityOverflowButtons();

            _tabOverflowLeft.Click += LeftOverflowButtonClick;
            _tabOverflowRight.Click += RightOverflowButtonClick;
            _tabOverflowLeft.PreviewMouseLeftButtonUp += ResetIsTabOverflowButtonPressed;
            _tabOverflowRight.PreviewMouseLeftButtonUp += ResetIsTabOverflowButtonPressed;
            _tabOverflowRight.IsVisibleChanged += TabOverFlowButtonVisibilityChanged;
            _tabOverflowLeft.IsVisibleChanged += TabOverFlowButtonVisibilityChanged;
            // Marking the request handled stops it reaching the ScrollViewer, so a tab getting
            // focus or selection does not make it jump; OnSelectionChanged does that scrolling
            // itself with animation.
            _stackPanel.RequestBringIntoView += StackPanel_RequestBringIntoView;
        }

        private void TabOverFlowButtonVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A hidden button cannot receive the mouse-up that clears the flag, so hiding one
            // resets it; otherwise the next click would take the 4-unit branch without animation.
            if ((bool)e.NewValue)
            {
                return;
            }

            _isTabOverflowButtonPressed = false;
        }

        private void ResetIsTabOverflowButtonPressed(object sender, MouseButtonEventArgs e)
        {
            _isTabOverflowButtonPressed = false;
        }

        private void RightOverflowButtonClick(object sender, RoutedEventArgs e)
        {
            if (_isTabOverflowButtonPressed)
            {
                ScrollHorizontallyByOffset(ScrollClickOffset);
            }
            else
            {
                ScrollHorizontallyByOffset(ScrollAnimationOffset, true);
            }

            // Set after scrolling, so the first click of each press takes the animated branch.
            _isTabOverflowButtonPressed = true;
        }

        private void LeftOverflowButtonClick(object sender, RoutedEventArgs e)
        {
            if (_isTabOverflowButtonPressed)
            {
                ScrollHorizontallyByOffset(-ScrollClickOffset);
            }
            else
            {
                ScrollHorizontallyByOffset(-ScrollAnimationOffset, true);
            }

            _isTabOverflowButtonPressed = true;
        }

        private void StackPanel_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            e.Handled = true;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);

            if (e.AddedItems.Count == 0 || _scrollViewer == null || _tabOverflowLeft == null || _tabOverflowRight == null)
            {
                return;
            }

            // The selected item's container is used. Its position is measured relative
            // to the whole bar.
            var item = e.AddedItems[0] as SfTab ?? ItemContainerGenerator.ContainerFromItem(e.AddedItems[0]) as FrameworkElement;
            if (item == null)
            {
                return;
            }
            var point = item.TranslatePoint(new Point(), this);
            if (point.X <= _tabOverflowLeft.ActualWidth)
            {
                // Negative offset equal to how far the tab reaches under the left button: X 10
                // with a 24-wide button scrolls by -14.
                ScrollHorizontallyByOffset((point.X - _tabOverflowLeft.ActualWidth), true);
            }
            else if (point.X + item.ActualWidth >= ActualWidth - _tabOverflowRight.ActualWidth)
            {
                // Positive overshoot past the right button: bar 400 wide, button 24, tab at X 350
                // and 80 wide gives 430 - 376 = 54. A tab ending exactly at the edge yields 0,
                // which ScrollHorizontallyByOffset ignores.
                ScrollHorizontallyByOffset((point.X + item.ActualWidth) - (ActualWidth - _tabOverflowRight.ActualWidth), true);
            }
        }

        private void ScrollHorizontallyByOffset(double offset, bool withAnimation = false)
        {
            if (offset == 0d)
            {
                return;
            }

            // Starts from the live offset, which mid-animation is its intermediate value, then
            // clamps to [0, ScrollableWidth]: offset 50 plus step 90 with ScrollableWidth 100
            // gives 140, stored as 100.
            _currentDesiredPosition = _scrollViewer.HorizontalOffset + offset;
            if (_currentDesiredPosition < 0)
            {
                _currentDesiredPosition = 0d;
            }
            else
            {
                if (_currentDesiredPosition > _scrollViewer.ScrollableWidth)
                {
                    _currentDesiredPosition = _scrollViewer.ScrollableWidth;
                }
            }

            if (withAnimation)
            {
                AnimateToOffset(_currentDesiredPosition);
            }
            else
            {
                _scrollViewer.ScrollToHorizontalOffset(_currentDesiredPosition);
            }
        }

        private void AnimateToOffset(double offset)
        {
            _horizontalAnimation.From = _scrollViewer.HorizontalOffset;
            _horizontalAnimation.To = offset;

            // Target and property are set on each call; clearing the children keeps a single
            // animation in the storyboard, and Begin replaces one still running from the previous
            // call.
            Storyboard.SetTarget(_horizontalAnimation, this);
            Storyboard.SetTargetProperty(_horizontalAnimation, new PropertyPath(HorizontalOffsetProperty));

            _storyboard.Children.Clear();
            _storyboard.Children.Add(_horizontalAnimation);

            _storyboard.Begin();
        }

        private void UpdateVisibilityOverflowButtons()
        {
            // Hidden rather than Collapsed keeps each button's space in the layout, so its
            // ActualWidth stays usable by OnSelectionChanged.
            _tabOverflowLeft.Visibility = (_currentDesiredPosition > 0d) ? Visibility.Visible : Visibility.Hidden;
            _tabOverflowRight.Visibility = _currentDesiredPosition < _scrollViewer.ScrollableWidth ? Visibility.Visible : Visibility.Hidden;
        }
    }
}
