/*
 * Maps each graphic type to a function that builds an address provider for a graphic model of that
 * type. Callers fill the map through Register, usually all at once through RegisterDefault, and
 * then call Create for each graphic. Create looks up the model's GraphicType and runs the matching
 * function, which casts the model to its concrete interface and wraps it in a provider. Window and
 * group providers receive this factory itself, so they have access to the same registrations.
 * Types with no entry get a shared provider that reports no addresses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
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
using FenviDor.Hmi.Components.Parts.DiskCurvePart;
using FenviDor.Hmi.Components.Parts.FileBrowserPart;
using FenviDor.Hmi.Components.Parts.GCodeEditorPart;
using FenviDor.Hmi.Components.Parts.HelpToolsPart.CalendarAndTime;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Components.Parts.MediaPlayerPart;
using FenviDor.Hmi.Components.Parts.MeterPart;
using FenviDor.Hmi.Components.Parts.MovePart;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Components.Parts.PDF;
using FenviDor.Hmi.Components.Parts.PipelinePart;
using FenviDor.Hmi.Components.Parts.QRCodePart;
using FenviDor.Hmi.Components.Parts.Recipe;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Components.Parts.SlidingPart;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.TouchSourcePart;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Components.Parts.UserRightsBrowserPart;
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
using FenviDor.Hmi.Models.Components.Graphicses.Table;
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
using FenviDor.Hmi.Models.Components.Parts.WebCameraPart;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Window;
using FenviDor.Locating;
using Newtonsoft.Json;

namespace FenviDor.Hmi.Models.Components
{
    /// <summary>
    /// The only state is the registration map and the shared fallback. Entries can only be added;
    /// nothing here removes or replaces one.
    /// </summary>
    public class ComponentAddressProviderFactory : IComponentAddressProviderFactory
    {
        /// <summary>
        /// Runs the registered function on each call, and the default functions construct a new
        /// provider every time, so two calls for one graphic give two separate providers. A null
        /// graphic fails on the GraphicType read. Until Register or RegisterDefault has run, every
        /// graphic falls through to the empty fallback.
        /// </summary>
        public IComponentAddressProvider Create(IGraphicModel graphic)
        {
            // The membership check comes before the indexer, so an unregistered type returns the
            // fallback instead of throwing KeyNotFoundException.
            if (_creators.ContainsKey(graphic.GraphicType))
                return _creators[graphic.GraphicType](graphic);

            // The same fallback instance is returned for every unregistered type; this works
            // because it keeps no per-graphic state.
            return _dummyChecker;
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException for a type already present. Calling
        /// RegisterDefault twice, or registering one of its types before it runs, therefore fails
        /// partway, and the entries added before the duplicate stay in place.
        /// </summary>
        public void Register([NotNull]GraphicType type, [NotNull]Func<IGraphicModel, IComponentAddressProvider> creator)
        {
            if (type == null)
                throw new ArgumentNullException("type");

            if (creator == null)
                throw new ArgumentNullException("creator");

            // Stores the function without calling it; it first runs when Create meets a graphic of
            // this type.
            _creators.Add(type, creator);
        }

        /// <summary>
        /// Adds one entry per built-in graphic type. Each cast runs inside Create, not here, so a
        /// model keyed as Switch that does not implement ISwitchModel throws InvalidCastException
        /// from Create.
        /// </summary>
        public void RegisterDefault()
        {
            // Window and group providers are given this factory, which gives them access to every
            // registration made here.
            Register(GraphicTypes.Window, model => new WindowAddressProvider((IHmiWindowModel)model, this));
            Register(GraphicTypes.Group, model => new GroupAddressProvider((IGroupGraphicModel)model, this));
            Register(GraphicTypes.NumericChar, model => new NumericCharAddressProvider((INumericCharModel)model));

            Register(GraphicTypes.StaticText, model => new StaticTextAddressProvider((IStaticTextModel)model));
            Register(GraphicTypes.StaticPicture, model => new StaticPictureAddressProvider((IStaticPictureModel)model));
            Register(GraphicTypes.Switch, model => new SwitchAddressProvider((ISwitchModel)model));
            Register(GraphicTypes.SwitchChange, model => new SwitchChangeAddressProvider((ISwitchChangeModel)model));
            Register(GraphicTypes.Line, model => new LineAddressProvider((ILineModel)model));
            Register(GraphicTypes.PolyLine, model => new PolyLineAddressProvider((IPolyLineModel)model));
            Register(GraphicTypes.Polygon, model => new PolygonAddressProvider((IPolygonModel)model));
            Register(GraphicTypes.Rectangle, model => new RectangleAddressProvider((IRectangleModel)model));
            Register(GraphicTypes.Ellipse, model => new EllipseAddressProvider((IEllipseModel)model));
            Register(GraphicTypes.Arc, model => new ArcAddressProvider((IArcModel)model));
            Register(GraphicTypes.Sector, model => new SectorAddressProvider((ISectorModel)model));
            Register(GraphicTypes.SectorRing, model => new SectorRingAddressProvider((ISectorRingModel)model));
            Register(GraphicTypes.SingleSelector, model => new SingleSelectorAddressProvider((ISingleSelectorModel)model));
            Register(GraphicTypes.FileBrowser, model => new FileBrowserAddressProvider((IFileBrowserModel)model));
            Register(GraphicTypes.UserRightsBrowser, model => new UserRightsBrowserAddressProvider((IUserRightsBrowserModel)model));
            Register(GraphicTypes.CanvasComponent, model => new CanvasComponentAddressProvider((ICanvasComponentModel)model));
            Register(GraphicTypes.QRCode, model => new QRCodeAddressProvider((IQRCodeModel)model));
            Register(GraphicTypes.CalendarAndTime, model => new CalendarAndTimeAddressProvider((ICalendarAndTimeModel)model));
            Register(GraphicTypes.TouchSource, model => new TouchSourceAddressProvider((ITouchSourceModel)model));
            Register(GraphicTypes.Pipeline, model => new PipelineAddressProvider((IPipelineModel)model));
            Register(GraphicTypes.ElbowComponent, model => new ElbowAddressProvider((IElbowComponentModel)model));
            Register(GraphicTypes.Bar, model => new BarPartAddressProvider((IBarModel)model));
            Register(GraphicTypes.Meter, model => new MeterAddressProvider((IMeterModel)model));
            Register(GraphicTypes.DiskCurve, model => new DiskCurveAddressProvider((IDiskCurveModel)model));
            Register(GraphicTypes.Sliding, model => new SlidingAddressProvider((ISlidingModel)model));
            Register(GraphicTypes.Move, model => new MoveAddressProvider((IMoveModel)model));
            Register(GraphicTypes.OperateLog, model => new OperateLogAddressProvider((IOperateLogModel)model));
            Register(GraphicTypes.TrendChart, model => new TrendChartAddressProvider((ITrendChartModel)model));
            Register(GraphicTypes.XYChart, model => new XYChartAddressProvider((IXYChartModel)model));
            Register(GraphicTypes.HistoryData, model => new HistoryDataAddressProvider((IHistoryDataModel)model));
            Register(GraphicTypes.Scale, model => new ScaleAddressProvider((IScaleModel)model));
            Register(GraphicTypes.Table, model => new TableAddressProvider((ITableModel)model));
            Register(GraphicTypes.AlertAndEvent, model => new AlertAndEventAddressProvider((IAlertAndEventModel)model));
            // The model interface carries its full namespace because
            // FenviDor.Hmi.Components.Parts.DataBlockPart is not among the imported namespaces;
            // only the Models namespace of that name is imported.
            Register(GraphicTypes.DataBlock, model => new DataBlockAddressProvider((FenviDor.Hmi.Components.Parts.DataBlockPart.IDataBlockModel)model));
            Register(GraphicTypes.PopupWindow, model => new PopupWindowAddressProvider((IPopupWindowModel)model));
            Register(GraphicTypes.PDF, model => new PDFAddressProvider((IPDFModel)model));
            Register(GraphicTypes.RecipeDisplay, model => new RecipeDisplayAddressProvider((IRecipeDisplayModel)model));
            Register(GraphicTypes.MediaPlayer, model => new MediaPlayerAddressProvider((IMediaPlayerModel)model));
            Register(GraphicTypes.GCodeEditor, model => new GCodeEditorAddressProvider((IGCodeEditorModels)model));
            Register(GraphicTypes.WebCamera, model => new WebCameraAddressProvider((IWebCameraModel)model));
        }

        /// <summary>
        /// One fallback per factory, built when the factory is constructed.
        /// </summary>
        private readonly DummyProvider _dummyChecker = new DummyProvider();
        /// <summary>
        /// Keyed by graphic type; written only through Register and read only by Create.
        /// </summary>
        private readonly Dictionary<GraphicType, Func<IGraphicModel, IComponentAddressProvider>> _creators = new Dictionary<GraphicType, Func<IGraphicModel, IComponentAddressProvider>>();

        /// <summary>
        /// Null-object provider: every query yields an empty sequence and replacement yields null.
        /// Callers can treat unregistered types like any other provider, except for checking the
        /// ReplaceAddress result for null.
        /// </summary>
        private class DummyProvider : IComponentAddressProvider
        {
            public IEnumerable<IWritableAddress> GetAddresses()
            {
                return Enumerable.Empty<IWritableAddress>();
            }

            /// <summary>
            /// Options, parent location and id are all ignored, so the result is empty whatever is
            /// passed.
            /// </summary>
            public IEnumerable<AddressSearchResult> FindAddress(AddressSearchOptions options, Location parentLocation, Guid? UniqueId)
            {
                return Enumerable.Empty<AddressSearchResult>();
            }

            /// <summary>
            /// Gives null instead of an address, so a caller must check the result before using it.
            /// </summary>
            public IAddress ReplaceAddress(Hmi.Locating.LocatingContext locatingContext, AddressReplaceOptions options)
            {
                return null;
            }

            /// <summary>
            /// Empty for any id, including null.
            /// </summary>
            public IEnumerable<IWritableAddress> GetAddressesByUniqueId(Guid? UniqueId)
            {
                return Enumerable.Empty<IWritableAddress>();
            }
        }
    }
}
