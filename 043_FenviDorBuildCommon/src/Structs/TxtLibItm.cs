/*
 * Reads one text library item, which is a flag followed by an offset to a language string table.
 * TxtLibItmLibFrm creates one such item per library ID, labelled "文本_" plus the ID.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 文本(库帧的每帧)
    /// </summary>
    public partial class TxtLibItm : StructBase
    {




        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                // For a nested read, the current stream position is taken as the start of the
                // struct, and ReadRelativeData resolves the _lang offset from it.
                StartReadPosition = reader.BaseStream.Position;
            }
            reader.ReadUInt32(node, "_flag", "_flag", null, null, parentId, false, false);
            reader.ReadRelativeData(StartReadPosition, node, context,
                            () => new TLangStrOffsTab(), "_lang", "语种表", "->TLangStrOffsTab", "语种表", null, parentId, 0);


        }

    }
    /// <summary>
    /// 文本列表帧
    /// </summary>
    public partial class TxtLibItmLibFrm : LibFrm<TxtLibItm>
    {
        protected override string GetTypeName()
        {
            return "->TxtLibItm";
        }
        /// <summary>
        /// The ID is not used; every ID gets a fresh, empty item.
        /// </summary>
        protected override TxtLibItm CreateObject(uint id)
        {
            return new TxtLibItm();
        }
        protected override string GetDescription(uint id)
        {
            return "文本_" + id;
        }
    }
}
