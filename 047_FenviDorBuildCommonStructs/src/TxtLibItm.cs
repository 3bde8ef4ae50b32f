/*
 * Reads a text library item: a 32-bit flag, then a relatively addressed TLangStrOffsTab language
 * table, whose own reading is done by its base offset table.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    internal class TxtLibItm : StructBase
    {
        public UInt32 _flag;

        /// <summary>
        /// 语种表
        /// </summary>
        public TLangStrOffsTab _lang;

        /// <summary>
        /// 生成结构类型对应的弹出节点
        /// </summary>
        /// <param name="node">要填充的节点</param>
        public override void GenerateStructNode(BinaryReader reader, StructNode node,
            GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadUInt32(node, "_flag", "_flag");

            // The factory builds a new table on each read, so every item gets its own instance.
            reader.ReadRelativeData(StartReadPosition, node, context,
                () => new TLangStrOffsTab(), "_lang", "语种表", "->TLangStrOffsTab", "语种表");
        }
    }
}
