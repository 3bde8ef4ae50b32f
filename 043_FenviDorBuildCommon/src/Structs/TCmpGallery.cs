/*
 * Reads a gallery component: a relative reference to a closed-shape record, then the entry id and
 * its state number. For a top-level read it also attaches a gallery-state search entry, built from
 * the id and state, to the id field.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    public partial class TCmpGallery : StructBase
    {


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
                base.GenerateStructNode(reader, node, context, null);
            else
                StartReadPosition = reader.BaseStream.Position;

            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCloseGraph(), "_graph", "封闭图形", "->TCloseGraph", "封闭图形", parentId: parentId);

            var id = reader.ReadUInt32(node, "_id", "图库条目ID号", "图库条目ID号", parentId: parentId);
            var state = reader.ReadInt32(node, "_iState", "图库条目的状态号", "图库条目的状态号", parentId: parentId);

            // Search entries are registered only at top level, so a gallery nested in another
            // struct adds none.
            if (string.IsNullOrEmpty(parentId))
                InitSearchGalleryInfo(id, state);
        }

        private void InitSearchGalleryInfo(FieldItem<uint> fieldItem, FieldItem<int> sFieldItem)
        {
            // Both arguments are the field items returned by the reads above; a null one throws
            // instead of registering a partial entry.
            if (fieldItem == null) throw new ArgumentNullException(nameof(fieldItem));
            if (sFieldItem == null) throw new ArgumentNullException(nameof(sFieldItem));

            if (fieldItem.Value < 0 || sFieldItem.Value < 0) return;
            var searchInfo = new SearchInfo<Tuple<uint, int>>(SearchType.GalleryState,
                new Tuple<uint, int>(fieldItem.Value, sFieldItem.Value));
            // The tuple pairs id and state, so id 7 with state 2 stores (7, 2) on the id field's
            // search list.
            fieldItem.SearchInfos.Add(searchInfo);
        }
    }
}
