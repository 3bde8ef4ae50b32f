/*
 * Converts a title setting DTO into a LocalizedTextsDto. The text-library type maps to TextLib and
 * every other type maps to Tag, and the current language is fixed at 1. Each content entry becomes
 * one language entry carrying its serial number and label text.
 */
using System.Linq;
using FenviDor.Components.Common.LocalizedLanguage;
using FenviDor.Components.Text;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.ToDataDto
{
    public class ToLocalizedTextsDto
    {
        public static LocalizedTextsDto Converter(TitleSettingInfoDto dto)
        {
            return new LocalizedTextsDto
            {
                CurrentLanguage = 1,
                UsingType = dto.Type == TitleSettingTypeDto.TextLib ? TextUsingTypeDto.TextLib : TextUsingTypeDto.Tag,
                LocalizedTextLibId = dto.TextLibID,
                LocalizedLanguageList = dto.TitleSettingContentInfos.Select(t => new LocalizedLanguageDto
                    {
                        LanguageId = t.LanguageSN,
                        Text = t.LabelContent
                    }).ToList()
            };
        }
    }
}
