using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using Xunit;

namespace FenviDor.Tests.Components
{
    /// <summary>
    /// Values that 027's function-key and word switch pages (no keyboard function, no logic operation, the add/subtract
    /// action) and numeric font page (zero-fill display modes) name are saved under their own names and read back, and
    /// the older values keep theirs.
    /// </summary>
    public class SwitchAndNumericPageEnumTests
    {
        [Fact]
        public void NoKeyboardFunctionAndTheZeroFillModesRoundTrip()
        {
            Assert.Equal(SwitchKeyboardFuncTypeDto.None, SwitchKeyboardFuncType.None.ToDto());
            Assert.Equal(SwitchKeyboardFuncType.None, SwitchKeyboardFuncTypeDto.None.FromDto());
            Assert.Equal(SwitchKeyboardFuncType.MapKeyboard, SwitchKeyboardFuncType.MapKeyboard.ToDto().FromDto());
            Assert.Equal(SwitchLogicMode.Never, SwitchLogicMode.Never.ToDto().FromDto());
            Assert.Equal(SwitchActionType.Quit, SwitchActionType.Quit.ToDto().FromDto());
            Assert.Equal(SwitchActionType.ConstSet, SwitchActionType.ConstSet.ToDto().FromDto());
            foreach (var mode in new[] { OperationAttrib.NonNumeric, OperationAttrib.LeftZero, OperationAttrib.RightZero, OperationAttrib.ZeroFilled, OperationAttrib.CodedChange })
            {
                Assert.Equal(mode.ToString(), mode.ToDto().ToString());
                Assert.Equal(mode, mode.ToDto().FromDto());
            }
        }
    }
}
