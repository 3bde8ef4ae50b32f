/*
 * Reads a file-input component block: a flag word and three relative Var references, in order the
 * trigger register, the file name or variable path, and the progress register. These references
 * take indices 0, 1 and 2 in call order, so reordering the calls changes both the stream layout
 * and the child indexing.
 */
using FenviDor.Build.Common.Structs;
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
	/// <summary>
	/// W_InputFile_元件结构定义
	/// </summary>
	public partial class InputFile : StructBase
	{
		// uint

		// Var

		// Var

		// Var
		     
		public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
		{
			int index = 0;
			if (string.IsNullOrEmpty(parentId))
			{
				base.GenerateStructNode(reader, node, context, null);
			}
			else
			{
				// Taken before _flag is read, so the base for the Var references is the first byte
				// of this struct.
				this.StartReadPosition = reader.BaseStream.Position;
			}
            reader.ReadUInt32(node, "_flag", "_flag", "//bit0()\r\n", null, parentId);
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new Var(), "_trig", "触发寄存器", "->Var", "触发寄存器", null, parentId, index++);

            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new Var(), "_fileName", "静态文件名或变量路径名", "->Var", "静态文件名或变量路径名", null, parentId, index++);

            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new Var(), "_percent", "进度寄存器", "->Var", "进度寄存器", null, parentId, index++);
        }
	}
}
