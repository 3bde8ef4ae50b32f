/*
 * A flag followed by two TBrush and two TPen fields, in declared sequential order.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct
{
    public struct ListTableInf
    {
        public uint _flag;
        public TBrush _gridBrh;
        public TBrush _titleBrh;
        public TPen _frmPen;
        public TPen _divPen;
    }
}
