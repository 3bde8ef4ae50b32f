/*
 * Holds the normal-tab settings of a rectangle and copies them to and from RectangleNormalInfoDto.
 * The settings are the rectangle type plus border style, radius, position, rotation, fill and
 * shadow. Load creates a new instance through LoadCore. Save writes into a DTO the caller
 * supplies. RectangleModel uses this as its NormalInfo, and reads Position from it, and it is also
 * exposed as IRectangleNormalModel.
 */
namespace FenviDor.Hmi.Models.Components.Graphicses.Rectangle {
	using FenviDor.Components;
	using FenviDor.Components.Graphicses;
	using FenviDor.Hmi.Components.Graphicses;
	using FenviDor.Hmi.Components.Graphicses.Rectangle;
	using FenviDor.GraphicsDesign;
	using System;
	using Torvoto.Annotations;

	[Serializable]
	public class RectangleNormalModel : ModelBaseModel, IRectangleNormalModel {
		public RectangleType RectangleType { get; set; }

		public GraphicsDashStyleModel BorderStyle { get; set; }

		public GraphicsRadiusModel Radius { get; set; }

		public GraphicsPositionModel Position { get; set; }

		public GraphicsRotateModel Rotate { get; set; }

		public GraphicsFillModel Fill { get; set; }

		public GraphicsShadowModel Shadow { get; set; }

		[NotNull]
		public static RectangleNormalModel Load(RectangleNormalInfoDto rectangleNormalInfoDto) {
			if (rectangleNormalInfoDto == null) throw new ArgumentNullException(nameof(rectangleNormalInfoDto));
			var model = new RectangleNormalModel();
			model.LoadCore(rectangleNormalInfoDto);
			return model;
		}

		private void LoadCore(RectangleNormalInfoDto rectangleNormalInfoDto) {
            // The rectangle type is converted every time, with no null check on the DTO side,
            // while every other part below is loaded only when present.
            RectangleType = rectangleNormalInfoDto.RectangleType.FromDto();
			// A null part in the DTO leaves the matching property null. Later readers such as
			// RectangleModel.Position then meet that null.
			if (rectangleNormalInfoDto.BorderStyle != null) {
				BorderStyle = GraphicsDashStyleModel.Load(rectangleNormalInfoDto.BorderStyle);
			}
			if (rectangleNormalInfoDto.Radius != null) {
				Radius = GraphicsRadiusModel.Load(rectangleNormalInfoDto.Radius);
			}
			if (rectangleNormalInfoDto.Position != null) {
				Position = GraphicsPositionModel.Load(rectangleNormalInfoDto.Position);
			}
			if (rectangleNormalInfoDto.Rotate != null) {
				Rotate = GraphicsRotateModel.Load(rectangleNormalInfoDto.Rotate);
			}
			if (rectangleNormalInfoDto.Fill != null) {
				Fill = GraphicsFillModel.Load(rectangleNormalInfoDto.Fill);
			}
			if (rectangleNormalInfoDto.Shadow != null) {
				Shadow = GraphicsShadowModel.Load(rectangleNormalInfoDto.Shadow);
			}
		}

		public void Save(RectangleNormalInfoDto rectangleNormalInfoDto) {
			if (rectangleNormalInfoDto == null) throw new ArgumentNullException(nameof(rectangleNormalInfoDto));
            // The type is always written, so it overwrites any earlier value in a reused DTO.
            rectangleNormalInfoDto.RectangleType = RectangleType.ToDto();
			// Each remaining part gets a new DTO only when the model has that part. When the
			// model's part is null, the DTO's existing value for it is left untouched.
			if (BorderStyle != null) {
				if (rectangleNormalInfoDto.BorderStyle == null) rectangleNormalInfoDto.BorderStyle = new GraphicsDashStyleDto();
				BorderStyle.Save(rectangleNormalInfoDto.BorderStyle);
			}
			if (Radius != null) {
				if (rectangleNormalInfoDto.Radius == null) rectangleNormalInfoDto.Radius = new GraphicsRadiusDto();
				Radius.Save(rectangleNormalInfoDto.Radius);
			}
			if (Position != null) {
				if (rectangleNormalInfoDto.Position == null) rectangleNormalInfoDto.Position = new GraphicsPositionDto();
				Position.Save(rectangleNormalInfoDto.Position);
			}
			if (Rotate != null) {
				if (rectangleNormalInfoDto.Rotate == null) rectangleNormalInfoDto.Rotate = new GraphicsRotateDto();
				Rotate.Save(rectangleNormalInfoDto.Rotate);
			}
			if (Fill != null) {
				if (rectangleNormalInfoDto.Fill == null) rectangleNormalInfoDto.Fill = new GraphicsFillDto();
				Fill.Save(rectangleNormalInfoDto.Fill);
			}
			if (Shadow != null) {
				if (rectangleNormalInfoDto.Shadow == null) rectangleNormalInfoDto.Shadow = new GraphicsShadowDto();
				Shadow.Save(rectangleNormalInfoDto.Shadow);
			}
		}
	}
}
