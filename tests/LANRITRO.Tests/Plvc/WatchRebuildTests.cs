using System.Collections.Generic;
using System.Linq;
using LANRITRO.UI.Devices.Plvc.WatchControl.Model;
using LANRITRO.UI.Devices.Plvc.WatchControl.ViewModel;
using Xunit;

namespace LANRITRO.Tests.Plvc
{
    public class WatchRebuildTests
    {
        /// <summary>
        /// A tree built anew (another role, culture or a reconnect) shows unselected parameters as
        /// the watch does.
        /// </summary>
        [Fact]
        public void ARebuiltTreeShowsUnselectedParametersAsTheWatch()
        {
            static Device Model() => new Device
            {
                ParamGroups = new List<ParamGroup>
                {
                    new ParamGroup { Name = "AnalogInput", PinAssignments = new List<PinAssignment> { new PinAssignment { Name = "AI1", Parameters = new List<Parameter> { new Parameter { Name = "Voltage1" } } } } },
                },
            };
            var viewModel = new DeviceViewModel { Device = Model() };
            viewModel.SetIsVisibleUnSelected(true);

            viewModel.Device = Model();

            PinAssignmentViewModel pin = viewModel.ParamGroupViewModels.Single().PinAssignmentViewModels.Single();
            Assert.True(pin.IsVisible);
            Assert.True(pin.ParameterViewModels.Single().IsVisible);
        }
    }
}
