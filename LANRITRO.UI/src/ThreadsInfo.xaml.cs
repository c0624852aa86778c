/*
 * Lists the program's threads in a WPF TreeView when the screen opens. Refresh takes StackInfo's
 * threads, keeps only TaskWrapper instances and splits them by IsSpecial under the keys "threads"
 * and "specials". Each entry is shown in the form TaskWrapper.Tag gives it. UserControlContent is
 * a plain dependency property with no change callback. Menu clicks go to UiManager with the
 * clicked item's header as the action.
 */
using LANRITRO.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using LANRITRO.PlugIn;
using LANRITRO.Base.Interfaces;

namespace LANRITRO.UI
{
    ///<summary>Threads information</summary>
    public partial class ThreadsInfo : BaseUserInterfaceSimple, IIdentifiable
    {
        static Type thisType = typeof(ThreadsInfo);

        private static readonly DependencyProperty UserControlContentProperty =
        DependencyProperty.Register("UserControlContent", typeof(object), thisType);

        public object UserControlContent { get { return (object)GetValue(UserControlContentProperty); } set { SetValue(UserControlContentProperty, value); } }

        public ThreadsInfo()
        {
            InitializeComponent();
        }

        public override bool Init(object o)
        {
            base.Init(o);
            return true;
        }

        /// <summary>
        /// The tree is filled when the screen opens.
        /// </summary>
        protected override void Open()
        {
            Refresh();
        }

        private void MenuItemClick(object sender, RoutedEventArgs e)
        {
            MenuItem row = (MenuItem)sender;

            UiManager?.OnMenuActionCallSecure(new UiManager.MenuActionCallSecureEventArgs(this, row.Header as string));
        }

        private void Refresh()
        {
            // Filtering with "is" before casting with "as" keeps only real TaskWrappers, so no
            // null entries reach the IsSpecial split.
            TaskWrapper[] aresult = StackInfo.GetThreads().Where(x => x is TaskWrapper).Select(x => x as TaskWrapper).ToArray();

            Dictionary<String, Object> dresult = new Dictionary<String, Object>();

            dresult.Add("threads", aresult.Where(x => x.IsSpecial == false).Select(x => TaskWrapper.Tag(x)).ToArray());
            dresult.Add("specials", aresult.Where(x => x.IsSpecial == true).Select(x => TaskWrapper.Tag(x)).ToArray());

            // A new dictionary replaces the tree's items; the list changes only when Refresh runs,
            // which here is on Open.
            tvThreads.ItemsSource = dresult;
        }
    }
}
