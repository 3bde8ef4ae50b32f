/*
 * Holds one language's text and optional font for a single selector, and copies them to and from
 * the serialized DTO. Load builds a fresh model from a DTO. Save writes the model back into a
 * caller-supplied DTO, reusing its nested font DTO when present.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Font;

namespace FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart
{
	[Serializable()]
	public class SingleSelectorLanguageTextModel : ModelBaseModel, ISingleSelectorLanguageTextModel
	{
		public int LanguageSN { get; set; }

		public string LanguageText { get; set; }

		public FontModel FontInfo { get; set; }

		IWritableFont ISingleSelectorLanguageTextModel.FontInfo => FontInfo;

		[NotNull]
		public static SingleSelectorLanguageTextModel Load(SingleSelectorLanguageTextInfoDto singleSelectorLanguageTextInfoDto)
		{
			if (singleSelectorLanguageTextInfoDto == null)
				throw new ArgumentNullException("singleSelectorLanguageTextInfoDto");

			var result = new SingleSelectorLanguageTextModel();
			result.LoadCore(singleSelectorLanguageTextInfoDto);
			return result;
		}

		private void LoadCore(SingleSelectorLanguageTextInfoDto singleSelectorLanguageTextInfoDto)
		{
			LanguageSN = singleSelectorLanguageTextInfoDto.LanguageSN;
			LanguageText = singleSelectorLanguageTextInfoDto.LanguageText;

			// A DTO without font info leaves FontInfo null, so callers reading FontInfo must allow
			// for null.
			if (singleSelectorLanguageTextInfoDto.FontInfo != null)
			{
				FontInfo = FontModel.Load(singleSelectorLanguageTextInfoDto.FontInfo);
			}
		}

		public void Save(SingleSelectorLanguageTextInfoDto singleSelectorLanguageTextInfoDto)
		{
			if (singleSelectorLanguageTextInfoDto == null)
				throw new ArgumentNullException("singleSelectorLanguageTextInfoDto");

			singleSelectorLanguageTextInfoDto.LanguageSN = LanguageSN;
			singleSelectorLanguageTextInfoDto.LanguageText = LanguageText;

			// When the model has no font, the DTO's existing font info is left as it was rather
			// than cleared. A missing DTO font is created only when there is a model font to
			// write.
			if (FontInfo != null)
			{
				if (singleSelectorLanguageTextInfoDto.FontInfo == null)
				{
					singleSelectorLanguageTextInfoDto.FontInfo = new FenviDor.Models.HMI.FontInfoDto();
				}
				FontInfo.Save(singleSelectorLanguageTextInfoDto.FontInfo);
			}
		}
	}
}
