using System;
using Torvoto.Infrastructure.EnterpriseLibrary;
using VariableTagBuildLibrary;
using Xunit;

namespace FenviDor.Tests.Build
{
    /// <summary>
    /// The build's variable-tag service (008's VariableTagBuildLibraryService), which the address resolver calls for a
    /// variable-tag address: the tags of an index pattern are kept per device in its static tagNamesByPosition, which the
    /// build then hands to the table of tags to remove.
    /// </summary>
    [Collection("IDE host")]
    public class VariableTagCacheTests
    {
        [Fact]
        public void ADeviceWhoseIndexPatternsAreCachedGetsItsTableOfTagNames()
        {
            DependencyResolverStartup.Start();
            var device = Guid.NewGuid();
            new VariableTagBuildLibraryService().CacheTagNamesForIndexPosition(null, device);
            Assert.Empty(VariableTagBuildLibraryService.tagNamesByPosition[device]);
        }
    }
}
