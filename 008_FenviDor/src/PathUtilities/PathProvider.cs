/*
 * Builds the file and directory paths the program uses under a root passed in as an object and
 * cast to string. Most paths hang off one of two bases: the bin directory, whose subfolder name
 * comes from two optional indices held in static fields, or the temp directory's "temp" folder.
 * SetSubIndices sets those indices for every later caller, so it must run before any bin-based
 * path is built. Until it runs, the bin folder is plain "Bin".
 */
namespace PathUtilities
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using Torvoto;
    using Torvoto.Annotations;

    internal static class PathProvider
    {
        /// <summary>
        /// Used only when configurationIndex is null; selects a "SubRuntime" folder in place of
        /// "Bin".
        /// </summary>
        private static int? runtimeConfigurationIndex;
        /// <summary>
        /// Takes precedence over runtimeConfigurationIndex when choosing the bin subfolder.
        /// </summary>
        private static int? configurationIndex;

        /// <summary>
        /// Sits directly under the root, not under the bin directory; driveIndex 3 gives
        /// root\Device\Device3.bin.
        /// </summary>
        public static FileName DeviceBinFile(object value, Int32 driveIndex) => new FileName(Path.Combine((string)value, string.Format("Device\\Device{0}.bin", driveIndex)));

        [NotNull]
        public static FileName HmiFirmwareFile(object value) => new FileName(Path.Combine((string)BinDirectory(value), "fshmi.bin"));

        [NotNull]
        public static DirectoryName BinDirectory(object value)
        {
            // Configuration index wins, then runtime index, then "Bin": (2, null) gives "Subbin2",
            // (null, 0) gives "SubRuntime", (null, null) gives "Bin".
            var binDirectory = configurationIndex.HasValue
                                   ? GetBinSubdirectory(configurationIndex.Value)
                                   : runtimeConfigurationIndex.HasValue ? GetRuntimeSubdirectory(runtimeConfigurationIndex.Value) : "Bin";
            return new DirectoryName(Path.Combine((string)value, binDirectory));
        }

        [NotNull]
        public static DirectoryName DirectoryFromPath(object value)
        {
            // FontCacheBuilder.GetFontsDirectory's own path (the bin folder's Fonts), named here so that the paths
            // don't wait on the font builder and the renderers it calls.
            return BinDirectory(value).CombineDirectory("Fonts");
        }

        [NotNull]
        public static DirectoryName ImagesDirectory(object value) => new DirectoryName(Path.Combine((string)BinDirectory(value), "Images"));

        [NotNull]
        public static DirectoryName AudioDirectory(object value) => BinDirectory((string)(PathName)value).CombineDirectory("Audio");

        [NotNull]
        public static DirectoryName TempDirectory(object value) => new DirectoryName(Path.Combine((string)value, "temp"));

        [NotNull]
        public static DirectoryName HmiDiskDirectory(object value) => new DirectoryName(Path.Combine((string)TempDirectory(value), "disk", "hmi"));

        [NotNull]
        public static DirectoryName SdDiskDirectory(object value) => new DirectoryName(Path.Combine((string)TempDirectory(value), "disk", "sd"));

        [NotNull]
        public static DirectoryName RecipeDirectory(object value) => new DirectoryName(Path.Combine((string)TempDirectory(value), "disk", "hmi", "rcp"));

        /// <summary>
        /// One level below RecipeDirectory, in its "rcps" child.
        /// </summary>
        [NotNull]
        public static DirectoryName RecipesDirectory(object value) => new DirectoryName(Path.Combine(new[] { (string)TempDirectory(value), "disk", "hmi", "rcp", "rcps" }));

        /// <summary>
        /// Same PathName cast as AudioDirectory, so the same precondition on value applies.
        /// </summary>
        [NotNull]
        public static DirectoryName FilesDirectory(object value) => BinDirectory((string)(PathName)value).CombineDirectory("Files");

        [NotNull]
        public static IList<DirectoryName> UsbDirectories(object value, Int32 count)
        {
            var directoryNames = new List<DirectoryName>();
            for (var index = 0; index < count; index++)
            {
                directoryNames.Add(new DirectoryName(Path.Combine((string)TempDirectory(value), "disk", $"{"usb"}{index + 1}")));
            }

            return directoryNames;
        }

        [NotNull]
        public static DirectoryName DiskDirectory(object value) => new DirectoryName(Path.Combine((string)TempDirectory(value), "disk"));

        [NotNull]
        public static DirectoryName RamDiskDirectory(object value) => new DirectoryName(Path.Combine((string)TempDirectory(value), "ramdisk"));

        [NotNull]
        public static DirectoryName DeviceDirectory(object value) => new DirectoryName(Path.Combine((string)BinDirectory(value), "Device"));

        [NotNull]
        public static DirectoryName MacroDirectory(object value) => new DirectoryName(Path.Combine((string)BinDirectory(value), "Macro"));

        /// <summary>
        /// Lives inside the RecipeDirectory folder, next to the "rcps" folder.
        /// </summary>
        [NotNull]
        public static FileName RecipeDataFile(object value) => new FileName(Path.Combine(new[] { (string)TempDirectory(value), "disk", "hmi", "rcp", "rw.dat" }));

        [NotNull]
        public static DirectoryName SerialDeviceDirectory(object value) => new DirectoryName(Path.Combine((string)BinDirectory(value), "Device", "Serial"));

        [NotNull]
        public static DirectoryName PrinterDirectory(object value) => new DirectoryName(Path.Combine((string)BinDirectory(value), "Device", "Printer"));

        [NotNull]
        public static DirectoryName SerialServiceDirectory(object value) => new DirectoryName(Path.Combine((string)BinDirectory(value), "Device", "Service", "Serial"));

        [NotNull]
        public static DirectoryName SerialServiceDirectoryAlt(object value) => new DirectoryName(Path.Combine((string)BinDirectory(value), "Device", "Service", "Serial"));

        [NotNull]
        public static DirectoryName EthernetDeviceDirectory(object value) => new DirectoryName(Path.Combine((string)BinDirectory(value), "Device", "Ethernet"));

        [NotNull]
        public static DirectoryName EthernetServiceDirectory(object value) => new DirectoryName(Path.Combine((string)BinDirectory(value), "Device", "Service", "Ethernet"));

        [NotNull]
        public static DirectoryName UploadDirectory(object value) => new DirectoryName(Path.Combine((string)BinDirectory(value), "upload"));

        [NotNull]
        public static DirectoryName MetadatasDirectory(object value) => TempDirectory(value).CombineDirectory("Metadatas");

        /// <summary>
        /// Built from the root, not the bin directory, so the configuration indices don't affect
        /// it; the backslash in "Lib\Graphics" is part of the literal segment.
        /// </summary>
        public static DirectoryName GraphicsLibraryDirectory(object value) => new DirectoryName(Path.Combine((string)value, "hmi", @"Lib\Graphics"));

        public static void SetSubIndices(int? configurationIndex, int? runtimeConfigurationIndex)
        {
            // Both fields are overwritten, so passing null clears an earlier index; the class name
            // is needed because the parameters shadow the fields.
            PathProvider.configurationIndex = configurationIndex;
            PathProvider.runtimeConfigurationIndex = runtimeConfigurationIndex;
        }

        public static string GetBinSubdirectory(int index)
        {
            // Index 0 maps to the bare name "Subbin" and 1 to "Subbin1", so 0 and 1 give different
            // folders.
            return "Subbin" + (index == 0 ? string.Empty : index.ToString());
        }

        public static string GetRuntimeSubdirectory(int index)
        {
            // Same naming as GetBinSubdirectory: 0 gives "SubRuntime" and 4 gives "SubRuntime4".
            return "SubRuntime" + (index == 0 ? string.Empty : index.ToString());
        }
    }
}
