using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Device;
using KeyboardComSettings;
using Xunit;

namespace FenviDor.Tests.Build
{
    /// <summary>
    /// An external keyboard on a port numbered ten or more (008 KeyboardComMapper) gets that port's
    /// zero-based number, as the ports are named ("COM" + (number + 1)).
    /// </summary>
    [Collection("IDE host")]
    public class KeyboardPortTests
    {
        [Fact]
        public void AKeyboardOnATwoDigitPortGetsThatPortsZeroBasedNumber()
        {
            var context = BuildProject.OpenPanel(out _);
            var keyboard = new KeyboardModel { IsUseKeyBoard = true, PortType = KeyboardPortType.Serial, ComPort = "COM12" };

            Assert.Equal((ushort)11, keyboard.BuildComParam(context)._no);
        }
    }
}
