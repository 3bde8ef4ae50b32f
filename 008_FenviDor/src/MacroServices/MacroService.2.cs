/*
 * Holds macro models keyed by unique id, loaded by LoadMacros together with the shared and tool
 * password settings, and answers lookups against that set. Check first runs the address checker
 * over the loaded models, then compiles the macros in parallel on a background task. Before
 * compiling, shared or tool macro source is decrypted when the matching password setting is on. A
 * compile failure is recorded as an error result located at that macro's id and clears
 * IsMacroBuilding, so macros not yet started skip compiling. LoadMacros must run first, since the
 * other members read the dictionary it sets.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Models.Macro;
using System.Threading.Tasks;
using Torvoto;
using FenviDor.Hmi.Macro;
using f5srMnVjJVMFTEawuhb;
using Torvoto.Annotations;
using FenviDor.Hmi.Rule;
using FenviDor.Macro;
using FenviDor.Locating;
using System.Linq;
using FenviDor;
using FenviDor.Services.Fs;
using Torvoto.FsDataException;

namespace MacroServices
{
	internal class MacroService : MacroServiceBase, IReadonlyMacroService
	{
		public bool IsMacroBuilding
		{
			get;
			private set;
		}
		
		#region 宏集合
		
		private Dictionary<Guid, MacroModel> macroDictionary;
		
		public bool HasMacro
		{
			get
			{
				return this.macroDictionary.Any();
			}
		}
		
		public MacroInfo GetMacInf(Guid id)
		{
			FenviDor.Hmi.IdentifierConstraint.Macro.CheckIdArgument(id, "id");

			// A well-formed id that was not loaded throws MacroNotExistsException.
			if (!this.macroDictionary.ContainsKey(id))
			{
				throw new MacroNotExistsException(id);
			}

			// Only the Id is filled in; no other macro data is copied.
			var macroInf = new MacroInfo();
			macroInf.Id = id;
			
			return macroInf;
		}

		public IEnumerable<MacroModel> GetMacros()
		{
			return this.macroDictionary.Values;
		}

		/// <summary>
		/// 获取宏程序打包，win32二进制内嵌资源文件名
		/// </summary>
		public FileName GetWin32BinaryFileName(MacroModel macro)
		{
			if (macro == null)
			{
				throw new ArgumentNullException("macro");
			}

			return (FileName)MacroCompiler.GetWin32BinaryFileName(macro.UniqueId);
		}
		#endregion

		/// <summary>
		/// 编译宏
		/// </summary>
		private void CompileMacro(MacroModel macro, string outputDir)
		{
			if (macro == null)
			{
				throw new ArgumentNullException("macro");
			}

			// Kept so the finally block can restore the source text whether the build succeeds or
			// throws.
			var originalSourceCode = macro.SourceCode;

			if (macro.MacroType == MacroType.Shared)
			{
				if (this.isSharedPasswordUsed)
				{
					// Decryption overwrites the model's source in place; the original text is
					// put back once the build has finished.
					macro.SourceCode = MacroEncrypt.Decrypt(macro.SourceCode, (string)sharedPassword);
				}
			}
			else if (macro.MacroType == MacroType.Tool)
			{
				if (this.isToolPasswordUsed)
				{
					macro.SourceCode = MacroEncrypt.Decrypt(macro.SourceCode, (string)toolPassword);
				}
			}
			
			var compiler =  new MacroCompiler(null, outputDir);
			var messages =  new List<MacroCompiler.CompilerMessage>();
			string win32BinaryFileName;
			string assemblyFileName;
			
			try
			{
				compiler.Build(macro, messages.Add, out win32BinaryFileName, out assemblyFileName);
			}
			finally
			{
				macro.SourceCode = originalSourceCode;
			}

			// Any message at Error severity or above fails the macro. The messages are joined as
			// "file:line:content" with ";\n" between them, so two errors give
			// "A.cs:3:x;\nB.cs:7:y".
			if (messages.Any(x => x.Severity >= MacroCompiler.CompilerMessageSeverity.Error))
			{
				throw new InvalidOperationException(string.Format(ICSharpCode.Core.StringParser.Parse("${res:宏编译错误：}"),    messages.Select(x => String.Format(  "{2}:{1}:{0}",    x.Content,    x.LineNumber,    x.FriendlyFileName)).Aggregate((x, y) => x + ";\n" + y)));
			}
		}

		#region 密码管理

		private bool isSharedPasswordUsed;
		private object sharedPassword;
		
		private bool isToolPasswordUsed;
		private object toolPassword;
		
		#endregion

		private IEnumerable<MacroModel> macroModels;
		
		/// <summary>
		/// 更新服务设置
		/// </summary>
		/// <param name="macros">宏对象集</param>
		public void LoadMacros([NotNull] IEnumerable<MacroModel> macros, MacroPasswordInfoDto sharedPasswordInfo, MacroPasswordInfoDto toolPasswordInfo)
		{
			if (macros == null)
			{
				throw new ArgumentNullException("macros");
			}

			// Enumerates the input once, and the same array is kept for the address checker in
			// Check.
			var macroModels = macros as MacroModel[] ?? macros.ToArray();
			
			var macroMap = new Dictionary<Guid, MacroModel>();
			
			foreach (var model in macroModels)
			{
				try
				{
					// Add throws on a repeated UniqueId; the catch turns that into a
					// duplicate-data exception naming both macros.
					macroMap.Add(model.UniqueId, model);
				}
				catch (Exception)
				{			
					// Finds the first model with this id, which is the earlier one already in the
					// map.
					var existsConflict = macroModels.FirstOrDefault(t => t.UniqueId == model.UniqueId);

					throw new FsDuplicateDataExcption(StringParser.Parse("${res:DuplicateMacroException}").FormatWith(existsConflict?.Name, model.Name));
				}
			}
			
			// The map is assigned only after every add succeeds, so a duplicate leaves the
			// previous set and passwords untouched.
			this.macroDictionary = macroMap;

			this.isSharedPasswordUsed = sharedPasswordInfo.IsUse;
			this.sharedPassword = sharedPasswordInfo.Password;	
			this.isToolPasswordUsed = toolPasswordInfo.IsUse;
			this.toolPassword = toolPasswordInfo.Password;	
			this.macroModels = macroModels;			                     
		}

		public bool Exists(Guid id)
		{
			FenviDor.Hmi.IdentifierConstraint.Macro.CheckIdArgument(id, "id");
			
			return this.macroDictionary.ContainsKey(id);
		}
		
		public async Task<bool> Check(IRuleContext ruleContext, Location parentLocation)
		{
			new MacroLibAddressChecker(this.macroModels).Check(ruleContext, parentLocation);
			
			// 添加编译任务
			var buildResult = await FenviDor.TaskExtensions.Run(() =>
			{
				IsMacroBuilding = true;

				var options = new ParallelOptions();
				// One compile at a time per processor.
				options.MaxDegreeOfParallelism = Environment.ProcessorCount;

				Parallel.ForEach(this.macroDictionary, options, t =>
				{
					try
					{
						// Once a failure clears the flag, macros not yet started are skipped,
						// while compiles already running finish.
						if (IsMacroBuilding)
						{
							CompileMacro(t.Value, ruleContext.OutputDir);
						}
					}
					catch (Exception ex)
					{
						IsMacroBuilding = false;
						ruleContext.AddErrorResult(ex.Message, parentLocation.AppendNew(new GuidIdentityLocationFrame(t.Value.UniqueId)));
					}
				});

				// Reset after all iterations, so the flag is false again even when nothing failed.
				IsMacroBuilding = false;

				// Always true; compile failures are reported only through ruleContext.
				return true;
			});
			
			// The caller gets the inner task's result.
			return buildResult;
		}
		
		public void Build()
		{
		}
	}
}
