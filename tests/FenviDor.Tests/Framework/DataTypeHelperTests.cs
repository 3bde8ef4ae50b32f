using FenviDor.Hmi;
using Xunit;

namespace FenviDor.Tests.Framework
{
    /// <summary>
    /// 007's data-type helper: a recipe limit stored as a whole number is shown with the item's decimal
    /// places (the project updater writes InputMaxValue/InputMinValue so).
    /// </summary>
    public class DataTypeHelperTests
    {
        [Fact]
        public void WholeLimitsGetTheirDecimalPointAndFloatsTheirFixedDigits()
        {
            Assert.Equal("123.45", ((object)12345).HmiProject_SetDecimalBit(2, DataType.Int32));
            Assert.Equal("0.05", ((object)5).HmiProject_SetDecimalBit(2, DataType.UInt16));
            Assert.Equal("-0.05", ((object)(-5)).HmiProject_SetDecimalBit(2, DataType.Int16));
            Assert.Equal("42", ((object)42).HmiProject_SetDecimalBit(0, DataType.Int32));
            Assert.Equal(1.5m.ToString("F2"), ((object)1.5).HmiProject_SetDecimalBit(2, DataType.Float));
        }

        [Fact]
        public void HexAndBinaryTypesCountTheirWordBits()
        {
            Assert.Equal(16, DataType.Hex16.HmiProject_GetBit());
            Assert.Equal(16, DataType.Binary16.HmiProject_GetBit());
            Assert.Equal(32, DataType.Hex32.HmiProject_GetBit());
            Assert.Equal(32, DataType.Binary32.HmiProject_GetBit());
        }
    }
}
