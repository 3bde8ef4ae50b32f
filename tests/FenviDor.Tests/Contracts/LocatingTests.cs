using System.Collections.Generic;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using Xunit;

namespace FenviDor.Tests.Contracts
{
    /// <summary>Finding a component again from the frames that led to it.</summary>
    public class LocatingTests
    {
        [Fact]
        public void SessionPopsOverTheFramesDownToTheComponent()
        {
            var project = new object();
            var window = new object();
            var components = new List<object>();
            var component = new object();
            var address = new object();
            var session = new LocatingSession(new List<LocationStackFrame>
            {
                new LocationStackFrame(project, "Windows", null),
                new LocationStackFrame(window, "Components", project),
                new LocationStackFrame(component, 0, components),
                new LocationStackFrame(address, "ReadAddress", component),
            }, null);

            Assert.Same(project, session.Origin.Value);
            Assert.Same(address, session.Pop().Value);
            Assert.True(session.TryPopOver(component));
            Assert.Same(window, session.Peek().Value);
            Assert.True(session.TryPopOver(address));
            Assert.Equal(2, session.Count);
            Assert.False(session.TryPopOver(new object()));
            Assert.Same(window, session.PopToLast(f => f.Value == window).Value);
            Assert.Same(project, session.Peek().Value);
            Assert.Same(project, session.PopToLast(f => true).Value);
            Assert.True(session.IsEmpty);
        }

        [Fact]
        public void ALocationRebuiltFromASearchResultMatchesTheTableFrames()
        {
            var windows = new IdentityLocationFrame("Windows");
            var root = new Location().AppendNew(windows);
            var location = root.AppendNew(new TabItemLocationFrame("NormalInfo")).AppendNew(new IndexLocationFrame(2));
            var again = new Location().AppendNew(new IdentityLocationFrame("Windows"))
                .AppendNew(new TabItemLocationFrame("NormalInfo")).AppendNew(new IndexLocationFrame(2));

            Assert.Single(root.Frames);
            Assert.True(location.Frames[0] == windows);
            Assert.False(location.Frames[1] == new IdentityLocationFrame("NormalInfo"));
            Assert.Equal(location, again);
            Assert.Equal("IdentityLocationFrame:Windows", location.Frames[0].ToString());
            Assert.Equal("Windows - NormalInfo - 3", location.GetDescription());
            Assert.Contains(new IdentityLocationFrame("Windows"), new Dictionary<IdentityLocationFrame, int> { { windows, 1 } }.Keys);
        }
    }
}
