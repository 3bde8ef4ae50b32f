using System.IO;
using System.Linq;
using Torvoto.Core;
using Xunit;

namespace FenviDor.Tests.Torvoto
{
    public class ArchiveTests
    {
        [Fact]
        public void RoundTripsATreeWithItsParentLinksAndSharedObjects()
        {
            var root = new ParentBase();
            var folder = new ParentBase();
            var leaf = new ChildBase();
            var other = new ChildBase();
            root.AddChild(folder);
            root.AddChild(other);
            folder.AddChild(leaf);

            var stream = new MemoryStream();
            var writer = Archive.NewForWrite(stream);
            writer.Write(root);
            writer.Write(leaf);
            writer.Writer.Flush();

            stream.Position = 0;
            var reader = Archive.NewForRead(stream);
            var copy = (ParentBase)reader.ReadIArchivable();
            var copiedLeaf = reader.ReadIArchivable();

            Assert.NotSame(root, copy);
            Assert.Null(copy.Parent);
            Assert.Equal(2, copy.ChildCount);
            var copiedFolder = Assert.IsType<ParentBase>(copy.ChildAt(0));
            Assert.IsType<ChildBase>(copy.ChildAt(1));
            Assert.Same(copy, copiedFolder.Parent);
            Assert.Same(copy, copy.ChildAt(1).Parent);
            Assert.Same(copiedFolder, copiedFolder.ChildAt(0).Parent);
            // An object written twice comes back as the one object.
            Assert.Same(copiedFolder.ChildAt(0), copiedLeaf);
        }

        [Fact]
        public void RoundTripsServiceConfigsWithTheirStringsByReference()
        {
            var configs = Enumerable.Range(0, 3).Select(i => new ServiceConfig
            {
                ServiceName = "Service" + i,
                ServiceTypeName = "FenviDor.LanguageCodeService, FenviDor",
                MethodName = "GetCurrentLanguage"
            }).ToList();

            var stream = new MemoryStream();
            var writer = Archive.NewForWrite(stream);
            configs.Serialize<ServiceConfig>(writer);
            writer.Writer.Flush();

            stream.Position = 0;
            var read = new System.Collections.Generic.List<ServiceConfig>();
            read.Serialize<ServiceConfig>(Archive.NewForRead(stream));

            Assert.Equal(configs.Select(c => c.ServiceName), read.Select(c => c.ServiceName));
            Assert.All(read, c => Assert.Equal("FenviDor.LanguageCodeService, FenviDor", c.ServiceTypeName));
            Assert.All(read, c => Assert.Equal("GetCurrentLanguage", c.MethodName));
        }
    }
}
