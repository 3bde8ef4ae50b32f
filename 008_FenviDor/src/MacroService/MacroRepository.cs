/*
 * Holds the set of macro models passed to Load and answers lookups, existence checks and builds
 * against them. Load must run first, because it fills the Guid-keyed dictionary, the sequence used
 * for address checking and the password settings that BuildMacro reads. BuildMacro decrypts a
 * macro's source when a password is in use, compiles it and turns error-level compiler messages
 * into one exception. Check runs the address checker over the loaded macros, then builds each one
 * and records each build failure as a rule error at that macro's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto;
using FileName = Torvoto.FileName;
using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Hmi.Macro;
using FenviDor.Hmi.Models.Macro;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Macro;
using ICSharpCode.Core;
using IdConstraint = FenviDor.Hmi.IdentifierConstraint;

namespace MacroServices
{
    internal class MacroRepository : ServiceBase, IReadonlyMacroService
    {
        #region 私有变量

        /// <summary>
        /// Keyed by UniqueId; it stays null until Load runs, so lookups before Load throw.
        /// </summary>
        private Dictionary<Guid, MacroModel> _macros;
        private bool _isUsePassword;
        private object _password;
        private IEnumerable<MacroModel> _enumerableMacros;

        #endregion

        public MacroInfo GetMacInf(Guid id)
        {
            IdConstraint.Macro.CheckIdArgument(id, nameof(id));
            if (!this._macros.ContainsKey(id))
                throw new MacroNotExistsException(id);
            // Only Id is set on the returned info.
            MacroInfo returnValue = new MacroInfo();
            returnValue.Id = id;
            return returnValue;
        }

        /// <summary>
        /// 接口的实现，获取所有的宏模块
        /// </summary>
        /// <returns></returns>
        public IEnumerable<MacroModel> GetMacros()
        {
            return _macros.Values;
        }

        public FileName GetWin32BinaryFileName(MacroModel macro)
        {
            if (macro == null)
                throw new ArgumentNullException(nameof(macro));
            return MacroCompiler.GetWin32BinaryFileName(macro.UniqueId);
        }

        public void BuildMacro(MacroModel macro)
        {
            if (macro == null)
                throw new ArgumentNullException(nameof(macro));

            // The decrypted text replaces SourceCode on the model itself, and the stored password
            // is cast to string here.
            if (this._isUsePassword)
                macro.SourceCode = MacroEncrypt.Decrypt(macro.SourceCode, (string)this._password);

            MacroCompiler compiler = new MacroCompiler(null, null);
            var errors = new List<MacroCompiler.CompilerMessage>();
            string path;
            string outputName;
            // Every compiler message is collected; path and outputName are not read afterwards.
            compiler.Build(macro, c =>
            {
                errors.Add(c);
            }, out path, out outputName);

            if (errors.Any(x => x.Severity >= MacroCompiler.CompilerMessageSeverity.Error))
            {
                throw new InvalidOperationException(string.Format(StringParser.Parse("${res:宏编译错误：}"), errors.Select(
                        x => string.Format("{2}:{1}:{0}", x.Content, x.LineNumber, x.FriendlyFileName))
                                .Aggregate((x, y) => $"{x};\n{y}")));
            }
        }

        /// <summary>
        /// 读取宏模块
        /// </summary>
        /// <param name="macros"></param>
        /// <param name="info"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public void Load([NotNull]IEnumerable<MacroModel> macros, MacroPasswordInfoDto info)
        {
            if (macros == null)
                throw new ArgumentNullException(nameof(macros));

            var macroArray = macros as MacroModel[] ?? macros.ToArray();
            // ToDictionary throws if two macros share a UniqueId, and info must be non-null for
            // the next lines.
            this._macros = macroArray.ToDictionary(x => x.UniqueId, x => x);
            this._isUsePassword = info.IsUse;
            this._password = info.Password;
            this._enumerableMacros = macroArray;
        }

        public bool Exists(Guid id)
        {
            IdConstraint.Macro.CheckIdArgument(id, nameof(id));
            return this._macros.ContainsKey(id);
        }

        public void Check(IRuleContext context, Location location)
        {
            {
                new MacroLibAddressChecker(this._enumerableMacros)
                    .Check(context, location);
            }
            // Failures are caught per macro, so one bad macro does not stop the rest from being
            // built and reported.
            foreach (var x in this._macros)
            {
                try
                {
                    BuildMacro(x.Value);
                }
                catch (Exception ex)
                {
                    context.AddErrorResult(ex.Message, location.AppendNew(new GuidIdentityLocationFrame(x.Value.UniqueId)));
                }
            }
        }
    }
}
