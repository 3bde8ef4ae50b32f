/*
 * Keeps a set of macro models keyed by unique id, with decryption and build-password settings, and
 * compiles them on demand. LoadMacros fills the dictionary, the settings and the stored collection
 * that every other member reads, and rejects duplicate ids. BuildMacro decrypts a macro's source
 * on the model only for the length of one compile, then restores it, and throws with the joined
 * compiler messages when an error is reported. Check first runs an address checker over the loaded
 * collection, then CheckMacros compiles the macros one at a time, records each failure in the rule
 * context and skips building the rest after the first failure.
 */
namespace MacroServices
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Torvoto;
    using Torvoto.Annotations;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Macro;
    using FenviDor.Hmi.Models.Macro;
    using FenviDor.Hmi.Rule;
    using FenviDor.Locating;
    using FenviDor.Macro;
    using FenviDor.Services.Fs;
    using Torvoto.FsDataException;

    /// <summary>
    /// 宏库。
    /// </summary>
    internal class MacroLibVm : MacroServiceBase, IReadonlyMacroService
    {
        #region Private Fields

        /// <summary>
        /// 宏model集合
        /// </summary>
        private Dictionary<Guid, MacroModel> dictionary;

        /// <summary>
        /// 是否启用二进制文件解密功能
        /// </summary>
        private bool isEncryptEnabled;

        /// <summary>
        /// 加密解密秘密
        /// </summary>
        private object encryptPassword;

        /// <summary>
        /// 强制编译项目文件下面的宏
        /// </summary>
        private bool allowMacroBuild;

        /// <summary>
        /// 强制编译项目文件下面的宏的密码
        /// </summary>
        private object buildMacroPassword;

        /// <summary>
        /// 宏编译状态，当此属性为false时，执行编译停止（若宏编译异步进行，也会停止执行）。
        /// </summary>
        private bool isMacroBuilding;

        /// <summary>
        /// 宏集合
        /// </summary>
        private IEnumerable<MacroModel> macroModels;
        #endregion

        #region Construct

        /// <summary>
        /// 初始化<see cref="MacroLibVm"/>的新实例。
        /// </summary>
        public MacroLibVm()
        {
        }
        #endregion

        #region Implement IReadonlyMacroService

        /// <summary>
        /// 获取一个bool值，该值表示宏是否正在编译
        /// </summary>
        public bool IsMacroBuilding
        {
            // Written only by CheckMacros, which sets it true before compiling, false after a
            // failure and false again when the loop ends.
            get { return this.isMacroBuilding; }
            private set { this.isMacroBuilding = value; }
        }
        
        /// <summary>
        /// 获取指定宏的信息。
        /// </summary>
        /// <param name="id">宏的Id。</param>
        /// <returns>宏信息。</returns>
        public MacroInfo GetMacInf(Guid id)
        {
            // The id is validated before the lookup; the dictionary is assigned only in
            // LoadMacros.
            IdentifierConstraint.Macro.CheckIdArgument(id, "id");

            if (!this.dictionary.ContainsKey(id))
            {
                // 宏不存在的情况
                throw new MacroNotExistsException(id);
            }

            // The returned info carries only the Id, not any data from the stored model.
            var macroInfo = new MacroInfo { Id = id };

            return macroInfo;
        }

        /// <summary>
        /// 获取宏库所有宏。
        /// </summary>
        /// <returns>枚举器。</returns>
        public IEnumerable<MacroModel> GetMacros()
        {
            // Returns the dictionary's live value collection, so a later LoadMacros replaces the
            // dictionary but not a view already handed out.
            return this.dictionary.Values;
        }

        /// <summary>
        /// 获取指定宏的二进制文件名
        /// </summary>
        /// <param name="macro">宏model</param>
        /// <returns>Win32二进制文件名</returns>
        public FileName GetWin32BinaryFileName(MacroModel macro)
        {
            if (macro == null)
            {
                throw new ArgumentNullException("macro");
            }

            // The binary name is derived from the macro's UniqueId alone.
            return MacroCompiler.GetWin32BinaryFileName(macro.UniqueId);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// 宏库编译，采用异步方式
        /// </summary>
        /// <param name="macro">宏model</param>
        /// <returns>编译任务</returns>
        public async Task BuildMacro(MacroModel macro)
        {
            // The whole body runs inside the task, so even the null check surfaces as a faulted
            // task when awaited rather than synchronously.
            await FenviDor.TaskExtensions.Run(
                    () =>
                    {
                        if (macro == null)
                        {
                            throw new ArgumentNullException("macro");
                        }

                        // Kept so the finally block can put the stored (possibly encrypted) text
                        // back; the decrypted text lives on the model only during Build.
                        var originalSource = macro.SourceCode;

                        // Normal macros are decrypted only when decryption is enabled, Library
                        // macros only when building is allowed, and any other type is compiled as
                        // stored.
                        if (macro.MacroType == MacroType.Normal)
                        {
                            if (this.isEncryptEnabled)
                            {
                                // 启用二进制文件解密功能
                                macro.SourceCode = MacroEncrypt.Decrypt(macro.SourceCode, (string)this.encryptPassword);
                            }
                        }
                        else if (macro.MacroType == MacroType.Library && this.allowMacroBuild)
                        {
                            macro.SourceCode = MacroEncrypt.Decrypt(macro.SourceCode, (string)this.buildMacroPassword);
                        }

                        var macroCompiler = new MacroCompiler(null, null);
                        // The compiler reports through the messages.Add callback, so every message
                        // lands in this list.
                        var messages = new List<MacroCompiler.CompilerMessage>();

                        string translationCode;
                        string hMiTranslationCode;

                        try
                        {
                            macroCompiler.Build(macro, messages.Add, out translationCode, out hMiTranslationCode);
                        }
                        finally
                        {
                            // Runs even when Build throws, so a failed compile never leaves
                            // decrypted source on the model.
                            macro.SourceCode = originalSource;
                        }

                        if (messages.Any(x => x.Severity >= MacroCompiler.CompilerMessageSeverity.Error))
                        {
                            throw new InvalidOperationException(
                                string.Format(
                                    ICSharpCode.Core.StringParser.Parse("${res:宏编译错误：}"),
                                    messages.Select(x => string.Format("{2}:{1}:{0}", x.Content, x.LineNumber, x.FriendlyFileName)).Aggregate((x, y) => x + ";\n" + y)));
                        }
                    });
        }
        #endregion

        #region Load
        /// <summary>
        /// 配置宏库属性
        /// </summary>
        /// <param name="macros">宏model集合</param>
        /// <param name="decrypt">解密激活状态</param>
        /// <param name="build">编译宏激活状态</param>
        public void LoadMacros([NotNull]IEnumerable<MacroModel> macros, MacroPasswordInfoDto decrypt, MacroPasswordInfoDto build)
        {
            if (macros == null)
            {
                throw new ArgumentNullException("macros");
            }

            // Materialized once because the collection is enumerated in the loop, searched again
            // on a duplicate and stored in macroModels.
            IEnumerable<MacroModel> macroModelCollection = macros as MacroModel[] ?? macros.ToArray();
            var macIdEntity = new Dictionary<Guid, MacroModel>();
            foreach (var macroModel in macroModelCollection)
            {
                try
                {
                    // Dictionary.Add throws on a repeated key; the catch reports the first macro
                    // with that id together with the current one.
                    macIdEntity.Add(macroModel.UniqueId, macroModel);
                }
                catch (Exception)
                {
                    // 发生了集合中存在相同的宏的情况
                    var firstDuplicateMacro = macroModelCollection.FirstOrDefault(t => t.UniqueId == macroModel.UniqueId);

                    // 抛出宏集合中存在相同的宏的异常
                    throw new FsDuplicateDataExcption(
                        StringParser.Parse("${res:DuplicateMacroException}").FormatWith(
                            firstDuplicateMacro?.Name,
                            macroModel.Name));
                }
            }

            // Fields are assigned only after every macro was accepted, so a duplicate leaves the
            // previously loaded state unchanged.
            this.dictionary = macIdEntity;
            this.isEncryptEnabled = decrypt.IsUse;
            this.encryptPassword = decrypt.Password;
            this.allowMacroBuild = build.IsUse;
            this.buildMacroPassword = build.Password;
            this.macroModels = macroModelCollection;
        }
        
        /// <summary>
        /// 检查Guid 是否已含有对应key的宏
        /// </summary>
        /// <param name="key">宏Id</param>
        /// <returns>是否存在宏的状态</returns>
        public bool Exists(Guid key)
        {
            // Uses the same validation as GetMacInf, reporting the argument under the name "id".
            IdentifierConstraint.Macro.CheckIdArgument(key, "id");
            return this.dictionary.ContainsKey(key);
        }
        #endregion
           
        /// <summary>
        /// 宏检查
        /// </summary>
        /// <param name="ruleContext">规则上下文</param>
        /// <param name="parentLocation">父本地化</param>
        /// <returns>返回Task类型，异步处理</returns>
        public async Task<bool> Check(IRuleContext ruleContext, Location parentLocation)
        {
            // The address check runs synchronously, before any compilation starts.
            new MacroLibAddressChecker(this.macroModels).Check(ruleContext, parentLocation);
            // Run<Task<bool>> yields a task of a task, so the double await unwraps it to the bool.
            var result = await await FenviDor.TaskExtensions.Run<Task<bool>>(() => this.CheckMacros(ruleContext, parentLocation));
            // The result of CheckMacros is passed on to the caller.
            return result;
        }

        /// <summary>
        /// 宏库编译
        /// </summary>
        public void Build()
        {
        }

        /// <summary>
        /// 逐个编译宏库中的宏，并把编译错误加入规则上下文
        /// </summary>
        /// <param name="ruleContext">规则上下文</param>
        /// <param name="parentLocation">父本地化</param>
        /// <returns>返回Task类型，异步处理</returns>
        private async Task<bool> CheckMacros(IRuleContext ruleContext, Location parentLocation)
        {
            // Raised before the loop and checked on each iteration, so once a macro fails the
            // remaining macros are skipped rather than compiled.
            this.IsMacroBuilding = true;
            foreach (var pair in this.dictionary)
            {
                try
                {
                    if (this.IsMacroBuilding)
                    {
                        await this.BuildMacro(pair.Value);
                    }
                }
                catch (Exception ex)
                {
                    // Only the first failing macro gets an error result, since later ones are no
                    // longer built.
                    this.IsMacroBuilding = false;
                    // The error location is the parent location extended by a frame holding the
                    // failing macro's UniqueId.
                    ruleContext.AddErrorResult(ex.Message, parentLocation.AppendNew(new GuidIdentityLocationFrame(pair.Value.UniqueId)));
                }
            }

            // Cleared after the loop whether or not a macro failed; the method always reports
            // true, with failures carried only in the rule context.
            this.IsMacroBuilding = false;
            return true;
        }
    }
}
