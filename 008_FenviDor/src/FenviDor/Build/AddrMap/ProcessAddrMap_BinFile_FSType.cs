/*
 * Serializes address map data into binary files. MapHead writes a header followed by every port's
 * communication parameters. MapList writes each non-null AddrMap, and each AddrMap appends its
 * PlcReg record right after its own fields. BinaryWriter writes fixed-size little-endian values,
 * so the field types and the order of the Write calls define the file layout.
 */
using FenviDor.Build.Common.Structs;
using System.IO;

namespace FenviDor.Build.AddrMap
{
    public class MapHead
    {
        public ushort PortAmout;
        public ushort MapPcs;
        public uint Reserved;

        internal ComPrm[] ComParams;

        public void Write(string path)
        {
            // FileMode.Create replaces any existing file at path. The using block disposes the
            // writer and its stream even if a write throws.
            using (BinaryWriter writer = new BinaryWriter(new FileStream(path, FileMode.Create)))
            {
                writer.Write(this.PortAmout);
                writer.Write(this.MapPcs);
                // The header is always 8 bytes: two ushorts followed by a uint.
                writer.Write(this.Reserved);
                // ComParams must be set before Write is called. Nothing here ties PortAmout to
                // ComParams.Length, so the caller keeps the count and the array consistent.
                foreach (var port in ComParams)
                {
                    writer.Write(port._flag);
                    writer.Write(port._hardware);
                    writer.Write(port._protocolType);
                    writer.Write(port._maxListLen);
                    writer.Write(port._no);
                    writer.Write(port._workMode);
                    writer.Write(port._byteOrder);
                    writer.Write(port._datBits);
                    writer.Write(port._checkBits);
                    writer.Write(port._baud);
                    writer.Write(port._stopBits);
                    writer.Write(port._masterSlaveMode);
                    writer.Write(port._plcDrvNo);
                    writer.Write(port._plcResponceTimeout);
                    writer.Write(port._protocalTimeout1);
                    writer.Write(port._protocalTimeout2);
                    writer.Write(port._slaveNo);
                    writer.Write(port._maxBlockWords);
                    writer.Write(port._maxBlockBits);
                    writer.Write(port._maxSpaceWords);
                    writer.Write(port._maxSpaceBits);
                    writer.Write(port._comIntervals);
                    writer.Write(port._almInfDispTms);
                    writer.Write(port._nRetrys);
                    writer.Write(port._broadNo);
                }
                writer.Flush();
            }
        }
    }

    public class MapList
    {
        public AddrMap[] Maps;

        public void Write(string path)
        {
            using (BinaryWriter writer = new BinaryWriter(new FileStream(path, FileMode.Create)))
            {
                foreach (var map in Maps)
                {
                    // Null slots are skipped without leaving a gap, so the file holds only the
                    // present maps packed back to back.
                    if (map != null)
                    {
                        map.Write(writer);
                    }
                }
                writer.Flush();
            }
        }
    }

    public class AddrMap
    {
        public ushort RegId;
        public ushort Width;
        public uint Addr;
        public byte RegType;
        public byte DataTypeW;
        public byte DataTypeDw;
        public byte ReadWrite;
        public Reg PlcReg;
        /// <summary>
        /// Writes a 12-byte record (2 + 2 + 4 + 1 + 1 + 1 + 1) and then the 24-byte Reg, for 36
        /// bytes per map. For example, three non-null maps produce a 108-byte file.
        /// </summary>
        public void Write(BinaryWriter writer)
        {
            writer.Write(this.RegId);
            writer.Write(this.Width);

            writer.Write(this.Addr);

            writer.Write(this.RegType);
            writer.Write(this.DataTypeW);
            writer.Write(this.DataTypeDw);
            writer.Write(this.ReadWrite);

            // PlcReg must be non-null, or the record is cut off after its first 12 bytes when the
            // exception is thrown.
            PlcReg.Write(writer);
        }
        
    }

    public class Reg
    {
        public uint Flag;
        public ushort Flag2;
        public ushort ServerId;
        public ushort PortNo;
        public byte PLCNo;
        public byte RegType;
        public ushort RegId;
        public ushort Width;
        public uint Addr;
        public ushort SubRegId;
        public ushort SubAddr;
        /// <summary>
        /// The 24 bytes come from 4 + 2 + 2 + 2 + 1 + 1 + 2 + 2 + 4 + 2 + 2, in field declaration
        /// order.
        /// </summary>
        public void Write(BinaryWriter writer)
        {
            writer.Write(this.Flag);

            writer.Write(this.Flag2);

            writer.Write(this.ServerId);
            writer.Write(this.PortNo);
            writer.Write(this.PLCNo);
            writer.Write(this.RegType);
            writer.Write(this.RegId);
            writer.Write(this.Width);
            writer.Write(this.Addr);
            writer.Write(this.SubRegId);
            writer.Write(this.SubAddr);
        }
    }
}
