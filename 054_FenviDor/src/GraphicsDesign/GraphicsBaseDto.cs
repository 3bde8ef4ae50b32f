/*
 * Abstract root of every serialized graphic, carrying the identity, name, stacking order and icon
 * key shared by all of them. The KnownType list tells DataContractSerializer which derived
 * contracts it accepts wherever a GraphicsBaseDto is declared, such as a container's Graphicses
 * list. The contract Name and Namespace set the XML element names and namespace of stored data, so
 * changing them makes existing serialized data unreadable. The serializer runs no constructor on
 * read, so members hold only what the stream supplies.
 */
using System;
using System.Runtime.Serialization;
using FenviDor.ComponentLibrary;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.AlertAndEventPart;
using FenviDor.Components.Parts.BarPart;
using FenviDor.Components.Parts.CanvasComponentPart;
using FenviDor.Components.Parts.DataBlockPart;
using FenviDor.Components.Parts.DataTransmissionPart;
using FenviDor.Components.Parts.ElbowPart;
using FenviDor.Components.Parts.FileBrowserPart;
using FenviDor.Components.Parts.GCodeEditorPart;
using FenviDor.Components.Parts.HelpToolsPart;
using FenviDor.Components.Parts.HistoryDataPart;
using FenviDor.Components.Parts.LocusPart;
using FenviDor.Components.Parts.MediaPlayerPart;
using FenviDor.Components.Parts.MeterPart;
using FenviDor.Components.Parts.MovePart;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Components.Parts.OperateLogPart;
using FenviDor.Components.Parts.PDFPart;
using FenviDor.Components.Parts.PieChartPart;
using FenviDor.Components.Parts.PipelinePart;
using FenviDor.Components.Parts.PopupWindowPart;
using FenviDor.Components.Parts.RecipePart;
using FenviDor.Components.Parts.SingleSelectorPart;
using FenviDor.Components.Parts.SlidingPart;
using FenviDor.Components.Parts.SwitchChangePart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Parts.TimerPart;
using FenviDor.Components.Parts.TrendChartPart;
using FenviDor.Components.Parts.UserRightsBrowserPart;
using FenviDor.Components.Parts.VideoMediaPart;
using FenviDor.Components.Parts.VNCClientPart;
using FenviDor.Components.Parts.WebCameraPart;
using FenviDor.Components.Parts.WindowSelectorPart;
using FenviDor.Components.Parts.XYChartPart;
using FenviDor.HMI;
using FenviDor.HMI.Window;

namespace FenviDor.GraphicsDesign
{
    // This list covers more types than GraphicFactory registers. A type listed here without a
    // factory entry deserializes, but asking for its adapter throws.
    [DataContract(Name = "GraphicsBase", Namespace = "http://schemas.vendor.example/fs/model/1")]
    [KnownType(typeof(ElbowComponentInfoDto))]
    [KnownType(typeof(PipelineInfoDto))]
    [KnownType(typeof(CanvasComponentInfoDto))]
    [KnownType(typeof(FileBrowserInfoDto))]
    [KnownType(typeof(GraphicsContainerBaseDto))]
    [KnownType(typeof(GroupGraphicsInfoDto))]
    [KnownType(typeof(RootGraphicsContainerBaseDto))]
    [KnownType(typeof(AlertAndEventInfoDto))]
    [KnownType(typeof(ArcInfoDto))]
    [KnownType(typeof(BarInfoDto))]
    [KnownType(typeof(CalendarAndTimeInfoDto))]
    [KnownType(typeof(CameraInfoDto))]
    [KnownType(typeof(ComponentGraphicsInfoDto))]
    [KnownType(typeof(DataBlockInfoDto))]
    [KnownType(typeof(DataTransmissionInfoDto))]
    [KnownType(typeof(EllipseInfoDto))]
    [KnownType(typeof(GraphStatusInfoDto))]
    [KnownType(typeof(GroupGraphicsInfoDto))]
    [KnownType(typeof(HistoryDataInfoDto))]
    [KnownType(typeof(HMIWindowInfoDto))]
    [KnownType(typeof(LineInfoDto))]
    [KnownType(typeof(LocusInfoDto))]
    [KnownType(typeof(MediaPlayerInfoDto))]
    [KnownType(typeof(MeterInfoDto))]
    [KnownType(typeof(MoveInfoDto))]
    [KnownType(typeof(NumericCharInfoDto))]
    [KnownType(typeof(OperateLogInfoDto))]
    [KnownType(typeof(PipeInfoDto))]
    [KnownType(typeof(PolygonInfoDto))]
    [KnownType(typeof(PolyLineInfoDto))]
    [KnownType(typeof(PopupWindowInfoDto))]
    [KnownType(typeof(RectangleInfoDto))]
    [KnownType(typeof(ScaleInfoDto))]
    [KnownType(typeof(SectorInfoDto))]
    [KnownType(typeof(SectorRingInfoDto))]
    [KnownType(typeof(SingleSelectorInfoDto))]
    [KnownType(typeof(SliderInfoDto))]
    [KnownType(typeof(SlidingInfoDto))]
    [KnownType(typeof(StaticPictureInfoDto))]
    [KnownType(typeof(StaticTextInfoDto))]
    [KnownType(typeof(StopWatchInfoDto))]
    [KnownType(typeof(StreamingMediaInfoDto))]
    [KnownType(typeof(SwitchChangeInfoDto))]
    [KnownType(typeof(SwitchInfoDto))]
    [KnownType(typeof(TableInfoDto))]
    [KnownType(typeof(TimePieceInfoDto))]
    [KnownType(typeof(TimerInfoDto))]
    [KnownType(typeof(TrendChartInfoDto))]
    [KnownType(typeof(UserRightsBrowserInfoDto))]
    [KnownType(typeof(WindowSelectorInfoDto))]
    [KnownType(typeof(XYChartInfoDto))]
    [KnownType(typeof(PDFInfoDto))]
    [KnownType(typeof(RecipeDisplayInfoDto))]
    [KnownType(typeof(MediaPlayerDto))]
    [KnownType(typeof(VNCClientDto))]
    [KnownType(typeof(PieChartDto))]
    [KnownType(typeof(WebCameraInfoDto))]
    [KnownType(typeof(GCodeEditorInfoDto))]
    public abstract class GraphicsBaseDto
    {
        /// <summary>
        /// Guid.Empty is not written and reads back as Guid.Empty; GroupGraphicsInfoDto.Default
        /// assigns a fresh Guid here.
        /// </summary>
        [DataMember(Name = "UniqueId", EmitDefaultValue = false)]
        public Guid UniqueId { get; set; }

        [DataMember(Name = "GraphicsName", EmitDefaultValue = false)]
        public string GraphicsName { get; set; }

        /// <summary>
        /// A ZIndex of 0 is left out of the output and restored as 0 on read, so 0 and a missing
        /// value cannot be told apart.
        /// </summary>
        [DataMember(Name = "ZIndex", EmitDefaultValue = false)]
        public int ZIndex { get; set; }

        /// <summary>
        /// Null strings here and in GraphicsName are omitted when written and come back as null.
        /// </summary>
        [DataMember(Name = "IconKey", EmitDefaultValue = false)]
        public string IconKey { get; set; }
    }
}
