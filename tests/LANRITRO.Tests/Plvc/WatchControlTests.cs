using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LANRITRO.UI.Devices.Plvc.WatchControl.Model;
using LANRITRO.UI.Devices.Plvc.WatchControl.ViewModel;
using Xunit;

namespace LANRITRO.Tests.Plvc
{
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

            Assert.True(viewModel.SetParameterValueComputed("Voltage1", (short)1234, 12.34, DateTime.Now.AddSeconds(-2)));
            Assert.True(viewModel.SetParameterValueComputed("AnaTyp", (short)1, "Voltage_0_10V", DateTime.Now.AddSeconds(-2)));
            Assert.False(viewModel.SetParameterValueComputed("Voltage9", (short)1, 0.01));
            Assert.Equal(12.34, voltage.ValueComputed);

            Assert.True(viewModel.SetParameterFriendlyName("Voltage1", " Supply?unit=V"));
            Assert.Equal("Supply", viewModel.ParameterViewModels[0].DisplayName);

            viewModel.SetParameterIsSelected("AnaTyp", true);
            Assert.Equal(new[] { "AnaTyp" }, viewModel.GetParamNamesSelected());

            viewModel.Check(0);
            Assert.Null(voltage.ValueComputed);
            Assert.Equal("Voltage_0_10V", type.ValueComputed);
        }
    }
}
