/*
 * Holds a serializable rectangle component and copies it to and from RectangleInfoDto. The data is
 * split into normal, closed-graph lamp, dynamic graph and display setting sections. Load builds a
 * new model. Save fills a DTO the caller supplies, creating a section only where the model has
 * one. Unlike the polyline, the normal section is also exposed through the interface, as
 * IRectangleNormalModel.
 */
namespace FenviDor.Hmi.Models.Components.Graphicses.Rectangle {
	using FenviDor.Components.Graphicses;
	using FenviDor.Hmi.Components;
	using FenviDor.Hmi.Components.Graphicses.DisplaySetting;
	using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
	using FenviDor.Hmi.Components.Graphicses.Rectangle;
	using FenviDor.Hmi.Components.Graphicses.LampForClosedGraph;
	using Components.Graphicses.DisplaySetting;
	using Components.Graphicses.DynamicGraph;
	using LampForClosedGraph;
	using System;
	using Torvoto.Annotations;

	[Serializable]
	public class RectangleModel : VectorComponentBaseModel, IRectangleModel {
		public override GraphicType GraphicType => GraphicTypes.Rectangle;

		/// <summary>
		/// Position comes from NormalInfo, so reading it throws if the loaded DTO had no normal
		/// section.
		/// </summary>
		public override IGraphicPosition Position => NormalInfo.Position;

		public RectangleNormalModel NormalInfo { get; set; }

		public LampForClosedGraphModel LampInfo { get; set; }

		public DynamicGraphModel DynamicGraphInfo { get; set; }

		public DisplaySettingModel DisplayInfo { get; set; }

		#region IRectangleModel Members

		/// <summary>
		/// These interface members return the stored section objects themselves under interface
		/// types.
		/// </summary>
		public IRectangleNormalModel Normal => NormalInfo;

		public ILampForClosedGraphModel Lamp => LampInfo;

		public IDynamicGraphModel DynamicGraph => DynamicGraphInfo;

		public IDisplaySettingModel DisplaySetting => DisplayInfo;

		#endregion

		[NotNull]
		public static RectangleModel Load(RectangleInfoDto rectangleInfoDto) {
			if (rectangleInfoDto == null) throw new ArgumentNullException(nameof(rectangleInfoDto));
			var model = new RectangleModel();
			model.LoadCore(rectangleInfoDto);
			return model;
		}

		/// <summary>
		/// Sections that are null in the DTO stay null here. The base component fields load last,
		/// after the sections.
		/// </summary>
		private void LoadCore(RectangleInfoDto rectangleInfoDto) {
			if (rectangleInfoDto.NormalInfo != null) {
				NormalInfo = RectangleNormalModel.Load(rectangleInfoDto.NormalInfo);
			}
			if (rectangleInfoDto.LampInfo != null) {
				LampInfo = LampForClosedGraphModel.Load(rectangleInfoDto.LampInfo);
			}
			if (rectangleInfoDto.DynamicGraphInfo != null) {
				DynamicGraphInfo = DynamicGraphModel.Load(rectangleInfoDto.DynamicGraphInfo);
			}
			if (rectangleInfoDto.DisplayInfo != null) {
				DisplayInfo = DisplaySettingModel.Load(rectangleInfoDto.DisplayInfo);
			}
			base.LoadCore(rectangleInfoDto);
		}

		/// <summary>
		/// A DTO section is created only for a model section that is present, and an existing DTO
		/// section is filled in place. A null model section leaves the DTO's old value. The base
		/// fields are written last, and the same DTO is returned.
		/// </summary>
		public RectangleInfoDto Save(RectangleInfoDto rectangleInfoDto) {
			if (rectangleInfoDto == null) throw new ArgumentNullException(nameof(rectangleInfoDto));
			if (NormalInfo != null) {
				if (rectangleInfoDto.NormalInfo == null) rectangleInfoDto.NormalInfo = new RectangleNormalInfoDto();
				NormalInfo.Save(rectangleInfoDto.NormalInfo);
			}
			if (LampInfo != null) {
				if (rectangleInfoDto.LampInfo == null) rectangleInfoDto.LampInfo = new LampForClosedGraphInfoDto();
				LampInfo.Save(rectangleInfoDto.LampInfo);
			}
			if (DynamicGraphInfo != null) {
				if (rectangleInfoDto.DynamicGraphInfo == null) rectangleInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto();
				DynamicGraphInfo.Save(rectangleInfoDto.DynamicGraphInfo);
			}
			if (DisplayInfo != null) {
				if (rectangleInfoDto.DisplayInfo == null) rectangleInfoDto.DisplayInfo = new DisplaySettingInfoDto();
				DisplayInfo.Save(rectangleInfoDto.DisplayInfo);
			}
			base.Save(rectangleInfoDto);
			return rectangleInfoDto;
		}
	}
}
