/*
 * Decodes a picture component: a relative closed-graph entry followed by the picture library entry
 * ID.
 */
using FenviDor.Spy.ViewModels.Extensions;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 图片构件
    /// {00310000HH}
    /// </summary>
    internal class TCmpPic : StructBase
    {
        /// <summary>
        /// 封闭图形
        /// </summary>
        public TCloseGraph _graph;

        /// <summary>
        /// 图片资源库条目ID号
        /// </summary>
        public uint _id;

        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new TCloseGraph(), "_graph", "封闭图形", "->TCloseGraph", "封闭图形");
            // The ID's field item is handed to SearchHelper.InitSearchPicInfo as soon as it is
            // read; the ID is the last field of this structure.
            SearchHelper.InitSearchPicInfo(reader.ReadUInt32(node, "_id", "图片资源库条目ID号", "图片资源库条目ID号"));

        }
    }
}
