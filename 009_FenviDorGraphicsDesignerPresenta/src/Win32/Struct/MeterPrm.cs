namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct
{
    /// <summary>
    /// Sequential struct: flag, then _meterWd, _meterHt and _axisRadius as signed ints, then a TPen
    /// and TBrush pair for the meter and another for the axis.
    /// </summary>
    public struct MeterPrm
    {
        public uint _flag;
        public int _meterWd;
        public int _meterHt;
        public int _axisRadius;
        public TPen _meterPen;
        public TBrush _meterBrh;
        public TPen _axisPen;
        public TBrush _axisBrh;
    }
}
