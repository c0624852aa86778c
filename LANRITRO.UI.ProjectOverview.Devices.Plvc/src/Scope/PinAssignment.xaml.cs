/*
 * Groups ParamName items under one tree node and acts on them by their Identifier: it can rename a
 * child's comment text or set its check state, and its header check box checks or unchecks every
 * child at once. Each change of a child's IsChecked goes through that child's own change callback,
 * which raises its SelectEvent or UnSelectEvent, so the handlers wired when the child was built
 * hear about bulk changes one child at a time. GetParameter adds nothing of its own.
 */
using LANRITRO.Base.Interfaces;
using System;
using System.Windows;
using System.Windows.Controls;
using LANRITRO.UI.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace LANRITRO.UI.ProjectOverview.Scope {
    /// <summary>
    /// Interaktionslogik für PinAssignment.xaml
    /// </summary>
    public partial class PinAssignment : TreeViewItem, IHasGetParameter, IHasIdentifier
      , IHasTriggerSelectEvent, IHasTriggerUnSelectEvent, IUpdateable {

        /// <summary>
        /// Owner type passed to every DependencyProperty.Register below, so each property is
        /// registered on PinAssignment.
        /// </summary>
        static readonly Type thisType = typeof(PinAssignment);

        public static readonly DependencyProperty ParamGroupProperty
          = DependencyProperty.Register
          (nameof(ParamGroup), typeof(string), thisType
            , new PropertyMetadata(OnParamGroupChanged));
        public string ParamGroup {
            get => (string)GetValue(ParamGroupProperty);
            set => SetValue(ParamGroupProperty, value);
        }
        /// <summary>
        /// Unlike on ParamName, a ParamGroup change here touches no tooltip and is not passed on to
        /// the children.
        /// </summary>
        static void OnParamGroupChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            PinAssignment _this = (PinAssignment)d;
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
            PinAssignment _this = (PinAssignment)d;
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

        public static readonly DependencyProperty HeaderCheckBoxProperty
          = DependencyProperty.Register
          (nameof(HeaderCheckBox), typeof(CheckBox), thisType
            , new PropertyMetadata(OnHeaderCheckBoxChanged));
        public CheckBox HeaderCheckBox {
            get => (CheckBox)GetValue(HeaderCheckBoxProperty);
            set => SetValue(HeaderCheckBoxProperty, value);
        }
        static void OnHeaderCheckBoxChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
        }

        public PinAssignment() {
            InitializeComponent();
        }

        /// <summary>
        /// The parameter of the id among the items, else null.
        /// </summary>
        public ParamName GetParamName(string parameterid) =>
            Items.OfType<ParamName>().FirstOrDefault(p => p.Identifier == parameterid);

        /// <summary>
        /// False when the parameter is not among the items.
        /// </summary>
        public bool SetParameterFriendlyName(string paramname, string friendlyname)
        {
            // FirstOrDefault yields null when no child matches, and the type pattern fails on
            // null, so a missing id returns false. With duplicate identifiers only the first
            // matching child is renamed.
            if (!(GetParamName(paramname) is ParamName paramName))
                return false;
            paramName.DisplayName = friendlyname;
            return true;
        }

        public bool SetParameterIsChecked(string paramname, bool isChecked)
        {
            if (!(GetParamName(paramname) is ParamName paramName))
                return false;
            // WPF runs the child's change callback only when the value really changes, so setting
            // true on an already checked child raises no SelectEvent.
            paramName.IsChecked = isChecked;
            return true;
        }

        /// <summary>
        /// Returns an empty dictionary, so this entry adds no keys to any parameter set.
        /// </summary>
        public Dictionary<string, object> GetParameter() {
            return new Dictionary<string, object>() {
              };
        }

        public void Update(object o) {
        }

        /// <summary>
        /// Checking the header box routes to TriggerSelectEvent; unchecking goes to
        /// TriggerUnSelectEvent below: every parameter of the pin assignment is checked or
        /// unchecked, and tells it.
        /// </summary>
        private void CheckBoxOnChecked(object sender, RoutedEventArgs routedEventArgs) {
            TriggerSelectEvent();
        }

        private void CheckBoxOnUnchecked(object sender, RoutedEventArgs routedEventArgs) {
            TriggerUnSelectEvent();
        }

        public void TriggerSelectEvent() {
            // OfType skips items that are not ParamName. Each child whose state flips raises its
            // own SelectEvent, so with three unchecked children the handlers run three times;
            // children already checked stay silent.
            foreach (var paramName in Items.OfType<ParamName>())
                paramName.IsChecked = true;
        }

        public void TriggerUnSelectEvent() {
            // Mirrors TriggerSelectEvent: only children that were checked raise UnSelectEvent.
            foreach (var paramName in Items.OfType<ParamName>())
                paramName.IsChecked = false;
        }
    }
}
