/*
 * Holds a project's macros keyed by unique id, answers lookups on them, and compiles them during a
 * rule check. Initialize must run first: it fills the dictionary, rejecting duplicate ids, and
 * stores both password settings and the macro list. Check runs the library address checker on that
 * list, then builds every macro on a background task, either serially or in parallel depending on
 * the project options. Each build decrypts the source when its type's password is in use, compiles
 * into the rule context's output directory, and turns compiler errors into an error result located
 * by the macro's id. The builds share IsMacroBuilding, and the first failure clears it, so builds
 * that have not yet started are skipped.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Macro;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Macro;
using FenviDor.Options;
using FenviDor.Utility;

namespace MacroServices
{
    internal class MacroService : IMacroRule, FenviDor.Hmi.Macro.IReadonlyMacroService
    {
        /// <summary>
        /// Stays null until Initialize assigns it, so HasMacro, GetMacros, Exists, GetMacInf and
        /// the builds all need Initialize to have run.
        /// </summary>
        private Dictionary<Guid, MacroModel> _macros;
        private bool _isMacroPasswordUsed;
        private string _macroPassword;
        private bool _isCustomMacroPasswordUsed;
        private string _customMacroPassword;
        /// <summary>
        /// Shared by every build, including parallel ones: it is set before the builds start and
        /// cleared either at the end or by the first failing build.
        /// </summary>
        private bool _isMacroBuilding;
        /// <summary>
        /// The same macros as an array in input order, read only by the library address checker.
        /// </summary>
        private IEnumerable<MacroModel> _macroList;

        public bool IsMacroBuilding
        {
            get { return _isMacroBuilding; }
            private set { _isMacroBuilding = value; }
        }

        public bool HasMacro
        {
            get { return _macros.Any(); }
        }

        /// <summary>
        /// The returned info carries only the id, and an unknown id throws instead of returning
        /// null.
        /// </summary>
        public MacroInfo GetMacInf(Guid id)
        {
            FenviDor.Hmi.IdentifierConstraint.Macro.CheckIdArgument(id, "id");
            if (!_macros.ContainsKey(id))
            {
                throw new FenviDor.Hmi.Macro.MacroNotExistsException(id);
            }
            MacroInfo info = new MacroInfo();
            info.Id = id;
            return info;
        }

        public IEnumerable<MacroModel> GetMacros()
        {
            // Initialize swaps in a new dictionary rather than changing this one, so a view taken
            // earlier keeps the old macros.
            return _macros.Values;
        }

        public Torvoto.FileName GetWin32BinaryFileName(MacroModel macro)
        {
            if ((object)macro == null)
            {
                throw new ArgumentNullException("macro");
            }
            return MacroCompiler.GetWin32BinaryFileName(macro.UniqueId);
        }

        private void BuildMacro(MacroModel macro, string outputDir)
        {
            if ((object)macro == null)
            {
                throw new ArgumentNullException("macro");
            }

            // Custom2 macros use the general password and Custom macros use the custom one; other
            // types compile as stored. The decrypted text is written back onto the model.
            if (macro.MacroType == FenviDor.Hmi.Macro.MacroType.Custom2 && _isMacroPasswordUsed)
            {
                macro.SourceCode = MacroEncrypt.Decrypt(macro.SourceCode, _macroPassword);
            }
            else if (macro.MacroType == FenviDor.Hmi.Macro.MacroType.Custom && _isCustomMacroPasswordUsed)
            {
                macro.SourceCode = MacroEncrypt.Decrypt(macro.SourceCode, _customMacroPassword);
            }

            MacroCompiler compiler = new MacroCompiler((MacroLibInfo)null, outputDir);
            List<MacroCompiler.CompilerMessage> messages = new List<MacroCompiler.CompilerMessage>();
            string output;
            string error;

            PerfLog.AddPerfLog("BuildMacro One Satrt===>" + messages.Count.ToString());
            // Compiler messages are collected through messages.Add, while built is the compiler's
            // own success flag.
            bool built = compiler.Build((IMacroModel)macro, messages.Add, out output, out error);
            PerfLog.AddPerfLog("BuildMacro One End===>" + messages.Count.ToString());

            // Only messages of Error severity or higher count, so a build with warnings alone
            // returns here as a success.
            if (!messages.Any(m => m.Severity >= MacroCompiler.CompilerMessageSeverity.Error))
            {
                return;
            }

            bool succeeded = false;
            // Retries happen only when the first build returned true but still reported errors. If
            // either setting is missing or not an integer, int.Parse throws, and BuildOne reports
            // that as this macro's error.
            if (built)
            {
                int retryCount = int.Parse(ConfigurationManager.AppSettings["MoveRetryCount"]);
                int waitTime = int.Parse(ConfigurationManager.AppSettings["TryAgainWaitTime"]);
                // With MoveRetryCount set to 3, there are at most three more builds. The loop
                // stops at the first build without errors, or when a build returns false.
                for (int attempt = 0; attempt < retryCount; attempt++)
                {
                    messages.Clear();
                    try
                    {
                        bool rebuilt = compiler.Build((IMacroModel)macro, messages.Add, out output, out error);
                        if (!messages.Any(m => m.Severity >= MacroCompiler.CompilerMessageSeverity.Error))
                        {
                            succeeded = true;
                            break;
                        }
                        if (!rebuilt)
                        {
                            break;
                        }
                    }
                    catch (Exception exception)
                    {
                        // A throwing build waits waitTime milliseconds and then moves on to the
                        // next attempt.
                        Thread.Sleep(waitTime);
                        PerfLog.AddPerfLog("1宏错误" + exception.StackTrace);
                    }
                }
            }

            if (succeeded)
            {
                return;
            }

            // Each message is formatted as file:line:content, for example "A.cs:12:missing ;", and
            // the messages are joined with ";\n".
            throw new InvalidOperationException(string.Format(
                ICSharpCode.Core.StringParser.Parse("${res:宏编译错误：}"),
                messages
                    .Select(m => string.Format("{2}:{1}:{0}", m.Content, m.LineNumber, m.FriendlyFileName))
                    .Aggregate((x, y) => x + ";\n" + y)));
        }

        public void Initialize([NotNull] IEnumerable<MacroModel> macros, MacroPasswordInfoDto macroPassword, MacroPasswordInfoDto customMacroPassword)
        {
            if (macros == null)
            {
                throw new ArgumentNullException("macros");
            }
            // The input is materialized once, and an existing array is reused, so the enumeration
            // is not repeated by the loop and the duplicate lookup.
            IEnumerable<MacroModel> macroList = macros as MacroModel[] ?? macros.ToArray();
            Dictionary<Guid, MacroModel> dictionary = new Dictionary<Guid, MacroModel>();
            foreach (MacroModel model in macroList)
            {
                try
                {
                    // Dictionary.Add throws on a repeated id. The handler names both the first
                    // macro with that id and the current one. Since the fields are assigned only
                    // after the loop, a duplicate leaves the earlier state in place.
                    dictionary.Add(model.UniqueId, model);
                }
                catch (Exception)
                {
                    MacroModel existing = macroList.FirstOrDefault(m => m.UniqueId == model.UniqueId);
                    throw new Torvoto.FsDataException.FsDuplicateDataExcption(Torvoto.StringExtension.FormatWith(
                        FenviDor.Services.Fs.StringParser.Parse("${res:DuplicateMacroException}"),
                        new object[] { existing?.Name, model.Name }));
                }
            }
            _macros = dictionary;
            _isMacroPasswordUsed = macroPassword.IsUse;
            _macroPassword = macroPassword.Password;
            _isCustomMacroPasswordUsed = customMacroPassword.IsUse;
            _customMacroPassword = customMacroPassword.Password;
            _macroList = macroList;
        }

        public bool Exists(Guid id)
        {
            FenviDor.Hmi.IdentifierConstraint.Macro.CheckIdArgument(id, "id");
            return _macros.ContainsKey(id);
        }

        public async Task<bool> Check(IRuleContext ruleContext, Location parentLocation)
        {
            // Address errors are reported before any macro is compiled.
            new MacroLibAddressChecker(_macroList).Check(ruleContext, parentLocation);
            // Always yields true; build failures reach the caller only as error results in
            // ruleContext.
            return await FenviDor.TaskExtensions.Run<bool>(() => BuildAllMacros(ruleContext, parentLocation));
        }

        public void Build()
        {
        }

        private bool BuildAllMacros(IRuleContext ruleContext, Location parentLocation)
        {
            // BuildOne compiles only while this flag is true, so it must be set before any build
            // starts.
            IsMacroBuilding = true;
            DefaultOptions options = ((Torvoto.Services.ServiceProviderBase)FenviDor.Hmi.Services.HmiServices.ProjectService.CurrentProject.Services)
                .GetRequiredService<DefaultOptions>((string)null);
            if (options.IsMacroSerially)
            {
                foreach (KeyValuePair<Guid, MacroModel> pair in _macros)
                {
                    BuildOne(pair, ruleContext, parentLocation);
                }
            }
            else
            {
                ParallelOptions parallelOptions = new ParallelOptions();
                // Parallelism is capped at the processor count.
                parallelOptions.MaxDegreeOfParallelism = Environment.ProcessorCount;
                Parallel.ForEach(_macros, parallelOptions, pair => BuildOne(pair, ruleContext, parentLocation));
            }
            IsMacroBuilding = false;
            return true;
        }

        private void BuildOne(KeyValuePair<Guid, MacroModel> pair, IRuleContext ruleContext, Location parentLocation)
        {
            try
            {
                // Once a failure has cleared the flag, every later build is skipped. In parallel
                // mode, builds that are already running still finish.
                if (IsMacroBuilding)
                {
                    BuildMacro(pair.Value, ruleContext.OutputDir);
                }
            }
            catch (Exception exception)
            {
                // Clearing the flag stops the remaining builds. The error is located under
                // parentLocation plus a frame holding the macro's unique id.
                IsMacroBuilding = false;
                ruleContext.AddErrorResult(exception.Message, parentLocation.AppendNew(new GuidIdentityLocationFrame(pair.Value.UniqueId)));
                PerfLog.AddPerfLog("1宏编译错误" + exception.Message + "详细" + exception.StackTrace);
            }
        }
    }
}
