/*
 * Maps each graphic type to a function that builds the location checker for a graphic model of
 * that type. Callers fill the table through Register or RegisterDefault, then call Create. Create
 * looks up the model's GraphicType and runs the matching function, or falls back to one shared
 * DummyLocationChecker when the type has no entry. Both registration paths add to the same
 * dictionary, so the same type cannot come from both: the second Add throws. The window entry is
 * the one creator that also receives this factory itself.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses.Arc;
using FenviDor.Hmi.Components.Graphicses.Ellipse;
using FenviDor.Hmi.Components.Graphicses.Line;
using FenviDor.Hmi.Components.Graphicses.Polygon;
using FenviDor.Hmi.Components.Graphicses.PolyLine;
using FenviDor.Hmi.Components.Graphicses.Rectangle;
using FenviDor.Hmi.Components.Graphicses.Scale;
using FenviDor.Hmi.Components.Graphicses.Sector;
using FenviDor.Hmi.Components.Graphicses.SectorRing;
using FenviDor.Hmi.Components.Graphicses.StaticPicture;
using FenviDor.Hmi.Components.Graphicses.StaticText;
using FenviDor.Hmi.Components.Graphicses.Table;
using FenviDor.Hmi.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.Components.Parts.BarPart;
using FenviDor.Hmi.Components.Parts.CanvasComponentPart;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Components.Parts.DiskCurvePart;
using FenviDor.Hmi.Components.Parts.FileBrowserPart;
using FenviDor.Hmi.Components.Parts.HelpToolsPart.CalendarAndTime;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Components.Parts.MediaPlayerPart;
using FenviDor.Hmi.Components.Parts.MeterPart;
using FenviDor.Hmi.Components.Parts.MovePart;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Components.Parts.PDF;
using FenviDor.Hmi.Components.Parts.PieChartPart;
using FenviDor.Hmi.Components.Parts.QRCodePart;
using FenviDor.Hmi.Components.Parts.Recipe;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Components.Parts.SlidingPart;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.TouchSourcePart;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Components.Parts.UserRightsBrowserPart;
using FenviDor.Hmi.Components.Parts.VNCClientPart;
using FenviDor.Hmi.Components.Parts.WebCameraPart;
using FenviDor.Hmi.Components.Parts.XYChartPart;
using FenviDor.Hmi.Models.Components.Graphicses.Arc;
using FenviDor.Hmi.Models.Components.Graphicses.Ellipse;
using FenviDor.Hmi.Models.Components.Graphicses.Line;
using FenviDor.Hmi.Models.Components.Graphicses.Polygon;
using FenviDor.Hmi.Models.Components.Graphicses.PolyLine;
using FenviDor.Hmi.Models.Components.Graphicses.Rectangle;
using FenviDor.Hmi.Models.Components.Graphicses.Scale;
using FenviDor.Hmi.Models.Components.Graphicses.Sector;
using FenviDor.Hmi.Models.Components.Graphicses.SectorRing;
using FenviDor.Hmi.Models.Components.Graphicses.StaticPicture;
using FenviDor.Hmi.Models.Components.Graphicses.StaticText;
using FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.Models.Components.Parts.BarPart;
using FenviDor.Hmi.Models.Components.Parts.CanvasComponentPart;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Models.Components.Parts.DiskCurvePart;
using FenviDor.Hmi.Models.Components.Parts.ElbowPart;
using FenviDor.Hmi.Models.Components.Parts.FileBrowserPart;
using FenviDor.Hmi.Models.Components.Parts.GCodeEditor;
using FenviDor.Hmi.Models.Components.Parts.HelpToolsPart.CalendarAndTime;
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
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Models.Components.Parts.SlidingPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.TouchSourcePart;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart;
using FenviDor.Hmi.Models.Components.Parts.VNCClientPart;
using FenviDor.Hmi.Models.Components.Parts.WebCameraPart;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart;
using FenviDor.Hmi.Models.Components.Graphicses.Table;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Window;

namespace FenviDor.Hmi.Models.Locating
{
    /// <summary>
    /// The only state is the creator table and the fallback checker, both created with the
    /// instance. A new factory starts with an empty table, so Create returns the dummy for every
    /// graphic until something is registered.
    /// </summary>
    public class LocationCheckerFactory : ILocationCheckerFactory
    {
        /// <summary>
        /// A null graphic fails with a NullReferenceException when GraphicType is read. For a
        /// registered type the creator runs on every call, so each default entry builds a fresh
        /// manager each time instead of reusing one.
        /// </summary>
        public ILocationChecker Create(IGraphicModel graphic)
        {
            // GraphicType is the dictionary key, so matching relies on its Equals and GetHashCode.
            // A distinct GraphicType object finds an entry only if that equality treats it as the
            // registered one.
            if (_creators.ContainsKey(graphic.GraphicType))
            {
                return _creators[graphic.GraphicType](graphic);
            }
            // Every unregistered type gets this same instance, so an unknown type never yields
            // null here.
            return _dummyChecker;
        }

        /// <summary>
        /// Adds one type-to-creator mapping. Both arguments are checked before the table is
        /// touched, so a call rejected for null leaves the table unchanged.
        /// </summary>
        public void Register([NotNull] GraphicType type, [NotNull] Func<IGraphicModel, ILocationChecker> creator)
        {
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }
            if (creator == null)
            {
                throw new ArgumentNullException(nameof(creator));
            }

            // Dictionary.Add throws ArgumentException when the type is already present, whether it
            // came from an earlier Register or from RegisterDefault. This class offers no way to
            // overwrite or remove an entry once it is added.
            _creators.Add(type, creator);
        }

        /// <summary>
        /// Installs the built-in creators for 44 graphic types. Calling it a second time throws
        /// ArgumentException at the first duplicate, and so does calling it after Register has
        /// added any of these types. In both cases the entries added before that point stay in the
        /// table.
        /// </summary>
        public void RegisterDefault()
        {
            // Each creator casts the incoming IGraphicModel to the interface for its type. The
            // cast runs inside Create, not here. A model whose GraphicType names one type but
            // whose object implements another therefore fails there with InvalidCastException. For
            // example, a StaticText-typed model that is not an IStaticTextModel fails that way.
            _creators.Add(GraphicTypes.StaticText, model => new StaticTextLocationManager((IStaticTextModel) model));
            _creators.Add(GraphicTypes.Line, model => new LineLocationManager((ILineModel) model));
            _creators.Add(GraphicTypes.PolyLine, model => new PolyLineLocationManager((IPolyLineModel) model));
            _creators.Add(GraphicTypes.Rectangle, model => new RectangleLocationManager((IRectangleModel) model));
            _creators.Add(GraphicTypes.Polygon, model => new PolygonLocationManager((IPolygonModel) model));
            _creators.Add(GraphicTypes.Ellipse, model => new EllipseLocationManager((IEllipseModel) model));
            _creators.Add(GraphicTypes.Arc, model => new ArcLocationManager((IArcModel) model));
            _creators.Add(GraphicTypes.Sector, model => new SectorLocationManager((ISectorModel) model));
            _creators.Add(GraphicTypes.SectorRing, model => new SectorRingLocationManager((ISectorRingModel) model));
            _creators.Add(GraphicTypes.StaticPicture, model => new StaticPictureLocationManager((IStaticPictureModel) model));
            _creators.Add(GraphicTypes.Switch, model => new SwitchLocationManager((ISwitchModel) model));
            _creators.Add(GraphicTypes.SingleSelector, model => new SingleSelectorLocationManager((ISingleSelectorModel) model));
            _creators.Add(GraphicTypes.SwitchChange, model => new SwitchChangeLocationManager((ISwitchChangeModel) model));
            _creators.Add(GraphicTypes.NumericChar, model => new NumericCharLocationManager((INumericCharModel) model));
            // The window manager also gets this factory instance, the one that holds every
            // registration made on it, including ones added after this line runs.
            _creators.Add(GraphicTypes.Window, model => new WindowLocationManager((IHmiWindowModel) model, this));
            _creators.Add(GraphicTypes.CanvasComponent, model => new CanvasComponentLocationManager((ICanvasComponentModel)model));
            _creators.Add(GraphicTypes.QRCode, model => new QRCodeLocationManager((IQRCodeModel) model));
            _creators.Add(GraphicTypes.CalendarAndTime, model => new CalendarAndTimeLocationManager((ICalendarAndTimeModel)model));
            _creators.Add(GraphicTypes.TouchSource, model => new TouchSourceLocationManager((ITouchSourceModel) model));
            _creators.Add(GraphicTypes.FileBrowser, model => new FileBrowserLocationManager((IFileBrowserModel)model));
            _creators.Add(GraphicTypes.UserRightsBrowser, model=> new UserRightsBrowserLocationManager((IUserRightsBrowserModel) model));
            // The pipeline interface is named with a qualified path under Hmi.Components.Parts,
            // not through the imported Models namespaces. Pipeline models must implement that
            // interface for the cast to succeed.
            _creators.Add(GraphicTypes.Pipeline, model => new PipelineLocationManager((Hmi.Components.Parts.PipelinePart.IPipelineModel) model));
            _creators.Add(GraphicTypes.ElbowComponent, model => new ElbowLocationManager((IElbowComponentModel) model));
            _creators.Add(GraphicTypes.Bar, model => new BarPartLocationManager((IBarModel) model));
            _creators.Add(GraphicTypes.Meter, model => new MeterLocationManager((IMeterModel) model));
            _creators.Add(GraphicTypes.DiskCurve, model => new DiskCurveLocationManager((IDiskCurveModel) model));
            _creators.Add(GraphicTypes.Sliding, model => new SlidingLocationManager((ISlidingModel) model));
            _creators.Add(GraphicTypes.Move, model => new MoveLocationManager((IMoveModel) model));
            _creators.Add(GraphicTypes.OperateLog, model => new OperateLogLocationManager((IOperateLogModel) model));
            _creators.Add(GraphicTypes.TrendChart, model => new TrendChartLocationManager((ITrendChartModel) model));
            _creators.Add(GraphicTypes.HistoryData, model => new HistoryDataLocationManager((IHistoryDataModel)model));
            _creators.Add(GraphicTypes.Scale, model => new ScaleLocationManager((IScaleModel)model));
            _creators.Add(GraphicTypes.Table, model => new TableLocationManager((ITableModel)model));
            _creators.Add(GraphicTypes.AlertAndEvent, model => new AlertAndEventLocationManager((IAlertAndEventModel)model));
            _creators.Add(GraphicTypes.DataBlock, model => new DataBlockLocationManager((IDataBlockModel)model));
            _creators.Add(GraphicTypes.PopupWindow, model => new PopupWindowLocationManager((IPopupWindowModel)model));
            _creators.Add(GraphicTypes.XYChart, model => new XYChartLocationManager((IXYChartModel) model));
            _creators.Add(GraphicTypes.PDF, model => new PDFLocationManager((IPDFModel) model));
            _creators.Add(GraphicTypes.RecipeDisplay, model => new RecipeDisplayLocationManager((IRecipeDisplayModel) model));
            _creators.Add(GraphicTypes.MediaPlayer, model => new MediaPlayerLocationManager((IMediaPlayerModel) model));
            _creators.Add(GraphicTypes.VNCClient, model => new VNCClientLocationManager((IVNCClientModel) model));
            _creators.Add(GraphicTypes.PieChart, model => new PieChartLocationManager((IPieChartModel) model));
            _creators.Add(GraphicTypes.WebCamera, model => new WebCameraLocationManager((IWebCameraModel) model));
            // Like the pipeline entry, this casts to IGCodeEditorModels under
            // Hmi.Components.Parts.GCodeEditorPart, so GCodeEditor models must implement that
            // interface.
            _creators.Add(GraphicTypes.GCodeEditor, model => new GCodeEditorLocationManager((Hmi.Components.Parts.GCodeEditorPart.IGCodeEditorModels)model));
        }

        /// <summary>
        /// A single fallback instance, created with the factory and returned for every unregistered
        /// type.
        /// </summary>
        private readonly DummyLocationChecker _dummyChecker = new DummyLocationChecker();
        /// <summary>
        /// Keyed by GraphicType. Register and RegisterDefault write to it, and Create reads it.
        /// </summary>
        private readonly Dictionary<GraphicType, Func<IGraphicModel, ILocationChecker>> _creators = new Dictionary<GraphicType, Func<IGraphicModel, ILocationChecker>>();
    }
}
