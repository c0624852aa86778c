using LANRITRO.Configuration;
using LANRITRO.Devices.Plvc;
using LANRITRO.Devices.Plvc.Converters;
using Key = LANRITRO.UI.Key;
using LANRITRO.UI.Menu;
using LANRITRO.UI.Plvc.PinAssignments;
using Xunit;

namespace LANRITRO.Wpf.Tests.Plvc
{
    public class PlvcEditorAndMenuTests
    {
        /// <summary>
        /// The ratio 2 editor (high byte of the word) offers its range as computed, 0 to 100; a whole
        /// word's editor (dither frequency from the period 2 to 500 ms) the raw range converted.
        /// </summary>
        [Fact]
        public void AnIntegerEditorOffersTheRangeAsComputed()
        {
            var ratio2 = new DeviceDatum { MinValue = (short)0, MaxValue = (short)100, ValueConverter = new PwmRatio2Converter() };
            Assert.Equal(101, PlvcValueConversion.ValidValuesComputed(ratio2).Count);
            Assert.Contains(40, PlvcValueConversion.ValidValuesComputed(ratio2));

            var ditherFreq = new DeviceDatum { MinValue = (short)2, MaxValue = (short)500, ValueConverter = new DitherFreqConverter() };
            Assert.Equal(new[] { 2, 3, 4 }, PlvcValueConversion.ValidValuesComputed(ditherFreq).GetRange(0, 3));
            Assert.Equal(500, PlvcValueConversion.ValidValuesComputed(ditherFreq)[^1]);
        }

        /// <summary>
        /// The device tab's screens need the device information's levels: an operator gets the
        /// scope but not terminal, batch processor or binary transfer; an engineer all.
        /// </summary>
        [Fact]
        public void TheDeviceTabsScreensFollowTheAccessLevel()
        {
            Assert.True(PlvcViewModelCommand.CanExecute(Key.PlvcScope, AccessLevel.AllowanceOperator));
            Assert.False(PlvcViewModelCommand.CanExecute(Key.PlvcTerminal, AccessLevel.AllowanceOperator));
            Assert.False(PlvcViewModelCommand.CanExecute(Key.PlvcBatchProcessor, AccessLevel.AllowanceOperator));
            Assert.False(PlvcViewModelCommand.CanExecute(Key.PlvcTransmitBinary, AccessLevel.AllowanceMaintenance));
            Assert.True(PlvcViewModelCommand.CanExecute(Key.PlvcTransmitBinary, AccessLevel.AllowanceEngineer));
            Assert.True(PlvcViewModelCommand.CanExecute(Key.PlvcTerminal, AccessLevel.AllowanceEngineer));
            Assert.False(PlvcViewModelCommand.CanExecute(Key.PlvcScope, null));
        }
    }
}
