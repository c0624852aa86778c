using System.Runtime.CompilerServices;

namespace LANRITRO.UI.Menu
{
    /// <summary>
    /// Interaction logic for MenuTabPlvcBatchProcessor.xaml
    /// </summary>
    public partial class MenuTabPlvcBatchProcessor : MenuTabPlvcBase
    {
        /// <summary>
        /// Class for LANRITRO.UI.Menu PLVC BatchProcessor element, that provides all informations about connection, batchprocessor type, and loaded properties
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MenuTabPlvcBatchProcessor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Overrides the base header separately, so the batch processor tab's caption does not
        /// depend on MenuTabPlvcBase.GetHeader.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override string GetHeader()
        {
            return "Batch Processor";
        }

        protected override string UserInterfaceKey => Key.PlvcBatchProcessor;
    }
}
