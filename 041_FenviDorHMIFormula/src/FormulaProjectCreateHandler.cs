/*
 * Creates the formula library configuration file, whose path comes from the new project's
 * directory. An existing file is left untouched; otherwise a default FormulaLibInfoDto is
 * serialized to it.
 */
using System.IO;
using FenviDor.HMIWizard;
using FenviDor.Hmi;
using FenviDor.Utility;

namespace FenviDor.HMI.Formula
{
	/// <summary>
	/// 配方建立项目完成后，创建配方库文件
	/// </summary>
	internal class FormulaProjectCreateHandler : IHmiProjectCreateHandler
	{
		public void ProjectCreated(global::Torvoto.FileName projectFileName)
		{
			var formulaLibCfgFileName = HmiPathManager.Formula.GetFormulaLibraryConfigFileName(
				projectFileName.GetParentDirectory());
			if (File.Exists((string)formulaLibCfgFileName))
			{
				return;
			}
			var formulaLibCfgDto = new FormulaLibInfoDto();
			DataContractSerializerHelper.SaveDto(formulaLibCfgDto, (string)formulaLibCfgFileName);
		}
	}
}
