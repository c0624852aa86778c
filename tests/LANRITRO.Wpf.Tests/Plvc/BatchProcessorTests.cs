using System;
using LANRITRO.UI.Plvc.BatchProcessor;
using Xunit;

namespace LANRITRO.Wpf.Tests.Plvc
{
    public class BatchProcessorTests
    {
        /// <summary>
        /// A line of a batch file gives an element (parameter, value, optional id); a line without
        /// a value or with a value that is no Int16 gives none. The next element is the first one
        /// not confirmed; the retries of an element run out at its maximum.
        /// </summary>
        [Fact]
        public void ALineOfABatchFileGivesAnElementThatIsSentUntilConfirmed()
        {
            var elements = new BatchElements
            {
                new BatchElement(" CAN_BAUD = 2".Split('=')),
                new BatchElement("NodeId=5=entry7".Split('=')),
            };
            Assert.Equal("CAN_BAUD", elements[0].Key);
            Assert.Equal((short)2, elements[0].Value);
            Assert.Equal("", elements[0].Id);
            Assert.Equal("entry7", elements[1].Id);
            Assert.Throws<IndexOutOfRangeException>(() => new BatchElement("[General]".Split('=')));
            Assert.Throws<FormatException>(() => new BatchElement("NodeId=five".Split('=')));
            Assert.Throws<OverflowException>(() => new BatchElement("NodeId=40000".Split('=')));
            Assert.Throws<FormatException>(() => new BatchElement(" =1".Split('=')));

            Assert.Same(elements[0], elements.GetNextElement());
            elements[0].Confirmed = true;
            Assert.Same(elements[1], elements.GetNextElement());
            Assert.Equal(1, elements.CountConfirmed);
            Assert.Equal(1, elements.CountNotConfirmed);

            elements[1].MaxRetries = 3;
            elements[1].Retries = 2;
            Assert.False(elements[1].RetriesExceeded);
            elements[1].Retries = 3;
            Assert.True(elements[1].RetriesExceeded);

            var pinning = new FriendlyNameElement { Command = "PIN-ASSIGNMENT", Pin0 = 3, Value = "Pump" };
            Assert.Equal("3", pinning.PinAssignment);
            Assert.Equal("Pump", pinning.FriendlyName);
        }
    }
}
