/*
 * A flag word followed by two TBrush fields, in default sequential layout.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct
{
    public struct ChartBkGrdInf
    {
        public uint _flag;
        public TBrush _bkgrdBrh;
        public TBrush _scaleBrh;
    }
}
