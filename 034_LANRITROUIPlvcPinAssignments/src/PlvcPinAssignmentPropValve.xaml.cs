using System.Linq;
using System.Windows.Controls;

using LANRITRO.Devices.Plvc.Base;
using LANRITRO.Devices.Plvc.Parameters;

namespace LANRITRO.UI.Plvc.PinAssignments
{
    /// <summary>
    /// This control represents the pin assignments of a device module of a svc-family device
    /// </summary>
    public partial class PlvcPinAssignmentPropValve : PlvcPinAssignmentBase
    {
        #region Construction
        public PlvcPinAssignmentPropValve() : base()
        {
        }
        /// <summary>
        /// Chooses the layout before loading assignments: the V3 layout is used only when the
        /// prop-valve parameters appear in the V3 mapping and not in the old one, for outputs or
        /// for inputs. In every other case, including neither or both mappings using them, the old
        /// layout is used.
        /// </summary>
        public override bool Init(object o)
        {
            var PinMappingV3 = PlvcConfigDevice.GetWithId(61) as PlvcConfigPinMapping;
            var PinMappingOld = PlvcConfigDevice.GetWithId(45) as PlvcConfigPinMapping;
            bool isV3Pin = PinMappingV3.Inputs.Any(x => IsPropValveParameter((DeviceParameter)x.Value.RelParamInst));
            bool isV3PinOut = PinMappingV3.Outputs.Any(x => IsPropValveParameter((DeviceParameter)x.Value.RelParamInst));
            bool isOldPin = PinMappingOld.Inputs.Any(x => IsPropValveParameter((DeviceParameter)x.Value.RelParamInst));
            bool isOldPinOut = PinMappingOld.Outputs.Any(x => IsPropValveParameter((DeviceParameter)x.Value.RelParamInst));

            if ((isV3PinOut == true && isOldPinOut == false) || (isV3Pin == true && isOldPin == false))
            {
                InitializeComponent();
            }
            else
            {
                InitializeComponentOldKw();
            }
            // All four flags are passed so the loader can tell which mapping to read from, after
            // the chosen layout has created its controls.
            LoadPinAssignments(isV3PinOut, isOldPinOut, isV3Pin, isOldPin);
            base.Init(o);
            return (true);
        }
        #endregion
    }
}
