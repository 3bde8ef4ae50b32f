/*
 * Converts graphic items between their DTO form and their in-memory model form, in both
 * directions, so the same kind of graphic can move between a stored or transferred shape and an
 * editable one. Each direction is driven by a static table keyed on the exact runtime type of the
 * incoming object. Loading calls the matching model's static Load with the DTO cast to its
 * concrete type. Saving creates a new empty DTO of the paired type and passes it to the model's
 * Save method. A kind of graphic that is missing from a table makes the public method throw
 * instead of returning a partial result.
 */
using System;
using System.Collections.Generic;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.ElbowPart;
using FenviDor.Components.Parts.PipelinePart;
using FenviDor.Components.Parts.CanvasComponentPart;
using FenviDor.Components.Parts.FileBrowserPart;
using FenviDor.Components.Parts.AlertAndEventPart;
using FenviDor.Components.Parts.BarPart;
using FenviDor.Components.Parts.HelpToolsPart;
using FenviDor.Components.Parts.VideoMediaPart;
using FenviDor.Components.Parts.DataBlockPart;
using FenviDor.Components.Parts.DataTransmissionPart;
using FenviDor.Components.Parts.HistoryDataPart;
using FenviDor.Components.Parts.LocusPart;
using FenviDor.Components.Parts.MeterPart;
using FenviDor.Components.Parts.MovePart;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Components.Parts.OperateLogPart;
using FenviDor.Components.Parts.PopupWindowPart;
using FenviDor.Components.Parts.SingleSelectorPart;
using FenviDor.Components.Parts.SlidingPart;
using FenviDor.Components.Parts.SwitchChangePart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Parts.TimerPart;
using FenviDor.Components.Parts.TouchSourcePart;
using FenviDor.Components.Parts.TrendChartPart;
using FenviDor.Components.Parts.UserRightsBrowserPart;
using FenviDor.Components.Parts.WindowSelectorPart;
using FenviDor.Components.Parts.XYChartPart;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Models.Components.Graphicses;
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
using FenviDor.Hmi.Models.Components.Parts.ElbowPart;
using FenviDor.Hmi.Models.Components.Parts.FileBrowserPart;
using FenviDor.Hmi.Models.Components.Parts.HelpToolsPart;
using FenviDor.Hmi.Models.Components.Parts.VideoMediaPart;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Models.Components.Parts.PipelinePart;
using FenviDor.Hmi.Models.Components.Parts.LocusPart;
using FenviDor.Hmi.Models.Components.Parts.MeterPart;
using FenviDor.Hmi.Models.Components.Parts.MovePart;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Models.Components.Parts.PopupWindowPart;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Models.Components.Parts.SlidingPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.TimerPart;
using FenviDor.Hmi.Models.Components.Parts.TouchSourcePart;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart;
using FenviDor.Hmi.Models.Components.Parts.WindowSelectorPart;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart;
using FenviDor.Hmi.Models.Components.Parts.DiskCurvePart;
using FenviDor.Components.Parts.DiskCurvePart;
using FenviDor.Components.Parts.QRCodePart;
using FenviDor.Hmi.Models.Components.Parts.QRCodePart;
using FenviDor.Components.Parts.PDFPart;
using FenviDor.Hmi.Models.Components.Parts.PDF;
using FenviDor.Components.Parts.RecipePart;
using FenviDor.Hmi.Models.Components.Parts.RecipePart;
using FenviDor.Components.Parts.MediaPlayerPart;
using FenviDor.Hmi.Models.Components.Parts.MediaPlayerPart;
using FenviDor.Components.Parts.VNCClientPart;
using FenviDor.Hmi.Models.Components.Parts.VNCClientPart;
using FenviDor.Components.Parts.PieChartPart;
using FenviDor.Hmi.Models.Components.Parts.PieChartPart;
using FenviDor.Components.Parts.WebCameraPart;
using FenviDor.Hmi.Models.Components.Parts.WebCameraPart;
using FenviDor.Components.Parts.GCodeEditorPart;
using FenviDor.Hmi.Models.Components.Parts.GCodeEditor;

namespace FenviDor.Hmi.Models.Components {
	/// <summary>
	/// Holds no instance state; both lookup tables are static and read-only, so every instance
	/// dispatches through the same two dictionaries and any instance gives the same result for the
	/// same input.
	/// </summary>
	public class GraphicModelMapper : IGraphicModelMapper {
		/// <summary>
		/// Turns a DTO into its model by looking up the DTO's concrete type and calling the
		/// converter stored for it. For example, a LineInfoDto finds the LineInfoDto entry, which
		/// calls LineModel.Load with the DTO cast back to LineInfoDto.
		/// </summary>
		public GraphicBaseModel MapToModel(GraphicsBaseDto dto) {
			// GetType returns the most derived runtime type, not the declared GraphicsBaseDto,
			// which is what the table is keyed on; a null dto fails here with a
			// NullReferenceException before any lookup.
			var type = dto.GetType();
			// Matching is by exact Type equality, so a subclass of a listed DTO type is not found
			// unless it has its own entry, and the call then falls through to the exception below.
			if (MapToModelDictionary.ContainsKey(type)) {
				// The lambda's cast to the concrete DTO type cannot fail at this point, because
				// the key that matched is that same type.
				return MapToModelDictionary[type].Invoke(dto);
			}
			// An unknown type is reported with its full type name in the message, which tells a
			// maintainer which table entry is missing.
			throw new InvalidOperationException("Not supported dto Type " + type);
		}

		/// <summary>
		/// Mirror of MapToModel for the save direction: finds the converter for the model's
		/// concrete type and returns the DTO that converter produces, throwing when no entry
		/// exists.
		/// </summary>
		public GraphicsBaseDto MapToDto(GraphicBaseModel graphic) {
			// Again the exact runtime type decides, so a model subclass needs its own entry in the
			// save table even when its base model already has one.
			var type = graphic.GetType();
			if (MapToDtoDictionary.ContainsKey(type)) {
				// Each converter supplies a freshly constructed DTO, so nothing built by one call
				// is reused by the next.
				return MapToDtoDictionary[type].Invoke(graphic);
			}
			// Same failure mode as loading; a null graphic throws a NullReferenceException at
			// GetType instead of reaching this line.
			throw new InvalidOperationException("Not supported model Type " + type);
		}

		/// <summary>
		/// Load table, built once when the class is first used and never changed afterwards.
		/// Collection initializer syntax calls Add for every pair, so listing the same DTO type
		/// twice would throw ArgumentException while the type is initialized, and the class would
		/// then be unusable. The order of the entries does not matter for lookups. Each DTO type
		/// listed here has a model whose type appears as a key in the save table, so a graphic that
		/// loads can also be saved.
		/// </summary>
		private static readonly Dictionary<Type, Func<GraphicsBaseDto,GraphicBaseModel>> MapToModelDictionary =
			new Dictionary<Type, Func<GraphicsBaseDto,GraphicBaseModel>>
			{
				{
					typeof(ElbowComponentInfoDto), (dto) =>{
						// Every entry follows the same pattern: cast the base DTO to the key's
						// type and let that model's static Load build the model; all state copying
						// happens inside Load.
						return ElbowComponentModel.Load((ElbowComponentInfoDto)dto);
					}
				},

				{
					typeof(PipelineInfoDto), (dto) =>{
						return PipelineModel.Load((PipelineInfoDto)dto);
					}
				},

				{
					typeof(CanvasComponentInfoDto), (dto) =>{
						return CanvasComponentModel.Load((CanvasComponentInfoDto)dto);
					}
				},

				{
					typeof(FileBrowserInfoDto), (dto) =>{
						return FileBrowserModel.Load((FileBrowserInfoDto)dto);
					}
				},

				{
					typeof(AlertAndEventInfoDto), (dto) =>{
						return AlertAndEventModel.Load((AlertAndEventInfoDto)dto);
					}
				},

				{
					typeof(ArcInfoDto), (dto) =>{
						return ArcModel.Load((ArcInfoDto)dto);
					}
				},

				{
					typeof(BarInfoDto), (dto) =>{
						return BarModel.Load((BarInfoDto)dto);
					}
				},

				{
					typeof(CalendarAndTimeInfoDto), (dto) =>{
						return CalendarAndTimeModel.Load((CalendarAndTimeInfoDto)dto);
					}
				},

				{
					typeof(CameraInfoDto), (dto) =>{
						return CameraModel.Load((CameraInfoDto)dto);
					}
				},

				{
					typeof(DataBlockInfoDto), (dto) =>{
						return DataBlockModel.Load((DataBlockInfoDto)dto);
					}
				},

				{
					typeof(DataTransmissionInfoDto), (dto) =>{
						return DataTransmissionModel.Load((DataTransmissionInfoDto)dto);
					}
				},

				{
					typeof(EllipseInfoDto), (dto) =>{
						return EllipseModel.Load((EllipseInfoDto)dto);
					}
				},

				{
					typeof(GroupGraphicsInfoDto), (dto)=>{
						// The key is GroupGraphicsInfoDto while the model is GroupGraphicModel;
						// the save table pairs the two in the other direction, so both spellings
						// must stay in step when either is renamed.
						return GroupGraphicModel.Load((GroupGraphicsInfoDto)dto);
					}
				},

				{
					typeof(HistoryDataInfoDto), (dto) =>{
						return HistoryDataModel.Load((HistoryDataInfoDto)dto);
					}
				},

				{
					typeof(LineInfoDto), (dto) =>{
						return LineModel.Load((LineInfoDto)dto);
					}
				},

				{
					typeof(LocusInfoDto), (dto) =>{
						return LocusModel.Load((LocusInfoDto)dto);
					}
				},

				{
					typeof(MediaPlayerInfoDto), (dto) =>{
						// Two different classes named MediaPlayerModel are in scope, one under
						// VideoMediaPart and one under MediaPlayerPart, so the namespace prefix is
						// required; MediaPlayerInfoDto loads into the VideoMediaPart one.
						return Parts.VideoMediaPart.MediaPlayerModel.Load((MediaPlayerInfoDto)dto);
					}
				},

				{
					typeof(MeterInfoDto), (dto) =>{
						return MeterModel.Load((MeterInfoDto)dto);
					}
				},

				{
					typeof(MoveInfoDto), (dto) =>{
						return MoveModel.Load((MoveInfoDto)dto);
					}
				},

				{
					typeof(NumericCharInfoDto), (dto) =>{
						return NumericCharModel.Load((NumericCharInfoDto)dto);
					}
				},

				{
					typeof(OperateLogInfoDto), (dto) =>{
						return OperateLogModel.Load((OperateLogInfoDto)dto);
					}
				},

				{
					typeof(PipeInfoDto), (dto) =>{
						// PipeInfoDto and PipelineInfoDto are separate keys with separate models,
						// so each needs its own entry in both tables.
						return PipeModel.Load((PipeInfoDto)dto);
					}
				},

				{
					typeof(PolygonInfoDto), (dto) =>{
						return PolygonModel.Load((PolygonInfoDto)dto);
					}
				},

				{
					typeof(PolyLineInfoDto), (dto) =>{
						return PolyLineModel.Load((PolyLineInfoDto)dto);
					}
				},

				{
					typeof(PopupWindowInfoDto), (dto) =>{
						return PopupWindowModel.Load((PopupWindowInfoDto)dto);
					}
				},

				{
					typeof(RectangleInfoDto), (dto) =>{
						return RectangleModel.Load((RectangleInfoDto)dto);
					}
				},

				{
					typeof(ScaleInfoDto), (dto) =>{
						return ScaleModel.Load((ScaleInfoDto)dto);
					}
				},

				{
					typeof(SectorInfoDto), (dto) =>{
						return SectorModel.Load((SectorInfoDto)dto);
					}
				},

				{
					typeof(SectorRingInfoDto), (dto) =>{
						return SectorRingModel.Load((SectorRingInfoDto)dto);
					}
				},

				{
					typeof(SingleSelectorInfoDto), (dto) =>{
						return SingleSelectorModel.Load((SingleSelectorInfoDto)dto);
					}
				},

				{
					typeof(SliderInfoDto), (dto) =>{
						// SliderInfoDto and SlidingInfoDto are likewise distinct entries with
						// distinct models and are not interchangeable.
						return SliderModel.Load((SliderInfoDto)dto);
					}
				},

				{
					typeof(SlidingInfoDto), (dto) =>{
						return SlidingModel.Load((SlidingInfoDto)dto);
					}
				},

				{
					typeof(StaticPictureInfoDto), (dto) =>{
						return StaticPictureModel.Load((StaticPictureInfoDto)dto);
					}
				},

				{
					typeof(StaticTextInfoDto), (dto) =>{
						return StaticTextModel.Load((StaticTextInfoDto)dto);
					}
				},

				{
					typeof(StopWatchInfoDto), (dto) =>{
						return StopWatchModel.Load((StopWatchInfoDto)dto);
					}
				},

				{
					typeof(StreamingMediaInfoDto), (dto) =>{
						return StreamingMediaModel.Load((StreamingMediaInfoDto)dto);
					}
				},

				{
					typeof(SwitchChangeInfoDto), (dto) =>{
						return SwitchChangeModel.Load((SwitchChangeInfoDto)dto);
					}
				},

				{
					typeof(SwitchInfoDto), (dto) =>{
						return SwitchModel.Load((SwitchInfoDto)dto);
					}
				},

				{
					typeof(TableInfoDto), (dto) =>{
						return TableModel.Load((TableInfoDto)dto);
					}
				},

				{
					typeof(TimePieceInfoDto), (dto) =>{
						return TimePieceModel.Load((TimePieceInfoDto)dto);
					}
				},

				{
					typeof(TimerInfoDto), (dto) =>{
						return TimerModel.Load((TimerInfoDto)dto);
					}
				},

				{
					typeof(TrendChartInfoDto), (dto) =>{
						return TrendChartModel.Load((TrendChartInfoDto)dto);
					}
				},

				{
					typeof(UserRightsBrowserInfoDto), (dto) =>{
						return UserRightsBrowserModel.Load((UserRightsBrowserInfoDto)dto);
					}
				},

				{
					typeof(WindowSelectorInfoDto), (dto) =>{
						return WindowSelectorModel.Load((WindowSelectorInfoDto)dto);
					}
				},

				{
					typeof(XYChartInfoDto), (dto) =>{
						return XYChartModel.Load((XYChartInfoDto)dto);
					}
				},

				{
					typeof(TouchSourceInfoDto), (dto) =>{
						return TouchSourceModel.Load((TouchSourceInfoDto)dto);
					}
				},

				{
					typeof(DiskCurveInfoDto), (dto) =>{
						return DiskCurveModel.Load((DiskCurveInfoDto)dto);
					}
				},

				{
					typeof(QRCodeInfoDto), (dto) =>{
						return QRCodeModel.Load((QRCodeInfoDto)dto);
					}
				},

				{
					typeof(PDFInfoDto), (dto) =>{
						return PDFModel.Load((PDFInfoDto)dto);
					}
				},

				{
					typeof(RecipeDisplayInfoDto), (dto) =>{
						// The DTO for this entry is named RecipeDisplayInfoDto and loads into
						// RecipeDisplayModel, matching the pair used in the save table.
						return RecipeDisplayModel.Load((RecipeDisplayInfoDto)dto);
					}
				},

				{
					typeof(MediaPlayerDto), (dto) =>{
						// MediaPlayerDto, without the Info part, is the second media player DTO
						// and goes to the MediaPlayerPart model, not the VideoMediaPart one above.
						return Parts.MediaPlayerPart.MediaPlayerModel.Load((MediaPlayerDto)dto);
					}
				},

				{
					typeof(VNCClientDto), (dto) =>{
						return VNCClientModel.Load((VNCClientDto)dto);
					}
				},

				{
					typeof(PieChartDto), (dto) =>{
						return PieChartModel.Load((PieChartDto)dto);
					}
				},

				{
					typeof(WebCameraInfoDto), (dto) =>{
						return WebCameraModel.Load((WebCameraInfoDto)dto);
					}
				},

				{
					typeof(GCodeEditorInfoDto), (dto) =>{
						// Last load entry; the trailing comma is allowed by the initializer
						// syntax, so adding a new kind only needs a new block here and a matching
						// block in the save table.
						return GCodeEditorModel.Load((GCodeEditorInfoDto)dto);
					}
				},
			};

		/// <summary>
		/// Save table keyed on model types. It is filled the same way as the load table, so a
		/// duplicate model type here also fails when the class is first used. Its entries are in a
		/// different order from the load table, which has no effect because each lookup is by key.
		/// </summary>
		private static readonly Dictionary<Type, Func<GraphicBaseModel, GraphicsBaseDto>> MapToDtoDictionary =
			new Dictionary<Type, Func<GraphicBaseModel, GraphicsBaseDto>>
			{
				{
					typeof(AlertAndEventModel), (graphic) => {
						// The pattern for each save entry: cast the model to the key's type,
						// create an empty DTO of the paired type and call Save on the model; the
						// converter returns whatever Save returns, typed as the base DTO.
						return ((AlertAndEventModel)graphic).Save(new AlertAndEventInfoDto());
					}
				},

				{
					typeof(ArcModel), (graphic) => {
						return ((ArcModel)graphic).Save(new ArcInfoDto());
					}
				},

				{
					typeof(BarModel), (graphic) => {
						return ((BarModel)graphic).Save(new BarInfoDto());
					}
				},

				{
					typeof(CalendarAndTimeModel), (graphic) => {
						return ((CalendarAndTimeModel)graphic).Save(new CalendarAndTimeInfoDto());
					}
				},

				{
					typeof(CameraModel), (graphic) => {
						return ((CameraModel)graphic).Save(new CameraInfoDto());
					}
				},

				{
					typeof(DataBlockModel), (graphic) => {
						return ((DataBlockModel)graphic).Save(new DataBlockInfoDto());
					}
				},

				{
					typeof(DataTransmissionModel), (graphic) => {
						return ((DataTransmissionModel)graphic).Save(new DataTransmissionInfoDto());
					}
				},

				{
					typeof(EllipseModel), (graphic) => {
						return ((EllipseModel)graphic).Save(new EllipseInfoDto());
					}
				},

				{
					typeof(GroupGraphicModel),(graphic)=> {
						// Uses the same pairing as the load entry for GroupGraphicsInfoDto, so a
						// group saves to and loads from the same DTO type.
						return ((GroupGraphicModel)graphic).Save(new GroupGraphicsInfoDto());
					}
				},

				{
					typeof(HistoryDataModel), (graphic) => {
						return ((HistoryDataModel)graphic).Save(new HistoryDataInfoDto());
					}
				},

				{
					typeof(LineModel), (graphic) => {
						return ((LineModel)graphic).Save(new LineInfoDto());
					}
				},

				{
					typeof(LocusModel), (graphic) => {
						return ((LocusModel)graphic).Save(new LocusInfoDto());
					}
				},

				{
					typeof(Parts.VideoMediaPart.MediaPlayerModel), (graphic) => {
						// Qualified with the VideoMediaPart namespace because MediaPlayerModel is
						// ambiguous here; the result is a MediaPlayerInfoDto, matching the load
						// entry for that DTO.
						return ((Parts.VideoMediaPart.MediaPlayerModel)graphic).Save(new MediaPlayerInfoDto());
					}
				},

				{
					typeof(MeterModel), (graphic) => {
						return ((MeterModel)graphic).Save(new MeterInfoDto());
					}
				},

				{
					typeof(MoveModel), (graphic) => {
						return ((MoveModel)graphic).Save(new MoveInfoDto());
					}
				},

				{
					typeof(NumericCharModel), (graphic) => {
						return ((NumericCharModel)graphic).Save(new NumericCharInfoDto());
					}
				},

				{
					typeof(OperateLogModel), (graphic) => {
						return ((OperateLogModel)graphic).Save(new OperateLogInfoDto());
					}
				},

				{
					typeof(PipeModel), (graphic) => {
						// The Pipe model saves to PipeInfoDto, kept separate from the
						// PipelineModel entry further down.
						return ((PipeModel)graphic).Save(new PipeInfoDto());
					}
				},

				{
					typeof(PolygonModel), (graphic) => {
						return ((PolygonModel)graphic).Save(new PolygonInfoDto());
					}
				},

				{
					typeof(PolyLineModel), (graphic) => {
						return ((PolyLineModel)graphic).Save(new PolyLineInfoDto());
					}
				},

				{
					typeof(PopupWindowModel), (graphic) => {
						return ((PopupWindowModel)graphic).Save(new PopupWindowInfoDto());
					}
				},

				{
					typeof(RectangleModel), (graphic) => {
						return ((RectangleModel)graphic).Save(new RectangleInfoDto());
					}
				},

				{
					typeof(ScaleModel), (graphic) => {
						return ((ScaleModel)graphic).Save(new ScaleInfoDto());
					}
				},

				{
					typeof(SectorModel), (graphic) => {
						return ((SectorModel)graphic).Save(new SectorInfoDto());
					}
				},

				{
					typeof(SectorRingModel), (graphic) => {
						return ((SectorRingModel)graphic).Save(new SectorRingInfoDto());
					}
				},

				{
					typeof(SingleSelectorModel), (graphic) => {
						return ((SingleSelectorModel)graphic).Save(new SingleSelectorInfoDto());
					}
				},

				{
					typeof(SliderModel), (graphic) => {
						return ((SliderModel)graphic).Save(new SliderInfoDto());
					}
				},

				{
					typeof(SlidingModel), (graphic) => {
						return ((SlidingModel)graphic).Save(new SlidingInfoDto());
					}
				},

				{
					typeof(StaticPictureModel), (graphic) => {
						return ((StaticPictureModel)graphic).Save(new StaticPictureInfoDto());
					}
				},

				{
					typeof(StaticTextModel), (graphic) => {
						return ((StaticTextModel)graphic).Save(new StaticTextInfoDto());
					}
				},

				{
					typeof(StopWatchModel), (graphic) => {
						return ((StopWatchModel)graphic).Save(new StopWatchInfoDto());
					}
				},

				{
					typeof(StreamingMediaModel), (graphic) => {
						return ((StreamingMediaModel)graphic).Save(new StreamingMediaInfoDto());
					}
				},

				{
					typeof(SwitchChangeModel), (graphic) => {
						return ((SwitchChangeModel)graphic).Save(new SwitchChangeInfoDto());
					}
				},

				{
					typeof(SwitchModel), (graphic) => {
						return ((SwitchModel)graphic).Save(new SwitchInfoDto());
					}
				},

				{
					typeof(TableModel), (graphic) => {
						return ((TableModel)graphic).Save(new TableInfoDto());
					}
				},

				{
					typeof(TimePieceModel), (graphic) => {
						return ((TimePieceModel)graphic).Save(new TimePieceInfoDto());
					}
				},

				{
					typeof(TimerModel), (graphic) => {
						return ((TimerModel)graphic).Save(new TimerInfoDto());
					}
				},

				{
					typeof(TouchSourceModel), (graphic) => {
						return ((TouchSourceModel)graphic).Save(new TouchSourceInfoDto());
					}
				},

				{
					typeof(TrendChartModel), (graphic) => {
						return ((TrendChartModel)graphic).Save(new TrendChartInfoDto());
					}
				},

				{
					typeof(UserRightsBrowserModel), (graphic) => {
						return ((UserRightsBrowserModel)graphic).Save(new UserRightsBrowserInfoDto());
					}
				},

				{
					typeof(WindowSelectorModel), (graphic) => {
						return ((WindowSelectorModel)graphic).Save(new WindowSelectorInfoDto());
					}
				},

				{
					typeof(XYChartModel), (graphic) => {
						return ((XYChartModel)graphic).Save(new XYChartInfoDto());
					}
				},

				{
					typeof(FileBrowserModel),(graphic)=> {
						// From here on, the save table lists the file browser, canvas, pipeline
						// and elbow models that the load table lists first; position in the
						// initializer has no effect on which entry a lookup finds.
						return ((FileBrowserModel)graphic).Save(new FileBrowserInfoDto());
					}
				},

				{
					typeof(CanvasComponentModel),(graphic)=> {
						return ((CanvasComponentModel)graphic).Save(new CanvasComponentInfoDto());
					}
				},

				{
					typeof(PipelineModel),(graphic)=> {
						return ((PipelineModel)graphic).Save(new PipelineInfoDto());
					}
				},

				{
					typeof(ElbowComponentModel),(graphic)=> {
						return ((ElbowComponentModel)graphic).Save(new ElbowComponentInfoDto());
					}
				},

				{
					typeof(DiskCurveModel),(graphic)=> {
						return ((DiskCurveModel)graphic).Save(new DiskCurveInfoDto());
					}
				},

				{
					typeof(QRCodeModel),(graphic)=> {
						return ((QRCodeModel)graphic).Save(new QRCodeInfoDto());
					}
				},

				{
					typeof(PDFModel),(graphic)=> {
						return ((PDFModel)graphic).Save(new PDFInfoDto());
					}
				},

				{
					typeof(RecipeDisplayModel),(graphic)=> {
						return ((RecipeDisplayModel)graphic).Save(new RecipeDisplayInfoDto());
					}
				},

				{
					typeof(Parts.MediaPlayerPart.MediaPlayerModel),(graphic)=> {
						// The MediaPlayerPart model saves into MediaPlayerDto, which keeps the two
						// media player kinds apart in both directions; swapping the DTO types here
						// would make a saved player load back as the other class.
						return ((Parts.MediaPlayerPart.MediaPlayerModel)graphic).Save(new MediaPlayerDto());
					}
				},

				{
					typeof(VNCClientModel),(graphic)=> {
						return ((VNCClientModel)graphic).Save(new VNCClientDto());
					}
				},

				{
					typeof(PieChartModel),(graphic)=> {
						return ((PieChartModel)graphic).Save(new PieChartDto());
					}
				},

				{
					typeof(WebCameraModel),(graphic)=> {
						return ((WebCameraModel)graphic).Save(new WebCameraInfoDto());
					}
				},

				{
					typeof(GCodeEditorModel),(graphic)=> {
						// Last save entry, paired with the last load entry for GCodeEditorInfoDto;
						// both tables must be extended together when a new graphic kind is added,
						// or one direction throws the unsupported type exception.
						return ((GCodeEditorModel)graphic).Save(new GCodeEditorInfoDto());
					}
				},
			};

	}

}
