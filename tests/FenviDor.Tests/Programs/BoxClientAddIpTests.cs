using System;
using System.ComponentModel;
using Torvoto.Box.Client.Desktop;
using Xunit;

namespace FenviDor.Tests.Programs
{
    /// <summary>
    /// The "addip" mode of the Box Client through its helper: App itself derives from WPF's Application, which
    /// Mono lacks, so its Main does not load here.
    /// </summary>
    public class BoxClientAddIpTests
    {
        [Fact]
        public void AnUnknownInterfaceGivesWin32ErrorNotFound()
        {
            var error = Assert.Throws<Win32Exception>(() => NetworkInterfaceHelper.AddIPAddress("no such interface", "10.254.253.1", 24));

            Assert.Equal(1168, error.NativeErrorCode);
        }

        [Fact]
        public void BadAddressOrPrefixLengthIsRefusedBeforeAnyAdapterIsTouched()
        {
            Assert.Throws<FormatException>(() => NetworkInterfaceHelper.AddIPAddress("lo", "10.254.253.x", 24));
            Assert.Throws<ArgumentOutOfRangeException>(() => NetworkInterfaceHelper.AddIPAddress("lo", "10.254.253.1", 33));
        }
    }
}
