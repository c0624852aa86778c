using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LANRITRO.SoftwareDesign.Infrastructure.Contracts;
using LANRITRO.SoftwareDesign.Infrastructure.Mvvm;

namespace LANRITRO.SoftwareDesign.Controls
{
    /// <summary>
    /// Dialog shown over the window (see DialogService.CurrentDialog): header, content and up to two
    /// buttons. The confirming button (OK unless set) closes it with true, the cancelling one with
    /// false; a button without content is not shown.
    /// </summary>
    public class SfDialog : ContentControl, IDialog
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(nameof(Header), typeof(object), typeof(SfDialog), new PropertyMetadata(null));

        public static readonly DependencyProperty ConfirmContentProperty = DependencyProperty.Register(nameof(ConfirmContent), typeof(object), typeof(SfDialog), new PropertyMetadata("OK"));

        public static readonly DependencyProperty CancelContentProperty = DependencyProperty.Register(nameof(CancelContent), typeof(object), typeof(SfDialog), new PropertyMetadata(null));

        static SfDialog()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SfDialog), new FrameworkPropertyMetadata(typeof(SfDialog)));
        }

        public SfDialog()
        {
            ConfirmCommand = new DelegateCommand<object>(_ => Close(true));
            CancelCommand = new DelegateCommand<object>(_ => Close(false));
        }

        public event EventHandler<bool?> Closed;

        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public object ConfirmContent
        {
            get => GetValue(ConfirmContentProperty);
            set => SetValue(ConfirmContentProperty, value);
        }

        public object CancelContent
        {
            get => GetValue(CancelContentProperty);
            set => SetValue(CancelContentProperty, value);
        }

        public ICommand ConfirmCommand { get; }

        public ICommand CancelCommand { get; }

        /// <summary>Closes the dialog with the result; null means no decision.</summary>
        public void Close(bool? result) => Closed?.Invoke(this, result);
    }

    /// <summary>
    /// Dialog that shows work in progress and has no buttons; whoever shows it closes it.
    /// </summary>
    public class SfDialogWaitIndicator : SfDialog
    {
        static SfDialogWaitIndicator()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SfDialogWaitIndicator), new FrameworkPropertyMetadata(typeof(SfDialogWaitIndicator)));
        }
    }
}
