/*
 * Builds the file and folder paths of an HMI project from its root directory, and lists some of
 * the files found there. Each method joins fixed relative segments onto the given DirectoryName
 * through CombineDirectory or CombineFile and returns a DirectoryName or FileName; the few string
 * overloads wrap and unwrap these types. Most configuration files are found through the chain
 * GetHmiDirectory then GetHmiSystemDirectory (project\HMI\System), and window files through
 * Windows.GetWindowDirectory (project\HMI\Frame\<type>). Nested static classes group the paths by
 * area and keep no state besides readonly strings, so their methods can be called in any order.
 * The listing methods run Directory.EnumerateFiles and copy the results into a list before
 * returning.
 */
namespace FenviDor.Hmi
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;

    using FenviDor.HMI.Window;
    using FenviDor.Hmi.Window;
    using FenviDor.Services.Fs;
    using Torvoto;
    using Annotations = Torvoto.Annotations;

    public static class HmiPathManager
    {
        /// <summary>
        /// Appended straight after the project name by GetProjectFileName, so a project named Line1
        /// becomes Line1.fsprj in the project directory.
        /// </summary>
        public static readonly string ProjectFileExtension = ".fsprj";

        /// <summary>
        /// Gives project\HMI, the base that GetHmiSystemDirectory builds on.
        /// </summary>
        [Annotations.NotNull]
        public static DirectoryName GetHmiDirectory([Annotations.NotNull] DirectoryName projectDirectory)
        {
            if (projectDirectory == null)
            {
                throw new ArgumentNullException("projectDirectory");
            }

            return projectDirectory.CombineDirectory("HMI");
        }

        /// <summary>
        /// Gives project\HMI\System, which holds most of the .cfg files named below, such as
        /// ConnectInfo.cfg and the Configurations files.
        /// </summary>
        [Annotations.NotNull]
        public static DirectoryName GetHmiSystemDirectory([Annotations.NotNull] DirectoryName projectDirectory)
        {
            if (projectDirectory == null)
            {
                throw new ArgumentNullException("projectDirectory");
            }

            // Goes through GetHmiDirectory, so changing the HMI folder name there moves this
            // folder and every file beneath it as well.
            return GetHmiDirectory(projectDirectory).CombineDirectory("System");
        }

        /// <summary>
        /// Gives project\Global; it yields the same path as Configurations.GetGlobalDirectory, but
        /// only this one rejects null.
        /// </summary>
        [Annotations.NotNull]
        public static DirectoryName GetGlobalDirectory([Annotations.NotNull] DirectoryName projectDirectory)
        {
            if (projectDirectory == null)
            {
                throw new ArgumentNullException("projectDirectory");
            }

            return projectDirectory.CombineDirectory("Global");
        }

        /// <summary>
        /// Wraps the string in a DirectoryName, delegates to the typed overload and converts the
        /// FileName back with its explicit string conversion.
        /// </summary>
        public static string GetProjectFileName(string projectDirectory, string projectName)
        {
            return (string)GetProjectFileName(new DirectoryName(projectDirectory), projectName);
        }

        [Annotations.NotNull]
        public static FileName GetProjectFileName([Annotations.NotNull] DirectoryName projectDirectory, string projectName)
        {
            if (projectDirectory == null)
            {
                throw new ArgumentNullException("projectDirectory");
            }

            // String concatenation treats a null projectName as empty, so null gives a file named
            // just .fsprj rather than an exception.
            return projectDirectory.CombineFile(projectName + ProjectFileExtension);
        }

        /// <summary>
        /// String form of the overload below; it wraps and unwraps in the same way as the string
        /// GetProjectFileName.
        /// </summary>
        public static string GetConnectionFileName(string projectDirectory)
        {
            return (string)GetConnectionFileName(new DirectoryName(projectDirectory));
        }

        [Annotations.NotNull]
        public static FileName GetConnectionFileName([Annotations.NotNull] DirectoryName projectDirectory)
        {
            if (projectDirectory == null)
            {
                throw new ArgumentNullException("projectDirectory");
            }

            // The connection file sits in project\HMI\System beside the Configurations files.
            return GetHmiSystemDirectory(projectDirectory).CombineFile("ConnectInfo.cfg");
        }

        /// <summary>
        /// String form of the overload below, converting back through the explicit string
        /// conversion.
        /// </summary>
        public static string GetTextLibraryFileName(string projectDirectory)
        {
            return (string)GetTextLibraryFileName(new DirectoryName(projectDirectory));
        }

        [Annotations.NotNull]
        public static FileName GetTextLibraryFileName([Annotations.NotNull] DirectoryName projectDirectory)
        {
            if (projectDirectory == null)
            {
                throw new ArgumentNullException("projectDirectory");
            }

            // The text library goes to project\Global, not HMI\System. The null check above runs
            // first, because Configurations.GetGlobalDirectory has none of its own.
            return Configurations.GetGlobalDirectory(projectDirectory).CombineFile("TextLibConfigInfo.cfg");
        }

        [Annotations.NotNull]
        public static FileName GetFontStyleLibFileName([Annotations.NotNull] DirectoryName projectDirectory)
        {
            if (projectDirectory == null)
            {
                throw new ArgumentNullException("projectDirectory");
            }

            // Same location that Configurations.GetFontStyleLibFileName builds with a single
            // combined segment; a change to one should be made in the other too.
            return Configurations.GetGlobalDirectory(projectDirectory).CombineFile("FontStyleLibInfo.cfg");
        }

        /// <summary>
        /// Names per-feature configuration files, all under project\HMI\System except the two
        /// members that use project\Global.
        /// </summary>
        public static class Configurations
        {
            [Annotations.NotNull]
            public static FileName GetGlobalConfigFileName([Annotations.NotNull] DirectoryName projectDirectory)
            {
                if (projectDirectory == null)
                {
                    throw new ArgumentNullException("projectDirectory");
                }

                // Each method below differs only in the file name it joins onto
                // project\HMI\System, for example project\HMI\System\GlobalConfigInfo.cfg here.
                return GetHmiSystemDirectory(projectDirectory).CombineFile("GlobalConfigInfo.cfg");
            }

            [Annotations.NotNull]
            public static FileName GetExtendedPropertyConfigFileName([Annotations.NotNull] DirectoryName projectDirectory)
            {
                if (projectDirectory == null)
                {
                    throw new ArgumentNullException("projectDirectory");
                }

                return GetHmiSystemDirectory(projectDirectory).CombineFile("ExtendedPropertyInfo.cfg");
            }

            [Annotations.NotNull]
            public static FileName GetOperationRecordConfigFileName([Annotations.NotNull] DirectoryName projectDirectory)
            {
                if (projectDirectory == null)
                {
                    throw new ArgumentNullException("projectDirectory");
                }

                return GetHmiSystemDirectory(projectDirectory).CombineFile("OperationRecordInfo.cfg");
            }

            [Annotations.NotNull]
            public static FileName GetLanguageConfigFileName([Annotations.NotNull] DirectoryName projectDirectory)
            {
                if (projectDirectory == null)
                {
                    throw new ArgumentNullException("projectDirectory");
                }

                return GetHmiSystemDirectory(projectDirectory).CombineFile("LanguageConfigInfo.cfg");
            }

            [Annotations.NotNull]
            public static FileName GetPlcControlConfigFileName([Annotations.NotNull] DirectoryName projectDirectory)
            {
                if (projectDirectory == null)
                {
                    throw new ArgumentNullException("projectDirectory");
                }

                return GetHmiSystemDirectory(projectDirectory).CombineFile("PLCControlConfigInfo.cfg");
            }

            [Annotations.NotNull]
            public static FileName GetAlertAndEventConfigFileName([Annotations.NotNull] DirectoryName projectDirectory)
            {
                if (projectDirectory == null)
                {
                    throw new ArgumentNullException("projectDirectory");
                }

                return GetHmiSystemDirectory(projectDirectory).CombineFile("AlertAndEventConfigInfo.cfg");
            }

            [Annotations.NotNull]
            public static FileName GetPlanTaskConfigFileName([Annotations.NotNull] DirectoryName projectDirectory)
            {
                if (projectDirectory == null)
                {
                    throw new ArgumentNullException("projectDirectory");
                }

                return GetHmiSystemDirectory(projectDirectory).CombineFile("PlanTaskConfigInfo.cfg");
            }

            [Annotations.NotNull]
            public static FileName GetUserLevelConfigFileName([Annotations.NotNull] DirectoryName projectDirectory)
            {
                if (projectDirectory == null)
                {
                    throw new ArgumentNullException("projectDirectory");
                }

                return GetHmiSystemDirectory(projectDirectory).CombineFile("UserLevelConfigInfo.cfg");
            }

            [Annotations.NotNull]
            public static FileName GetUserPermissionConfigFileName([Annotations.NotNull] DirectoryName projectDirectory)
            {
                if (projectDirectory == null)
                {
                    throw new ArgumentNullException("projectDirectory");
                }
                return GetHmiSystemDirectory(projectDirectory).CombineFile("UserPermissionConfigInfo.cfg");
            }

            [Annotations.NotNull]
            public static FileName GetDataSampleConfigFileName([Annotations.NotNull] DirectoryName projectDirectory)
            {
                if (projectDirectory == null) {
                    throw new ArgumentNullException("projectDirectory");
                }
                return GetHmiSystemDirectory(projectDirectory).CombineFile("DataSampleConfigInfo.cfg");
            }

            /// <summary>
            /// Inside Configurations an unqualified GetGlobalDirectory resolves to this member and
            /// not the outer one. This one makes no null check, so its callers do the check first.
            /// </summary>
            [Annotations.NotNull]
            public static DirectoryName GetGlobalDirectory([Annotations.NotNull] DirectoryName projectDirectory)
            {
                return projectDirectory.CombineDirectory("Global");
            }

            /// <summary>
            /// Unlike most members here it carries no NotNull attribute on the result, but it still
            /// rejects a null directory and builds the path the same way.
            /// </summary>
            public static FileName GetEmailConfigFileName([Annotations.NotNull] DirectoryName projectDirectory)
            {
                if (projectDirectory == null) {
                    throw new ArgumentNullException("projectDirectory");
                }

                return GetHmiSystemDirectory(projectDirectory).CombineFile("EmailConfigInfo.cfg");
            }

            public static FileName GetFontStyleLibFileName([Annotations.NotNull] DirectoryName projectDirectory)
            {
                if (projectDirectory == null)
                {
                    throw new ArgumentNullException("projectDirectory");
                }

                // Joins Global and the file name as one relative segment, giving the same path as
                // the outer GetFontStyleLibFileName.
                return projectDirectory.CombineFile(@"Global\FontStyleLibInfo.cfg");
            }
        }

        /// <summary>
        /// Window definition files live in one folder per WindowType under project\HMI\Frame, each
        /// named by the window's Guid plus .wcfg; the startup file shares the Frame root.
        /// </summary>
        public static class Windows
        {
            public static readonly string WindowFileExtension = ".wcfg";

            /// <summary>
            /// Used by both GetWindowFileNames overloads, so only .wcfg files are listed and
            /// Startup.sscfg is left out.
            /// </summary>
            private static readonly string WindowFileSearchPattern = "*" + WindowFileExtension;

            private static readonly string RelativeStartupFileName = "Startup.sscfg";
            /// <summary>
            /// Root for GetWindowDirectory and for the recursive GetWindowFileNames search.
            /// </summary>
            private static readonly string RelativeRootWindowDirectory = @"HMI\Frame";
            private static readonly string RelativeStartupDirectory = @"HMI\Frame\Startup";
            /// <summary>
            /// The Basic, Keyboard, Common and System constants repeat what GetWindowDirectory
            /// builds from the Frame root plus GetWindowDirectoryEntryName, so a rename has to be
            /// made in both places for the two routes to agree.
            /// </summary>
            private static readonly string RelativeBasicDirectory = @"HMI\Frame\Basic";
            private static readonly string RelativeKeyboardDirectory = @"HMI\Frame\Keyboard";
            private static readonly string RelativeCommonDirectory = @"HMI\Frame\Common";
            /// <summary>
            /// Lies under HMI\Lib, not Frame, which is also the root GraphLibrary searches.
            /// </summary>
            private static readonly string RelativeGraphicsDirectory = @"HMI\Lib\Graphics";
            private static readonly string RelativeSystemDirectory = @"HMI\Frame\System";

            [Annotations.NotNull]
            public static DirectoryName GetBasicDirectory([Annotations.NotNull] DirectoryName projectDirectory)
            {
                if (projectDirectory == null)
                {
                    throw new ArgumentNullException("projectDirectory");
                }

                return projectDirectory.CombineDirectory(RelativeBasicDirectory);
            }

            [Annotations.NotNull]
            public static DirectoryName GetKeyboardDirectory([Annotations.NotNull] DirectoryName projectDirectory)
            {
                if (projectDirectory == null)
                {
                    throw new ArgumentNullException("projectDirectory");
                }

                return projectDirectory.CombineDirectory(RelativeKeyboardDirectory);
            }

            [Annotations.NotNull]
            public static DirectoryName GetCommonDirectory([Annotations.NotNull] DirectoryName projectDirectory)
            {
                if (projectDirectory == null)
                {
                    throw new ArgumentNullException("projectDirectory");
                }

                return projectDirectory.CombineDirectory(RelativeCommonDirectory);
            }

            [Annotations.NotNull]
            public static DirectoryName GetGraphicsDirectory([Annotations.NotNull] DirectoryName projectDirectory)
            {
                if (projectDirectory == null)
                {
                    throw new ArgumentNullException("projectDirectory");
                }

                return projectDirectory.CombineDirectory(RelativeGraphicsDirectory);
            }

            [Annotations.NotNull]
            public static DirectoryName GetSystemDirectory([Annotations.NotNull] DirectoryName projectDirectory)
            {
                if (projectDirectory == null)
                {
                    throw new ArgumentNullException("projectDirectory");
                }

                return projectDirectory.CombineDirectory(RelativeSystemDirectory);
            }

            /// <summary>
            /// Gives the folder name for each window type. Public maps to Common, so
            /// GetWindowDirectory(Public) and GetCommonDirectory name the same folder. DropDown and
            /// RightDown have no constant and are reached only through GetWindowDirectory.
            /// </summary>
            public static string GetWindowDirectoryEntryName(WindowType windowType)
            {
                switch (windowType)
                {
                    case WindowType.Basic:
                        return "Basic";

                    case WindowType.Keyboard:
                        return "Keyboard";

                    case WindowType.Public:
                        return "Common";

                    case WindowType.System:
                        return "System";

                    case WindowType.DropDown:
                        return "DropDown";

                    case WindowType.RightDown:
                        return "RightDown";

                    default:
                        // Reached by any value outside the six cases, such as an integer cast to
                        // WindowType; the exception records that integer.
                        throw new InvalidEnumArgumentException("windowType", (int)windowType, typeof(HMIWindowTypeDto));
                }
            }

            [Annotations.NotNull]
            public static DirectoryName GetWindowDirectory([Annotations.NotNull] DirectoryName projectDirectory, WindowType windowType)
            {
                if (projectDirectory == null)
                {
                    throw new ArgumentNullException("projectDirectory");
                }

                // For example, WindowType.Public gives project\HMI\Frame\Common, and an unknown
                // type throws before any path is built.
                return projectDirectory
                    .CombineDirectory(RelativeRootWindowDirectory)
                    .CombineDirectory(GetWindowDirectoryEntryName(windowType));
            }

            [Annotations.NotNull]
            public static FileName GetWindowFileName(
                [Annotations.NotNull] DirectoryName projectDirectory,
                WindowType windowType,
                Guid windowId)
            {
                // Relies on GetWindowDirectory for the null check. Guid.ToString() uses the
                // hyphenated 8-4-4-4-12 lowercase form, giving project\HMI\Frame\Basic\<guid>.wcfg
                // for a basic window.
                return GetWindowDirectory(projectDirectory, windowType)
                    .CombineFile(windowId.ToString() + WindowFileExtension);
            }

            public static string GetWindowRootDirectory(string projectDirectory)
            {
                // String form of the Frame root; Path.Combine throws ArgumentNullException when
                // projectDirectory is null.
                return Path.Combine(projectDirectory, RelativeRootWindowDirectory);
            }

            public static string GetWindowFileNameWithExtension(Guid windowId)
            {
                // Only the file name, matching the name GetWindowFileName appends, for callers
                // that already hold the directory.
                return windowId.ToString() + WindowFileExtension;
            }

            [Annotations.NotNull]
            public static IEnumerable<FileName> GetWindowFileNames([Annotations.NotNull] DirectoryName projectDirectory)
            {
                if (projectDirectory == null)
                {
                    throw new ArgumentNullException("projectDirectory");
                }

                // Searches every type folder and the Startup folder recursively. ToList runs the
                // enumeration here, so a missing Frame folder raises DirectoryNotFoundException
                // inside this method rather than later while the caller iterates.
                return Directory
                    .EnumerateFiles(
                    projectDirectory.CombineDirectory(RelativeRootWindowDirectory),
                    WindowFileSearchPattern,
                    SearchOption.AllDirectories)
                    .Select(t => new FileName(t))
                    .ToList();
            }

            [Annotations.NotNull]
            public static IEnumerable<FileName> GetWindowFileNames([Annotations.NotNull] DirectoryName projectDirectory, WindowType windowType)
            {
                if (projectDirectory == null)
                {
                    throw new ArgumentNullException("projectDirectory");
                }

                // Limits the recursive search to one type's folder; an undefined windowType throws
                // from GetWindowDirectoryEntryName before any disk access.
                return Directory
                    .EnumerateFiles(
                    (string)GetWindowDirectory(projectDirectory, windowType),
                    WindowFileSearchPattern,
                    SearchOption.AllDirectories)
                    .Select(t => new FileName(t))
                    .ToList();
            }

            [Annotations.NotNull]
            public static DirectoryName GetStartupDirectory([Annotations.NotNull] DirectoryName projectDirectory)
            {
                if (projectDirectory == null)
                {
                    throw new ArgumentNullException("projectDirectory");
                }

                // The startup folder is a sibling of the window type folders under HMI\Frame.
                return projectDirectory.CombineDirectory(RelativeStartupDirectory);
            }

            [Annotations.NotNull]
            public static FileName GetStartupFileName([Annotations.NotNull] DirectoryName projectDirectory)
            {
                if (projectDirectory == null)
                {
                    throw new ArgumentNullException("projectDirectory");
                }

                // Gives project\HMI\Frame\Startup\Startup.sscfg.
                return GetStartupDirectory(projectDirectory).CombineFile(RelativeStartupFileName);
            }
        }

        /// <summary>
        /// Recipe files live in project\HMI\System\Recipe.
        /// </summary>
        public static class Formula
        {
            /// <summary>
            /// Unlike the other listing methods this never throws for null or a missing folder:
            /// null is logged and both cases return an empty list.
            /// </summary>
            public static IEnumerable<FileName> GetFormulaConfigFileNames([Annotations.NotNull] DirectoryName projectDirectory)
            {
                var formulaConfigFileNames = new List<FileName>();
                if (projectDirectory != null) {
                    var formulaDirectory = GetFormulaDirectory(projectDirectory);
                    // Checking first avoids the DirectoryNotFoundException that EnumerateFiles
                    // raises for a missing folder.
                    if (Directory.Exists((string)formulaDirectory)) {
                        // Only the top folder is searched. A three-character extension in the
                        // pattern also matches longer extensions that begin with .cfg, and
                        // FormulaLibrary.xml in the same folder is not listed.
                        formulaConfigFileNames = Directory
                            .EnumerateFiles((string)formulaDirectory, "*.cfg", SearchOption.TopDirectoryOnly)
                            .Select(t => new FileName(t))
                            .ToList();
                    }
                } else {
                    // The message copies the text of an ArgumentNullException and names the
                    // parameter and method, since nothing is thrown here.
                    LoggingService.Error(string.Format("System.ArgumentNullException: Value cannot be null. Parameter name:{0}.\r\nAt {1}", "projectDirectory", "FenviDor.Hmi.HmiPathManager.cs Formula.GetFormulaConfigFileNames(DirectoryName)"));
                }

                return formulaConfigFileNames;
            }

            [Annotations.NotNull]
            public static DirectoryName GetFormulaDirectory([Annotations.NotNull] DirectoryName projectDirectory)
            {
                // Has no check of its own, but a null argument still throws ArgumentNullException
                // from GetHmiSystemDirectory.
                return GetHmiSystemDirectory(projectDirectory).CombineDirectory("Recipe");
            }

            [Annotations.NotNull]
            public static FileName GetFormulaLibraryConfigFileName([Annotations.NotNull] DirectoryName projectDirectory)
            {
                // The library file is XML and sits beside the .cfg recipe files without being
                // listed by GetFormulaConfigFileNames.
                return GetFormulaDirectory(projectDirectory).CombineFile("FormulaLibrary.xml");
            }
        }

        /// <summary>
        /// Macro files sit under project\HMI\Macro, while the two settings files are under a
        /// Settings folder at the project root, not under HMI.
        /// </summary>
        public static class Macro
        {
            public static readonly string MacroFileExtension = ".cfg";

            private static readonly string MacroFileSearchPattern = "*" + MacroFileExtension;

            /// <summary>
            /// Public and relative to the project directory, so callers can join it themselves;
            /// GetMacroProtectingFileName gives project\Settings\MacroConfigSetting.xml.
            /// </summary>
            public static readonly string RelativeConfigFileName = @"Settings\MacroConfigSetting.xml";
            public static readonly string RelativeSubConfigFileName = @"Settings\SubMacroConfigSetting.xml";
            private static readonly string RelativeRootMacroDirectory = @"HMI\Macro";

            [Annotations.NotNull]
            public static DirectoryName GetMacroRootDirectory([Annotations.NotNull] DirectoryName projectDirectory)
            {
                // Makes no null check of its own; GetMacroFileNames checks before calling it.
                return projectDirectory.CombineDirectory(RelativeRootMacroDirectory);
            }

            [Annotations.NotNull]
            public static IEnumerable<FileName> GetMacroFileNames([Annotations.NotNull] DirectoryName projectDirectory)
            {
                if (projectDirectory == null)
                {
                    throw new ArgumentNullException("projectDirectory");
                }

                // Recursive search for *.cfg under HMI\Macro, copied into a list so that file
                // system errors surface here.
                return Directory
                    .EnumerateFiles(
                    (string)GetMacroRootDirectory(projectDirectory),
                    MacroFileSearchPattern,
                    SearchOption.AllDirectories)
                    .Select(t => new FileName(t))
                    .ToList();
            }

            [Annotations.NotNull]
            public static FileName GetMacroProtectingFileName([Annotations.NotNull] DirectoryName projectDirectory)
            {
                if (projectDirectory == null)
                {
                    throw new ArgumentNullException("projectDirectory");
                }

                // Joins the two-segment relative name, giving
                // project\Settings\MacroConfigSetting.xml.
                return projectDirectory.CombineFile(RelativeConfigFileName);
            }

            public static FileName GetSubMacroProtectingFileName([Annotations.NotNull] DirectoryName projectDirectory)
            {
                if (projectDirectory == null) {
                    throw new ArgumentNullException("projectDirectory");
                }

                // Same folder as the file above, with SubMacroConfigSetting.xml as the name.
                return projectDirectory.CombineFile(RelativeSubConfigFileName);
            }
        }

        /// <summary>
        /// The audio configuration is project\HMI\Lib\Audio\Audio.cfg.
        /// </summary>
        public static class Audio
        {
            public static readonly string RelativeAudioFileName = "Audio.cfg";
            private static readonly string RelativeRootAudioDirectory = @"HMI\Lib\Audio";

            [Annotations.NotNull]
            public static FileName GetAudioConfigFileName([Annotations.NotNull] DirectoryName projectDirectory)
            {
                // Neither method here checks for null; both go straight to CombineDirectory on
                // projectDirectory.
                return GetAudioRootDirectory(projectDirectory).CombineFile(RelativeAudioFileName);
            }

            [Annotations.NotNull]
            public static DirectoryName GetAudioRootDirectory([Annotations.NotNull] DirectoryName projectDirectory)
            {
                // This folder lies inside HMI\Lib, the root that GraphLibrary searches
                // recursively.
                return projectDirectory.CombineDirectory(RelativeRootAudioDirectory);
            }
        }

        public static class GraphLibrary
        {
            /// <summary>
            /// Matched recursively below HMI\Lib, so .fsvg files in Graphics, Audio or any other
            /// subfolder are all listed.
            /// </summary>
            public static readonly string GraphicFileExtension = ".fsvg";
            private static readonly string GraphicFileSearchPattern = "*" + GraphicFileExtension;
            private static readonly string RelativeRootGraphDirectory = @"HMI\Lib";

            public static string GetGraphRootDirectory(string projectDirectory)
            {
                // Path.Combine throws ArgumentNullException for a null projectDirectory.
                return Path.Combine(projectDirectory, RelativeRootGraphDirectory);
            }

            [Annotations.NotNull]
            public static IEnumerable<FileName> GetGraphFileNames([Annotations.NotNull] DirectoryName projectDirectory)
            {
                if (projectDirectory == null)
                {
                    throw new ArgumentNullException("projectDirectory");
                }

                // Converts the DirectoryName to a string for the string root helper and wraps each
                // result back in FileName. The list is built before returning.
                return Directory
                    .EnumerateFiles(
                    GetGraphRootDirectory((string)projectDirectory),
                    GraphicFileSearchPattern,
                    SearchOption.AllDirectories)
                    .Select(t => new FileName(t))
                    .ToList();
            }

            public static FileName GetGraphConfigFileName([Annotations.NotNull] DirectoryName projectDirectory){
                if (projectDirectory == null) {
                    throw new ArgumentNullException("projectDirectory");
                }
                // The thumbnail configuration is under the same HMI\Lib\Graphics folder as
                // Windows.GetGraphicsDirectory; being .xml, it is not returned by
                // GetGraphFileNames.
                return projectDirectory.CombineFile(@"HMI\Lib\Graphics\Thumbnails\ThumbnailConfigs.xml");
                
            }
        }

        public static class AddressLabel
        {
            [Annotations.NotNull]
            public static FileName GetAddressLabelConfigFileName([Annotations.NotNull] DirectoryName projectDirectory)
            {
                if (projectDirectory == null)
                {
                    throw new ArgumentNullException("projectDirectory");
                }

                // This class declares no GetGlobalDirectory, so the call resolves to the outer
                // HmiPathManager.GetGlobalDirectory and gives
                // project\Global\AddressLabelLibInfo.cfg.
                return GetGlobalDirectory(projectDirectory).CombineFile("AddressLabelLibInfo.cfg");
            }
        }

        public static class WatchAddressTable
        {
            [Annotations.NotNull]
            public static FileName GetWatchAddressTableConfigFileName([Annotations.NotNull] DirectoryName projectDirectory)
            {
                if (projectDirectory == null)
                {
                    throw new ArgumentNullException("projectDirectory");
                }

                // Written as a literal, but this is the same HMI\System folder that
                // GetHmiSystemDirectory returns.
                return projectDirectory.CombineFile(@"HMI\System\WatchAddressTable.cfg");
            }
        }

        public static class DeviceTagLibTable
        {
            [Annotations.NotNull]
            public static FileName GetDeviceTagLibTableConfigFileName([Annotations.NotNull] DirectoryName projectDirectory)
            {
                if (projectDirectory == null)
                {
                    throw new ArgumentNullException("projectDirectory");
                }

                // Like the watch table, a literal path into the HMI\System folder.
                return projectDirectory.CombineFile(@"HMI\System\DeviceTagLibrary.cfg");
            }
        }
    }
}
