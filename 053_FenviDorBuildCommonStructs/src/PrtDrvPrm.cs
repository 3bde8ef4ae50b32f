using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class PrtDrvPrm:StructBase
    {
		public uint _flag;
		public ushort _hardware;			// 0-RS-232C, 1-RS-422, 2-enet, 3-MPI, 4- MPI-DP, 5 -USB
		public ushort _no;				// 0-COM1, 1-COM2, 2-LPT1, 3-LPT2,...
		public ushort _workMode;			// 1:print, 2:recv., 3-trans., 4-debug
		public byte _dataBits;			// For doing hard- ware control for port1~4 only
		public byte _checkBits;			// For doing hard- ware control for port1~4 only
		public uint _baud;
		public byte _stopBits;			// For doing hard- ware control for port1
		public byte _res1;
		public ushort _res2;
		public char[] _name;			// Device name ( ei- ther PLC or Printer)

        /// <summary>
        /// The name is fixed at 64 chars; the writer writes each char, so its byte count depends on
        /// the writer's encoding.
        /// </summary>
        public PrtDrvPrm()
        {
            _name = new char[64];
        }

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);


            writer.Write(_flag);
            writer.Write(_hardware);
            writer.Write(_no);
            writer.Write(_workMode);
            writer.Write(_dataBits);
            writer.Write(_checkBits);
            writer.Write(_baud);
            writer.Write(_stopBits);
            writer.Write(_res1);
            writer.Write(_res2);
            writer.Write(_name);
        }

    }
}
