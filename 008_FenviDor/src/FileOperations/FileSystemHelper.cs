/*
 * Provides file-system guards that either delete a file or folder, confirm a file exists or create
 * a folder, or else raise an exception naming the path, plus a checked cast for graphic models.
 * Each guard takes its path as object and casts it to string, and the delete and create helpers
 * turn any failure inside them into an InvalidOperationException with a fixed message, dropping
 * the original exception.
 */
using System;
using System.IO;

namespace FileOperations
{
    internal static class FileSystemHelper
    {
        public static void DeleteFileOrThrow(object a)
        {
            try
            {
                if (System.IO.File.Exists((string)a))
                    System.IO.File.Delete((string)a);
                // Checks again after deleting, so a delete call that returns without removing the
                // file still counts as a failure.
                if (System.IO.File.Exists((string)a))
                    throw new System.InvalidOperationException(string.Format("Delete {0} File Failed.", a));
            }
            catch (System.Exception)
            {
                // Catches everything in the try, including the exception thrown just above and a
                // failed string cast, and rethrows it with the same message.
                throw new System.InvalidOperationException(string.Format("Delete {0} File Failed.", a));
            }
        }

        public static void EnsureZipFileExists(object a)
        {
            if (false == System.IO.File.Exists((string)a))
                throw new FileNotFoundException("Zip File Failed.", (string)a);
        }

        public static void CreateFolderOrThrow(object a)
        {
            try
            {
                if (false == System.IO.Directory.Exists((string)a))
                    System.IO.Directory.CreateDirectory((string)a);
                if (false == System.IO.Directory.Exists((string)a))
                    throw new System.InvalidOperationException(string.Format("Create Folder {0} Failed.", a));
            }
            catch (System.Exception)
            {
                throw new System.InvalidOperationException(string.Format("Create Folder {0} Failed.", a));
            }
        }

        public static void DeleteFolderOrThrow(object a)
        {
            try
            {
                // Deleting with true also removes the folder's contents, but a folder that does
                // not exist makes this throw, so the helper fails where the file delete would
                // simply do nothing.
                new System.IO.DirectoryInfo((string)a).Delete(true);
                if (System.IO.Directory.Exists((string)a))
                    throw new System.InvalidOperationException(string.Format("Delete Folder {0} Failed.", a));
            }
            catch (System.Exception)
            {
                throw new System.InvalidOperationException(string.Format("Delete Folder {0} Failed.", a));
            }
        }
    }
}
namespace GraphicExtensions
{
    internal static class GraphicModelExtensions
    {
        [Torvoto.Annotations.NotNull]
        public static T CastTo<T>([Torvoto.Annotations.NotNull] this FenviDor.Hmi.Components.IGraphicModel graphic) where T : class
        {
            if (graphic == null)
                throw new System.ArgumentNullException("graphic");
            var result = graphic as T;
            // The as cast yields null when the model is not a T, and that case is reported as
            // ArgumentNullException naming the target type.
            if (result == null)
                throw new System.ArgumentNullException("cannot convert to " + typeof(T));
            return result;
        }
    }
}
