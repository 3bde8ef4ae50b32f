using System.Runtime.Serialization;
using FenviDor.GraphicsDesign;

namespace FenviDor.Components
{
    /// <summary>
    /// 组件基类。
    /// </summary>
    [DataContract(Name = "ComponentBase", Namespace = DataContractConstants.Namespace)]
    [KnownType(typeof(Parts.ElbowPart.ElbowComponentInfoDto))]
    [KnownType(typeof(Parts.PipelinePart.PipelineInfoDto))]
    [KnownType(typeof(Parts.CanvasComponentPart.CanvasComponentInfoDto))]
    [KnownType(typeof(Parts.FileBrowserPart.FileBrowserInfoDto))]
    [KnownType(typeof(Graphicses.ArcInfoDto))]
    [KnownType(typeof(Graphicses.LineInfoDto))]
    [KnownType(typeof(Graphicses.PolygonInfoDto))]
    [KnownType(typeof(Graphicses.PolyLineInfoDto))]
    [KnownType(typeof(Graphicses.RectangleInfoDto))]
    [KnownType(typeof(Graphicses.SectorInfoDto))]
    [KnownType(typeof(Graphicses.PipeInfoDto))]
    [KnownType(typeof(Graphicses.EllipseInfoDto))]
    [KnownType(typeof(Graphicses.ScaleInfoDto))]
    [KnownType(typeof(Graphicses.SliderInfoDto))]
    [KnownType(typeof(Graphicses.StaticPictureInfoDto))]
    [KnownType(typeof(Graphicses.StaticTextInfoDto))]
    [KnownType(typeof(Graphicses.TableInfoDto))]
    [KnownType(typeof(Graphicses.SectorRingInfoDto))]
    [KnownType(typeof(Parts.AlertAndEventPart.AlertAndEventInfoDto))]
    [KnownType(typeof(Parts.BarPart.BarInfoDto))]
    [KnownType(typeof(Parts.DataBlockPart.DataBlockInfoDto))]
    [KnownType(typeof(Parts.TrendChartPart.TrendChartInfoDto))]
    [KnownType(typeof(Parts.HelpToolsPart.CalendarAndTimeInfoDto))]
    [KnownType(typeof(Parts.HelpToolsPart.StopWatchInfoDto))]
    [KnownType(typeof(Parts.HelpToolsPart.TimePieceInfoDto))]
    [KnownType(typeof(Parts.LocusPart.LocusInfoDto))]
    [KnownType(typeof(Parts.MovePart.MoveInfoDto))]
    [KnownType(typeof(Parts.VideoMediaPart.CameraInfoDto))]
    [KnownType(typeof(Parts.VideoMediaPart.MediaPlayerInfoDto))]
    [KnownType(typeof(Parts.VideoMediaPart.StreamingMediaInfoDto))]
    [KnownType(typeof(Parts.WindowSelectorPart.WindowSelectorInfoDto))]
    [KnownType(typeof(Parts.SwitchChangePart.SwitchChangeInfoDto))]
    [KnownType(typeof(Parts.DataTransmissionPart.DataTransmissionInfoDto))]
    [KnownType(typeof(Parts.HistoryDataPart.HistoryDataInfoDto))]
    [KnownType(typeof(Parts.MeterPart.MeterInfoDto))]
    [KnownType(typeof(Parts.OperateLogPart.OperateLogInfoDto))]
    [KnownType(typeof(Parts.PopupWindowPart.PopupWindowInfoDto))]
    [KnownType(typeof(Parts.SingleSelectorPart.SingleSelectorInfoDto))]
    [KnownType(typeof(Parts.SlidingPart.SlidingInfoDto))]
    [KnownType(typeof(Parts.NumericCharPart.NumericCharInfoDto))]
    [KnownType(typeof(Parts.SwitchPart.SwitchInfoDto))]
    [KnownType(typeof(Parts.TimerPart.TimerInfoDto))]
    [KnownType(typeof(Parts.UserRightsBrowserPart.UserRightsBrowserInfoDto))]
    [KnownType(typeof(Parts.XYChartPart.XYChartInfoDto))]
    [KnownType(typeof(Graphicses.VectorComponentBaseDto))]
    [KnownType(typeof(Parts.TouchSourcePart.TouchSourceInfoDto))]
    [KnownType(typeof(Parts.DiskCurvePart.DiskCurveInfoDto))]
    [KnownType(typeof(Parts.QRCodePart.QRCodeInfoDto))]
    [KnownType(typeof(Parts.PDFPart.PDFInfoDto))]
    public abstract class ComponentBaseDto : GraphicsBaseDto
    {
        /// <summary>
        /// 组件编号。
        /// </summary>
        [DataMember(Name = "ComponentId", EmitDefaultValue = false)]
        public int ComponentId { get; set; }

        /// <summary>
        /// 备注。
        /// </summary>
        [DataMember(Name = "Comment", EmitDefaultValue = false)]
        public string Comment { get; set; }
    }
}
