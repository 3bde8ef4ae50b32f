/*
 * Writes a window parameter record with the fixed fields and brushes inline. The caption, image,
 * action table, component library and focus list become references, collected by a reference
 * writer and emitted last through WriteReferences. The constructor creates the rectangle, the
 * bottom array and the two brushes that Write uses inline. The write order defines the layout.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 窗口信息
    /// </summary>
    [Serializable]
    public partial class WndPrm : StructBase
    {
        public uint _flag;
        public Rect _rt;
        public byte _wndGrd;
        public byte _ret2Grd;
        public ushort _res1;
        public uint _id;

        /// <summary>
        /// Write reads indexes 0 to 2, so a shorter array throws and any extra entries are ignored.
        /// </summary>
        public uint[] _bottoms; //3

        public Text _caption;
        public TBrush _brh;
        public ImgInf _img;
        public uint _frmColor;
        public byte _frmWid;
        public byte _transparency;
        public ushort _res2;//这两个字段必须放在一起，在08中会产生两个字节的空洞

        /// <summary>
        /// 如果是窗口对象的话，不会有这个引用。也就是Offset_Acts。这样写可以重用类。
        /// </summary>
        public WgtActOffsTab _acts;

        public TCmpLibFrm _cmps;
        public TCmpOffsTab _fcsLst;
        public TBrush _titleBrh;
        public uint _wndName;

        public WndPrm()
        {
            _rt = new Rect();
            _bottoms = new uint[3];
            _brh = new TBrush();
            _titleBrh = new TBrush();
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);
            RelativeReferenceWriter referenceWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            writer.Write(_rt, context);
            // _wndGrd, _ret2Grd and _res1 take 1 + 1 + 2 = 4 bytes before _id.
            writer.Write(_wndGrd);
            writer.Write(_ret2Grd);
            writer.Write(_res1);
            writer.Write(_id);

            writer.Write(_bottoms[0]);
            writer.Write(_bottoms[1]);
            writer.Write(_bottoms[2]);

            referenceWriter.AddReference( _caption, context);
            writer.Write(_brh, context);
            referenceWriter.AddReference( _img, context);
            writer.Write(_frmColor);
            // _frmWid, _transparency and _res2 likewise fill 1 + 1 + 2 = 4 bytes.
            writer.Write(_frmWid);
            writer.Write(_transparency);
            writer.Write(_res2);
            referenceWriter.AddReference(_acts, context);
            referenceWriter.AddReference(_cmps, context);
            referenceWriter.AddReference(_fcsLst, context);
            writer.Write(_titleBrh, context);
            writer.Write(_wndName);
            referenceWriter.WriteReferences();
        }
    }
}
