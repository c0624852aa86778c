using System.Linq;
using System.Windows;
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
            ParamGroup = PropValveParamGroup;
        }

        private const string PropValveParamGroup = "PropValve";

        private static bool IsPropValveParameter(DeviceParameter parameter)
        {
            return parameter?.ParamGroup == PropValveParamGroup;
        }

        /// <summary>
        /// The layout of devices whose prop-valve pins are mapped the old way: the same panel, built
        /// in code.
        /// </summary>
        private void InitializeComponentOldKw()
        {
            var panel = new StackPanel();
            NameScope.SetNameScope(this, new NameScope());
            RegisterName("PanelPinAssignments", panel);
            Content = new ScrollViewer { Content = panel, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        }

        /// <summary>
        /// With a pin mapping that uses prop valves, only its pins are shown (V3 first, else the
        /// old one); without, every prop valve of the device.
        /// </summary>
        private void LoadPinAssignments(bool isV3PinOut, bool isOldPinOut, bool isV3Pin, bool isOldPin)
        {
            int? id = isV3PinOut || isV3Pin ? 61 : isOldPinOut || isOldPin ? 45 : (int?)null;
            if (id != null && PlvcConfigDevice.GetWithId(id.Value) is PlvcConfigPinMapping mapping)
                PinAssignment = mapping.Outputs.Concat(mapping.Inputs).Select(x => x.Value.RelParamInst as DeviceParameter).FirstOrDefault(IsPropValveParameter)?.PinAssignment;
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
