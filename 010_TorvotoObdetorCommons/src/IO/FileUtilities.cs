/*
 * Detects whether a file can be opened exclusively, and strips a leading UTF-8 byte order mark,
 * either into a second file or in place. The path overload of IsFileInUse wraps the path in a
 * FileInfo and delegates. Both RemoveUtf8Bom overloads read the first three bytes. They return
 * false when fewer bytes arrive or the bytes differ from Encoding.UTF8.GetPreamble(). Otherwise
 * they copy the remainder in chunks of up to 4096 bytes.
 */
using System.IO;
using System.Text;

namespace Torvoto.Obdetor.Commons.IO
{
    public static class FileUtilities
    {
        #region Method

        #region IsFileInUse

        /// <summary>
        /// file in use
        /// </summary>
        public static bool IsFileInUse(string path)
        {
            return IsFileInUse(new FileInfo(path));
        }

        /// <summary>
        /// file in use
        /// </summary>
        public static bool IsFileInUse(FileInfo file)
        {
            FileStream fileStream = null;

            try
            {
                // FileShare.None makes the open fail with IOException while any other handle is
                // open. Read-only files are opened for read access only, because asking for write
                // access on them throws UnauthorizedAccessException, which is not caught here.
                fileStream = file.Open(FileMode.Open, file.IsReadOnly ? FileAccess.Read : FileAccess.ReadWrite, FileShare.None);
            }
            catch (IOException)
            {
                // Any IOException counts as in use, including FileNotFoundException, so a missing
                // file also yields true.
                return true;
            }
            finally
            {
                (fileStream)?.Dispose();
            }

            return false;
        }

        #endregion

        #region RemoveUtf8Bom

        /// <summary>
        /// 移除文件的UTF8 BOM前缀 
        /// </summary>
        /// <param name="srcFile">源文件地址</param>
        /// <param name="destFile">目标文件地址</param>
        /// <returns>处理成功返回True，处理失败则返回False</returns>
        public static bool RemoveUtf8Bom(string srcFile, string destFile)
        {
            var newLine = new byte[4096];
            var utf8Preamble = System.Text.Encoding.UTF8.GetPreamble();

            using (var fsSrc = File.OpenRead(srcFile))
            {
                // OpenWrite does not truncate, so the destination keeps its old bytes until
                // SetLength(0) below, which runs only after the BOM check passes.
                using (var fsDest = File.OpenWrite(destFile))
                {
                    var readLen = fsSrc.Read(newLine, 0, 3);
                    if (readLen < 3)
                        return false;
                    if (newLine[0] != utf8Preamble[0] || newLine[1] != utf8Preamble[1] || newLine[2] != utf8Preamble[2])
                        return false;

                    fsDest.SetLength(0);
                    var writePos = 3;
                    while (true)
                    {
                        readLen = fsSrc.Read(newLine, 0, newLine.Length);
                        if (readLen == 0)
                            break;
                        fsDest.Write(newLine, 0, readLen);
                        if (readLen < newLine.Length)
                            break;
                        writePos += readLen;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 移除文件的UTF8 BOM前缀
        /// </summary>
        /// <param name="srcFile">源文件地址</param>
        /// <returns>处理成功返回True，处理失败则返回False</returns>
        public static bool RemoveUtf8Bom(string srcFile)
        {
            var newLine = new byte[4096];
            var utf8Preamble = System.Text.Encoding.UTF8.GetPreamble();

            using (var fs = File.Open(srcFile, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                var readLen = fs.Read(newLine, 0, 3);
                if (readLen < 3)
                    return false;
                if (newLine[0] != utf8Preamble[0] || newLine[1] != utf8Preamble[1] || newLine[2] != utf8Preamble[2])
                    return false;

                // writePos is the source offset of the next chunk. Each chunk is written three
                // bytes earlier, overwriting the BOM, and the position then moves back to the next
                // unread byte.
                var writePos = 3;
                while (true)
                {
                    readLen = fs.Read(newLine, 0, newLine.Length);
                    if (readLen == 0)
                        break;
                    fs.Seek(writePos - 3, SeekOrigin.Begin);
                    fs.Write(newLine, 0, readLen);
                    fs.Seek(writePos + readLen, SeekOrigin.Begin);
                    if (readLen < newLine.Length)
                        break;
                    writePos += readLen;
                }
                // Cuts off the three stale trailing bytes left by the shift. For a 10-byte file
                // (BOM plus 7 bytes), the 7 bytes are written at 0 and the length becomes 3+7-3 =
                // 7. A file holding only the BOM ends at 3+0-3 = 0.
                fs.SetLength(writePos + readLen - 3);
            }

            return true;
        }
        #endregion

        #endregion
    }
}
