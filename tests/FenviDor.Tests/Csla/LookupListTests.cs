using System;
using System.Linq;
using FenviDor.HMI;
using Xunit;

namespace FenviDor.Tests.Csla
{
    /// <summary>The project's lookup lists, fetched through the data portal with and without criteria.</summary>
    public class LookupListTests
    {
        [Fact]
        public void AlarmGroupsAreFetchedWithTheCriteriaTheirFetchMethodTakes()
        {
            var pairs = Enumerable.Range(0, 33).Select(i => i * 10).ToArray();

            var named = AlertAndEventGroupItems.Fetch(pairs);
            var plain = AlertAndEventGroupItems.Fetch();

            Assert.Equal(32, named.Count);
            Assert.Equal("第5组[50]", named.Value(5));
            Assert.Equal("第5组", plain.Value(5));
            Assert.Equal(32, plain.Key("第32组"));
        }

        [Fact]
        public void AFetchedLookupListCannotBeChangedByItsUsers()
        {
            var list = BuzzerTimeCollection.Fetch();

            Assert.True(list.ContainsKey(50));
            Assert.Throws<NotSupportedException>(() => list.RemoveAt(0));
        }
    }
}
