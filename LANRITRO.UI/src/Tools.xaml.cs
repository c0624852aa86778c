using LANRITRO.Base;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;
using System.IO;
using LANRITRO.PlugIn;
using LANRITRO.UI.Menu;

namespace LANRITRO.UI
{
    /// <summary>
    /// Interaction logic for Tools.xaml
    /// </summary>
    public partial class Tools : BaseUserInterfaceSimple, Interfaces.INewDeviceRequestedEventPublisher
    {
        /// <summary>
        /// Must precede PlugInsProperty, which reads it during static initialization.
        /// </summary>
        static Type thisType = typeof(Tools);

        static DependencyProperty PlugInsProperty = DependencyProperty.Register("PlugIns", typeof(ObservableCollection<IIsVisualToolPlugIn>), thisType, new PropertyMetadata(OnPlugInsChanged));
        public ObservableCollection<IIsVisualToolPlugIn> PlugIns { get { return (ObservableCollection<IIsVisualToolPlugIn>)GetValue(PlugInsProperty); } set { SetValue(PlugInsProperty, value); } }

        /// <summary>
        /// The plug-ins of the folder Tools beside the program, where the VisualTool's build puts
        /// them, found once: the program maps their screens and menu tabs by their Guid, the list
        /// shows them.
        /// </summary>
        public static IReadOnlyList<IIsVisualToolPlugIn> Found => found.Value;

        private static readonly Lazy<List<IIsVisualToolPlugIn>> found = new Lazy<List<IIsVisualToolPlugIn>>(() => Init(System.IO.Path.Combine(AppContext.BaseDirectory, "Tools")));

        /// <summary>
        /// The menus' form of a new device (a button whose tag describes it): the plug-in's menu tab.
        /// </summary>
        public event EventHandler NewDeviceRequested;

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

            PlugIns = new ObservableCollection<IIsVisualToolPlugIn>(Found);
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

            // The plug-in's screen, mapped by its Guid (its UserInterfaceType), opens once; its
            // menu tab comes as the menus' device of that name.
            UiManager.Open(new Dictionary<string, object> { { Constants.TYPE, pitem.Guid }, { Constants.ID, pitem.Guid } });
            NewDeviceRequested?.Invoke(new Button
            {
                Tag = new List<Dictionary<string, object>>
                {
                    new Dictionary<string, object> { { AssemblyChecksums.DeviceName, pitem.Guid }, { AssemblyChecksums.ShallOpen, true }, { AssemblyChecksums.IsSimultaneously, false } },
                },
            }, EventArgs.Empty);
        }

        /// <summary>
        /// Path overload, separate from Init(object): the plug-ins of the folder (LANRITRO.PlugIn's Discovery).
        /// </summary>
        private static List<IIsVisualToolPlugIn> Init(String path)
        {
            return Discovery.Get(new[] { path });
        }
    }
}
