/*
 * Serializes the system settings segment: flags, timers, window numbers, network addresses and
 * nested settings, mixed between inline values and relative references anchored at this segment's
 * start. The stream order is set by the sequence of calls in Write, not by field declaration
 * order, so reordering lines changes the binary layout.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// システム設定テーブルの構造
    /// </summary>
    [Serializable]
    public partial class SysSeg : StructBase
    {
        public uint _flag;

        public ushort _bkLgtTm;
        public ushort _scrSavTm;
        public ushort _scrRetGrd;
        public ushort _beepTm;

        public Var _beepCtr;
        public Var _audioCtr;
        public Var _clockSrc;

        public uint _initWinNo;
        public uint _comWinNo;
        public uint _scrSavWinNo;

        public byte _brightDownVal;
        public byte _brightDownTm;
        public ushort _byteOrder;

        public PreUse PreUse { get; set; }
        public MacInf InitMacInf { get; set; }

        public uint[] _netAddrs;
        public ushort _scrollBarWidth;
        public byte _colorBits;
        public byte _res2;
        public uint _dropDownWinNo;
        public uint _mainWinNo;
        public PrtDrvPrm _prtDrv { get; set; }

        public EncryptPassword UploadPassword { get; set; }
        public EncryptPassword UnCompilePassword { get; set; }

        public EvtCurValLibFrm _libCurVal;
        public uint _lanIp;
        public GlobCmpPrm _globCmpPrm;
        public MailCtrl _mail;
        public TPen _focusPen;
        public uint _flag2;
        public RcpSeg _rcp;
        public Md5String _developer;
        public Md5String _download { get; set; }
        public GlobHmiPrm _globHmiPrm;
        public char[] _ftpPswd{get; set;}
        public AudioInf _audio;
        public KeyMapTab _keyMap{get; set;}
        public uint[] _netAddrs2;
        public UserAuthSetting _set;
        public LogPrm _log{get; set;}
        public StrTab _strTab;
        public uint _dropDownWinNo2;
        public uint _variableTagCount;
        public ProjectProtection _protection;
        public byte _priorNetAccess;
        public byte[] _res3;
        public Instalment _instalment;

        /// <summary>
        /// Allocates the fixed-size arrays and nested objects: _netAddrs and _netAddrs2 hold five
        /// uints, _ftpPswd 16 chars and _res3 three bytes. _ftpPswd and _res3 are written in full,
        /// so a replacement of another length shifts every later field.
        /// </summary>
        public SysSeg()
        {
            this._netAddrs = new uint[5];
            this._ftpPswd = new char[16];
            this._libCurVal = new EvtCurValLibFrm();
            this._globCmpPrm = new GlobCmpPrm();
            this._mail = new MailCtrl();
            this._focusPen = new TPen();
            this._netAddrs2 = new uint[5];
            this._set = new UserAuthSetting();
            this._res3 = new byte[3];
        }

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var relativeReferences = new RelativeReferenceWriter(writer, StartWritePosition);

            // The flag and four ushort timers take 4 + 4*2 = 12 bytes before the first reference.
            writer.Write(_flag);
            writer.Write(_bkLgtTm);
            writer.Write(_scrSavTm);
            writer.Write(_scrRetGrd);
            writer.Write(_beepTm);
            relativeReferences.AddReference(this._beepCtr, context);
            relativeReferences.AddReference(this._audioCtr, context);
            relativeReferences.AddReference(this._clockSrc, context);
            writer.Write(this._initWinNo);
            writer.Write(this._comWinNo);
            writer.Write(this._scrSavWinNo);
            // Two single bytes and a 2-byte ushort, 4 bytes together.
            writer.Write(this._brightDownVal);
            writer.Write(this._brightDownTm);
            writer.Write(this._byteOrder);
            writer.Write(this._netAddrs);
            relativeReferences.AddReference(PreUse,context);
            relativeReferences.AddReference(InitMacInf, context);
            relativeReferences.AddReference(UploadPassword, context);
            relativeReferences.AddReference(UnCompilePassword, context);
            // 2 + 1 + 1 + 4 bytes: scroll bar width, colour bits, reserved byte and drop-down
            // window number.
            writer.Write(_scrollBarWidth);
            writer.Write(_colorBits);
            writer.Write(_res2);
            writer.Write(_dropDownWinNo);
            relativeReferences.AddReference(_prtDrv, context);
            // BinaryWriter.Write(char[]) adds no length prefix; all 16 chars are encoded with the
            // writer's encoding.
            writer.Write(_ftpPswd);
            relativeReferences.AddReference(_keyMap, context);
            relativeReferences.AddReference(_log, context);
            // _mainWinNo is declared next to _dropDownWinNo but written here, after the log
            // reference.
            writer.Write(_mainWinNo);
            relativeReferences.AddReference(_libCurVal, context);
            writer.Write(_lanIp);
            relativeReferences.AddReference(_download, context);
            relativeReferences.AddReference(_globCmpPrm, context);
            relativeReferences.AddReference(_mail, context);
            // _focusPen is the only settings struct embedded inline in this segment; the
            // constructor creates it.
            writer.Write(this._focusPen, context);
            writer.Write(this._flag2);
            relativeReferences.AddReference(this._rcp, context);
            relativeReferences.AddReference(this._developer, context);
            relativeReferences.AddReference(this._globHmiPrm, context);
            relativeReferences.AddReference(this._audio, context);
            writer.Write(_netAddrs2);
            relativeReferences.AddReference(this._set, context);
            relativeReferences.AddReference(this._strTab, context);
            writer.Write(_dropDownWinNo2);
            writer.Write(_variableTagCount);
            relativeReferences.AddReference(this._protection, context);
            writer.Write(this._priorNetAccess);
            // Three reserved bytes from the array created in the constructor.
            writer.Write(this._res3);
            relativeReferences.AddReference(this._instalment, context);

            relativeReferences.WriteReferences();
        }
    }
}
