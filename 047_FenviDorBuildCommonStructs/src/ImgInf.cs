/*
 * Reads an image reference made of a flag, an ID and a state number, and attaches readable text to
 * the flag. The source field of the flag decides whether the ID is handed to SearchHelper as a
 * picture-resource ID or as a gallery ID. The flag is read first because both the explanation and
 * that choice depend on it.
 */
using System.IO;
using System.Text;
using Torvoto.Serializer;
namespace FenviDor.Build.Common.Structs 
{ 
    [StructConvert] 
    internal class ImgInf : StructBase 
    { 
        #region 属性(字段)
        /// <summary>
        /// //bit0(自适应尺寸)
        ///  //bit4~6(图片来源)-(0-文件,1-图库)
        /// </summary>
        public uint _flag;
    
        /// <summary>
        /// //图库条目ID号(来源图库)或图片资源库条目ID号(来源文件)
        /// </summary>
        public uint _id;
    
        /// <summary>
        /// //图库条目的状态号
        /// </summary>
        public int _iState;
        #endregion 
        
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            var flag = reader.ReadUInt32(node, "_flag", "_flag", "//bit0(自适应尺寸)\r\n//bit4~6(图片来源)-(0-文件,1-图库)");
            ExplanFlag(flag);
            
            var id =  reader.ReadUInt32(node, "_id", "_id", "//图库条目ID号(来源图库)或图片资源库条目ID号(来源文件)");
            // Source value 0 sends the ID to picture search and 1 to gallery search; values 2 to 7
            // fit in three bits but match no case, so no search is set up for them.
            switch (flag.Value.GetBits(4, 3))
            {
                case 0:
                    SearchHelper.InitSearchPicInfo(id);
                    break;
                case 1:
                    SearchHelper.InitSearchGalleryInfo(id);
                    break;
            }
            reader.ReadInt32(node, "_iState", "_iState", "//图库条目的状态号");
        }
        
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;

            StringBuilder text = new StringBuilder();
            text.Append("flag:");
            text.AppendLine(flag.GetHexStr());

            // Bit0 is tested with a mask: a flag of 0x11 has its low bit set and shows ON, while
            // 0x10 shows OFF.
            text.AppendLine((flag & 0x01u) == 0x01 ? "bit0(自适应尺寸):ON" : "bit0(自适应尺寸):OFF");
            var picType = (int)flag.GetBits(4, 3);
            switch (picType)
            {
                case 0:
                    text.Append("图片来源:文件");
                    break;
                case 1:
                    text.Append("图片来源:图库");
                    break;
                default:
                    text.Append("图片来源:未知");
                    break;
            }

            fieldItem.Explanation = text.ToString();
        }
    }
} 
