/*
 * Code-behind for the element editor. It offers the "Group" and "Element" type choices, and when
 * the control loads it hides fields based on the bound view model's Type.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using LANRITRO.PlugIn.UiCustomDesigner.ViewModels;

namespace LANRITRO.PlugIn.UiCustomDesigner.UserControls
{
    /// <summary>
    /// ElementUserControl.xaml 的互動邏輯
    /// </summary>
    public partial class ElementUserControl : UserControl
    {
        public ElementUserControl()
        {
            InitializeComponent();
            TypeComboBox.ItemsSource=new List<String>{"Group", "Element"};
        }

        /// <summary>
        /// Visibility is decided only here, from Type as it is at load time. If DataContext is not
        /// an ElementViewModel, nothing is hidden.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (DataContext is ElementViewModel data)
            {
                // A "UserInterface" element shows only its type label, with no type choice,
                // identifier or editable box.
                if (data.Type== "UserInterface")
                {
                    TypeComboBox.Visibility=Visibility.Collapsed;
                    IdentifierBoxes.Visibility=Visibility.Collapsed;
                    IsEditableBox.Visibility=Visibility.Collapsed;
                }
                else
                {
                    TypeLabel.Visibility=Visibility.Collapsed;
                }
            }
        }
    }
}
