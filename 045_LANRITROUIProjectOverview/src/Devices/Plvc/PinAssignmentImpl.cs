using LANRITRO.ConfigurationData;
using System;
using System.Collections.Generic;
using LANRITRO.UI.Interfaces;

namespace LANRITRO.UI.ProjectOverview.Devices.Plvc
{
    /// <summary>
    /// Represents common functionality for parameter arrays and single parameters
    /// </summary>
    public partial class PinAssignmentImpl : ParameterBase, IHasPinAssignment
    {
        #region Variables

        /// <summary>
        /// Backing field for PinAssignment. It starts as null.
        /// </summary>
        private string pinAssignment = null;

        #endregion

        #region Properties

        public string PinAssignment
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// The protected setter means remarks can only be assigned from this class or a subclass.
        /// The assignment and display name, by contrast, are publicly settable.
        /// </summary>
        public string PinAssignmentRemarks
        {
            get
            {
                return null;
            }
            protected set
            {
            }
        }

        public string PinAssignmentDisplayName
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// InitializeComponent comes from PinAssignmentImpl.xaml. It requires the partial class and
        /// the XAML x:Class to stay in sync.
        /// </summary>
        public PinAssignmentImpl()
        {
            InitializeComponent();
        }

        public override Dictionary<string, object> GetParameter()
        {
            return null;
        }

        /// <summary>
        /// Overrides ParameterBase again, so pin entries resolve identifiers with their own logic.
        /// </summary>
        protected override string GetIdentifier()
        {
            return null;
        }

        protected override bool SetIdentifier(string value)
        {
            return true;
        }

        protected override string GetHeader()
        {
            return null;
        }

        protected override void ProcessUpdateEvent(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The remarks filter and the pin-assignment filter both accept every Datum, so the two
        /// filters currently select the same entries.
        /// </summary>
        private bool FilterRemarksParameter(Datum p)
        {
            return true;
        }

        private bool FilterPinAssignmentParameter(Datum p)
        {
            return true;
        }


    }
    #endregion
}
