using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Describes where an image comes from (a file or the gallery) and which gallery state to show.
    /// The fields are read in declaration order, so the order must match the binary layout.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public partial class ImgInf : StructBase
    {

        /// <summary>
        /// Builds the text shown for the flag. For example, 0x11 gives "bit0 ON" and a gallery
        /// source.
        /// </summary>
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
