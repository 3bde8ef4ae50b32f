/*
 * Reads a target area: a flag, then a target value and a tolerance, each read as a Var relative to
 * the area's start position, then the area's brush read as a TBrush.
 */
using FenviDor.Build.Common.Structs;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
	/// <summary>
	/// 目标区
	/// </summary>
	public partial class TargetArea : StructBase
	{


		public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
		{
			// Counts the child reads; each one gets the next index, so they receive 0, 1 and 2 in
			// order.
			int index = 0;

			if (string.IsNullOrEmpty(parentId))
			{
				base.GenerateStructNode(reader, node, context, null);
			}
			else
			{
				// Nested reads skip the base step, so the start position is captured here for the
				// relative reads below.
				this.StartReadPosition = reader.BaseStream.Position;
			}
			//_flag
			reader.ReadUInt32(node, "_flag", "_flag", null, null, parentId);
			//_objVal
			reader.ReadRelativeData(StartReadPosition, node, context, () => { return new Var(); }, "_objVal", "目标值", "->Var", null, null, parentId, index++);
			//_delta
			reader.ReadRelativeData(StartReadPosition, node, context, () => { return new Var(); }, "_delta", "误差值", "->Var", null, null, parentId, index++);
			//_objbrh
			reader.ReadBaseData(node, context, () => { return new TBrush(); }, "_objBrh", "目标区颜色", "->TBrush", null, null, parentId, index++);
		}
	}
}
