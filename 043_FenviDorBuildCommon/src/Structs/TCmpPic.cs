/*
 * Reads a TCmpPic record: a 68-byte TCloseGraph shape read relative to the record start as child
 * 0, then the 4-byte picture resource entry id at offset 68.
 */
using System;
using System.IO;
using FenviDor.Spy.Common.Util;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    ///描述对应TCmpPic 结构
    /// </summary>
    public partial class TCmpPic : StructBase
    {


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context);
            }
            else
            {
                // 记录当前结构开始读取的位置
                this.StartReadPosition = reader.BaseStream.Position;
            }

            //1//DataField: 68 bytes	Offset: 0			名称------- _graph struct TCloseGraph 封闭图形
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCloseGraph(), "_graph", "封闭图形", "->TCloseGraph", "封闭图形", parentId: parentId, currentId: 0);

            //2//DataField: 4 bytes	Offset: 68			名称------- _id  //BMP BIN 指針
            //图片资源库条目ID号
            FieldItem<uint> picId = reader.ReadUInt32(node, "_id", "图片资源库条目ID号", "图片资源库条目ID号", parentId: parentId);
            // Only a top-level read passes the id to SearchHelper.InitSearchPicInfo; a nested read
            // still adds the id to the node but does not pass it on.
            if (string.IsNullOrEmpty(parentId))
            {
                SearchHelper.InitSearchPicInfo(picId);
            }

        }
    }
}
