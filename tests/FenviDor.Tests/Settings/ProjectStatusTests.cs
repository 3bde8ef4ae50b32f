using System.IO;
using FenviDor.DAL;
using FenviDor.Project;
using FenviDor.Tests.Programs;
using FenviDor.Utility;
using Xunit;

namespace FenviDor.Tests.Settings
{
    /// <summary>The project's prepared state (007 FsProjectStatusService): only a project that the new-project wizard
    /// marked not prepared (made from a template) is unprepared until FsProjectService has run the template handler on
    /// it and marks it prepared; every other project, one that an earlier version wrote included, counts as prepared,
    /// so opening it moves none of its addresses.</summary>
    [Collection("IDE host")]
    public class ProjectStatusTests
    {
        [Fact]
        public void OnlyAProjectMarkedNotPreparedIsUnprepared()
        {
            var folder = MonoProcess.NewFolder();
            var project = new global::Torvoto.DirectoryName(folder);
            Assert.True(DALInit.InitDBFile(folder));
            Assert.True(new FsProjectStatusService().IsProjectPrepared(project));

            new FsProjectStatusService().MarkProjectNotPrepared(project);

            Assert.False(new FsProjectStatusService().IsProjectPrepared(project));
            Assert.Equal(new[] { SQLiteHelper.FileName(folder) }, Directory.GetFiles(folder, "*", SearchOption.AllDirectories));
            new FsProjectStatusService().MarkProjectPrepared(project);
            Assert.True(new FsProjectStatusService().IsProjectPrepared(project));
        }
    }
}
