/*
 * Serializes a chart record. The base part comes first, then the flag, rectangle, browse width and
 * display count are written inline. Eleven referenced members follow in a fixed order, closed by
 * WriteReferences. Only _rt is created by the constructor; every referenced member is null until
 * set and is passed to AddReference as it stands.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [System.Serializable]
    public partial class TCmpChart : StructBase
    {
        public TCmpChart()
        {
            _rt = new Rect();
        }

        public uint _flag;
        public Rect _rt;
        public uint _brwsWd;
        public uint _nDsps;
        public ChartBkGrdInf _bkgrd;
        public VernierInf _vernier;
        public ZoomCtrl _zoom;
        public CondCtrl _dspCtrl;
        public Var _pause;
        public Var _hideChn;
        public Db2Csv _loadCsv;
        public DynaGraphCtrl _dyna;
        public Var _autoRecoverTm;
        public OutputCtrl _output;
        public Db2Csv _loadPdf;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            writer.Write(_rt, context);
            writer.Write(_brwsWd);
            // _nDsps is written as stored; nothing here derives it from the other members.
            writer.Write(_nDsps);
            refWriter.AddReference(_bkgrd, context);
            refWriter.AddReference(_vernier, context);
            refWriter.AddReference(_zoom, context);
            refWriter.AddReference(_dspCtrl, context);
            refWriter.AddReference(_pause, context);
            refWriter.AddReference(_hideChn, context);
            refWriter.AddReference(_loadCsv, context);
            refWriter.AddReference(_dyna, context);
            refWriter.AddReference(_autoRecoverTm, context);
            refWriter.AddReference(_output, context);
            refWriter.AddReference(_loadPdf, context);
            
            refWriter.WriteReferences();
        }
    }
}
