/*
 * Reads statistics channel parameters: a flag, a channel number, then relative Var references that
 * receive the statistical minimum, maximum and average, at indices 0, 1 and 2.
 */
using FenviDor.Build.Common.Structs;
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
	/// <summary>
	/// Stat_Chn_Prm_结构定义
	/// </summary>
	public partial class StatChnPrm : StructBase
	{





		public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
		{
			int index = 0;
			if (string.IsNullOrEmpty(parentId))
			{
				base.GenerateStructNode(reader, node, context, null);
			}
			else
			{
				// Nested reads set the base here, ahead of the two uint fields, so the three Var
				// references are read relative to the start of this struct.
				this.StartReadPosition = reader.BaseStream.Position;
			}
			reader.ReadUInt32(node, "_flag", "_flag", "", null, parentId);
			reader.ReadUInt32(node, "_iCh", "_iCh", "//通道号", null, parentId);      

			reader.ReadRelativeData(base.StartReadPosition, node, context, () => new Var(), "_min", "统计最小值", "->Var", "统计最小值", null,parentId,index++);
			reader.ReadRelativeData(base.StartReadPosition, node, context, () => new Var(), "_max", "统计最大值", "->Var", "统计最大值", null, parentId, index++);
			reader.ReadRelativeData(base.StartReadPosition, node, context, () => new Var(), "_avg", "统计平均值", "->Var", "统计平均值", null, parentId, index++);
        }
	}
}
