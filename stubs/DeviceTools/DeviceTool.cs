// Plain stand-in for the device tools that the build add-in (008) starts: ValneNix.exe (download, upload,
// unpack), FSGUI.exe and FCS.exe (simulator display and server), fspack.exe and 7za.exe (packers) and
// FileDecrypt.exe. The device side is not rebuilt: each copy only records what it was asked, one line
// "<tool> <arguments>" appended to $DEVICE_TOOLS_LOG (default: device-tools.log beside the tool), and exits 0.
using System;
using System.IO;
using System.Reflection;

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
            return 0;
        }
    }
}
