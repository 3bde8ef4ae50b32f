/*
 * Turns HMI graphic models into the builders that produce their layout build items, choosing the
 * builder by each model's graphic type. A shared instance is created on first request and filled
 * with the default creators. CreateElement checks that the model's type has a creator, counts its
 * usage in sub-CPU builds, and then runs the creator. Each creator casts the model to its concrete
 * class and wraps it in a new builder. Group and window builders receive the factory itself, so
 * their child graphics are resolved through the same table, and the static helpers stream the
 * items of a whole list of graphics placed at one offset.
 */
using Torvoto.Annotations;
using FenviDor.Build;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components;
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
using FenviDor.Hmi.Models.Components.Parts.HelpToolsPart;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Models.Components.Parts.LocusPart;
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
using FenviDor.Hmi.Models.Window;
using FenviDor.Utility;
using LayoutBuild;
using System;
using System.Collections.Generic;

namespace GraphicFactories
{
	internal class GraphicElementFactory : GraphicFactories.IGraphicElementFactory
	{
		/// <summary>
		/// Shared instance, created lazily by GetInstance. It is stored as object and cast back to
		/// GraphicElementFactory on each access.
		/// </summary>
		private static object instance;

		/// <summary>
		/// The first call builds the instance and registers the default creators on it. Later calls
		/// return that same object, so any creator added with RegisterCreator is seen by every
		/// caller that goes through GetInstance.
		/// </summary>
		public static GraphicElementFactory GetInstance()
		{
			if (instance == null)
			{
				instance = new GraphicElementFactory();
				((GraphicElementFactory)instance).RegisterDefaults();
			}

			return (GraphicElementFactory)instance;
		}

		// Initializes a new instance of the <see cref="GraphicElementFactory"/> class.
		public GraphicElementFactory()
		{
			// Starts with an empty table. RegisterDefaults is private and only GetInstance calls
			// it, so an instance made directly with this constructor rejects every type in
			// CreateElement until creators are added through RegisterCreator.
			creators = new Dictionary<GraphicType, Func<IGraphicModel, ILayoutBuildItems>>();
		}

		/// <summary>
		/// Throws ArgumentNullException for a null model and InvalidOperationException for a type
		/// with no creator. Otherwise it returns whatever the registered creator builds for the
		/// model.
		/// </summary>
		public ILayoutBuildItems CreateElement(IGraphicModel graphic)
		{
			if (graphic == null)
			{
				throw new ArgumentNullException("graphic");
			}

			// A model whose GraphicType has no registered creator is rejected by the next check.
			GraphicType graphicType = graphic.GraphicType;
			if (!creators.ContainsKey(graphicType))
			{
				throw new InvalidOperationException("The graphic of type:" + graphicType + " is not supported.");
			}

			// Usage is counted only when building for the sub-CPU, and it is counted before the
			// creator runs. A model whose creator then fails, for example on a bad cast, has still
			// been counted.
			if (BuildService.Instance.IsBuildingForSubCPU)
			{
				UsageInfoHelper.UpdateUsageInfoComponentCount(graphicType);
			}

			// The creator runs on every call, and the default creators construct a new builder
			// each time, so two calls for the same model give two separate builders.
			return creators[graphicType](graphic);
		}

		/// <summary>
		/// Adds support for a further graphic type. Both arguments are checked for null before
		/// anything is stored.
		/// </summary>
		public void RegisterCreator([Torvoto.Annotations.NotNull] GraphicType type, [Torvoto.Annotations.NotNull] Func<IGraphicModel, ILayoutBuildItems> creator)
		{
			if (type == null)
			{
				throw new ArgumentNullException("type");
			}

			if (creator == null)
			{
				throw new ArgumentNullException("creator");
			}

			// Dictionary.Add throws ArgumentException when the type is already present. On the
			// shared instance, a type registered by RegisterDefaults therefore cannot be replaced,
			// and a type can only be registered once.
			creators.Add(type, creator);
		}

		/// <summary>
		/// Maps each graphic type to its creator. It is filled by RegisterDefaults and
		/// RegisterCreator and read by CreateElement.
		/// </summary>
		private readonly Dictionary<FenviDor.Hmi.GraphicType, Func<IGraphicModel, ILayoutBuildItems>> creators;

		/// <summary>
		/// Registers one creator for each built-in graphic type. Each lambda casts the model to the
		/// model class matching its type. If a model reports a GraphicType that does not match its
		/// class, the lookup in CreateElement succeeds, but the cast inside the creator throws
		/// InvalidCastException.
		/// </summary>
		private void RegisterDefaults()
		{
			// Group and Window are bound to instance methods rather than plain lambdas, so their
			// builders receive this factory. Nested graphics then go through this same table,
			// including any creators added later.
			this.creators.Add(GraphicTypes.Group, CreateGroup);
			this.creators.Add(GraphicTypes.Window, CreateWindow);
			this.creators.Add(GraphicTypes.Line, (IGraphicModel model) => new LineBuilders.LineBuilder((LineModel)model));
			this.creators.Add(GraphicTypes.PolyLine, (IGraphicModel model) => new PolyLineBuilding.PolyLinePartBuilder((PolyLineModel)model));
			this.creators.Add(GraphicTypes.Rectangle, (IGraphicModel model) => new App.Rectangles.RectangleElement((RectangleModel)model));
			this.creators.Add(GraphicTypes.Polygon, (IGraphicModel model) => new PolygonGenerators.PolygonPartBuilder((PolygonModel)model));
			this.creators.Add(GraphicTypes.Ellipse, (IGraphicModel model) => new EllipseStructs.EllipseStructBuilder((EllipseModel)model));
			this.creators.Add(GraphicTypes.Arc, (IGraphicModel model) => new ArcBuilders.ArcBuilder((ArcModel)model));
			this.creators.Add(GraphicTypes.Sector, (IGraphicModel model) => new SectorPresentation.SectorPathBuilder((SectorModel)model));
			this.creators.Add(GraphicTypes.SectorRing, (IGraphicModel model) => new SectorRingPresentation.SectorRingPathBuilder((SectorRingModel)model));
			this.creators.Add(GraphicTypes.StaticPicture, (IGraphicModel model) => new App.StaticPictures.StaticPictureBuilder((StaticPictureModel)model));
			this.creators.Add(GraphicTypes.StaticText, (IGraphicModel model) => new StaticTextRendering.StaticTextRenderer((StaticTextModel)model));
			this.creators.Add(GraphicTypes.Switch, (IGraphicModel model) => new App.Switch.Build.SwitchBuilder((SwitchModel)model));
			this.creators.Add(GraphicTypes.NumericChar, (IGraphicModel model) => new NumericCharPartLayout.NumericCharPartBuilder((NumericCharModel)model));
			this.creators.Add(GraphicTypes.Bar, (IGraphicModel model) => new BarPartViews.BarPartBuilder((BarModel)model));
			this.creators.Add(GraphicTypes.HistoryData, (IGraphicModel model) => new HistoryDataBuilders.HistoryDataBuilder((HistoryDataModel)model));
			this.creators.Add(GraphicTypes.Meter, (IGraphicModel model) => new App.Meters.MeterPartBuilder((MeterModel)model));
			this.creators.Add(GraphicTypes.Move, (IGraphicModel model) => new App.Moves.MovePartBuilder((MoveModel)model));
			this.creators.Add(GraphicTypes.Scale, (IGraphicModel model) => new ScaleElements.ScaleElement((ScaleModel)model));
			this.creators.Add(GraphicTypes.Locus, (IGraphicModel model) => new LocusPartBuild.LocusPartBuilder((LocusModel)model));
			this.creators.Add(GraphicTypes.PopupWindow, (IGraphicModel model) => new PopupWindowBuilding.PopupWindowPartBuilder((PopupWindowModel)model));
			this.creators.Add(GraphicTypes.AlertAndEvent, (IGraphicModel model) => new AlertEventBuilders.AlertAndEventPartBuilder((AlertAndEventModel)model));
			this.creators.Add(GraphicTypes.OperateLog, (IGraphicModel model) => new OperateLogPartLayout.OperateLogPartBuilder((OperateLogModel)model));
			this.creators.Add(GraphicTypes.UserRightsBrowser, (IGraphicModel model) => new App.UserRights.UserRightsBrowserPresenter((UserRightsBrowserModel)model));
			this.creators.Add(GraphicTypes.Table, (IGraphicModel model) => new TableComponents.TableStructBuilder((TableModel)model));
			this.creators.Add(GraphicTypes.SwitchChange, (IGraphicModel model) => new App.SwitchChange.Build.SwitchChangeBuilder((SwitchChangeModel)model));
			this.creators.Add(GraphicTypes.TrendChart, (IGraphicModel model) => new App.TrendCharts.TrendChartPresenter((TrendChartModel)model));
			this.creators.Add(GraphicTypes.XYChart, (IGraphicModel model) => new XYChartBuilding.XYChartPartBuilder((XYChartModel)model));
			this.creators.Add(GraphicTypes.DataBlock, (IGraphicModel model) => new DataBlockBuilders.DataBlockBuilder((DataBlockModel)model));
			this.creators.Add(GraphicTypes.Sliding, (IGraphicModel model) => new SlidingPartBuilders.SlidingPartBuilder((SlidingModel)model));
			this.creators.Add(GraphicTypes.SingleSelector, (IGraphicModel model) => new SelectorPartBuilders.SingleSelectorPartBuilder((SingleSelectorModel)model));
			this.creators.Add(GraphicTypes.FileBrowser, (IGraphicModel model) => new FileBrowserStructs.FileBrowserStructBuilder((FileBrowserModel)model));
			this.creators.Add(GraphicTypes.CanvasComponent, (IGraphicModel model) => new CanvasBuilders.CanvasComponentBuilder((CanvasComponentModel)model));
			this.creators.Add(GraphicTypes.TouchSource, (IGraphicModel model) => new TouchSourceComponents.TouchSourceStructBuilder((TouchSourceModel)model));
			this.creators.Add(GraphicTypes.Pipeline, (IGraphicModel model) => new PipelinePartGenerators.PipelinePartBuilder((PipelineModel)model));
			this.creators.Add(GraphicTypes.ElbowComponent, (IGraphicModel model) => new ElbowBuilders.ElbowBuilder((ElbowComponentModel)model));
			this.creators.Add(GraphicTypes.DiskCurve, (IGraphicModel model) => new DiskCurveBuilders.DiskCurveBuilder((DiskCurveModel)model));
			this.creators.Add(GraphicTypes.CalendarAndTime, (IGraphicModel model) => new CalendarTimeViews.CalendarTimePartBuilder((CalendarAndTimeModel)model));
			this.creators.Add(GraphicTypes.QRCode, (IGraphicModel model) => new QRCodeBuilders.QRCodePartBuilder((QRCodeModel)model));
			this.creators.Add(GraphicTypes.PDF, (IGraphicModel model) => new PdfPartBuilders.PdfPartBuilder((PDFModel)model));
			this.creators.Add(GraphicTypes.RecipeDisplay, (IGraphicModel model) => new RecipeBuilders.RecipePartBuilder((RecipeDisplayModel)model));
			this.creators.Add(GraphicTypes.MediaPlayer, (IGraphicModel model) => new MediaPlayerBuildSupport.MediaPlayerBuilder((MediaPlayerModel)model));
			this.creators.Add(GraphicTypes.VNCClient, (IGraphicModel model) => new VncClientBuilding.VncClientBuilder((VNCClientModel)model));
			this.creators.Add(GraphicTypes.PieChart, (IGraphicModel model) => new PieChartPartBuilders.PieChartPartBuilder((PieChartModel)model));
			this.creators.Add(GraphicTypes.WebCamera, (IGraphicModel model) => new WebCameraBuilding.WebCameraBuilder((WebCameraModel)model));
			this.creators.Add(GraphicTypes.GCodeEditor, (IGraphicModel model) => new App.Parts.PartsProvider((GCodeEditorModel)model));
		}

		/// <summary>
		/// The build items of the given graphics in their order, each graphic built by the factory's creator for
		/// its type at the container's offset (the window's and the group's builders call it).
		/// </summary>
		public static IEnumerable<Tuple<uint, FenviDor.Build.Common.StructBase>> CollectAllItems(IEnumerable<IGraphicModel> graphics, System.Windows.Vector offset, BuildContexts.IBuildContext buildContext, object factory)
		{
			// This is an iterator, so nothing is built until the caller enumerates the result. Any
			// exception, such as an unsupported type or a bad factory argument, is also delayed
			// until then. Each new enumeration builds every element again. For the graphics [line,
			// group], all of the line's items come out first, followed by all of the group's
			// items, each collected at the same offset.
			foreach (IGraphicModel graphic in graphics)
			{
				// The factory is typed as object and cast here. An object that does not implement
				// IGraphicElementFactory throws InvalidCastException at the first graphic. A null
				// factory casts without error but throws NullReferenceException when CreateElement
				// is called.
				foreach (Tuple<uint, FenviDor.Build.Common.StructBase> item in ((GraphicFactories.IGraphicElementFactory)factory).CreateElement(graphic).CollectBuildItems(offset, buildContext))
				{
					yield return item;
				}
			}
		}

		/// <summary>
		/// Forwards its arguments unchanged to CollectAllItems. The result is the same lazy
		/// sequence, with the same deferred exceptions.
		/// </summary>
		public static IEnumerable<Tuple<uint, FenviDor.Build.Common.StructBase>> BuildGraphics(IEnumerable<IGraphicModel> graphics, System.Windows.Vector offset, BuildContexts.IBuildContext buildContext, object factory)
		{
			return CollectAllItems(graphics, offset, buildContext, factory);
		}

		/// <summary>
		/// Wraps the group model in a provider that also gets this factory. The group's member
		/// graphics can then be built through the same creator table.
		/// </summary>
		private ILayoutBuildItems CreateGroup(IGraphicModel a)
		{
			return new App.Graphics.GroupGraphicsProvider((GroupGraphicModel)a, this);
		}

		/// <summary>
		/// Wraps the window model in a builder that also gets this factory, so the graphics it
		/// contains are built through the same creator table.
		/// </summary>
		private ILayoutBuildItems CreateWindow(IGraphicModel a)
		{
			return new HmiWindowBuilding.HmiWindowBuilder((HmiWindowModel)a, this);
		}
	}
}
