/*
 * Describes a gallery component. After the base part, it reads a closed-graph block, an unsigned
 * entry id and a signed state number, then links the two values as a search key so the entry can
 * be found by id and state.
 */
using System;
using System.IO;
using FenviDor.Build.Common.Interfaces;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 图库
    /// </summary>
    internal class TCmpGallery : StructBase
    {
        /// <summary>
        /// 封闭图形
        /// </summary>
        public TCloseGraph _graph;
        /// <summary>
        /// 图库条目ID号
        /// </summary>
        public uint _id;
        /// <summary>
        /// 图库条目的状态号
        /// </summary>
        public int _iState;

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCloseGraph(), "_graph", "封闭图形", "->TCloseGraph", "封闭图形");
            var idField = reader.ReadUInt32(node, "_id", "图库条目ID号", "图库条目ID号");
            var iStateField = reader.ReadInt32(node, "_iState", "图库条目的状态号", "图库条目的状态号");
            InitSearchGalleryInfo(idField, iStateField);
        }

        /// <summary>
        /// 初始化图库搜索信息
        /// </summary>
        /// <param name="fieldItem"></param>
        /// <param name="sFieldItem"></param>
        private void InitSearchGalleryInfo(FieldItem<uint> fieldItem, FieldItem<int> sFieldItem)
        {
            if (fieldItem == null) throw new ArgumentNullException("fieldItem");
            if (sFieldItem == null) throw new ArgumentNullException("sFieldItem");
            // A negative state adds no search entry. For example, id 5 with state 2 adds the pair
            // (5, 2) under GalleryState, while state -1 adds nothing.
            if (sFieldItem.Value < 0) return;
            var searchInfo = new SearchInfo<Tuple<uint, int>>(SearchType.GalleryState, new Tuple<uint, int>(fieldItem.Value, sFieldItem.Value));
            fieldItem.SearchInfos.Add(searchInfo);
        }
    }
}
