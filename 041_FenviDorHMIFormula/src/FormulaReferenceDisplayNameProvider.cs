/*
 * Supplies display names for formula references: the key is cast to a Guid, the formula is looked
 * up by that Guid, and its FormulaName is returned, or null when no formula matches.
 */
using System;
using FenviDor.Hmi.Reference;
using FenviDor.Reference;

namespace FenviDor.HMI.Formula
{
	/// <summary>
	/// 配方引用提供方
	/// </summary>
	public class FormulaReferenceDisplayNameProvider : ReferenceKeyDisplayNameProviderBase
	{
		public override string ReferenceType
		{
			get { return ReferenceTypes.Formula.TypeName; }
		}

		public override string GetDisplayName(object key)
		{
			var info = FormulaViewService.GetFormulaById((Guid)key);
			return info == null ? null : info.FormulaDataInfo.FormulaName;
		}
	}
}
