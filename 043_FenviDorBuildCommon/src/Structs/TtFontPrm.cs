/*
 * Decodes a vector-font (TTF) entry into a struct node: a 32-bit flag followed by a fixed-length
 * file name. TtFontPrmLibFrm supplies the per-ID type name and label so a library frame can create
 * one TtFontPrm per entry.
 */
using System;
using System.IO;
using System.Text;
using FenviDor.Build.Common.Structs;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// TTF矢量字体
    /// </summary>
    public partial class TtFontPrm : StructBase
    {




        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
                node.Description = "【注1】_name是对应ID的矢量字体文件名";

            }

            // The flag and the name are read for both top-level and nested reads; only a top-level
            // read adds the base node and the note on _name.
            reader.ReadUInt32(node, "_flag", "_flag", null, null, parentId, false, false);
            reader.ReadString(Encoding.Default, node, NameSize, "_name", "ttf文件名", null, parentId);

        }
    }

    /// <summary>
    /// 矢量字体库帧
    /// </summary>
    public partial class TtFontPrmLibFrm : LibFrm<TtFontPrm>
    {
        protected override string GetTypeName()
        {

            return "->TtFontPrm";
        }
        protected override TtFontPrm CreateObject(uint id)
        {
            return new TtFontPrm();
        }
        protected override string GetDescription(uint id)
        {
            return "矢量字体_" + id;
        }
    }
}
