/*
 * Same fields as ChnDspPrm except that _iCh is a signed int here, declared inside the
 * NeuRunningUnit namespace.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct
{
    namespace NeuRunningUnit
    {
        public struct TChnDsp
        {
            public uint _flag;
            public int _iCh;
            public uint _pat;
            public TPen _pen;
        }
    }
}
