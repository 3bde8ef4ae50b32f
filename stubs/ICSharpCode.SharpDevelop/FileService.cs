// Stand-in for the IDE host's ICSharpCode.SharpDevelop.FileService: one OpenedFile per file name, so
// the views of the same file share it, while a view shows it.
using System.Collections.Generic;
using ICSharpCode.Core;

namespace ICSharpCode.SharpDevelop
{
    public static class FileService
    {
        static readonly Dictionary<FileName, OpenedFile> openedFiles = new Dictionary<FileName, OpenedFile>();

        /// <summary>The open file of the name, made when it is not open yet; a new untitled file
        /// starts dirty.</summary>
        public static OpenedFile GetOrCreateOpenedFile(string fileName, bool isUntitled)
        {
            var name = new FileName(fileName);
            lock (openedFiles)
            {
                OpenedFile file;
                if (!openedFiles.TryGetValue(name, out file))
                {
                    openedFiles[name] = file = new OpenedFile(name);
                    file.IsDirty = isUntitled;
                }
                return file;
            }
        }

        /// <summary>Forgets the file once no view shows it.</summary>
        internal static void OpenedFileClosed(OpenedFile file)
        {
            lock (openedFiles)
            {
                OpenedFile kept;
                if (openedFiles.TryGetValue(file.FileName, out kept) && kept == file)
                    openedFiles.Remove(file.FileName);
            }
        }
    }
}
