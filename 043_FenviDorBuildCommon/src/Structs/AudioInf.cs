/*
 * Reads a two-field audio reference (flag and audio id) and, for a top-level read, explains the
 * flag and tags the id for audio search.
 */
using System;
using System.IO;
using System.Text;
using FenviDor.Build.Common;

namespace FenviDor.Build.Common.Structs
{
    public partial class AudioInf : StructBase
    {

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            FieldItem<ushort> flag = reader.ReadUInt16(node, "_flag", "_flag", "//bit1(循环音频直到恢复)", parentId);
            FieldItem<ushort> id = reader.ReadUInt16(node, "_id", "_id", null, parentId);
            // Nested reads skip both the explanation and the search tag.
            if (string.IsNullOrEmpty(parentId))
            {
                ExplanFlag(flag);
                SearchHelper.InitSearchAudioInfo(id);
            }
        }

        /// <summary>
        /// Reports only bit1 plus the hex value; 0x0002 shows ON, 0x0001 shows OFF.
        /// </summary>
        private static void ExplanFlag(FieldItem<ushort> fieldItem)
        {
            ushort value = fieldItem.Value;
            var stringBuilder = new StringBuilder();
            stringBuilder.Append("flag:");
            stringBuilder.AppendLine(value.GetHexStr());
            stringBuilder.Append((value >> 1 & 0x01) == 0x01 ? "bit1(循环音频直到恢复):ON" : "bit1(循环音频直到恢复):OFF");
            fieldItem.Explanation = stringBuilder.ToString();
        }
    }
}
