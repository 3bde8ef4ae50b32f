/*
 * Reads a string table into the node in a fixed field order: a reserved flag, the string count,
 * the total byte length, then a UTF-8 buffer of that byte length and an array of that many 32-bit
 * offsets. Both counts must therefore be read before the data they size.
 */
using FenviDor.Build.Common.Structs;
using System;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
	/// <summary>
	/// 字符串表结构体,串个数必须>=1
	/// </summary>
	public partial class StrTab : StructBase
	{

		//[ <字节偏移> , <字节偏移> , ... ];

		public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
		{
			// Only a top-level read, with no parent id, runs the base step first; nested reads
			// skip it.
			if (string.IsNullOrEmpty(parentId))
			{
				base.GenerateStructNode(reader, node, context, null);
			}
			//_flag
			reader.ReadUInt32(node, "_flag", "_flag", "保留填零", null, parentId);
			//_nStr
			var nStr = reader.ReadUInt32(node, "_nStr", "字符串个数", "字符串个数", null, parentId, true);
			//_nByte
			var nByte = reader.ReadUInt32(node, "_nByte", "总长度必须是4的倍数,不足用字节0补齐", "总长度//必须是4的倍数,不足用字节0补齐", null, parentId, true);

			//_buf
			reader.ReadString(Encoding.UTF8, node, (int)nByte.Value, "_buf", "_buf", "记录所有字符串,UTF8编码,每个字符串都以字节0结尾", parentId);
			//_offset
			reader.ReadUInt32Array(node, (int)nStr.Value, "_offset", "_offset", "字符串在_buf数组的字节偏移", parentId);
		}
	}
}
