using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using Xunit;

namespace FenviDor.Tests.ipset
{
    public class IpsetProgramTests
    {
        private static readonly Assembly Ipset = Assembly.Load("ipset");

        [Fact]
        public void TooFewArgumentsPrintsUsageAndReturnsOne()
        {
            var code = ProgramRunner.Run(Ipset, new[] { "querystatus" }, out var output, out _);

            Assert.Equal(1, code);
            Assert.Contains("usage: ", output);
            Assert.Contains("setsubip <ip> <mask> [interface description to match]", output);
            Assert.Contains("querystatus <interface description>", output);
        }

        [Fact]
        public void QueryStatusOfAnExistingAdapterReturnsItsStatus()
        {
            var nic = NetworkInterface.GetAllNetworkInterfaces().First();

            var code = ProgramRunner.Run(Ipset, new[] { "querystatus", nic.Description }, out var output, out _);

            Assert.Equal((int)nic.OperationalStatus, code);
            Assert.Equal(nic.OperationalStatus.ToString(), output.Trim());
        }

        [Fact]
        public void QueryStatusOfAMissingAdapterReturnsZero()
        {
            var code = ProgramRunner.Run(Ipset, new[] { "querystatus", "no adapter has this description" }, out var output, out _);

            Assert.Equal(0, code);
            Assert.Equal("0", output.Trim());
        }
    }
}
