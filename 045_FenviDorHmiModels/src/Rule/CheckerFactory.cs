/*
 * Maps each graphic type to a function that builds the checker for a graphic model, and hands out
 * those checkers on request. RegisterDefault fills the map with the built-in window, group,
 * graphic and part types, and Register lets callers add more. Both use Dictionary.Add, so each
 * type can be registered only once. Create looks up the model's GraphicType and runs the matching
 * function, which casts the model to its specific interface and wraps it in a new checker. Types
 * with no entry get one shared DummyChecker.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses.Arc;
using FenviDor.Hmi.Components.Graphicses.Line;
using FenviDor.Hmi.Components.Graphicses.StaticText;
using FenviDor.Hmi.Components.Parts.BarPart;
using FenviDor.Hmi.Components.Graphicses.Ellipse;
using FenviDor.Hmi.Components.Graphicses.Polygon;
using FenviDor.Hmi.Components.Graphicses.PolyLine;
using FenviDor.Hmi.Components.Graphicses.Rectangle;
using FenviDor.Hmi.Components.Graphicses.Sector;
using FenviDor.Hmi.Components.Graphicses.SectorRing;
using FenviDor.Hmi.Components.Parts.HelpToolsPart.CalendarAndTime;
using FenviDor.Hmi.Components.Parts.CanvasComponentPart;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Components.Parts.DiskCurvePart;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Components.Parts.MeterPart;
using FenviDor.Hmi.Components.Parts.MovePart;
using FenviDor.Hmi.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Components.Parts.XYChartPart;
using FenviDor.Hmi.Components.Graphicses.Scale;
using FenviDor.Hmi.Components.Graphicses.StaticPicture;
using FenviDor.Hmi.Components.Graphicses.Table;
using FenviDor.Hmi.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.Components.Parts.FileBrowserPart;
using FenviDor.Hmi.Components.Parts.GCodeEditorPart;
using FenviDor.Hmi.Components.Parts.MediaPlayerPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.PDF;
using FenviDor.Hmi.Components.Parts.PieChartPart;
using FenviDor.Hmi.Components.Parts.PipelinePart;
using FenviDor.Hmi.Components.Parts.QRCodePart;
using FenviDor.Hmi.Components.Parts.Recipe;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Components.Parts.SlidingPart;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Components.Parts.TouchSourcePart;
using FenviDor.Hmi.Components.Parts.UserRightsBrowserPart;
using FenviDor.Hmi.Components.Parts.VNCClientPart;
using FenviDor.Hmi.Components.Parts.WebCameraPart;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Graphicses.Arc;
using FenviDor.Hmi.Models.Components.Graphicses.Line;
using FenviDor.Hmi.Models.Components.Graphicses.Scale;
using FenviDor.Hmi.Models.Components.Graphicses.StaticPicture;
using FenviDor.Hmi.Models.Components.Graphicses.StaticText;
using FenviDor.Hmi.Models.Components.Graphicses.Ellipse;
using FenviDor.Hmi.Models.Components.Graphicses.Polygon;
using FenviDor.Hmi.Models.Components.Graphicses.PolyLine;
using FenviDor.Hmi.Models.Components.Graphicses.Rectangle;
using FenviDor.Hmi.Models.Components.Graphicses.Sector;
using FenviDor.Hmi.Models.Components.Graphicses.SectorRing;
using FenviDor.Hmi.Models.Components.Graphicses.Table;
using FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.Models.Components.Parts.BarPart;
using FenviDor.Hmi.Models.Components.Parts.HelpToolsPart.CalendarAndTime;
using FenviDor.Hmi.Models.Components.Parts.CanvasComponentPart;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Models.Components.Parts.DiskCurvePart;
using FenviDor.Hmi.Models.Components.Parts.ElbowPart;
using FenviDor.Hmi.Models.Components.Parts.FileBrowserPart;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Models.Components.Parts.MediaPlayerPart;
using FenviDor.Hmi.Models.Components.Parts.MeterPart;
using FenviDor.Hmi.Models.Components.Parts.MovePart;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Models.Components.Parts.PDF;
using FenviDor.Hmi.Models.Components.Parts.PieChartPart;
using FenviDor.Hmi.Models.Components.Parts.PipelinePart;
using FenviDor.Hmi.Models.Components.Parts.PopupWindowPart;
using FenviDor.Hmi.Models.Components.Parts.QRCodePart;
using FenviDor.Hmi.Models.Components.Parts.RecipePart;
using FenviDor.Hmi.Models.Components.Parts.SlidingPart;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.TouchSourcePart;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart;
using FenviDor.Hmi.Models.Components.Parts.VNCClientPart;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart;
using FenviDor.Hmi.Models.Components.Parts.GCodeEditor;
using FenviDor.Hmi.Models.Components.Parts.WebCameraPart;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Window;

namespace FenviDor.Hmi.Models.Rule
{
    /// <summary>
    /// Starts with an empty map, so until RegisterDefault or Register has run, Create returns the
    /// DummyChecker for every model.
    /// </summary>
    public class CheckerFactory : ICheckerFactory
    {
        /// <summary>
        /// Created once and returned for every unregistered type, so all such callers receive the
        /// same object. DummyChecker has no fields.
        /// </summary>
        private readonly DummyChecker _dummyChecker = new DummyChecker();
        /// <summary>
        /// Keyed by GraphicType. Each value receives the model passed to Create and returns a
        /// checker for it, so creators run on every Create call rather than at registration.
        /// </summary>
        private readonly Dictionary<GraphicType, Func<IGraphicModel, IChecker>> _creators = new Dictionary<GraphicType, Func<IGraphicModel, IChecker>>();

        /// <inheritdoc />
        public IChecker Create(IGraphicModel graphic)
        {
            // Reads graphic.GraphicType, so a null graphic throws NullReferenceException here. A
            // registered type yields a fresh checker per call: two Create calls with the same line
            // model give two separate LineChecker objects, while two unregistered models both get
            // _dummyChecker.
            return _creators.ContainsKey(graphic.GraphicType)
                       ? _creators[graphic.GraphicType].Invoke(graphic)
                       : _dummyChecker;
        }

        /// <summary>注册指定类型的图元创建操作。</summary>
        /// <param name="type">图元类型。</param>
        /// <param name="creator">指定类型的图元创建操作。</param>
        public void Register([NotNull]GraphicType type, [NotNull]Func<IGraphicModel, IChecker> creator)
        {
            // The NotNull annotations only state the expectation; these checks enforce it at run
            // time before anything is added to the map.
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            if (creator == null)
            {
                throw new ArgumentNullException("creator");
            }

            // Dictionary.Add throws ArgumentException when the type already has a creator,
            // including one put there by RegisterDefault, so an existing entry cannot be replaced
            // this way.
            _creators.Add(type, creator);
        }

        /// <summary>注册默认的图元类型创建操作。</summary>
        public void RegisterDefault()
        {
            // Calling RegisterDefault twice, or after Register has added any of these types,
            // throws ArgumentException from Dictionary.Add and keeps the entries added before that
            // point. Window and group checkers are also given this factory, so any checker they
            // obtain through it comes from this same map.
            _creators.Add(GraphicTypes.Window, model => new WindowChecker((IHmiWindowModel)model, this));
            _creators.Add(GraphicTypes.Group, model => new GroupChecker((IGroupGraphicModel)model, this));

            // Each lambda casts the model to the interface matching its key. A model whose
            // GraphicType does not match its actual interface therefore fails with
            // InvalidCastException when Create runs, not when the creator is registered.
            _creators.Add(GraphicTypes.StaticText, model => new StaticTextChecker((IStaticTextModel)model));
            _creators.Add(GraphicTypes.Line, model => new LineChecker((ILineModel)model));
            _creators.Add(GraphicTypes.PolyLine, model => new PolyLineChecker((IPolyLineModel)model));
            _creators.Add(GraphicTypes.Rectangle, model => new RectangleChecker((IRectangleModel)model));
            _creators.Add(GraphicTypes.Polygon, model => new PolygonChecker((IPolygonModel)model));
            _creators.Add(GraphicTypes.Ellipse, model => new EllipseChecker((IEllipseModel)model));
            _creators.Add(GraphicTypes.Arc, model => new ArcChecker((IArcModel)model));
            _creators.Add(GraphicTypes.Sector, model => new SectorChecker((ISectorModel)model));
            _creators.Add(GraphicTypes.SectorRing, model => new SectorRingChecker((ISectorRingModel)model));

            // These entries follow the same pattern as the ones above: one cast, one new checker,
            // and no factory reference.
            _creators.Add(GraphicTypes.SingleSelector, model => new SingleSelectorChecker((ISingleSelectorModel)model));
            _creators.Add(GraphicTypes.StaticPicture, model => new StaticPictureChecker((IStaticPictureModel)model));
            _creators.Add(GraphicTypes.Switch, model => new SwitchChecker((ISwitchModel)model));
            _creators.Add(GraphicTypes.SwitchChange, model => new SwitchChangeChecker((ISwitchChangeModel)model));
            _creators.Add(GraphicTypes.NumericChar, model => new NumericCharChecker((INumericCharModel)model));

            // Only the key and the interface each lambda casts to differ here. The order of these
            // Add calls has no effect on lookup, which is by key alone.
            _creators.Add(GraphicTypes.CanvasComponent,model => new CanvasComponentChecker((ICanvasComponentModel)model));
            _creators.Add(GraphicTypes.QRCode, model => new QRCodeChecker((IQRCodeModel)model));
            _creators.Add(GraphicTypes.CalendarAndTime, model => new CalendarAndTimeChecker((ICalendarAndTimeModel)model));
            _creators.Add(GraphicTypes.TouchSource, model => new TouchSourceChecker((ITouchSourceModel)model));
             _creators.Add(GraphicTypes.FileBrowser, model => new FileBrowserChecker((IFileBrowserModel)model));
            _creators.Add(GraphicTypes.UserRightsBrowser, model => new UserRightsBrowserChecker((IUserRightsBrowserModel)model));
            _creators.Add(GraphicTypes.Pipeline, model => new PipelineChecker((IPipelineModel)model));
            // Checker names do not always mirror the key: ElbowComponent maps to ElbowChecker over
            // IElbowComponentModel, and Sliding maps to SlidingPartChecker.
            _creators.Add(GraphicTypes.ElbowComponent,model => new ElbowChecker((IElbowComponentModel)model));
             _creators.Add(GraphicTypes.Bar,model => new BarChecker((IBarModel)model));
            _creators.Add(GraphicTypes.Meter, model => new MeterChecker((IMeterModel)model));
            _creators.Add(GraphicTypes.Sliding, model => new SlidingPartChecker((ISlidingModel)model));
            _creators.Add(GraphicTypes.Move, model => new MoveChecker((IMoveModel)model));
            _creators.Add(GraphicTypes.DiskCurve, model => new DiskCurveChecker((IDiskCurveModel)model));
             _creators.Add(GraphicTypes.OperateLog, model => new OperateLogChecker((IOperateLogModel)model));
             _creators.Add(GraphicTypes.TrendChart, model => new TrendChartChecker((ITrendChartModel)model));
            _creators.Add(GraphicTypes.XYChart, model => new XYChartChecker((IXYChartModel)model));
            _creators.Add(GraphicTypes.HistoryData, model => new HistoryDataChecker((IHistoryDataModel)model));
            _creators.Add(GraphicTypes.Scale, model => new ScaleChecker((IScaleModel)model));
            _creators.Add(GraphicTypes.Table, model => new TableChecker((ITableModel)model));
            _creators.Add(GraphicTypes.AlertAndEvent, model => new AlertAndEventChecker((IAlertAndEventModel)model));

            // RecipeDisplay is the key here, and its checker takes IRecipeDisplayModel; the other
            // entries in this group pair key, interface and checker by the same name.
            _creators.Add(GraphicTypes.DataBlock, model => new DataBlockChecker((IDataBlockModel)model));
            _creators.Add(GraphicTypes.PopupWindow, model => new PopupWindowChecker((IPopupWindowModel)model));
            _creators.Add(GraphicTypes.PDF, model => new PDFChecker((IPDFModel)model));
            _creators.Add(GraphicTypes.RecipeDisplay, model => new RecipeDisplayChecker((IRecipeDisplayModel)model));
            _creators.Add(GraphicTypes.MediaPlayer, model => new MediaPlayerChecker((IMediaPlayerModel)model));
            _creators.Add(GraphicTypes.VNCClient, model => new VNCClientChecker((IVNCClientModel)model));
            _creators.Add(GraphicTypes.PieChart, model => new PieChartChecker((IPieChartModel)model));
             // GCodeEditor models are cast to IGCodeEditorModels, the interface name this part's
             // checker is built on.
             _creators.Add(GraphicTypes.GCodeEditor, model => new GCodeEditorChecker((IGCodeEditorModels) model));

            // Last default entry. A type registered by a caller after RegisterDefault must use a
            // key not listed in this method, or Register will throw.
            _creators.Add(GraphicTypes.WebCamera, model => new WebCameraChecker((IWebCameraModel) model));
        }
    }
}
