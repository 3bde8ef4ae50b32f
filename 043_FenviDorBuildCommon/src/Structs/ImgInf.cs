/*
 * Reads an image-reference record from the stream into a StructNode as three fields in order: a
 * flag, an entry ID and a state value. At top level (no parentId) the base header is read first.
 * The flag then gets a readable explanation, and the ID item is passed to SearchHelper according
 * to the source selector held in the flag. Nested reads skip both extra steps and only add the
 * three fields under parentId.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public partial class ImgInf : StructBase
    {
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
                base.GenerateStructNode(reader, node, context, null);

            var flagItem = reader.ReadUInt32(node, "_flag", "_flag", "//bit0(自适应尺寸)\r\n//bit4~6(图片来源)-(0-文件,1-图库)", null, parentId);
            if (string.IsNullOrEmpty(parentId))
                ExplanFlag(flagItem);

            var idItem = reader.ReadUInt32(node, "_id", "_id", "//图库条目ID号(来源图库)或图片资源库条目ID号(来源文件)", null, parentId);
            if (string.IsNullOrEmpty(parentId))
            {
                // Source selector 0 registers the ID for a picture search and 1 for a gallery
                // search; any other value registers nothing.
                switch (flagItem.Value.GetBits(4, 3))
                {
                    case 0:
                        SearchHelper.InitSearchPicInfo(idItem);
                        break;
                    case 1:
                        SearchHelper.InitSearchGalleryInfo(idItem);
                        break;
                }
            }
            // The state field is read in every case, including nested reads, so the stream
            // position stays in step with the record layout.
            reader.ReadInt32(node, "_iState", "_iState", "//图库条目的状态号", parentId);
        }

        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            sb.AppendLine((flag & 0x01) == 0x01 ? "bit0(自适应尺寸):ON" : "bit0(自适应尺寸):OFF");
            switch (flag.GetBits(4, 3))
            {
                case 0x00:
                    sb.Append("图片来源:文件");
                    break;
                case 0x01:
                    sb.Append("图片来源:图库");
                    break;
                default:
                    sb.Append("图片来源:未知");
                    break;
            }
            fieldItem.Explanation= sb.ToString();
        }
   }
}
