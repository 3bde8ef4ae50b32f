using System.Collections.Generic;
using FenviDor.Hmi;
using FenviDor.HMI.Controls;
using Xunit;

namespace FenviDor.Tests.Controls019
{
    /// <summary>The number box's range and step per data type, as DataInputBox reads them.</summary>
    public class NumericStateTests
    {
        [Fact]
        public void EachTypesLimitsReadBackAsTheNumbersTheyHold()
        {
            // A float step is read through its text: 0.01, not the float's nearest binary value.
            Assert.Equal(0.01, NumericState.GetIncrement(DataType.I));
            Assert.Equal(9999d, NumericState.GetMaximum(DataType.DW));
            Assert.Equal(99999999d, NumericState.GetMaximum(DataType.DD));
            Assert.Equal(short.MinValue, NumericState.GetMinimum(DataType.UL));
            Assert.Equal(ulong.MaxValue, NumericState.GetMaximum(DataType.ULL));
            // A type the box has no rule for has no limits.
            Assert.Throws<KeyNotFoundException>(() => NumericState.GetMaximum(DataType.LONG));
        }
    }
}
