/*
 * Reads settings for loading full data from a file: a flag, then three Var entries for the trigger
 * register, the file name or path variable, and the progress register. The Var reads run in that
 * fixed order through ReadRelativeData with StartReadPosition, so the stored layout must follow
 * it.
 */
using System.IO;
using FenviDor.Build.Common.Interfaces;
using FenviDor.Build.Common.BaseStructs;

namespace FenviDor.Build.Common.Structs
{
    
    /// <summary>
    /// 从文件读取完整数据
    /// </summary>
    internal class InputFile : StructBase
    {
        public uint _flag;//_flag
        public Var _trig;//触发寄存器
        public Var _fileName;//静态文件名或变量路径名
        public Var _percent;//进度寄存器

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadUInt32(node, "_flag", "_flag", "//bit0()\r\n");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_trig", "触发寄存器", "->Var", "触发寄存器");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_fileName", "静态文件名或变量路径名", "->Var", "静态文件名或变量路径名");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_percent", "进度寄存器", "->Var", "进度寄存器");
        }
    }
}
