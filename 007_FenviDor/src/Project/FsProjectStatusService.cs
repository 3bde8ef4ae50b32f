using System.IO;
using Torvoto.Annotations;
using DirectoryName = Torvoto.DirectoryName;

namespace FenviDor.Project
{
    /// <summary>
    /// Keeps whether a project has been prepared as a marker file in the project's folder, so the
    /// state stays with the project between sessions until it is marked not prepared again.
    /// </summary>
    public class FsProjectStatusService : IFsProjectStatusService
    {
        private const string PreparedMarkerFileName = ".prepared";

        public bool IsProjectPrepared([NotNull] DirectoryName projectDirectory)
        {
            return File.Exists(projectDirectory.CombineFile(PreparedMarkerFileName));
        }

        public void MarkProjectNotPrepared([NotNull] DirectoryName projectDirectory)
        {
            File.Delete(projectDirectory.CombineFile(PreparedMarkerFileName));
        }

        public void MarkProjectPrepared([NotNull] DirectoryName projectDirectory)
        {
            Directory.CreateDirectory(projectDirectory);
            File.WriteAllText(projectDirectory.CombineFile(PreparedMarkerFileName), string.Empty);
        }
    }
}
