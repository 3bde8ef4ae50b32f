using System.Collections.Generic;
using System.IO;
using Xunit;

namespace FenviDor.Tests.Programs
{
    public class IpsetSetSubIpTests
    {
        private static readonly string Ipset = Path.Combine(MonoProcess.TestBin, "ipset.exe");

        [Fact]
        public void SetSubIpOnAnInterfaceIndexReturnsTheStatusOfAddIPAddress()
        {
            // No interface has this index: AddIPAddress answers ERROR_DEV_NOT_EXIST (55).
            var code = MonoProcess.Run(Ipset, "setsubip 10.254.253.1 255.255.255.0 99999", new Dictionary<string, string>(), out var output);

            Assert.Equal(0, code);
            Assert.Equal("return 55", output.Trim());
        }

        [Fact]
        public void SetSubIpWithoutMaskFails()
        {
            var code = MonoProcess.Run(Ipset, "setsubip 10.254.253.1", new Dictionary<string, string>(), out var output);

            Assert.Equal(255, code); // -1, as a Linux exit status
            Assert.Contains("IndexOutOfRangeException", output);
        }
    }
}
