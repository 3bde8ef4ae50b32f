/*
 * Names a formula register reference. The key is cast to FormulaRegisterKey, its Id selects a
 * formula in the current project, and the key then builds the register's name from that formula's
 * name.
 */
using System.Linq;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Reference;
using FenviDor.HMI.Formula;
using FenviDor.Project;
using FenviDor.Reference;

namespace FenviDor.ReferenceImp
{
	/// <summary>
	/// <see cref="FormulaRegisterKey"/>のタイプ
	/// </summary>
	public class FormulaAddressReferenceDisplayNameProvider : ReferenceKeyDisplayNameProviderBase
	{
		public override string ReferenceType
		{
			get { return ReferenceTypes.FormulaAddress.TypeName; }
		}

		public override string GetDisplayName(object key)
		{
			// Any other key type throws InvalidCastException here.
			FormulaRegisterKey formulaKey = (FormulaRegisterKey) key;
			FormulaInfo formulaInfo = FsProjectService.CurrentProject.FormulaLib.Formulas.FirstOrDefault(x => x.Id == formulaKey.Id);
			return formulaInfo == null ? null : formulaKey.GetFormulaRegisterName(formulaInfo.NormalInfo.Name);
		}
	}
}
