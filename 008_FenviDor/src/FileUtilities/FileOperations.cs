/*
 * Wraps File and Directory calls on a path passed as object and cast to string, and turns failures
 * into an InvalidOperationException whose message names the path. Each create or delete checks the
 * disk afterwards instead of trusting the call alone.
 */
using System;
using System.IO;

namespace FileManagement
{
    static class FileOperations
    {
        /// <summary>
        /// A missing file counts as success. The second Exists check catches a delete that returned
        /// but left the file, and the catch rewraps every exception, including that one and a
        /// failed cast, with the same message.
        /// </summary>
        public static void DeleteFile(object path)
        {
            try
            {
                if (File.Exists((string)path))
                {
                    File.Delete((string)path);
                }

                if (File.Exists((string)path))
                {
                    throw new InvalidOperationException((string.Format("Delete {0} File Failed.", path)));
                }

            }
            catch (Exception)
            {
                throw new InvalidOperationException((string.Format("Delete {0} File Failed.", path)));
            }
        }

        public static void EnsureFileExists(object path)
        {
            // This check is not inside a try, so a non-string path surfaces as
            // InvalidCastException instead of being wrapped.
            if (!File.Exists((string)path))
            {
                throw new FileNotFoundException("Zip File Failed.", (string)path);
            }
        }

        public static void CreateDirectory(object path)
        {
            try
            {
                if (!Directory.Exists((string)path))
                {
                    Directory.CreateDirectory((string)path);
                }

                if (Directory.Exists((string)path))
                {
                    return;
                }

                throw new InvalidOperationException((string.Format("Create Folder {0} Failed.", path)));
            }
            catch (Exception)
            {
                throw new InvalidOperationException((string.Format("Create Folder {0} Failed.", path)));
            }

        }

        public static void DeleteDirectory(object path)
        {
            try
            {
                var directory = new DirectoryInfo((string)path);
                // Delete(true) removes the contents recursively and throws on a folder that does
                // not exist, so unlike DeleteFile a missing folder ends as a failure.
                directory.Delete(true);

                if (Directory.Exists((string)path))
                {
                    throw new InvalidOperationException((string.Format("Delete Folder {0} Failed.", path)));
                }
            }
            catch (Exception)
            {
                throw new InvalidOperationException((string.Format("Delete Folder {0} Failed.", path)));
            }
        }
    }
}
