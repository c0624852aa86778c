/*
 * Represents one parameter as a selectable tree view item, with its identifier, group, pin
 * assignment, display text and colour held as dependency properties. Changes to ParamGroup,
 * PinAssignment or AJ71_Index rebuild the tooltip from the group and pin assignment. Changes to
 * IsChecked raise SelectEvent or UnSelectEvent through PublishSelectEvent, the same path that
 * TriggerSelectEvent and TriggerUnSelectEvent use. ToXElement writes the item as a Parameter
 * element with a one-based index. The list extension builds an item, attaches both handlers and
 * appends it.
 */
using LANRITRO.Base.Interfaces;
using LANRITRO.UI.Interfaces;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LANRITRO.UI.Base;

namespace LANRITRO.UI.ProjectOverview.Scope {
    /// <summary>
    /// Interaktionslogik für ParamName.xaml
    /// </summary>
    public partial class ParamName : TreeViewItem, IHasGetParameter, IHasIdentifier, IHasTriggerSelectEvent, IHasTriggerUnSelectEvent, ISelectableByUser, IToXElement, IUpdateable {

        public event EventHandler SelectEvent;
        public event EventHandler UnSelectEvent;
        /// <summary>
        /// Owner type shared by every dependency property registration below.
        /// </summary>
        static readonly Type thisType = typeof(ParamName);

        public static readonly DependencyProperty ParamGroupProperty
          = DependencyProperty.Register
          (nameof(ParamGroup), typeof(string), thisType
            , new PropertyMetadata(OnParamGroupChanged));
        public string ParamGroup {
            get => (string)GetValue(ParamGroupProperty);
            set => SetValue(ParamGroupProperty, value);
        }
        static void OnParamGroupChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            ParamName _this = (ParamName)d;
            // When PinAssignment is null, adding null to the string leaves just the group. For
            // example, group "Inputs" with pin "X1" gives "Inputs. Pin assignments: X1", and with
            // no pin it gives "Inputs".
            _this.ToolTip = _this.ParamGroup + (_this.PinAssignment != null ? ". Pin assignments: " + _this.PinAssignment : null);
        }

        public static readonly DependencyProperty PinAssignmentProperty
          = DependencyProperty.Register
          (nameof(PinAssignment), typeof(string), thisType
            , new PropertyMetadata(OnPinAssignmentChanged));
        public string PinAssignment {
            get => (string)GetValue(PinAssignmentProperty);
            set => SetValue(PinAssignmentProperty, value);
        }
        static void OnPinAssignmentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            ParamName _this = (ParamName)d;
            // Uses the same formula as the group callback, so the tooltip is the same whichever of
            // the two properties was set last.
            _this.ToolTip = _this.ParamGroup + (_this.PinAssignment != null ? ". Pin assignments: " + _this.PinAssignment : null);
        }

        public static readonly DependencyProperty IdentifierProperty
          = DependencyProperty.Register
          (nameof(Identifier), typeof(string), thisType
            , new PropertyMetadata(OnIdentifierChanged));
        public string Identifier {
            get => (string)GetValue(IdentifierProperty);
            set => SetValue(IdentifierProperty, value);
        }
        static void OnIdentifierChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            ParamName _this = (ParamName)d;
        }

        public static readonly DependencyProperty DisplayNameProperty
          = DependencyProperty.Register
          (nameof(DisplayName), typeof(string), thisType
            , new PropertyMetadata(OnDisplayNameChanged));
        public string DisplayName {
            get => (string)GetValue(DisplayNameProperty);
            set => SetValue(DisplayNameProperty, value);
        }
        static void OnDisplayNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
        }

        public static readonly DependencyProperty AJ71_IndexProperty
          = DependencyProperty.Register
          (nameof(AJ71_Index), typeof(int?), thisType
            , new PropertyMetadata(OnAJ71_IndexChanged));
        public int? AJ71_Index {
            get => (int?)GetValue(AJ71_IndexProperty);
            set => SetValue(AJ71_IndexProperty, value);
        }
        static void OnAJ71_IndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            ParamName _this = (ParamName)d;
            // AJ71_Index is not part of the text, but changing it still rebuilds the tooltip and
            // so replaces any tooltip that was assigned directly.
            _this.ToolTip = _this.ParamGroup + (_this.PinAssignment != null ? ". Pin assignments: " + _this.PinAssignment : null);
        }

        public static readonly DependencyProperty ParamHeaderProperty
          = DependencyProperty.Register
          (nameof(ParamHeader), typeof(ParamHeader), thisType
            , new PropertyMetadata(OnParamHeaderChanged));
        public ParamHeader ParamHeader {
            get => (ParamHeader)GetValue(ParamHeaderProperty);
            set => SetValue(ParamHeaderProperty, value);
        }
        static void OnParamHeaderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            ParamName _this = (ParamName)d;
        }

        public static readonly DependencyProperty IsCheckedProperty
          = DependencyProperty.Register
          (nameof(IsChecked), typeof(bool), thisType
            , new PropertyMetadata(OnIsCheckedChanged));
        public bool IsChecked {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }
        /// <summary>
        /// Checking the parameter selects it, unchecking unselects it.
        /// </summary>
        static void OnIsCheckedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            ParamName _this = (ParamName)d;
            // WPF calls this only when the value actually changes. Setting IsChecked to its
            // current value, including false on a new item, raises no event.
            _this.PublishSelectEvent((bool)e.NewValue);
        }

        public static readonly DependencyProperty BrushProperty
          = DependencyProperty.Register
          (nameof(Brush), typeof(SolidColorBrush), thisType
            , new PropertyMetadata(OnBrushChanged));
        public SolidColorBrush Brush {
            get => (SolidColorBrush)GetValue(BrushProperty);
            set => SetValue(BrushProperty, value);
        }
        static void OnBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            ParamName _this = (ParamName)d;
        }

        public static readonly DependencyProperty DisplayContentProperty
          = DependencyProperty.Register
          (nameof(DisplayContent), typeof(string), thisType
            , new PropertyMetadata(OnDisplayContentChanged));
        public string DisplayContent
        {
            get => (string)GetValue(DisplayContentProperty);
            set => SetValue(DisplayContentProperty, value);
        }
        static void OnDisplayContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ParamName _this = (ParamName)d;
        }

        /// <summary>
        /// User selection is the same as the checkbox state.
        /// </summary>
        public bool IsSelectedByUser => IsChecked;

        public ParamName() {
            InitializeComponent();
        }

        /// <summary>
        /// Only the identifier and check state are reported. Other properties such as ParamGroup or
        /// DisplayName are not included.
        /// </summary>
        public Dictionary<string, object> GetParameter() {
            return new Dictionary<string, object>() {
                    { "Identifier", Identifier },
                    { "IsChecked", IsChecked },
                };
        }

        public void Update(object o) {
        }

        /// <summary>
        /// Raises the event without changing IsChecked, so listeners can be told of a selection
        /// that the check state does not show.
        /// </summary>
        public void TriggerSelectEvent() {
            PublishSelectEvent(true);
        }

        public void TriggerUnSelectEvent() {
            PublishSelectEvent(false);
        }

        /// <summary>
        /// The null-conditional invoke means a missing subscriber is skipped without error.
        /// </summary>
        void PublishSelectEvent(bool isSelected) {
            if (isSelected)
                SelectEvent?.Invoke(this, new EventArgs());
            else
                UnSelectEvent?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Index 0 is written as 1.
        /// </summary>
        public XElement ToXElement() =>
          ToXElement(0);

        /// <summary>
        /// Wraps Identifier in its own element. The overload below lets a caller pass a different
        /// element in its place.
        /// </summary>
        public XElement ToXElement(int index) {
            XElement identifier = new XElement(XNames.Identifier, Identifier);
            return ToXElement(index, identifier);
        }

        /// <summary>
        /// Children are written in a fixed order: Index (index + 1), ShowActualValues (IsChecked),
        /// the supplied element, then Comment (DisplayName). For example, index 2 produces Index 3.
        /// </summary>
        public XElement ToXElement(int index, XElement element) {
            XElement name = new XElement(XNames.Parameter
              , new XElement(XNames.Index, index + 1)
              , new XElement(XNames.ShowActualValues, IsChecked)
              , element
              , new XElement(XNames.Comment, DisplayName)
              );
            return name;
        }
    }
}

namespace LANRITRO.UI.ProjectOverview.Scope {
    public static class ParamNameExtensions {
        /// <summary>
        /// Only identifier, pin assignment, group and the two handlers are required. The index,
        /// tooltip and display name default to null.
        /// </summary>
        public static void Add(this List<ParamName> paramNames
          , string identifier
          , string pinAssignment
          , string paramGroup
          , EventHandler eventHandlerSelectEvent
          , EventHandler eventHandlerUnSelectEvent
          , int? aj71_Index = null
          , string tooltip = null
          , string displayName = null) {

            // While the initializer runs, the property callbacks compute the tooltip from the
            // group and pin assignment. Setting AJ71_Index to a non-null value computes it once
            // more.
            ParamName tviParameterName = new ParamName() {
                Identifier = identifier,
                ParamGroup = paramGroup,
                PinAssignment = pinAssignment,
                DisplayName = displayName,
                AJ71_Index = aj71_Index,
            };
            // Applied after the initializer so an explicit tooltip replaces the computed one. A
            // later change to ParamGroup, PinAssignment or AJ71_Index would overwrite it again.
            if (tooltip != null)
                tviParameterName.ToolTip = tooltip;
            // Handlers are attached after construction, and IsChecked keeps its default of false
            // here, so no event is raised while the item is built.
            tviParameterName.SelectEvent += eventHandlerSelectEvent;
            tviParameterName.UnSelectEvent += eventHandlerUnSelectEvent;
            // The item is appended to the caller's list. Adding it to a tree is left to the
            // caller.
            paramNames.Add(tviParameterName);
        }
    }
}
