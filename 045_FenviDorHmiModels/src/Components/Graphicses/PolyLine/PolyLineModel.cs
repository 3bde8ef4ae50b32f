/*
 * Holds a serializable polyline component and copies it to and from PolyLineInfoDto. The data is
 * split into sections (normal info, lamp, dynamic graph, display setting) plus a point string.
 * Load builds a new model, and Save fills a DTO the caller supplies. Through the IPolyLineModel
 * members, the address provider, checker and location manager reach the lamp, dynamic graph and
 * display setting sections.
 */
namespace FenviDor.Hmi.Models.Components.Graphicses.PolyLine {
	using System;
	using Torvoto.Annotations;
	using Components.Graphicses.DisplaySetting;
	using Components.Graphicses.DynamicGraph;
	using Components.Graphicses.Lamp;
	using FenviDor.Components.Graphicses;
	using FenviDor.Hmi.Components;
	using FenviDor.Hmi.Components.Graphicses.DisplaySetting;
	using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
	using FenviDor.Hmi.Components.Graphicses.Lamp;
	using FenviDor.Hmi.Components.Graphicses.PolyLine;
	using FenviDor.GraphicsDesign;

	[Serializable]
	public class PolyLineModel : VectorComponentBaseModel, IPolyLineModel {
		public override GraphicType GraphicType => GraphicTypes.PolyLine;

		/// <summary>
		/// Position reads through NormalInfo, so this getter throws when NormalInfo was never set,
		/// for example after loading a DTO with no normal section.
		/// </summary>
		public override IGraphicPosition Position => NormalInfo.Position;

		public PolyLineNormalModel NormalInfo { get; set; }

		public LampForUnClosedGraphModel LampInfo { get; set; }

		public DynamicGraphModel DynamicGraphInfo { get; set; }

		public DisplaySettingModel DisplayInfo { get; set; }

		/// <summary>
		/// The points are kept as one string and copied both ways without being parsed.
		/// </summary>
		public String PointCollect { get; set; }

		#region IPolyLineModel Members

		/// <summary>
		/// These members return the same section objects under their interface types, so changes
		/// made through them change this model.
		/// </summary>
		public ILampForUnClosedGraphModel Lamp => LampInfo;

		public IDynamicGraphModel DynamicGraph => DynamicGraphInfo;

		public IDisplaySettingModel DisplaySetting => DisplayInfo;

		#endregion

		[NotNull]
		public static PolyLineModel Load(PolyLineInfoDto polyLineInfoDto) {
			if (polyLineInfoDto == null) throw new ArgumentNullException(nameof(polyLineInfoDto));
			var model = new PolyLineModel();
			model.LoadCore(polyLineInfoDto);
			return model;
		}

		/// <summary>
		/// A null DTO section leaves the matching property unset rather than creating a default.
		/// The base data is loaded after this type's own sections.
		/// </summary>
		private void LoadCore(PolyLineInfoDto polyLineInfoDto) {
			if (polyLineInfoDto.NormalInfo != null) {
				NormalInfo = PolyLineNormalModel.Load(polyLineInfoDto.NormalInfo);
			}
			if (polyLineInfoDto.LampInfo != null) {
				LampInfo = LampForUnClosedGraphModel.Load(polyLineInfoDto.LampInfo);
			}
			if (polyLineInfoDto.DynamicGraphInfo != null) {
				DynamicGraphInfo = DynamicGraphModel.Load(polyLineInfoDto.DynamicGraphInfo);
			}
			if (polyLineInfoDto.DisplayInfo != null) {
				DisplayInfo = DisplaySettingModel.Load(polyLineInfoDto.DisplayInfo);
			}
			PointCollect = polyLineInfoDto.PointCollect;
			base.LoadCore(polyLineInfoDto);
		}

		/// <summary>
		/// A missing DTO section is created only when the model has that section, and an existing
		/// one is filled in place. When the model's section is null, whatever the DTO already held
		/// for it stays. The same DTO instance is returned after the base fields are written.
		/// </summary>
		public PolyLineInfoDto Save(PolyLineInfoDto polyLineInfoDto) {
			if (polyLineInfoDto == null) throw new ArgumentNullException(nameof(polyLineInfoDto));
			if (NormalInfo != null) {
				if (polyLineInfoDto.NormalInfo == null) polyLineInfoDto.NormalInfo = new PolyLineNormalInfoDto();
				NormalInfo.Save(polyLineInfoDto.NormalInfo);
			}
			if (LampInfo != null) {
				if (polyLineInfoDto.LampInfo == null) polyLineInfoDto.LampInfo = new LampForUnClosedGraphInfoDto();
				LampInfo.Save(polyLineInfoDto.LampInfo);
			}
			if (DynamicGraphInfo != null) {
				if (polyLineInfoDto.DynamicGraphInfo == null) polyLineInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto();
				DynamicGraphInfo.Save(polyLineInfoDto.DynamicGraphInfo);
			}
			if (DisplayInfo != null) {
				if (polyLineInfoDto.DisplayInfo == null) polyLineInfoDto.DisplayInfo = new DisplaySettingInfoDto();
				DisplayInfo.Save(polyLineInfoDto.DisplayInfo);
			}
			polyLineInfoDto.PointCollect = PointCollect;
			base.Save(polyLineInfoDto);
			return polyLineInfoDto;
		}
	}
}
