using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
	/// <summary>
	/// 椭圆图形
	/// </summary>
	public partial class TCmpEllipse : StructBase
	{

		/// <summary>
		/// _graph
		/// </summary>
		/// <summary>
		/// The only field is at id 0, so no counter is needed.
		/// </summary>
		public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
		{
			if (string.IsNullOrEmpty(parentId))
			{
				base.GenerateStructNode(reader, node, context);
			}
			else
			{
				this.StartReadPosition = reader.BaseStream.Position;
			}
			reader.ReadRelativeData(StartReadPosition, node, context, () => new TCloseGraph(), "_graph", "_graph", "->TCloseGraph", null, null, parentId, 0);
		}
	}
}
