/*
 * Message that carries the current XyDataInfo data point.
 */
using FenviDor.Hmi.Models.Components.Parts.XYChartPart;

namespace FenviDor.Components.Parts.XYChartPart
{
    public class DataPointChangedMessage
    {
        public XyDataInfo DataPoint { get; set; }
    }
}
