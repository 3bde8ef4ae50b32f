/*
 * Describes a 60-byte user file record for the struct tree. GenerateStructNode runs the base step,
 * then reads a 32-bit flag and a 64-byte format block. It then follows two relative links, one to
 * a CondTrig trigger and one to a Var for the file name, and attaches each to the given node.
 */
using System.IO;
using FenviDor.Build.Common;
using WindowsFormsApplication1.Structs.Basic;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 用户文件对象(60字节)
    /// </summary>
    class CustomFile : StructBase
    {
        /// <summary>
        /// 条件
        /// </summary>
        public uint _flag = 0;
        /// <summary>
        /// 文件格式 _format[64]
        /// </summary>
        public byte[] _format = new byte[64];
        /// <summary>
        /// 触发条件
        /// </summary>
        public CondTrig _trig;
        /// <summary>
        /// 文件名,如果使用间接寻址且间接寻址的长度大于1时,文件名拼法为:变量文件名+文件格式
        /// </summary>
        public Var _fileName;

        /// <inheritdoc />
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadUInt32(node, "_flag", nameof(_flag));
            // The count 64 matches the size of the _format array, and the two are kept equal by
            // hand.
            reader.ReadBytes(node, 64, "_format", "");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondTrig(), "_trig", "触发条件", "->CondTrig", "触发条件");
            // Both links are anchored at StartReadPosition from the base class, so the trigger and
            // the file name are located relative to the same start point.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_fileName", "变量文件名", "->Var", "变量文件名");
        }
    }
}
