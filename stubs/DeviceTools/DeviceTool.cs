// Plain stand-in for the device tools that the build add-in (008) starts: ValneNix.exe (download, upload,
// unpack), FSGUI.exe and FCS.exe (simulator display and server), fspack.exe and 7za.exe (packers) and
// FileDecrypt.exe. Each copy records what it was asked, one line "<tool> <arguments>" appended to
// $DEVICE_TOOLS_LOG (default: device-tools.log beside the tool), and exits 0. The device side is not rebuilt;
// the packers do the archive work of the 7-Zip command lines their callers hand them, in one plain format,
// tar, whatever the archive's name or -t type: "a [-t<type>] <archive> <path>... [-p<password>]" adds folders
// (under their own name), files and wildcards to the archive (".7z" is added to a name without an extension, as
// 7-Zip does; no password is applied), "x <archive> -o<folder> [-y]" extracts it with its paths.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using ICSharpCode.SharpZipLib.Tar;

namespace DeviceTools
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var location = Assembly.GetEntryAssembly().Location;
            var tool = Path.GetFileNameWithoutExtension(location);
            var log = Environment.GetEnvironmentVariable("DEVICE_TOOLS_LOG");
            if (string.IsNullOrEmpty(log))
            {
                log = Path.Combine(Path.GetDirectoryName(location), "device-tools.log");
            }
            using (var stream = new FileStream(log, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
            using (var writer = new StreamWriter(stream))
            {
                writer.WriteLine(tool + " " + string.Join(" ", args));
            }
            if ((tool == "7za" || tool == "fspack") && args.Length > 1)
            {
                var files = args.Skip(1).Where(a => !a.StartsWith("-")).Select(LocalPath).ToList();
                var output = args.Where(a => a.StartsWith("-o")).Select(a => LocalPath(a.Substring(2))).FirstOrDefault();
                if (args[0] == "a" && files.Count > 0)
                {
                    var archive = files[0];
                    if (!args.Any(a => a.StartsWith("-t")) && Path.GetExtension(archive).Length == 0)
                    {
                        archive += ".7z";
                    }
                    Tar.Add(archive, files.Skip(1));
                }
                else if (args[0] == "x" && files.Count > 0)
                {
                    Tar.Extract(files[0], output ?? Directory.GetCurrentDirectory());
                }
            }
            return 0;
        }

        /// <summary>The callers write Windows paths; where the separator is '/', their backslashes are too.</summary>
        private static string LocalPath(string path)
        {
            return Path.DirectorySeparatorChar == '/' ? path.Replace('\\', '/') : path;
        }
    }

    /// <summary>Tar archives (SharpZipLib's): folders and files, read into memory and written whole.</summary>
    internal static class Tar
    {
        public static void Add(string archive, IEnumerable<string> paths)
        {
            var entries = File.Exists(archive) ? Read(archive) : new List<KeyValuePair<string, byte[]>>();
            foreach (var path in paths)
            {
                var dir = Path.GetDirectoryName(path);
                var name = Path.GetFileName(path);
                var matches = name.IndexOfAny(new[] { '*', '?' }) >= 0
                    ? Directory.GetFileSystemEntries(string.IsNullOrEmpty(dir) ? "." : dir, name)
                    : new[] { path };
                foreach (var match in matches)
                {
                    AddPath(entries, match, Path.GetFileName(match.TrimEnd('/', '\\')));
                }
            }
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(archive)));
            using (var stream = new TarOutputStream(File.Create(archive), Encoding.UTF8))
            {
                foreach (var entry in entries)
                {
                    var header = TarEntry.CreateTarEntry(entry.Key);
                    header.Size = entry.Value == null ? 0 : entry.Value.LongLength;
                    stream.PutNextEntry(header);
                    if (entry.Value != null)
                    {
                        stream.Write(entry.Value, 0, entry.Value.Length);
                    }
                    stream.CloseEntry();
                }
            }
        }

        private static void AddPath(List<KeyValuePair<string, byte[]>> entries, string path, string name)
        {
            entries.RemoveAll(e => e.Key == name || e.Key == name + "/");
            if (Directory.Exists(path))
            {
                entries.Add(new KeyValuePair<string, byte[]>(name + "/", null));
                foreach (var child in Directory.GetFileSystemEntries(path).OrderBy(c => c, StringComparer.Ordinal))
                {
                    AddPath(entries, child, name + "/" + Path.GetFileName(child));
                }
            }
            else if (File.Exists(path))
            {
                entries.Add(new KeyValuePair<string, byte[]>(name, File.ReadAllBytes(path)));
            }
        }

        public static void Extract(string archive, string folder)
        {
            foreach (var entry in Read(archive))
            {
                var target = Path.Combine(folder, entry.Key.TrimEnd('/').Replace('/', Path.DirectorySeparatorChar));
                if (entry.Value == null)
                {
                    Directory.CreateDirectory(target);
                    continue;
                }
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.WriteAllBytes(target, entry.Value);
            }
        }

        private static List<KeyValuePair<string, byte[]>> Read(string archive)
        {
            var entries = new List<KeyValuePair<string, byte[]>>();
            using (var stream = new TarInputStream(File.OpenRead(archive), Encoding.UTF8))
            {
                TarEntry entry;
                while ((entry = stream.GetNextEntry()) != null)
                {
                    if (entry.IsDirectory)
                    {
                        entries.Add(new KeyValuePair<string, byte[]>(entry.Name.TrimEnd('/') + "/", null));
                        continue;
                    }
                    var content = new MemoryStream();
                    stream.CopyEntryContents(content);
                    entries.Add(new KeyValuePair<string, byte[]>(entry.Name, content.ToArray()));
                }
            }
            return entries;
        }
    }
}
