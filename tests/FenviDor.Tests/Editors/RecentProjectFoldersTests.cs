using System;
using System.IO;
using System.Linq;
using FenviDor.Wizard;
using ICSharpCode.Core;
using Xunit;

namespace FenviDor.Tests.Editors
{
    /// <summary>The new-project wizard's recent folders (006 HistoryLocationCollection), kept in the user's settings folder.</summary>
    public class RecentProjectFoldersTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "editors-history-" + Guid.NewGuid().ToString("N"));

        public RecentProjectFoldersTests()
        {
            Directory.CreateDirectory(_dir);
            PropertyService.InitializeService(Path.Combine(_dir, "config"), "FenviDorProperties");
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        private string Folder(string name)
        {
            var path = Path.Combine(_dir, name);
            Directory.CreateDirectory(path);
            return path;
        }

        [Fact]
        public void TheLastUsedFolderComesFirstAndGoneFoldersAreDropped()
        {
            var a = Folder("a");
            var b = Folder("b");
            var gone = Folder("gone");

            var history = HistoryLocationCollection.LoadFromConfigFile(false);
            Assert.Single(history);
            history.AddLocation(gone);
            history.AddLocation(a);
            history.AddLocation(b);
            history.AddLocation(a);
            Directory.Delete(gone);

            var reloaded = HistoryLocationCollection.LoadFromConfigFile(false);
            Assert.Equal(new[] { a, b }, reloaded);
            Assert.Empty(HistoryLocationCollection.LoadFromConfigFile(true).Intersect(new[] { a, b }));
        }
    }
}
