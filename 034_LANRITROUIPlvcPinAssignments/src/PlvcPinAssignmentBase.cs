using LANRITRO.Base;
using LANRITRO.Communication.Protocol;
using LANRITRO.Connection;
using LANRITRO.Configuration;
using LANRITRO.ConfigurationData;
using LANRITRO.Controller;
using LANRITRO.Devices;
using LANRITRO.Devices.Plvc;
using LANRITRO.Devices.Plvc.Plvc.Parameters;
using LANRITRO.Devices.Plvc.Transceiver;
using LANRITRO.Log;
using LANRITRO.PropertyGridModel;
using LANRITRO.UI;
using LANRITRO.UI.Devices.Plvc.UserInterfaces;
using log4net;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace LANRITRO.UI.Plvc.PinAssignments
{
    public partial class PlvcPinAssignmentBase : PlvcUserInterfaceBase
    {
        /// <summary>
        /// Backed by a dependency property so XAML can bind or style it. It is registered without
        /// metadata, so its default is Visibility.Visible, the enum's zero value.
        /// </summary>
        public Visibility DataGridVisibility
        {
            get => (Visibility)GetValue(DataGridVisibilityProperty);
            set => SetValue(DataGridVisibilityProperty, value);
        }

        public InfoField InfoField
        {
            get => (InfoField)GetValue(InfoFieldProperty);
            set => SetValue(InfoFieldProperty, value);
        }

        private static void OnInfoFieldChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        public UserControl InfoFieldDevice
        {
            get => (UserControl)GetValue(InfoFieldDeviceProperty);
            set => SetValue(InfoFieldDeviceProperty, value);
        }

        private static void OnInfoFieldDeviceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Forwards to the InfoField element, so InfoField must be set before InfoFieldHeight or
        /// InfoFieldWidth is read or written, or a NullReferenceException follows.
        /// </summary>
        public double InfoFieldHeight
        {
            get { return InfoField.Height; }
            set { InfoField.Height = value; }
        }

        public double InfoFieldWidth
        {
            get { return InfoField.Width; }
            set { InfoField.Width = value; }
        }

        public override bool Init(object o)
        {
            return true;
        }

        protected override void EventHandler_DeviceData_ValueChanged(object sender, EventArgs e)
        {

        }
        protected void EventHandler_PinAssignment_DisplayNameChanged(object sender, EventArgs e)
        {

        }

        protected void EventHandler_InfoField_RemarksChanged(object sender, EventArgs e)
        {

        }

        public PlvcPinAssignmentBase()
        {

        }
        /// <summary>
        /// Runs once for the type, before any instance exists, so all screens share these
        /// registrations. The names passed must match the CLR property names or XAML bindings miss
        /// them.
        /// </summary>
        static PlvcPinAssignmentBase()
        {
            thisType = typeof(PlvcPinAssignmentBase);
            DataGridVisibilityProperty = DependencyProperty.Register("DataGridVisibility", typeof(Visibility), thisType);
            InfoFieldProperty = DependencyProperty.Register("InfoField", typeof(InfoField), thisType, new PropertyMetadata(OnInfoFieldChanged));
            InfoFieldDeviceProperty = DependencyProperty.Register("InfoFieldDevice", typeof(UserControl), thisType, new PropertyMetadata(OnInfoFieldDeviceChanged));
        }
    }
}
