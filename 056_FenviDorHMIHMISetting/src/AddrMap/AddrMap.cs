/*
 * Writes address-map data to binary files through BinaryWriter, which stores numbers
 * little-endian. MapHead writes a 4-byte header file. MapList writes every AddrMap in array order
 * into a separate file. Each AddrMap writes its own fields and then its nested Reg, so one record
 * is a fixed 36 bytes. Nothing in a record marks where it starts or ends, so a reader must use
 * this exact field order.
 */
using System.IO;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.HMIWizard;

namespace FenviDor.HMI.HMISetting.AddrMap
{
    public  class MapHead
    {


        public ushort PortAmout;

        public ushort MapPcs;

        public uint Reserved;

        public void Write(string path)
        {
            // FileMode.Create replaces any existing file, which then holds only PortAmout followed
            // by MapPcs: two ushorts, 4 bytes.
            using (var fs = new FileStream(path, FileMode.Create))
            using (var outStream = new BinaryWriter(fs))
            {
                outStream.Write(PortAmout);
                outStream.Write(MapPcs);
            }
        }
    }

    public enum AddrMapType
    {
        Serial,
        Ethernet
    }

    public class MapList
    {
        public AddrMap[] Maps;


        public void Write(string path)
        {
            using (var fs = new FileStream(path, FileMode.Create))
            using (var outStream = new BinaryWriter(fs))
            {
                // Records are written back to back with no count prefix; a null Maps array or a
                // null element throws before or during the write.
                foreach (var map in Maps)
                {
                    map.Write(outStream);
                }
            }

        }
    }

    public class AddrMap
    {
        public ushort RegId;

        //字长 
        public ushort Width;


        public uint Addr;

        public byte RegType;

        public byte DataTypeW;

        public byte DataTypeDw;

        public byte ReadWrite;

        public Reg PlcReg;

        /// <summary>
        /// The 12 bytes of fields here come first (2+2+4+1+1+1+1), then the 24-byte Reg. PlcReg
        /// must be set, or the call throws after the 12 bytes are already written.
        /// </summary>
        public void Write(BinaryWriter writer)
        { 
            writer.Write(RegId);
            writer.Write(Width);
            writer.Write(Addr);
            writer.Write(RegType);
            writer.Write(DataTypeW);
            writer.Write(DataTypeDw);
            writer.Write(ReadWrite);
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
        /// Fields are written in declaration order: 4+2+2+2+1+1+2+2+4+2+2 = 24 bytes.
        /// </summary>
        public void Write(BinaryWriter writer)
        {
            writer.Write(Flag);
            writer.Write(Flag2);
            writer.Write(ServerId);
            writer.Write(PortNo);
            writer.Write(PLCNo);
            writer.Write(RegType);
            writer.Write(RegId);
            writer.Write(Width);
            writer.Write(Addr);
            writer.Write(SubRegId);
            writer.Write(SubAddr);
        }
    }
}
