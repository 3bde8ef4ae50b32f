/*
 * Serializes a closed shape as a reference to its base graph, followed by an inline brush and
 * shadow. The constructor creates both inline objects, so a fresh instance writes complete data.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class TCloseGraph : StructBase
    {
        public TCmpGraph _graph;
        public TBrush _brh;
        public TShadow _shd;

        public TCloseGraph()
        {
            this._brh = new TBrush();
            this._shd = new TShadow();
        }

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var relativeReferences = new RelativeReferenceWriter(writer, StartWritePosition);

            relativeReferences.AddReference(this._graph, context);
            writer.Write(this._brh, context);
            writer.Write(this._shd, context);

            relativeReferences.WriteReferences();
        }	
    }
}
