using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LANRITRO.UI.Devices.Plvc.WatchControl.Model;
using LANRITRO.UI.Devices.Plvc.WatchControl.ViewModel;
using Xunit;

namespace LANRITRO.Tests.Plvc
{
    /// <summary>
    /// This class is not in the Plvc collection, so xUnit may run it alongside other classes.
    /// </summary>
    public class WatchControlTests
    {
        /// <summary>
        /// A pin assignment passes values and friendly names on to its parameters by name; its
        /// check drops a value older than the parameter's timeout.
        /// </summary>
        [Fact]
        public void APinAssignmentUpdatesItsParametersByName()
        {
            var voltage = new Parameter { Name = "Voltage1", TimeOutInMs = 1000 };
            var type = new Parameter { Name = "AnaTyp" };
            var viewModel = new PinAssignmentViewModel
            {
                Model = new PinAssignment { Name = "AI1", Parameters = new List<Parameter> { voltage, type } },
                ParameterViewModels = new ObservableCollection<ParameterViewModel> { new ParameterViewModel(voltage), new ParameterViewModel(type) },
            };

            // Both values are stamped 2 s in the past, older than Voltage1's 1000 ms timeout.
            // AnaTyp has no timeout set.
            Assert.True(viewModel.SetParameterValueComputed("Voltage1", (short)1234, 12.34, DateTime.Now.AddSeconds(-2)));
            Assert.True(viewModel.SetParameterValueComputed("AnaTyp", (short)1, "Voltage_0_10V", DateTime.Now.AddSeconds(-2)));
            // An unknown name changes nothing and returns false.
            Assert.False(viewModel.SetParameterValueComputed("Voltage9", (short)1, 0.01));
            Assert.Equal(12.34, voltage.ValueComputed);

            // The friendly name is trimmed and its ?unit=V suffix dropped, so " Supply?unit=V"
            // shows as Supply.
            Assert.True(viewModel.SetParameterFriendlyName("Voltage1", " Supply?unit=V"));
            Assert.Equal("Supply", viewModel.ParameterViewModels[0].DisplayName);

            viewModel.SetParameterIsSelected("AnaTyp", true);
            Assert.Equal(new[] { "AnaTyp" }, viewModel.GetParamNamesSelected());

            // Check drops Voltage1's 2 s old value and keeps AnaTyp's.
            viewModel.Check(0);
            Assert.Null(voltage.ValueComputed);
            Assert.Equal("Voltage_0_10V", type.ValueComputed);
        }

        /// <summary>
        /// The device's tree takes values by parameter name into every pin assignment, tells the
        /// screen what the user checks and expands, names its groups by the localizer, and is the
        /// same tree for the same controller.
        /// </summary>
        [Fact]
        public void TheDeviceTreeHandsValuesToItsParametersAndTellsWhatTheUserDoes()
        {
            var device = new Device
            {
                Name = "Plvc 4",
                ParamGroups = new List<ParamGroup>
                {
                    new ParamGroup { Name = "AnalogInput", PinAssignments = new List<PinAssignment>
                    {
                        new PinAssignment { Name = "AI1", Parameters = new List<Parameter> { new Parameter { Name = "Voltage1" }, new Parameter { Name = "AnaTyp" } } },
                        new PinAssignment { Name = "AI2", Parameters = new List<Parameter> { new Parameter { Name = "Voltage2" } } },
                    } },
                    new ParamGroup { Name = "Info" },
                },
            };
            var selected = new List<Tuple<string, bool>>();
            var expanded = new List<string>();
            // The pool returns one view model per key, as the Same assertion below shows.
            var viewModel = LANRITRO.Base.Pool<DeviceViewModel>.Get("plvc-watch");
            viewModel.Device = device;
            viewModel.OnIsSelectedChanged = (name, isSelected) => selected.Add(Tuple.Create(name, isSelected));
            viewModel.OnIsExpandedChanged = (kind, name, isExpanded) => expanded.Add($"{kind} {name} {isExpanded}");
            // The localizer names only Info. Its null for AnalogInput leaves the group's own name
            // shown.
            viewModel.Localizer = name => name == "Info" ? "Information" : null;

            Assert.Same(viewModel, LANRITRO.Base.Pool<DeviceViewModel>.Get("plvc-watch"));
            Assert.Equal(new[] { "AnalogInput", "Information" }, viewModel.ParamGroupViewModels.Select(g => g.DisplayName));
            // A value reaches a parameter in any pin assignment, here the one in the second
            // assignment, AI2.
            Assert.True(viewModel.SetParameterValueComputed("Voltage2", (short)500, 5.0, DateTime.Now));
            Assert.False(viewModel.SetParameterValueComputed("Voltage9", (short)1, 0.01, null));
            Assert.Equal(5.0, viewModel.ParamGroupViewModels[0].PinAssignmentViewModels[1].ParameterViewModels[0].ValueComputed);

            // Only the user's changes call back. Selecting AnaTyp reports (AnaTyp, true), and each
            // expansion reports its kind, name and state.
            viewModel.ParamGroupViewModels[0].PinAssignmentViewModels[0].ParameterViewModels[1].IsSelected = true;
            viewModel.ParamGroupViewModels[0].IsExpanded = true;
            viewModel.ParamGroupViewModels[0].PinAssignmentViewModels[1].IsExpanded = true;
            Assert.Equal(new[] { Tuple.Create("AnaTyp", true) }, selected);
            Assert.Equal(new[] { "ParamGroup AnalogInput True", "PinAssignment AI2 True" }, expanded);
            Assert.Equal(new[] { "AnaTyp" }, viewModel.GetParamNamesSelected());

            // After Dispose the callbacks no longer fire, so collapsing every group leaves only
            // the two earlier entries.
            viewModel.Dispose();
            viewModel.ParamGroupViewModels.ToList().ForEach(g => g.IsExpanded = false);
            Assert.Equal(2, expanded.Count);
        }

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
            // The setting is turned on before the Device is replaced, so the test checks that it
            // carries over to the new tree.
            viewModel.SetIsVisibleUnSelected(true);

            viewModel.Device = Model();

            // The new tree's pin and parameter must be visible even though neither is selected.
            PinAssignmentViewModel pin = viewModel.ParamGroupViewModels.Single().PinAssignmentViewModels.Single();
            Assert.True(pin.IsVisible);
            Assert.True(pin.ParameterViewModels.Single().IsVisible);
        }
    }
}
