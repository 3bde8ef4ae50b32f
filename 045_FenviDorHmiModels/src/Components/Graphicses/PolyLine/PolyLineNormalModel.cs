/*
 * Holds the normal-tab settings of a polyline (border style, arrow, rotation and position) and
 * copies them to and from PolyLineNormalInfoDto. Load makes a new instance from a DTO. Save writes
 * into a DTO the caller owns. PolyLineModel calls both for its NormalInfo section, and its
 * Position property reads the position kept here.
 */
namespace FenviDor.Hmi.Models.Components.Graphicses.PolyLine {
	using System;
	using Torvoto.Annotations;
	using FenviDor.Components;
	using FenviDor.Components.Graphicses;
	using FenviDor.GraphicsDesign;

	[Serializable]
	public class PolyLineNormalModel : ModelBaseModel {
		public GraphicsDashStyleModel BorderStyle { get; set; }

		public GraphicsArrowModel GraphicsArrow { get; set; }

		public GraphicsRotateModel Rotate { get; set; }

		public GraphicsPositionModel Position { get; set; }

		[NotNull]
		public static PolyLineNormalModel Load(PolyLineNormalInfoDto polyLineNormalInfoDto) {
			if (polyLineNormalInfoDto == null) throw new ArgumentNullException(nameof(polyLineNormalInfoDto));
			PolyLineNormalModel model = new PolyLineNormalModel();
			model.LoadCore(polyLineNormalInfoDto);
			return model;
		}

		/// <summary>
		/// Each null DTO part leaves its property null, so a DTO with no position yields a model
		/// whose Position is null.
		/// </summary>
		private void LoadCore(PolyLineNormalInfoDto polyLineNormalInfoDto) {
			if (polyLineNormalInfoDto.BorderStyle != null) {
				BorderStyle = GraphicsDashStyleModel.Load(polyLineNormalInfoDto.BorderStyle);
			}
			if (polyLineNormalInfoDto.GraphicsArrow != null) {
				GraphicsArrow = GraphicsArrowModel.Load(polyLineNormalInfoDto.GraphicsArrow);
			}
			if (polyLineNormalInfoDto.Rotate != null) {
				Rotate = GraphicsRotateModel.Load(polyLineNormalInfoDto.Rotate);
			}
			if (polyLineNormalInfoDto.Position != null) {
				Position = GraphicsPositionModel.Load(polyLineNormalInfoDto.Position);
			}
		}

		/// <summary>
		/// A DTO part is created only when the model has a value for it. A null model part leaves
		/// the DTO's existing part as it was, so saving into a reused DTO can keep stale values.
		/// </summary>
		public void Save(PolyLineNormalInfoDto polyLineNormalInfoDto) {
			if (polyLineNormalInfoDto == null) throw new ArgumentNullException(nameof(polyLineNormalInfoDto));
			if (BorderStyle != null) {
				if (polyLineNormalInfoDto.BorderStyle == null) polyLineNormalInfoDto.BorderStyle = new GraphicsDashStyleDto();
				BorderStyle.Save(polyLineNormalInfoDto.BorderStyle);
			}
			if (GraphicsArrow != null) {
				if (polyLineNormalInfoDto.GraphicsArrow == null) polyLineNormalInfoDto.GraphicsArrow = new GraphicsArrowDto();
				GraphicsArrow.Save(polyLineNormalInfoDto.GraphicsArrow);
			}
			if (Rotate != null) {
				if (polyLineNormalInfoDto.Rotate == null) polyLineNormalInfoDto.Rotate = new GraphicsRotateDto();
				Rotate.Save(polyLineNormalInfoDto.Rotate);
			}
			if (Position != null) {
				if (polyLineNormalInfoDto.Position == null) polyLineNormalInfoDto.Position = new GraphicsPositionDto();
				Position.Save(polyLineNormalInfoDto.Position);
			}
		}
	}
}
