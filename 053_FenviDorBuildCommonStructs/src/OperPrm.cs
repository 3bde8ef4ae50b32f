/*
 * Serializes operation parameters in this sequence: a 4-byte flag, three 2-byte timing values and
 * a 2-byte _res, references to the operation string and sound info, four 4-byte name values, and a
 * reference to the table of required input data. WriteReferences is called only after all of these
 * are handed over.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class OperPrm : StructBase
    {
        public uint _flag;
        public ushort _minPressTm;		// 最短按压时间
        public ushort _waitConfirmTm;	// 操作确认等待时间
        public ushort _minOperTm;		// 操作等待间隔
        public ushort _res;
        public TStr _opStr;
        public SndInf _snd;
        public uint _widgeName;			// 发生操作的控件
        public uint _actionName;		// 采取的动作
        public uint _addrName;         // 操作地址
        public uint _infoName;         // 信息说明
        public TObjOffsTab _datInf;		// 要求输入的数据
        
        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var reference = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            writer.Write(_minPressTm);
            writer.Write(_waitConfirmTm);
            writer.Write(_minOperTm);
            writer.Write(_res);
            reference.AddReference(_opStr, context);
            reference.AddReference(_snd, context);
            writer.Write(_widgeName);
            writer.Write(_actionName);
            writer.Write(_addrName);
            writer.Write(_infoName);
            
            // _datInf is added after the four name values rather than with the other references,
            // so this call sequence, not grouping by kind, sets its position.
            reference.AddReference(_datInf, context);

            reference.WriteReferences();

        }

    }
}
