using System;
using System.IO;

namespace FenviDor.Project
{
    /// <summary>
    /// Marks a project as open: while it is locked, a lock file beside the project file is held open with no
    /// sharing, so the project can't be opened a second time. The lock file's name leaves out the project file's
    /// extension, so Save As (which copies the root file whose name holds it) can't take the lock for the project.
    /// </summary>
    public sealed class ProjectLock
    {
        private const string LockExtension = ".lock";

        private readonly string _lockFileName;

        private FileStream _lock;

        public ProjectLock(string projectFileName)
        {
            if (projectFileName == null)
            {
                throw new ArgumentNullException("projectFileName");
            }
            _lockFileName = Path.ChangeExtension(projectFileName, LockExtension);
        }

        /// <summary>
        /// Whether the project is open, here or in another instance.
        /// </summary>
        public static bool IsLocked(string projectFileName)
        {
            var lockFileName = Path.ChangeExtension(projectFileName, LockExtension);
            if (!File.Exists(lockFileName))
            {
                return false;
            }
            try
            {
                using (new FileStream(lockFileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                }
                return false;
            }
            catch (IOException)
            {
                return true;
            }
        }

        public void Lock()
        {
            if (_lock == null)
            {
                _lock = new FileStream(_lockFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
            }
        }

        public void ReleaseLock()
        {
            if (_lock == null)
            {
                return;
            }
            _lock.Dispose();
            _lock = null;
            File.Delete(_lockFileName);
        }
    }
}
