/*
 * Describes a stored file-list component. After the base part, it reads a nested list block, one
 * 32-bit flag word, a file-filter block and a variable for the output file path, in that order,
 * each as a labelled child of the node.
 */
using System.IO;
using FenviDor.Build.Common.Interfaces;

namespace FenviDor.Build.Common.Structs
{
    internal class TCmpFileLst : StructBase
    {
        /// <summary>
        /// 基础数据列表
        /// </summary>
        public TCmpList _lst;
        /// <summary>
        /// 文件列表标志
        /// </summary>
        public uint _fileFlg;
        /// <summary>
        /// 文件后缀名-INI文本备用
        /// </summary>
        public FileFilter _filter;
        /// <summary>
        /// 文件路径输出
        /// </summary>
        public Var _fileName;

        public TCmpFileLst()
        {
            _filter = new FileFilter();
        }

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);

            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCmpList(), "_lst", "列表基础数据", "->TCmpList", "列表基础数据");
            // The flag word is read as it stands, with no bit decoding, unlike the event and list
            // flags.
            reader.ReadUInt32(node, "_datFlg", "_datFlg", "//bit0()");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new FileFilter(), "_filter", "文件后缀名", "->FileFilter", "文件后缀名");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_fileName", "文件路径输出", "->Var", "文件路径输出");
        }
    }
}
