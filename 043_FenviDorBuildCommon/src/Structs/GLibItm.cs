/*
 * Parses a graphics-library item: a flag, then a state table found by an offset from the item
 * start, and stores that table's node in the context. GLibItmLibFrm creates a GLibItm for each
 * library id and labels it by that id.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    public partial class GLibItm : StructBase
    {


        #region impl IStructBase
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                StartReadPosition = reader.BaseStream.Position;
            }

            reader.ReadUInt32(node, "_flag", "_flag", null, null, parentId);

            // Assigning the result to context.GStateItmNode lets later processing reach this
            // table. Each item read overwrites the value left by the previous one.
            context.GStateItmNode = reader.ReadRelativeData(StartReadPosition, node, context, () => new GStateItmOffsTab(), "_states", "状态表", "->GStateItmOffsTab", "状态表", null, parentId, 0);
        }
        #endregion
    }

    public partial class GLibItmLibFrm : LibFrm<GLibItm>
    {
        #region impl abstract method
        protected override string GetTypeName()
        {
            return "->GLibItm";
        }

        /// <summary>
        /// The id is not used; every entry gets a new, empty GLibItm that is filled by parsing.
        /// </summary>
        protected override GLibItm CreateObject(uint id)
        {
            return new GLibItm();
        }

        protected override string GetDescription(uint id)
        {
            // The label is the gallery prefix followed by the decimal id, so id 5 gives "图库_5".
            return "图库_" + id;
        }
        #endregion
    }
}
