using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Macro;

namespace FenviDor.Macro
{
    /// <summary>
    /// 宏编译器：把宏的 C 源码交给 C 编译器编译成二进制，并把编译器的错误、警告转为 <see cref="CompilerMessage"/>。
    /// 编译器由 app.config 的 appSettings 键 "MacroCompiler" 指定（默认 "gcc"；ARM 用 "MacroCompiler.Arm"，未设时同前者），宏头文件目录为 ..\Macro\Include。
    /// 源码中的地址别名 @名称@ 按宏的地址声明换成同名的外部变量（位地址 unsigned char，字地址 unsigned short）。
    /// 通用宏的源码是入口函数 void Macro_main(void) 的语句；子宏的源码是宏调用的函数，原样编译。
    /// </summary>
    public class MacroCompiler
    {
        public enum CompilerMessageSeverity
        {
            Info,
            Warning,
            Error
        }

        /// <summary>
        /// The severities under the name some callers compare with.
        /// </summary>
        public static class MessageLevel
        {
            public const CompilerMessageSeverity Info = CompilerMessageSeverity.Info;
            public const CompilerMessageSeverity Warning = CompilerMessageSeverity.Warning;
            public const CompilerMessageSeverity Error = CompilerMessageSeverity.Error;
        }

        public class CompilerMessage
        {
            public CompilerMessageSeverity Severity { get; set; }
            public string Content { get; set; }
            public int LineNumber { get; set; }
            public int ColumnNumber { get; set; }
            public string FilePath { get; set; }
            public string FileName { get; set; }
            public string MacroName { get; set; }
            public bool IsSourceFile { get; set; }
            public bool IsHeaderFile { get; set; }

            public string FriendlyFileName
            {
                get { return IsSourceFile ? MacroName : FileName; }
            }
        }

        private static readonly Regex MessageRegex = new Regex(@"^(?<file>.*?):(?<line>\d+):(?:(?<col>\d+):)?\s*(?<kind>fatal error|error|warning|note):\s*(?<text>.*)$");
        private static readonly Regex AliasRegex = new Regex(@"@(?<name>[^@\r\n]+)@");

        private readonly MacroLibInfo _macroLib;
        private readonly string _outputDirectory;
        private readonly int _cpuIndex;

        public MacroCompiler()
            : this(null, null)
        {
        }

        public MacroCompiler(MacroLibInfo macroLib)
            : this(macroLib, null)
        {
        }

        public MacroCompiler(MacroLibInfo macroLib, string outputDirectory)
            : this(macroLib, outputDirectory, 0)
        {
        }

        public MacroCompiler(MacroLibInfo macroLib, string outputDirectory, int cpuIndex)
        {
            _macroLib = macroLib;
            _outputDirectory = outputDirectory;
            _cpuIndex = cpuIndex;
        }

        #region Paths

        public static string MacroDirectory
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "Macro"); }
        }

        public static string MacroHeaderFilePath
        {
            get { return Path.Combine(MacroDirectory, "Include", "macro.h"); }
        }

        public static string TemplateMacroFilePath
        {
            get { return Path.Combine(MacroDirectory, "Template", "Macro.c"); }
        }

        public static string TemplateSubMacroFilePath
        {
            get { return Path.Combine(MacroDirectory, "Template", "SubMacro.c"); }
        }

        public static Torvoto.FileName GetWin32BinaryFileName(Guid uniqueId)
        {
            return Torvoto.FileName.Create(uniqueId.ToString("N") + ".dll");
        }

        public static Torvoto.FileName GetArmBinaryFileName(Guid uniqueId)
        {
            return Torvoto.FileName.Create(uniqueId.ToString("N") + ".so");
        }

        public string OutputDir
        {
            get
            {
                if (!string.IsNullOrEmpty(_outputDirectory))
                {
                    return _outputDirectory;
                }
                if (_macroLib != null && !string.IsNullOrEmpty(_macroLib.ProjectLocation))
                {
                    return Path.Combine(_macroLib.ProjectLocation, "HMI", "Macro", "Bin");
                }
                return Path.Combine(Path.GetTempPath(), "FenviDorMacro");
            }
        }

        private string SourceFilePath(IMacroModel macro)
        {
            return Path.Combine(OutputDir, macro.UniqueId.ToString("N") + ".c");
        }

        private string BinaryFilePath(IMacroModel macro)
        {
            string name = _cpuIndex == 0 ? GetWin32BinaryFileName(macro.UniqueId) : GetArmBinaryFileName(macro.UniqueId);
            return Path.Combine(OutputDir, name);
        }

        #endregion

        #region Build

        /// <summary>
        /// Compiles the macro; every message of the compiler goes to <paramref name="report"/>.
        /// True when the binary was written; the map file is the compiler's dependency list.
        /// </summary>
        public bool Build([NotNull] IMacroModel macro, [NotNull] Action<CompilerMessage> report, out string binaryFile, out string mapFile)
        {
            if (macro == null)
            {
                throw new ArgumentNullException("macro");
            }
            if (report == null)
            {
                throw new ArgumentNullException("report");
            }

            Directory.CreateDirectory(OutputDir);
            string source = SourceFilePath(macro);
            string binary = BinaryFilePath(macro);
            File.WriteAllText(source, TranslateSource(macro), Encoding.UTF8);
            binaryFile = null;
            mapFile = null;

            var arguments = new StringBuilder("-shared -fPIC -Wall");
            if (Directory.Exists(Path.GetDirectoryName(MacroHeaderFilePath)))
            {
                arguments.AppendFormat(" -I \"{0}\"", Path.GetDirectoryName(MacroHeaderFilePath));
            }
            arguments.AppendFormat(" -MD -o \"{0}\" \"{1}\"", binary, source);

            string output;
            int exitCode;
            try
            {
                exitCode = Run(CompilerPath, arguments.ToString(), out output);
            }
            catch (System.ComponentModel.Win32Exception exception)
            {
                report(new CompilerMessage
                {
                    Severity = CompilerMessageSeverity.Error,
                    Content = CompilerPath + ": " + exception.Message,
                    LineNumber = -1,
                    ColumnNumber = -1,
                    MacroName = macro.Name
                });
                return false;
            }

            bool hasError = false;
            foreach (string line in output.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                CompilerMessage message = ParseMessage(line, source, macro);
                if (message != null)
                {
                    hasError |= message.Severity == CompilerMessageSeverity.Error;
                    report(message);
                }
            }

            if (exitCode != 0 || hasError || !File.Exists(binary))
            {
                if (!hasError)
                {
                    report(new CompilerMessage
                    {
                        Severity = CompilerMessageSeverity.Error,
                        Content = output.Trim(),
                        LineNumber = -1,
                        ColumnNumber = -1,
                        MacroName = macro.Name
                    });
                }
                return false;
            }

            binaryFile = binary;
            mapFile = Path.ChangeExtension(binary, ".d");
            return true;
        }

        /// <summary>
        /// Checks the macro by compiling it once, messages dropped.
        /// </summary>
        public Task PreBuild([NotNull] IMacroModel macro)
        {
            return Task.Run(() =>
            {
                string binaryFile;
                string mapFile;
                Build(macro, message => { }, out binaryFile, out mapFile);
            });
        }

        /// <summary>
        /// True when the binary exists and was built from the macro's current source.
        /// </summary>
        public bool CheckBinaryUpToDate([NotNull] IMacroModel macro)
        {
            string source = SourceFilePath(macro);
            string binary = BinaryFilePath(macro);
            return File.Exists(binary) && File.Exists(source)
                   && File.ReadAllText(source, Encoding.UTF8) == TranslateSource(macro)
                   && File.GetLastWriteTimeUtc(binary) >= File.GetLastWriteTimeUtc(source);
        }

        /// <summary>
        /// Deletes what an earlier build of the macro left.
        /// </summary>
        public void Clean([NotNull] IMacroModel macro)
        {
            string binary = BinaryFilePath(macro);
            foreach (string file in new[] { SourceFilePath(macro), binary, Path.ChangeExtension(binary, ".d") })
            {
                if (File.Exists(file))
                {
                    File.Delete(file);
                }
            }
        }

        /// <summary>
        /// One compiler setting per CPU kind: "MacroCompiler" for the Win32 simulator (cpu index 0), and
        /// "MacroCompiler.Arm" for the device (cpu index 1), which falls back to "MacroCompiler".
        /// </summary>
        private string CompilerPath
        {
            get { return (_cpuIndex == 0 ? null : ConfigurationManager.AppSettings["MacroCompiler.Arm"]) ?? ConfigurationManager.AppSettings["MacroCompiler"] ?? "gcc"; }
        }

        private static int Run(string fileName, string arguments, out string output)
        {
            var startInfo = new ProcessStartInfo(fileName, arguments)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardError = true,
                RedirectStandardOutput = true
            };
            using (Process process = Process.Start(startInfo))
            {
                Task<string> error = process.StandardError.ReadToEndAsync();
                string standardOutput = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                output = standardOutput + error.Result;
                return process.ExitCode;
            }
        }

        /// <summary>
        /// The declarations of the macro's address aliases, then the source, with each @alias@
        /// turned into its variable; a #line keeps the macro's own line numbers. A macro's text is
        /// the statements of its entry, Macro_main, which the runtime calls (a sub-macro's
        /// functions stay as they are written).
        /// </summary>
        private static string TranslateSource(IMacroModel macro)
        {
            bool isEntry = macro.MacroType == FenviDor.Hmi.Macro.MacroType.CommonMacro;
            var text = new StringBuilder();
            if (File.Exists(MacroHeaderFilePath))
            {
                text.AppendLine("#include \"macro.h\"");
            }
            foreach (IMacroAddressDefinition definition in macro.AddressDefinitions.Where(t => t != null))
            {
                text.AppendFormat("extern volatile {0} {1};", definition.AddressType == AddressType.Bit ? "unsigned char" : "unsigned short", AliasVariable(definition.Name)).AppendLine();
            }
            if (isEntry)
            {
                text.AppendLine("void Macro_main(void)").AppendLine("{");
            }
            text.AppendFormat("#line 1 \"{0}\"", macro.Name).AppendLine();
            text.Append(AliasRegex.Replace(macro.SourceCode ?? string.Empty, m => AliasVariable(m.Groups["name"].Value)));
            text.AppendLine();
            if (isEntry)
            {
                text.AppendLine("}");
            }
            return text.ToString();
        }

        private static string AliasVariable(string aliasName)
        {
            return "__macro_address_" + Regex.Replace(aliasName, @"\W", "_");
        }

        private static CompilerMessage ParseMessage(string line, string sourceFile, IMacroModel macro)
        {
            Match match = MessageRegex.Match(line);
            if (!match.Success)
            {
                return null;
            }
            string file = match.Groups["file"].Value;
            bool isSource = file == macro.Name || string.Equals(Path.GetFullPath(file), Path.GetFullPath(sourceFile), StringComparison.OrdinalIgnoreCase);
            string kind = match.Groups["kind"].Value;
            return new CompilerMessage
            {
                Severity = kind.EndsWith("error") ? CompilerMessageSeverity.Error : kind == "warning" ? CompilerMessageSeverity.Warning : CompilerMessageSeverity.Info,
                Content = match.Groups["text"].Value,
                LineNumber = int.Parse(match.Groups["line"].Value),
                ColumnNumber = match.Groups["col"].Success ? int.Parse(match.Groups["col"].Value) : -1,
                FilePath = isSource ? sourceFile : file,
                FileName = isSource ? macro.Name : Path.GetFileName(file),
                MacroName = macro.Name,
                IsSourceFile = isSource,
                IsHeaderFile = file.EndsWith(".h", StringComparison.OrdinalIgnoreCase)
            };
        }

        #endregion

        #region Text extraction

        /// <summary>
        /// The address alias (@name@) that the position <paramref name="index"/> of the line falls
        /// in, or null; offset and endPos are where it starts and ends in the line.
        /// </summary>
        public static string ExtractAddressAlias(string lineText, int index, out int offset, out int endPos)
        {
            foreach (Match match in AliasRegex.Matches(lineText ?? string.Empty))
            {
                if (index >= match.Index && index <= match.Index + match.Length)
                {
                    offset = match.Index;
                    endPos = match.Index + match.Length;
                    return match.Groups["name"].Value;
                }
            }
            offset = -1;
            endPos = -1;
            return null;
        }

        /// <summary>
        /// The name of the function called at the position: an identifier under it that an
        /// opening parenthesis follows; else null.
        /// </summary>
        public static string ExtractFunctionName(string lineText, int index, out int offset, out int endPos)
        {
            foreach (Match match in Regex.Matches(lineText ?? string.Empty, @"(?<name>[A-Za-z_]\w*)\s*\("))
            {
                Group name = match.Groups["name"];
                if (index >= name.Index && index <= name.Index + name.Length)
                {
                    offset = name.Index;
                    endPos = name.Index + name.Length;
                    return name.Value;
                }
            }
            offset = -1;
            endPos = -1;
            return null;
        }

        #endregion
    }
}
