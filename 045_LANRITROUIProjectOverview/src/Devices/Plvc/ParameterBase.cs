using System.Collections.Generic;
using LANRITRO.ConfigurationData;
using LANRITRO.UI.Interfaces;

namespace LANRITRO.UI.ProjectOverview.Devices.Plvc
{
    /// <summary>
    /// Represents common functionality for parameter arrays and single parameters
    /// </summary>
    public class ParameterBase : DeviceBase, IHasParamGroup
    {
        #region Variables

        /// <summary>
        /// Backing field for ParamGroup. It starts as null.
        /// </summary>
        private string paramGroup = null;

        #endregion

        #region Properties

        /// <summary>
        /// Set publicly, unlike the device properties inherited from DeviceBase, so callers can
        /// assign a parameter group directly.
        /// </summary>
        public string ParamGroup
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public string ParamGroupDisplayName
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

        protected override string GetHeader()
        {
            return null;
        }

        /// <summary>
        /// Overrides the DeviceBase identifier hooks, so identifier handling is specific to
        /// parameter entries.
        /// </summary>
        protected override string GetIdentifier()
        {
            return null;
        }

        protected override bool SetIdentifier(string value)
        {
            return true;
        }

        public override Dictionary<string, object> GetParameter()
        {
            return null;
        }

        /// <summary>
        /// Predicate over a Datum. It currently accepts every entry, so nothing is filtered out.
        /// </summary>
        private bool FilterParameter(Datum p)
        {
            return true;
        }

        #endregion
    }
}
