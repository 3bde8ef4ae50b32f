/*
 * Holds an arc's general settings, namely border dash style, angle, rotation and position, and
 * copies them from and to an ArcNormalInfoDto. On load, each sub-model is created only when the
 * DTO has a matching entry. On save, each writes into the DTO's existing entry, or into a new one
 * created when the entry is absent.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components;
using FenviDor.Components;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesign;

using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Components.Graphicses.Arc;
using FenviDor.Hmi.Models.Components.Graphicses;

namespace FenviDor.Hmi.Models.Components.Graphicses.Arc
{
    [Serializable]
    public class ArcNormalModel : ModelBaseModel
    {
		public GraphicsDashStyleModel BorderStyle
		{
		  get;
          set;
		} 
					
		public GraphicsAngleModel Angle
		{
		  get;
          set;
		} 
					
		public GraphicsRotateModel Rotate
		{
		  get;
          set;
		} 
					
		/// <summary>
		/// ArcModel.Position returns this value for the whole arc.
		/// </summary>
		public GraphicsPositionModel Position
		{
		  get;
          set;
		}

		[NotNull]
		public static ArcNormalModel Load(ArcNormalInfoDto arcNormalInfoDto)
		{
			if (arcNormalInfoDto == null)
				throw new ArgumentNullException("arcNormalInfoDto");

			var model = new ArcNormalModel();

			model.LoadCore(arcNormalInfoDto);
			return model;
		}

		/// <summary>
		/// A missing DTO entry leaves the property null; no default sub-model is made.
		/// </summary>
		private void LoadCore(ArcNormalInfoDto arcNormalInfoDto)
		{
			if (arcNormalInfoDto.BorderStyle != null)
			{
				BorderStyle = GraphicsDashStyleModel.Load(arcNormalInfoDto.BorderStyle);
			}
			if (arcNormalInfoDto.Angle != null)
			{
				Angle = GraphicsAngleModel.Load(arcNormalInfoDto.Angle);
			}
			if (arcNormalInfoDto.Rotate != null)
			{
				Rotate = GraphicsRotateModel.Load(arcNormalInfoDto.Rotate);
			}
			if (arcNormalInfoDto.Position != null)
			{
				Position = GraphicsPositionModel.Load(arcNormalInfoDto.Position);
			}
		}

		/// <summary>
		/// Save only adds or overwrites entries: a null property never clears the DTO's matching
		/// entry, so saving into a reused DTO keeps whatever it already held there.
		/// </summary>
		public void Save(ArcNormalInfoDto arcNormalInfoDto)
		{
			if (arcNormalInfoDto == null)
				throw new ArgumentNullException("arcNormalInfoDto");

			if (BorderStyle != null)
			{
				if (arcNormalInfoDto.BorderStyle == null)
				{
					arcNormalInfoDto.BorderStyle = new GraphicsDashStyleDto();
				}
				BorderStyle.Save(arcNormalInfoDto.BorderStyle);
			}
			if (Angle != null)
			{
				if (arcNormalInfoDto.Angle == null)
				{
					arcNormalInfoDto.Angle = new GraphicsAngleDto();
				}
				Angle.Save(arcNormalInfoDto.Angle);
			}
			if (Rotate != null)
			{
				if (arcNormalInfoDto.Rotate == null)
				{
					arcNormalInfoDto.Rotate = new GraphicsRotateDto();
				}
				Rotate.Save(arcNormalInfoDto.Rotate);
			}
			if (Position != null)
			{
				if (arcNormalInfoDto.Position == null)
				{
					arcNormalInfoDto.Position = new GraphicsPositionDto();
				}
				Position.Save(arcNormalInfoDto.Position);
			}
		}

    }
}
