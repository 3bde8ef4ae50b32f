/*
 * Packs communication driver settings into a fixed little-endian block with no padding. Each
 * field's width comes from its C# type, and three offset slots for the server id, address and port
 * follow the block.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 通讯驱动参数数据
    /// </summary>
    [Serializable]
    public partial class ComPrm : StructBase {

        public uint _flag;
        public byte _hardware; 
        public byte _protocolType; 
        public ushort _maxListLen; 
        public ushort _no; 
        public ushort _workMode; 
        public ushort _byteOrder; 
        public byte _datBits; 
        public byte _checkBits; 
        public uint _baud; 
        public byte _stopBits; 
        public byte _masterSlaveMode; 
        public ushort _plcDrvNo; 
        public uint _plcResponceTimeout; 
        public uint _protocalTimeout1; 
        public uint _protocalTimeout2; 
        public ushort _slaveNo; 
        public ushort _maxBlockWords; 
        public ushort _maxBlockBits; 
        public byte _maxSpaceWords; 
        public byte _maxSpaceBits; 
        public byte _comIntervals; 
        public byte _almInfDispTms; 
        public byte _nRetrys; 
        public byte _broadNo; 
        public Var _serverId;    
        public Var _tcpIp;    
        public Var _tcpPort;     

        public ComPrm() {
            _flag = 0x10F;
        }

        public override void Write(System.IO.BinaryWriter writer, WriteContext context) {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            // The inline part totals 48 bytes: 4 for the flag plus 44 for the fields after it, in
            // this order. Reordering or retyping any field shifts every later field.
            writer.Write(_flag);
            writer.Write(_hardware);
            writer.Write(_protocolType);
            writer.Write(_maxListLen);
            writer.Write(_no);
            writer.Write(_workMode);
            writer.Write(_byteOrder);
            writer.Write(_datBits);
            writer.Write(_checkBits);
            writer.Write(_baud);
            writer.Write(_stopBits);
            writer.Write(_masterSlaveMode);
            writer.Write(_plcDrvNo);
            writer.Write(_plcResponceTimeout);
            writer.Write(_protocalTimeout1);
            writer.Write(_protocalTimeout2);
            writer.Write(_slaveNo);
            writer.Write(_maxBlockWords);
            writer.Write(_maxBlockBits);
            writer.Write(_maxSpaceWords);
            writer.Write(_maxSpaceBits);
            writer.Write(_comIntervals);
            writer.Write(_almInfDispTms);
            writer.Write(_nRetrys);
            writer.Write(_broadNo);
            // The three slots take bytes 48 to 59, so the first non-null of these values is
            // written at offset 60 from the record start.
            refWriter.AddReference(_serverId, context);
            refWriter.AddReference(_tcpIp, context);
            refWriter.AddReference(_tcpPort, context);
            refWriter.WriteReferences();
        }
    }
}
