/*
 * Chooses the property-editing view model that matches the runtime type of a designer graphic. The
 * single static method first requires a current project from the HMI project service. It then
 * walks a chain of type tests and wraps the graphic in a new view model of the matching kind. Only
 * the static-text view model also receives the project. The first matching test wins, and a
 * graphic that matches none of the listed types, or a null graphic, yields null.
 */
using System;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.AlertAndEventPart;
using FenviDor.Components.Parts.BarPart;
using FenviDor.Components.Parts.CanvasComponentPart;
using FenviDor.Components.Parts.DataBlockPart;
using FenviDor.Components.Parts.DataTransmissionPart;
using FenviDor.Components.Parts.DiskCurvePart;
using FenviDor.Components.Parts.ElbowPart;
using FenviDor.Components.Parts.FileBrowserPart;
using FenviDor.Components.Parts.GCodeEditor;
using FenviDor.Components.Parts.GCodeEditorPart;
using FenviDor.Components.Parts.HelpToolsPart;
using FenviDor.Components.Parts.HistoryDataPart;
using FenviDor.Components.Parts.LocusPart;
using FenviDor.Components.Parts.MeterPart;
using FenviDor.Components.Parts.MovePart;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Components.Parts.OperateLogPart;
using FenviDor.Components.Parts.PDFPart;
using FenviDor.Components.Parts.PieChartPart;
using FenviDor.Components.Parts.PipelinePart;
using FenviDor.Components.Parts.PopupWindowPart;
using FenviDor.Components.Parts.QRCodePart;
using FenviDor.Components.Parts.RecipePart;
using FenviDor.Components.Parts.SingleSelectorPart;
using FenviDor.Components.Parts.SlidingPart;
using FenviDor.Components.Parts.SwitchChangePart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Parts.TimerPart;
using FenviDor.Components.Parts.TouchSourcePart;
using FenviDor.Components.Parts.TrendChartPart;
using FenviDor.Components.Parts.UserRightsBrowserPart;
using FenviDor.Components.Parts.VideoMediaPart;
using FenviDor.Components.Parts.VNCClientPart;
using FenviDor.Components.Parts.WebCameraPart;
using FenviDor.Components.Parts.WindowSelectorPart;
using FenviDor.Components.Parts.XYChartPart;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using PipeInfo = FenviDor.Components.Graphicses.PipeInfo;
using LineInfo = FenviDor.Components.Graphicses.LineInfo;
using PolygonInfo = FenviDor.Components.Graphicses.PolygonInfo;

namespace FenviDor.GraphicsDesigner
{
    /// <summary>
    /// Holds no state, only the lookup. The three using aliases at the top bind PipeInfo, LineInfo
    /// and PolygonInfo to the Graphicses types ahead of any same-named type in the other imported
    /// namespaces, so the tests for those names below check the Graphicses classes.
    /// </summary>
    public static class PropertyViewModelFactory
    {
        /// <summary>
        /// Returns object because the view models share no common type here, so the caller has to
        /// test or cast the result itself. A new view model is built on every call, so two calls
        /// for the same graphic give two separate view models over the same graphic object.
        /// </summary>
        public  static object GetViewModel(IGraphic graphic)
        {
            // The project is read before any type test, so a missing project stops every graphic
            // kind, not only the static-text one that actually takes it.
            IHmiProject project = HmiServices.ProjectService.CurrentProject;
            if(project == null)
            {
                // The name passed is "project", which is a local variable rather than a parameter
                // of this method, so the exception's ParamName does not match the method
                // signature.
                throw new ArgumentNullException("project");
            }
            // Tests run top to bottom and the first `is` match returns at once. Each cast repeats
            // a test that has just passed, so it cannot throw. If one listed type derives from
            // another, a derived instance also passes its base's test, so the derived type's
            // branch has to sit above its base's branch to be reached.
            if (graphic is AlertAndEventInfo)
            {
                return new AlertAndEventViewModel((AlertAndEventInfo)graphic);
            }
            else if (graphic is ArcInfo)
            {
                return new ArcSettingViewModel((ArcInfo)graphic);
            }
            else if (graphic is PolyLineInfo)
            {
                // PolyLineInfo is tested ahead of LineInfo. If the former derives from the latter,
                // moving this branch below the line test would hand polylines to the line view
                // model.
                return new PolyLineSettingViewModel((PolyLineInfo)graphic);
            }
            else if (graphic is LineInfo)
            {
                return new LineSettingViewModel((LineInfo)graphic);
            }
            else if(graphic is BarInfo)
            {
                return new BarViewModel((BarInfo)graphic);
            }
            else if (graphic is CalendarAndTimeInfo)
            {
                return new CalendarAndTimeViewModel((CalendarAndTimeInfo)graphic);
            }
            else if (graphic is CameraInfo)
            {
                return new CameraViewModel((CameraInfo)graphic);
            }
            else if (graphic is DataTransmissionInfo)
            {
                return new DataTransmissionViewModel((DataTransmissionInfo)graphic);
            }
            else if (graphic is EllipseInfo)
            {
                return new EllipseViewModel((EllipseInfo)graphic);
            }
            else if (graphic is HistoryDataInfo)
            {
                return new HistoryDataViewModel((HistoryDataInfo)graphic);
            }
            else if (graphic is LocusInfo)
            {
                return new LocusViewModel((LocusInfo)graphic);
            }
            else if (graphic is MeterInfo)
            {
                return new MeterViewModel((MeterInfo) graphic);
            }
            else if (graphic is MoveInfo)
            {
                return new MoveViewModel((MoveInfo)graphic);
            }
            else if (graphic is NumericCharInfo)
            {
                return new NumericCharViewModel((NumericCharInfo)graphic);
            }
            else if(graphic is OperateLogInfo)
            {
                return new OperateLogViewModel((OperateLogInfo)graphic);
            }
            else if (graphic is PipeInfo)
            {
                // PipeInfo here is the aliased Graphicses type. It is a separate test from
                // PipelineInfo further down, which is handled by its own view model.
                return new PipeSettingViewModel((PipeInfo)graphic);
            }
            else if (graphic is PolygonInfo)
            {
                return new PolygonSettingViewModel((PolygonInfo) graphic);
            }
            else if(graphic is PopupWindowInfo)
            {
                return new PopupWindowViewModel((PopupWindowInfo) graphic);
            }
            else if (graphic is RectangleInfo)
            {
                return new RectangleSettingViewModel((RectangleInfo)graphic);
            }
            else if (graphic is ScaleInfo)
            {
                return new ScaleSettingViewModel((ScaleInfo)graphic);
            }
            else if (graphic is SectorRingInfo)
            {
                // SectorRingInfo is checked before SectorInfo, and SwitchChangeInfo before
                // SwitchInfo below, so any derivation between these pairs still resolves to the
                // more specific view model.
                return new SectorRingSettingViewModel((SectorRingInfo)graphic);
            }
            else if (graphic is SectorInfo)
            {
                return new SectorSettingViewModel((SectorInfo)graphic);
            }
            else if (graphic is SingleSelectorInfo)
            {
                return new SingleSelectorViewModel((SingleSelectorInfo)graphic);
            }
            else if (graphic is SliderInfo)
            {
                return new SliderSettingViewModel((SliderInfo)graphic);
            }
            else if (graphic is SlidingInfo)
            {
                return new SlidingViewModel((SlidingInfo)graphic);
            }
            else if (graphic is StaticPictureInfo)
            {
                return new StaticPictureSettingViewModel((StaticPictureInfo)graphic);
            }
            else if (graphic is StaticTextInfo)
            {
                // This is the only branch that passes the project, which is the instance checked
                // for null at the top, so this view model never receives null here.
                return new StaticTextSettingViewModel((StaticTextInfo)graphic,project);
            }
            else if(graphic is FileBrowserInfo)
            {
                return new FileBrowserViewModel((FileBrowserInfo)graphic);
            }
            else if (graphic is StopWatchInfo)
            {
                return new StopWatchViewModel((StopWatchInfo)(graphic));
            }
            else if (graphic is StreamingMediaInfo)
            {
                return new StreamingMediaViewModel((StreamingMediaInfo)graphic);
            }
            else if (graphic is SwitchChangeInfo)
            {
                return new SwitchChangeViewModel((SwitchChangeInfo)graphic);
            }
            else if (graphic is SwitchInfo)
            {
                return new SwitchViewModel((SwitchInfo)graphic);
            }
            else if (graphic is TimePieceInfo)
            {
                return new TimePieceViewModel((TimePieceInfo)graphic);
            }
            else if (graphic is TimerInfo)
            {
                return new TimerViewModel((TimerInfo)graphic);
            }
            else if(graphic is UserRightsBrowserInfo)
            {
                return new UserRightsBrowserViewModel((UserRightsBrowserInfo)graphic);
            }
            else if (graphic is WindowSelectorInfo)
            {
                return new WindowSelectorViewModel((WindowSelectorInfo)graphic);
            }
            else if(graphic is TableInfo)
            {
                return new TableSettingViewModel((TableInfo)graphic);
            } 
            else if(graphic is TrendChartInfo)
            {
                return new TrendChartViewModel((TrendChartInfo)graphic);
            }
            else if(graphic is XYChartInfo)
            {
                return new XYChartViewModel((XYChartInfo) graphic);
            }
            else if (graphic is DataBlockInfo)
            {
                return new DataBlockViewModel((DataBlockInfo)graphic);
            }
            else if(graphic is FenviDor.Components.Parts.VideoMediaPart.MediaPlayerInfo)
            {
                // Two distinct types are named MediaPlayerInfo. The full names here select the
                // VideoMediaPart pair, and the MediaPlayerPart pair is handled in its own branch
                // further down.
                return new FenviDor.Components.Parts.VideoMediaPart.MediaPlayerViewModel((FenviDor.Components.Parts.VideoMediaPart.MediaPlayerInfo)graphic);
            }
            else if (graphic is CanvasComponentInfo)
            {
                return new CanvasComponentViewModel((CanvasComponentInfo)graphic);
            }
            else if (graphic is TouchSourceInfo)
            {
                return new TouchSourceViewModel((TouchSourceInfo)graphic);
            }
            else if (graphic is PipelineInfo)
            {
                return new PipelineInfoViewModel((PipelineInfo)graphic);
            }
            else if (graphic is ElbowComponentInfo)
            {
                return new ElbowComponentViewModel((ElbowComponentInfo)graphic);
            }
            else if(graphic is DiskCurveInfo)
            {
                return new DiskCurveViewModel((DiskCurveInfo) graphic);
            }
            else if (graphic is QRCodeInfo)
            {
                return new QRCodeViewModel((QRCodeInfo)graphic);
            }
            else if (graphic is PDFInfo)
            {
                return new PDFViewModel((PDFInfo)graphic);
            }
            else if(graphic is RecipeDisplayInfo)
            {
                return new RecipeDisplayViewModel((RecipeDisplayInfo)graphic);
            }
            else if(graphic is FenviDor.Components.Parts.MediaPlayerPart.MediaPlayerInfo)
            {
                // The MediaPlayerPart namespace is not imported, so only the full name reaches
                // these types. Because the earlier test names the VideoMediaPart type, the two
                // media player kinds never share a branch.
                return new FenviDor.Components.Parts.MediaPlayerPart.MediaPlayerViewModel((FenviDor.Components.Parts.MediaPlayerPart.MediaPlayerInfo)graphic);
            }
            else if (graphic is VNCClientInfo)
            {
                return new VNCClientViewModel((VNCClientInfo)graphic);
            }
            else if(graphic is PieChartInfo)
            {
                return new PieChartViewModel((PieChartInfo)graphic);
            }
            else if (graphic is WebCameraInfo)
            {
                return new WebCameraViewModel((WebCameraInfo)graphic);
            }
            else if(graphic is GCodeEditorInfo)
            {
                return new GCodeEditorViewModel((GCodeEditorInfo)graphic);
            }
            // This is reached when no test matched, and also for a null graphic, because `is` is
            // false for null against every type. It is only reached after a current project
            // exists. Callers must handle a null result.
            return null;
        }
    }
}
