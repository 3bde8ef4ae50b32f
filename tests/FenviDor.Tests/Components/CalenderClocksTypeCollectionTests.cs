using System.Linq;
using FenviDor.Components.Parts.HelpToolsPart;
using FenviDor.Hmi.Components.Parts.HelpToolsPart;
using Xunit;
using CalenderClocksTypeDto = FenviDor.Components.Parts.HelpToolsPart.CalenderClocksTypeDto;

namespace FenviDor.Tests.Components
{
    /// <summary>
    /// The calendar's clock formats (018's CalenderClocksTypeCollection) offer the time with and without seconds, in
    /// that order, and a chosen format is saved under its own name.
    /// </summary>
    public class CalenderClocksTypeCollectionTests
    {
        [Fact]
        public void TheClockFormatsAreTimeWithAndWithoutSeconds()
        {
            var formats = CalenderClocksTypeCollection.Fetch();

            Assert.Equal(new[] { CalenderClocksType.AmPmTime, CalenderClocksType.AmPmShortTime }, formats.Select(f => f.Key).ToArray());
            Assert.Equal(new[] { "HH:MM:SS", "HH:MM" }, formats.Select(f => f.Value).ToArray());
            Assert.Equal(CalenderClocksTypeDto.AmPmShortTime, CalenderClocksType.AmPmShortTime.ToDto());
            Assert.Equal(CalenderClocksType.AmPmTime, CalenderClocksTypeDto.AmPmTime.FromDto());
        }
    }
}
