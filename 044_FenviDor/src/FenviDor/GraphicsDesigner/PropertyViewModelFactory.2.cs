/*
 * Picks the property-editing view model for a graphic placed in the designer. It requires an open
 * project, then tests the graphic against a fixed series of info types, from top to bottom. The
 * first type that matches builds a new view model around the graphic, cast to that type, and
 * returns it. A graphic that matches none of the listed types, or a null graphic, gives null, so
 * callers have to handle a missing editor.
 */
namespace FenviDor.GraphicsDesigner
{
    using System;
    using System.Runtime.CompilerServices;
    using FenviDor.Components.Graphicses;
    using FenviDor.GraphicsDesign;
    using FenviDor.Components.Parts.AlertAndEventPart;
    using FenviDor.Components.Parts.PopupWindowPart;
    using FenviDor.Components.Parts.BarPart;
    using FenviDor.Components.Parts.SwitchPart;
    using FenviDor.Components.Parts.TimerPart;
    using FenviDor.Components.Parts.XYChartPart;
    using FenviDor.Components.Parts.DataBlockPart;
    using FenviDor.Components.Parts.LocusPart;
    using FenviDor.Components.Parts.HelpToolsPart;
    using FenviDor.Components.Parts.NumericCharPart;
    using FenviDor.Components.Parts.SingleSelectorPart;
    using FenviDor.Components.Parts.WebCameraPart;
    using FenviDor.Components.Parts.WindowSelectorPart;
    using FenviDor.Components.Parts.TouchSourcePart;
    using FenviDor.Components.Parts.DataTransmissionPart;
    using FenviDor.Components.Parts.ElbowPart;
    using FenviDor.Components.Parts.RecipePart;
    using FenviDor.Components.Parts.PipelinePart;
    using FenviDor.Components.Parts.DiskCurvePart;
    using FenviDor.Components.Parts.CanvasComponentPart;
    using FenviDor.Components.Parts.PieChartPart;
    using FenviDor.Components.Parts.HistoryDataPart;
    using FenviDor.Components.Parts.TrendChartPart;
    using FenviDor.Components.Parts.SlidingPart;
    using FenviDor.Components.Parts.FileBrowserPart;
    using FenviDor.Components.Parts.MovePart;
    using FenviDor.Components.Parts.OperateLogPart;
    using FenviDor.Components.Parts.QRCodePart;
    using FenviDor.Components.Parts.UserRightsBrowserPart;
    using FenviDor.Components.Parts.MeterPart;
    using FenviDor.Components.Parts.VNCClientPart;
    using FenviDor.Components.Parts.SwitchChangePart;
    using FenviDor.Components.Parts.GCodeEditor;
    using FenviDor.Components.Parts.GCodeEditorPart;
    using FenviDor.Components.Parts.PDFPart;
    using FenviDor.Components.Parts.VideoMediaPart;
    using FenviDor.Hmi.Services;

    /// <summary>
    /// Holds no state, so every call reads the current project again and builds a fresh view model;
    /// nothing is cached between calls.
    /// </summary>
    public static class PropertyViewModelFactory
    {
        /// <summary>
        /// Stops the JIT from inlining this method into its callers, so it keeps its own stack
        /// frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static object GetViewModel(IGraphic graphic)
        {
            // Reads the project that is current when the call is made; switching projects between
            // calls changes what later calls see.
            var project = HmiServices.ProjectService.CurrentProject;
            // The check runs before any type test, so even a null or unmatched graphic throws
            // while no project is open. Only the StaticText branch below passes the project on.
            if (project == null)
                throw new ArgumentNullException("project");

            // The C# "is" test is also true for derived types and false for null. So the first
            // matching line decides the result, and any type that derives from another listed type
            // must be tested before it, or it gets its base type's view model. A null graphic
            // passes every test and reaches the final return.
            if (graphic is AlertAndEventInfo)
                return new AlertAndEventViewModel(graphic as AlertAndEventInfo);
            if (graphic is ArcInfo)
                return new ArcSettingViewModel(graphic as ArcInfo);
            if (graphic is PolyLineInfo)
                return new PolyLineSettingViewModel(graphic as PolyLineInfo);
            // Comes after the PolyLineInfo test. Moving it earlier would change the result for any
            // PolyLineInfo that is also a LineInfo.
            if (graphic is LineInfo)
                return new LineSettingViewModel(graphic as LineInfo);
            if (graphic is BarInfo)
                return new BarViewModel(graphic as BarInfo);
            if (graphic is CalendarAndTimeInfo)
                return new CalendarAndTimeViewModel(graphic as CalendarAndTimeInfo);
            if (graphic is CameraInfo)
                return new CameraViewModel(graphic as CameraInfo);
            if (graphic is DataTransmissionInfo)
                return new DataTransmissionViewModel(graphic as DataTransmissionInfo);
            if (graphic is EllipseInfo)
                return new EllipseViewModel(graphic as EllipseInfo);
            if (graphic is HistoryDataInfo)
                return new HistoryDataViewModel(graphic as HistoryDataInfo);
            if (graphic is LocusInfo)
                return new LocusViewModel(graphic as LocusInfo);
            if (graphic is MeterInfo)
                return new MeterViewModel(graphic as MeterInfo);
            if (graphic is MoveInfo)
                return new MoveViewModel(graphic as MoveInfo);
            if (graphic is NumericCharInfo)
                return new NumericCharViewModel(graphic as NumericCharInfo);
            if (graphic is OperateLogInfo)
                return new OperateLogViewModel(graphic as OperateLogInfo);
            if (graphic is PipeInfo)
                return new PipeSettingViewModel(graphic as PipeInfo);
            if (graphic is PolygonInfo)
                return new PolygonSettingViewModel(graphic as PolygonInfo);
            if (graphic is PopupWindowInfo)
                return new PopupWindowViewModel(graphic as PopupWindowInfo);
            if (graphic is RectangleInfo)
                return new RectangleSettingViewModel(graphic as RectangleInfo);
            if (graphic is ScaleInfo)
                return new ScaleSettingViewModel(graphic as ScaleInfo);
            if (graphic is SectorRingInfo)
                return new SectorRingSettingViewModel(graphic as SectorRingInfo);
            // Tested after SectorRingInfo. The same first-match rule decides which sector editor a
            // graphic of both types would get.
            if (graphic is SectorInfo)
                return new SectorSettingViewModel(graphic as SectorInfo);
            if (graphic is SingleSelectorInfo)
                return new SingleSelectorViewModel(graphic as SingleSelectorInfo);
            if (graphic is SliderInfo)
                return new SliderSettingViewModel(graphic as SliderInfo);
            if (graphic is SlidingInfo)
                return new SlidingViewModel(graphic as SlidingInfo);
            if (graphic is StaticPictureInfo)
                return new StaticPictureSettingViewModel(graphic as StaticPictureInfo);
            // This is the only branch that passes the project as well as the graphic, using the
            // instance checked at the top of the method.
            if (graphic is StaticTextInfo)
                return new StaticTextSettingViewModel(graphic as StaticTextInfo, project);
            if (graphic is FileBrowserInfo)
                return new FileBrowserViewModel(graphic as FileBrowserInfo);
            if (graphic is StopWatchInfo)
                return new StopWatchViewModel(graphic as StopWatchInfo);
            if (graphic is StreamingMediaInfo)
                return new StreamingMediaViewModel(graphic as StreamingMediaInfo);
            // Sits before the plain SwitchInfo test. If a graphic were both a SwitchChangeInfo and
            // a SwitchInfo, it would get a SwitchChangeViewModel here and never reach the
            // SwitchViewModel branch.
            if (graphic is SwitchChangeInfo)
                return new SwitchChangeViewModel(graphic as SwitchChangeInfo);
            if (graphic is SwitchInfo)
                return new SwitchViewModel(graphic as SwitchInfo);
            if (graphic is TimePieceInfo)
                return new TimePieceViewModel(graphic as TimePieceInfo);
            if (graphic is TimerInfo)
                return new TimerViewModel(graphic as TimerInfo);
            if (graphic is UserRightsBrowserInfo)
                return new UserRightsBrowserViewModel(graphic as UserRightsBrowserInfo);
            if (graphic is WindowSelectorInfo)
                return new WindowSelectorViewModel(graphic as WindowSelectorInfo);
            if (graphic is TableInfo)
                return new TableSettingViewModel(graphic as TableInfo);
            if (graphic is TrendChartInfo)
                return new TrendChartViewModel(graphic as TrendChartInfo);
            if (graphic is XYChartInfo)
                return new XYChartViewModel(graphic as XYChartInfo);
            if (graphic is DataBlockInfo)
                return new DataBlockViewModel(graphic as DataBlockInfo);
            // Two parts each define types named MediaPlayerInfo and MediaPlayerViewModel, so both
            // branches use full names. Because the VideoMediaPart namespace is imported, a bare
            // name would mean the type checked here.
            if (graphic is FenviDor.Components.Parts.VideoMediaPart.MediaPlayerInfo)
                return new FenviDor.Components.Parts.VideoMediaPart.MediaPlayerViewModel(graphic as FenviDor.Components.Parts.VideoMediaPart.MediaPlayerInfo);
            if (graphic is CanvasComponentInfo)
                return new CanvasComponentViewModel(graphic as CanvasComponentInfo);
            if (graphic is TouchSourceInfo)
                return new TouchSourceViewModel(graphic as TouchSourceInfo);
            if (graphic is PipelineInfo)
                return new PipelineInfoViewModel(graphic as PipelineInfo);
            if (graphic is ElbowComponentInfo)
                return new ElbowComponentViewModel(graphic as ElbowComponentInfo);
            if (graphic is DiskCurveInfo)
                return new DiskCurveViewModel(graphic as DiskCurveInfo);
            if (graphic is QRCodeInfo)
                return new QRCodeViewModel(graphic as QRCodeInfo);
            if (graphic is PDFInfo)
                return new PDFViewModel(graphic as PDFInfo);
            if (graphic is RecipeDisplayInfo)
                return new RecipeDisplayViewModel(graphic as RecipeDisplayInfo);
            // The MediaPlayerPart version, which has no using directive, so it can only be named
            // in full. Swapping these two branches changes the result only if one type derives
            // from the other.
            if (graphic is FenviDor.Components.Parts.MediaPlayerPart.MediaPlayerInfo)
                return new FenviDor.Components.Parts.MediaPlayerPart.MediaPlayerViewModel(graphic as FenviDor.Components.Parts.MediaPlayerPart.MediaPlayerInfo);
            if (graphic is VNCClientInfo)
                return new VNCClientViewModel(graphic as VNCClientInfo);
            if (graphic is PieChartInfo)
                return new PieChartViewModel(graphic as PieChartInfo);
            if (graphic is WebCameraInfo)
                return new WebCameraViewModel(graphic as WebCameraInfo);
            if (graphic is GCodeEditorInfo)
                return new GCodeEditorViewModel(graphic as GCodeEditorInfo);
            // Reached for null and for any graphic type with no branch above. A new part type gets
            // no property view model until a test is added, placed above any test for a type it
            // derives from.
            return null;
        }
    }
}
