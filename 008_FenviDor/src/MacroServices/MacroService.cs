/*
 * Keeps the macros loaded at startup in a dictionary keyed by unique id, answers lookups against
 * it and compiles the macros as a build check. Initialize must run first: it fills the dictionary,
 * keeps the full model list and stores the per-language password settings that BuildMacro later
 * reads. Check runs the library address checker over the full list, then compiles every dictionary
 * entry in parallel on a background task. Compile failures do not propagate; they are added to the
 * rule context as errors located at the failing macro's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Torvoto;
using FileName = Torvoto.FileName;
using Torvoto.Annotations;
using FenviDor;
using FenviDor.Macro;
using FenviDor.Hmi.Models.Macro;
using FenviDor.Hmi.Rule;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Macro;
using FenviDor.Utility;
using FenviDor.Locating;
using ICSharpCode.Core;
using Macros;


namespace MacroServices
{
	class MacroService : Macros.IMacroService, IReadonlyMacroService
	{
		#region 私有字段
		/// <summary>
		/// Holds one model per unique id; when ids repeat, only the first model seen in Initialize
		/// is kept.
		/// </summary>
		private Dictionary<Guid, MacroModel> _macroId2MacroModelDict;

		private bool _encrypt4CppMacro;
		
		private object _encryptionKey4CppMacro;

		private bool _encrypt4CMacro;
		
		private object _encryptionKey4CMacro;

		/// <summary>
		/// Shared by all parallel build iterations in Check; once one build fails, it turns false
		/// and the iterations that start later skip compiling.
		/// </summary>
		private bool _isMacroBuilding;

		/// <summary>
		/// Full input list including duplicate ids, passed unchanged to the address checker.
		/// </summary>
		private IEnumerable<MacroModel> _macroModels;

		#endregion

		public bool IsMacroBuilding
		{
			get
			{
				return _isMacroBuilding;
			}
			private set
			{
				_isMacroBuilding = value;
			}
		}
		
		#region 公共属性

		/// <summary>
		/// 获取一个值，用于指示是否存在宏模型。
		/// </summary>
		/// <returns>
		/// 若宏模型存在，则为 true。否则为 false。
		/// </returns>
		public bool HasMacro
		{
			// Needs Initialize to have run, since the dictionary is only assigned there.
			get { return _macroId2MacroModelDict.Any(); }
		}

		#endregion

		#region 公共方法

		/// <summary>
		/// 获取与指定标识符相应的宏信息。
		/// </summary>
		/// <param name="id">宏模型的标识符。</param>
		/// <returns>宏信息。</returns>
		/// <exception cref="System.ArgumentException">当<paramref name="id"/>类型无效时引发此异常。</exception>
		public MacInf GetMacInf(Guid id)
		{
			FenviDor.Hmi.IdentifierConstraint.Macro.CheckIdArgument(id, "id");

			if (!_macroId2MacroModelDict.ContainsKey(id))
			{
				throw new MacroNotExistsException(id.ToString());
			}

			return new MacInf {Id = id};
		}

		/// <summary>
		/// 获取已报存的全部宏
		/// </summary>
		public IEnumerable<MacroModel> GetMacros()
		{
			return _macroId2MacroModelDict.Values;
		}

		/// <summary>
		/// 获取与指定的 <see cref="MacroModel"/>相应的 win32 固件模块。
		/// </summary>
		/// <param name="macro">宏模型。</param>
		/// <returns>win32 固件模块的文件名。</returns>
		/// <exception cref="System.ArgumentNullException">当<paramref name="macro"/>为null时引发此异常。</exception>
		public FileName GetWin32BinaryFileName(MacroModel macro)
		{
			if (macro == null) throw new ArgumentNullException("macro");
			return MacroCompiler.GetWin32BinaryFileName(macro.UniqueId);
		}

		private void BuildMacro(MacroModel macro, string outPutDir, int? cpuIndex, bool ignoreProtected)
		{
			if (macro == null) throw new ArgumentNullException("macro");
			
			// When ignoreProtected is false, source of CommonMacro uses the C++ password and
			// SubMacro uses the C password, each only if that setting's IsUse flag was set; the
			// decrypted text replaces SourceCode on the model itself.
			if(!ignoreProtected)
			{
				if (macro.MacroType == MacroType.CommonMacro && _encrypt4CppMacro)
				{
					macro.SourceCode = MacroEncrypt.Decrypt(macro.SourceCode, (string)_encryptionKey4CppMacro);
				}
				else if(macro.MacroType == MacroType.SubMacro && _encrypt4CMacro)
				{
					macro.SourceCode = MacroEncrypt.Decrypt(macro.SourceCode, (string)_encryptionKey4CMacro);
				}
			}
			
			
			// A null cpuIndex compiles for index 0.
			var mc = new MacroCompiler(null, outPutDir, cpuIndex ?? 0);
			var compilerMessages = new List<MacroCompiler.CompilerMessage>();
			string outCCode, outCppCode;
			mc.Build(macro, compilerMessages.Add, out outCCode, out outCppCode);
			if (compilerMessages.Any(x => x.Severity >= MacroCompiler.CompilerMessageSeverity.Error))
			{
				throw new InvalidOperationException(string.Format(StringParser.Parse("${res:宏编译错误：}"),
				compilerMessages.Select(x => string.Format("{2}:{1}:{0}", x.Content, x.LineNumber, x.FriendlyFileName))
				.Aggregate((x, y) => x + ";\n" + y)));
			}
		}


		/// <summary>
		/// 初始化服务实例。
		/// </summary>
		/// <param name="macros">从外部持久存储中加载的全部宏模型列表。</param>
		/// <param name="passwordInfo4Cpp">C++宏密码信息</param>
		/// <param name="passwordInfo4C">C宏密码信息</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="macros"/>为null时引发此异常。</exception>
		public void Initialize(
			[NotNull] IEnumerable<MacroModel> macros,
			MacroPasswordInfoDto passwordInfo4Cpp,
			MacroPasswordInfoDto passwordInfo4C)
		{
			if (macros == null) throw new ArgumentNullException("macros");

			// Materialised once so the loop and the stored _macroModels see the same sequence.
			var macrosModels = macros as MacroModel[] ?? macros.ToArray();


			var id2MacroModelDict = new Dictionary<Guid, MacroModel>();

			foreach (var model in macrosModels)
			{
				try
				{
					if (id2MacroModelDict.ContainsKey(model.UniqueId))
					{
						// The first model with this id is the one already in the dictionary, so
						// the message names the kept macro and the skipped one.
						var conflictModel =
							macrosModels.FirstOrDefault(t => t.UniqueId == model.UniqueId);
						var error = FenviDor.Services.Fs.StringParser.Parse("${res:DuplicateMacroException}").FormatWith(conflictModel?.Name, model.Name);
						MessageService.ShowMessage(error);
						FenviDor.Services.Fs.LoggingService.Error(error);
						continue;

					}

					// Exceptions from one model are logged and the loop moves on to the next.
					id2MacroModelDict.Add(model.UniqueId, model);
				}
				catch (Exception ex)
				{
					FenviDor.Services.Fs.LoggingService.Error("FenviDor.Build.Macro.MacroService.Inititalize(IEnumerable<MacroModel>, MacroPasswordInfoDto, MacroPasswordInfoDto) Failed", ex);
				}
			}

			_macroId2MacroModelDict = id2MacroModelDict;
			_encrypt4CppMacro = passwordInfo4Cpp.IsUse;
			_encryptionKey4CppMacro = passwordInfo4Cpp.Password;
			_encrypt4CMacro = passwordInfo4C.IsUse;
			_encryptionKey4CMacro = passwordInfo4C.Password;
			_macroModels = macrosModels;

		}

		/// <summary>
		/// 获取与指定的 <see cref="Guid"/> 相应的宏是否存在于宏服务中。
		/// </summary>
		/// <param name="macroId">要在宏服务中搜索的宏的ID。</param>
		/// <returns>
		/// 若宏模型存在，则为 true。否则为 false。
		/// </returns>
		/// <exception cref="System.ArgumentException">当<paramref name="macroId"/>类型无效时引发此异常。</exception>
		public bool Exists(Guid macroId)
		{
			FenviDor.Hmi.IdentifierConstraint.Macro.CheckIdArgument(macroId, "id");

			return _macroId2MacroModelDict.ContainsKey(macroId);
		}

		/// <summary>
		/// 执行编译检查
		/// </summary>
		public async Task<bool> Check(IRuleContext ruleContext, Location parentLocation, bool ignoreProtected = false, bool isBuildSubBin = false)
		{
			// Sub-binary builds skip the address check and only compile.
			if (!isBuildSubBin)
			{
				PerfLog.StartPerfLog("MacroLibAddressChecker===>", 0);
				new MacroLibAddressChecker(_macroModels).Check(ruleContext, parentLocation);
				PerfLog.EndPerfLog("MacroLibAddressChecker===>");
			}

			return await FenviDor.TaskExtensions.Run(() =>
			{
				IsMacroBuilding = true;
				PerfLog.StartPerfLog("MacroLibAddressBuild===>", 0);
				// -1 places no limit on how many macros compile at once.
				ParallelOptions pops = new ParallelOptions { MaxDegreeOfParallelism = -1 };
				Parallel.ForEach(_macroId2MacroModelDict, pops ,macroModel =>
				{
					try
					{
						if (IsMacroBuilding)
						{
							BuildMacro(macroModel.Value, ruleContext.OutputDir, ruleContext.CurrentSubCPUIndex, ignoreProtected);
						}
					}
					catch (Exception ex)
					{
						IsMacroBuilding = false;
						// The error location is parentLocation extended with the failing macro's
						// id, so each failure points at its own macro.
						ruleContext.AddErrorResult(ex.Message, parentLocation.AppendNew(new GuidIdentityLocationFrame(macroModel.Value.UniqueId)));
					    ruleContext.RefreshError();
					}
				});
				PerfLog.EndPerfLog("MacroLibAddressBuild===>");
				// Reset after the loop so the property reads false once Check has finished; the
				// result is true whether or not builds failed, and failures reach callers only
				// through ruleContext.
				IsMacroBuilding = false;
				return true;
			});
		}	       


		public void Build() { }
		#endregion
	}


}
