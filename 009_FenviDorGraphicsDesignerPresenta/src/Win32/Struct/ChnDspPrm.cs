/*
 * A flag, two uint fields and a TPen, in sequential layout.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct
{
    public struct ChnDspPrm
    {
        public uint _flag;
        public uint _iCh;
        public uint _pat;
        public TPen _pen;
    }
}
