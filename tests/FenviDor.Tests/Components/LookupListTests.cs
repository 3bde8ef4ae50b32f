using System.Linq;
using FenviDor.Components.DataSource;
using Xunit;

namespace FenviDor.Tests.Components
{
    /// <summary>The property panels' combo lists (027 DataSource).</summary>
    public class LookupListTests
    {
        [Fact]
        public void ThePulseWidthsRunFromATenthToOneAndAHalfSecondsInTenths()
        {
            var widths = PulseWidthCollection.Fetch();

            Assert.Equal(15, widths.Count);
            Assert.Equal(0.1, widths.First().Key, 6);
            Assert.Equal(1.5, widths.Last().Key, 6);
            Assert.Equal(0.7.ToString("0.0"), widths[6].Value);
            Assert.All(widths.Zip(widths.Skip(1), (a, b) => b.Key - a.Key), step => Assert.Equal(0.1, step, 6));
        }
    }
}
