/*
 * Upgrades the formula files of an HMI project in place on disk when the project document comes
 * from an older version. The list of formula config files is read once and used by both steps. A
 * document at version 1.31 or lower passes through both steps. The first step rewrites every file
 * through the FormulaInfo model. The second step then numbers those rewritten files and records
 * the next free index in the formula library file.
 */
namespace FenviDor.HMI.Formula
{
    using System;
    using System.Linq;
    using Torvoto;
    using FenviDor.Hmi;
    using FenviDor.Utility;
    using FenviDor.Hmi.Project;
    using FenviDor.Hmi.FormulaLibrary;
    using FenviDor.Model;

    public class FormulaProjectUpdater : IHmiProjectUpdater
	{
		public void Update(DirectoryName projectDirectory, Version documentVersion)
		{
			if (projectDirectory == null)
			{
				throw new ArgumentNullException("projectDirectory");
			}

			// Materialized so both upgrade steps walk the same file list in the same order.
			var formulaFileNames = HmiPathManager.Formula.GetFormulaConfigFileNames(projectDirectory).ToList();

			// Loading each file as FormulaInfo and saving it back rewrites it in the current
			// model's format.
			if (documentVersion <= _oldUpdateVersion)
			{
				foreach (var fileName in formulaFileNames)
				{
					XmlFileModelBase<FormulaInfo>.FetchAsChild(fileName).SaveToFile(fileName);
				}
			}

			// Example: 1.31.5 skips the rewrite above but still gets here; three files get Index
			// 0, 1, 2 and Version 1.
			if (documentVersion < new Version(1, 32))
			{
				var index = 0;
				foreach (var fileName in formulaFileNames)
				{
					var formulaDto = DataContractSerializerHelper.LoadDto<FormulaInfoDto>(fileName);
					formulaDto.Index = index;
					formulaDto.Version = 1;
					DataContractSerializerHelper.SaveDto(formulaDto, fileName);
					index++;
				}

				// NextIndex equals the file count, e.g. 3 for three files, so a new formula gets
				// the first unused index.
				DataContractSerializerHelper.SaveDto(new FormulaLibInfoDto { NextIndex = index }, HmiPathManager.Formula.GetFormulaLibraryConfigFileName(projectDirectory));
			}
		}

		/// <summary>
		/// Compared with &lt;=, so a document at exactly 1.31 still gets the rewrite.
		/// </summary>
		readonly Version _oldUpdateVersion = new Version("1.31");
	}
}
