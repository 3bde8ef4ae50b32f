/*
 * Reads the language segment: a flag, the language count and the initial language number, which is
 * documented as ranging from 0 to the count minus one.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public partial class LangSeg : StructBase
    {
        /// <summary>
        /// 标志
        /// </summary>
        /// <summary>
        /// 语种数
        /// </summary>
        /// <summary>
        /// 初始语种号
        /// </summary>

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
                base.GenerateStructNode(reader, node, context, null);
            reader.ReadUInt32(node, "_flag", "_flag", null, null, parentId);
            // The count is kept on the shared context so that later reads using the same
            // GenerateContext can see it.
            context.LanguageCount = reader.ReadUInt16(node, "_nLangs", "语种数", null, parentId, true).Value;
            reader.ReadUInt16(node, "_iLang", "初始语种号", "初始语种号(0~_nLangs-1)", parentId);
        }
    }
}
