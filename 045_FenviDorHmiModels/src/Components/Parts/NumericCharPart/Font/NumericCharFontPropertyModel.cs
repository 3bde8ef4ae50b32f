/*
 * Holds a numeric/character part's font, horizontal position and vertical position, and copies
 * them to and from their data transfer objects. Load creates a model and fills only the sub-models
 * whose DTO parts are present, leaving the rest null. Save writes each non-null sub-model back,
 * creating the matching DTO part first if it is missing. The interface exposes the font through an
 * explicit implementation that returns the same FontModel typed as IFontModel, so validators such
 * as the font checker read the loaded font.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart.Font;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.Font
{
	[Serializable]
	public class NumericCharFontPropertyModel : ModelBaseModel, INumericCharFontPropertyModel
	{
		#region Implement of INumericCharFontPropertyModel

		public FontModel NumericCharFont { get; set; }

		/// <summary>
		/// This explicit implementation returns the same object as the public FontModel property,
		/// typed as IFontModel. It has no setter, so callers holding only the interface can read
		/// the font but not replace it.
		/// </summary>
		IFontModel INumericCharFontPropertyModel.NumericCharFont
		{
			get
			{
				return NumericCharFont;
			}
		}

        public NumericCharHorizontalPositionModel NumericCharHorizontalPosition { get; set; }

        public NumericCharVerticalPositionModel NumericCharVerticalPosition { get; set; }

		#endregion

        public bool IsMonospaced { get; private set; }


		#region Load
		/// <summary>
		/// Factory entry point. It rejects a null DTO, then runs LoadCore on a fresh instance, so
		/// the returned model is never null.
		/// </summary>
		[NotNull]
		public static NumericCharFontPropertyModel Load(NumericCharFontPropertyInfoDto numericCharFontPropertyInfoDto)
		{
            if (numericCharFontPropertyInfoDto == null) throw new ArgumentNullException("numericCharFontPropertyInfoDto");
			var result = new NumericCharFontPropertyModel();
			result.LoadCore(numericCharFontPropertyInfoDto);
			return result;
		}

		/// <summary>
		/// Each sub-model is loaded only when its DTO part is non-null. A missing part leaves the
		/// property null, and Save later treats null as nothing to write.
		/// </summary>
		private void LoadCore(NumericCharFontPropertyInfoDto numericCharFontPropertyInfoDto)
		{
			if(numericCharFontPropertyInfoDto.NumericCharFont != null)
			{
				NumericCharFont = FontModel.Load(numericCharFontPropertyInfoDto.NumericCharFont);
			}

            if(numericCharFontPropertyInfoDto.NumericCharHorizontalPosition != null)
            {
                NumericCharHorizontalPosition = NumericCharHorizontalPositionModel.Load(numericCharFontPropertyInfoDto.NumericCharHorizontalPosition);
            }

            if(numericCharFontPropertyInfoDto.NumericCharVerticalPosition != null)
            {
                NumericCharVerticalPosition = NumericCharVerticalPositionModel.Load(numericCharFontPropertyInfoDto.NumericCharVerticalPosition);
            }
		}

		/// <summary>
		/// Writes into an existing DTO in place. Null sub-models are skipped, so whatever the DTO
		/// already holds for that part stays as it was. Example: a model loaded from a DTO without
		/// a vertical position saves no vertical position, and the target DTO keeps any it already
		/// had. A missing DTO part is created before the sub-model's Save fills it.
		/// </summary>
		public void Save(NumericCharFontPropertyInfoDto numericCharFontPropertyInfoDto)
		{
            if (numericCharFontPropertyInfoDto == null) throw new ArgumentNullException("numericCharFontPropertyInfoDto");

			if(NumericCharFont != null)
			{
				if (numericCharFontPropertyInfoDto.NumericCharFont == null)
				{
					// FontInfoDto comes from a namespace that is not imported here, so it is named
					// in full.
					numericCharFontPropertyInfoDto.NumericCharFont = new FenviDor.Models.HMI.FontInfoDto();
				}

				NumericCharFont.Save(numericCharFontPropertyInfoDto.NumericCharFont);
			}

			if(NumericCharHorizontalPosition != null)
			{
                if (numericCharFontPropertyInfoDto.NumericCharHorizontalPosition == null)
				{
                    numericCharFontPropertyInfoDto.NumericCharHorizontalPosition = new NumericCharHorizontalPositionInfoDto();
				}

                NumericCharHorizontalPosition.Save(numericCharFontPropertyInfoDto.NumericCharHorizontalPosition);
			}

			if(NumericCharVerticalPosition != null)
			{
                if (numericCharFontPropertyInfoDto.NumericCharVerticalPosition == null)
				{
                    numericCharFontPropertyInfoDto.NumericCharVerticalPosition = new NumericCharVerticalPositionInfoDto();
				}

                NumericCharVerticalPosition.Save(numericCharFontPropertyInfoDto.NumericCharVerticalPosition);
			}
		}

		#endregion
	}
}
