using System.IO;
using FenviDor.DAL;
using FenviDor.Project;
using FenviDor.Tests.Programs;
using FenviDor.Utility;
using Xunit;

namespace FenviDor.Tests.Settings
{
    /// <summary>The project's prepared state (007 FsProjectStatusService, which FsProjectService sets once the template
    /// handler has run and the new-project wizard clears): kept in the project's database, so only a database reset or
    /// marking it not prepared clears it.</summary>
    [Collection("IDE host")]
    public class ProjectStatusTests
    {
        [Fact]
        public void ThePreparedStateLivesInTheProjectsDatabaseUntilItIsReset()
        {
            var folder = MonoProcess.NewFolder();
            var project = new global::Torvoto.DirectoryName(folder);
            Assert.True(DALInit.InitDBFile(folder));
            Assert.False(new FsProjectStatusService().IsProjectPrepared(project));

            new FsProjectStatusService().MarkProjectPrepared(project);

            Assert.True(new FsProjectStatusService().IsProjectPrepared(project));
            Assert.Equal(new[] { SQLiteHelper.FileName(folder) }, Directory.GetFiles(folder, "*", SearchOption.AllDirectories));
            File.Delete(SQLiteHelper.FileName(folder));
            Assert.True(DALInit.InitDBFile(folder));
            Assert.False(new FsProjectStatusService().IsProjectPrepared(project));
            new FsProjectStatusService().MarkProjectPrepared(project);
            new FsProjectStatusService().MarkProjectNotPrepared(project);
            Assert.False(new FsProjectStatusService().IsProjectPrepared(project));
        }
    }
}
