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

    /// <summary>Tar (ustar) archives: folders and files, read into memory and written whole.</summary>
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
            using (var stream = File.Create(archive))
            {
                foreach (var entry in entries)
                {
                    WriteEntry(stream, entry.Key, entry.Value);
                }
                stream.Write(new byte[1024], 0, 1024);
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
            var data = File.ReadAllBytes(archive);
            for (var offset = 0; offset + 512 <= data.Length && data[offset] != 0;)
            {
                var name = Text(data, offset, 100);
                var prefix = Text(data, offset + 345, 155);
                var size = Convert.ToInt64(Text(data, offset + 124, 12).Trim(), 8);
                var type = (char)data[offset + 156];
                var full = prefix.Length > 0 ? prefix + "/" + name : name;
                offset += 512;
                if (type == '5')
                {
                    entries.Add(new KeyValuePair<string, byte[]>(full.TrimEnd('/') + "/", null));
                }
                else
                {
                    var content = new byte[size];
                    Array.Copy(data, offset, content, 0, size);
                    entries.Add(new KeyValuePair<string, byte[]>(full, content));
                }
                offset += (int)((size + 511) / 512 * 512);
            }
            return entries;
        }

        private static void WriteEntry(Stream stream, string name, byte[] content)
        {
            var header = new byte[512];
            var prefix = string.Empty;
            var bytes = Encoding.UTF8.GetByteCount(name);
            if (bytes > 100)
            {
                var split = name.LastIndexOf('/', name.Length - 2);
                while (split > 0 && Encoding.UTF8.GetByteCount(name.Substring(split + 1)) > 100)
                {
                    split = name.LastIndexOf('/', split - 1);
                }
                if (split <= 0 || Encoding.UTF8.GetByteCount(name.Substring(0, split)) > 155)
                {
                    throw new PathTooLongException("Too long for a tar entry: " + name);
                }
                prefix = name.Substring(0, split);
                name = name.Substring(split + 1);
            }
            Put(header, 0, name);
            Put(header, 100, content == null ? "0000755" : "0000644");
            Put(header, 108, "0000000");
            Put(header, 116, "0000000");
            Put(header, 124, Convert.ToString(content == null ? 0 : content.LongLength, 8).PadLeft(11, '0'));
            Put(header, 136, Convert.ToString(DateTimeOffset.UtcNow.ToUnixTimeSeconds(), 8).PadLeft(11, '0'));
            header[156] = (byte)(content == null ? '5' : '0');
            Put(header, 257, "ustar");
            Put(header, 263, "00");
            Put(header, 345, prefix);
            for (var i = 148; i < 156; i++)
            {
                header[i] = (byte)' ';
            }
            Put(header, 148, Convert.ToString(header.Sum(b => (int)b), 8).PadLeft(6, '0'));
            header[154] = 0;
            stream.Write(header, 0, 512);
            if (content != null)
            {
                stream.Write(content, 0, content.Length);
                var pad = (int)((512 - content.Length % 512) % 512);
                stream.Write(new byte[pad], 0, pad);
            }
        }

        private static void Put(byte[] header, int offset, string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            Array.Copy(bytes, 0, header, offset, bytes.Length);
        }

        private static string Text(byte[] data, int offset, int length)
        {
            var end = Array.IndexOf(data, (byte)0, offset, length);
            return Encoding.UTF8.GetString(data, offset, (end < 0 ? offset + length : end) - offset);
        }
    }
}
