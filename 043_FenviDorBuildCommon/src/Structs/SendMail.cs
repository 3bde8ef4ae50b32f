/*
 * Reads a send-mail action: a flag whose bit0 uses the alarm content as the title, and a recipient
 * group number. It then reads relative TStr references for the title and the body at indices 0 and
 * 1.
 */
using FenviDor.Build.Common.Structs;
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
	public partial class SendMail : StructBase
	{
		// uint

		// int

		// TStr

		// TStr

		public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
		{
			int index = 0;
			if (string.IsNullOrEmpty(parentId))
			{
				base.GenerateStructNode(reader, node, context, null);
			}
			else
			{
				// Saved before the first read so both text references share the start of this
				// struct as their base.
				this.StartReadPosition = reader.BaseStream.Position;
			}
			reader.ReadUInt32(node, "_flag", "_flag", "//bit0(报警内容做标题)", null, parentId);
            reader.ReadInt32(node, "_iRecipient", "_iRecipient", "收件人分组号", parentId);
            
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new TStr(), "_title", "标题", "->TStr", "标题", null,parentId,index++);
	

            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new TStr(), "_content", "内容", "->TStr", "内容", null,parentId,index++);
	
        }
	}
}
