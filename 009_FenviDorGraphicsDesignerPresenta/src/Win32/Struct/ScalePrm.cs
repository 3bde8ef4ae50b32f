/*
 * Sequential struct ending in an inline TPen array. ByValArray with SizeConst 2 marshals exactly
 * two elements, so _gridPens should hold two pens when copied to native memory.
 */
using System.Runtime.InteropServices;

namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct
{
    public struct ScalePrm
    {
        public uint _flag;
        public TPen _pen;
        public uint _nDivs1;
        public uint _len1;
        public uint _nDivs2;
        public uint _len2;
        public uint _nInts;
        public uint _nDecs;
        public TFont _ft;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public TPen[] _gridPens;
    }
}
