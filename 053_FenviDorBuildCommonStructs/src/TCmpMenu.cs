/*
 * Serializes a menu record built on a button. The button is registered, then the flag, browse
 * width, two brushes and frame pen are written inline. The read, write and enable variables, the
 * menu parameters and the run trigger are then registered before WriteReferences. The constructor
 * creates the three inline drawing objects, while _button and the registered members start null.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [System.Serializable]
    public partial class TCmpMenu : StructBase
    {
        public TCmpMenu()
        {
            _selBrh = new TBrush();
            _bakBrh = new TBrush();
            _frmPen = new TPen();
        }
    
        public TCmpButton _button;
        public uint _menuFlg;
        public uint _brwsWd;
        public TBrush _selBrh;
        public TBrush _bakBrh;
        public TPen _frmPen;
        public Var _read;
        public Var _write;
        /// <summary>
        /// _enbCtrl here is a plain Var, unlike the CondCtrl of the same name in TCmpButton and
        /// TCmpGroup.
        /// </summary>
        public Var _enbCtrl;
        public MenuPrm _prm;
        public Var _trigRun;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            refWriter.AddReference(_button, context);
            writer.Write(_menuFlg);
            writer.Write(_brwsWd);
            writer.Write(_selBrh, context);
            writer.Write(_bakBrh, context);
            writer.Write(_frmPen, context);
            refWriter.AddReference(_read, context);
            refWriter.AddReference(_write, context);
            refWriter.AddReference(_enbCtrl, context);
            refWriter.AddReference(_prm, context);
            refWriter.AddReference(_trigRun, context);

            refWriter.WriteReferences();
        }
    }
}
