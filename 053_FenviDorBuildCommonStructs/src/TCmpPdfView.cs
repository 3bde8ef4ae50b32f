/*
 * Serializes a PDF-view record. The flag, rectangle and background brush go inline. The read, page
 * index, page count and adapt variables, then the zoom, display condition and dynamic control are
 * registered before WriteReferences. The constructor creates the inline objects and the last three
 * referenced members; the four variables start null.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [System.Serializable]
    public partial class TCmpPdfView : StructBase
    {
        public TCmpPdfView()
        {
            _rt = new Rect();
            _bkGrd = new TBrush();
            _zoom = new ZoomCtrl();
            _dspCtrl = new CondCtrl();
            _dyna = new DynaGraphCtrl();
        }

        public uint _flag;
        public Rect _rt;
        public TBrush _bkGrd;
        public Var _read;
        /// <summary>
        /// _iPage and _nPages are Var references, so page position and count are not stored as
        /// numbers in this record.
        /// </summary>
        public Var _iPage;
        public Var _nPages;
        public Var _adaptCtrl;
        public ZoomCtrl _zoom;
        public CondCtrl _dspCtrl;
        public DynaGraphCtrl _dyna;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            writer.Write(_rt, context);
            writer.Write(_bkGrd, context);
            refWriter.AddReference(_read, context);
            refWriter.AddReference(_iPage, context);
            refWriter.AddReference(_nPages, context);
            refWriter.AddReference(_adaptCtrl, context);
            refWriter.AddReference(_zoom, context);
            refWriter.AddReference(_dspCtrl, context);
            refWriter.AddReference(_dyna, context);

            refWriter.WriteReferences();
        }
    }
}
