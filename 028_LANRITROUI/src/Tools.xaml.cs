using LANRITRO.Base;
using LANRITRO.Tools;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;
using System.IO;
using LANRITRO.Base.DatabaseNew;
using LANRITRO.PlugIn;

namespace LANRITRO.UI
{
    /// <summary>
    /// Interaction logic for Tools.xaml
    /// </summary>
    public partial class Tools : BaseUserInterfaceSimple
    {
        /// <summary>
        /// Must precede PlugInsProperty, which reads it during static initialization.
        /// </summary>
        static Type thisType = typeof(Tools);

        static DependencyProperty PlugInsProperty = DependencyProperty.Register("PlugIns", typeof(ObservableCollection<IIsVisualToolPlugIn>), thisType, new PropertyMetadata(OnPlugInsChanged));
        public ObservableCollection<IIsVisualToolPlugIn> PlugIns { get { return (ObservableCollection<IIsVisualToolPlugIn>)GetValue(PlugInsProperty); } set { SetValue(PlugInsProperty, value); } }

        private static void OnPlugInsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public Tools()
        {
            InitializeComponent();
        }

        public override bool Init(Object o)
        {
            base.Init(o);

            return true;
        }

        protected override void EventHandler_UiManager_FocusChanged(object sender, EventArgs e)
        {

        }


        private void EventHandler_ListView_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Ignores double-clicks unless the sender is a ListView whose selected item is a
            // plug-in.
            IIsVisualToolPlugIn pitem = (sender as System.Windows.Controls.ListView)?.SelectedItem as IIsVisualToolPlugIn;
            if (pitem == null)
                return;

            // The plug-in is initialized before its window is built; the window receives only the
            // plug-in's type, not this instance.
            pitem?.ToolMInit(null);

            UserInterfaceToolWindow w = new UserInterfaceToolWindow(pitem.GetType());
        }

        /// <summary>
        /// Path overload, separate from Init(object); the name filter is rooted in the same folder
        /// as path.
        /// </summary>
        private IEnumerable<IIsVisualToolPlugIn> Init(String path)
        {
            return LANRITRO.PlugIn.BaseBoot.INIT<IIsVisualToolPlugIn>(path, System.IO.Path.Combine(path, PlugInFilter.NAMEFILTERVIRTUALALL)); 
        }
    }
}
