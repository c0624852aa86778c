using System.Collections.Generic;
using System.Globalization;
using LANRITRO.ConfigurationData;
using LANRITRO.Devices.Plvc;
using LANRITRO.Devices.Plvc.Parameters;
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
        /// assign a parameter group directly; the header follows it.
        /// </summary>
        public string ParamGroup
        {
            get
            {
                return paramGroup;
            }
            set
            {
                paramGroup = value;
                PropertyChanged();
            }
        }

        /// <summary>
        /// The name the device's data give the group (a custom user interface's), else the
        /// catalogue's name of the group in the language shown, else the group itself.
        /// </summary>
        public string ParamGroupDisplayName
        {
            get
            {
                return DeviceConfiguration.Find(FilterParameter)?.Value
                    ?? PlvcBase.DeviceParamGroups?.GetByName(ParamGroup ?? "")?.TryGetDisplayName(CultureInfo.CurrentUICulture.Name)
                    ?? ParamGroup;
            }
            set
            {
                if (DeviceConfiguration.Set(LANRITRO.Base.Key.DisplayName, ParamGroup, value))
                    PropertyChanged();
            }
        }

        #endregion

        #region Methods

        protected override string GetHeader()
        {
            return ParamGroupDisplayName;
        }

        /// <summary>
        /// Overrides the DeviceBase identifier hooks: a parameter entry is identified by its
        /// group.
        /// </summary>
        protected override string GetIdentifier()
        {
            return ParamGroup;
        }

        protected override bool SetIdentifier(string value)
        {
            ParamGroup = value;
            return true;
        }

        /// <summary>
        /// What the group's screen takes: the device's and the group.
        /// </summary>
        public override Dictionary<string, object> GetParameter()
        {
            Dictionary<string, object> parameter = base.GetParameter();
            parameter[nameof(ParamGroup)] = ParamGroup;
            return parameter;
        }

        /// <summary>
        /// The device's datum that names the group.
        /// </summary>
        private bool FilterParameter(Datum p)
        {
            return p.Type == LANRITRO.Base.Key.DisplayName && p.Id == ParamGroup;
        }

        #endregion
    }
}
