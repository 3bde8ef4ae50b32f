/*
 * Holds one language's static text entry (label, position and font style) and converts it to and
 * from its DTO. Load builds a model from a DTO, upgrading an older DTO in place before reading it.
 * Save writes the fields back and stamps the DTO as version 2.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.Components.Graphicses;
using FenviDor.Font;
using FenviDor.Hmi.Components.Graphicses.StaticText;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Font;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Graphicses.StaticText
{
    [Serializable]
    public class StaticTextContentModel : ModelBaseModel, IStaticTextContentModel
    {
        public int LanguageSN
        {
            get;
            set;
        }

        public string LabelContent
        {
            get;
            set;
        }

        public FontModel FontInfo { get; set; }

        public StaticTextTagPositionModel Position
        {
            get; 
            set;
        }

        public NewFontWithFontStyleData FontStyleInfo { get; set; }

        IStaticTextTagPositionModel IStaticTextContentModel.Position => Position;

        INewFontWithFontStyleData IStaticTextContentModel.FontStyleInfo => FontStyleInfo;

        [NotNull]
        public static StaticTextContentModel Load([NotNull]StaticTextContentInfoDto staticTextContentInfoDto)
        {
            if (staticTextContentInfoDto == null)
            {
                throw new ArgumentNullException("staticTextContentInfoDto");
            }

            var model = new StaticTextContentModel();
            model.LoadCore(staticTextContentInfoDto);
            return model;
        }

        private void LoadCore([NotNull]StaticTextContentInfoDto staticTextContentInfoDto)
        {

            // DTOs of version 0 and 1 carry only the old FontInfo, so a font style DTO is built
            // from it first. This changes the passed DTO, and FontStyleInfo is then read from
            // FontStyleData for every version.
            if (staticTextContentInfoDto.Version < 2)
                staticTextContentInfoDto.FontStyleData = new NewFontWithFontStyleDto()
                {
                    Font = staticTextContentInfoDto.FontInfo.ToNewFont()
                };


            LanguageSN = staticTextContentInfoDto.LanguageSN;
            LabelContent = staticTextContentInfoDto.LabelContent;

            // From version 1 on, a missing position leaves Position null. A version 0 DTO always
            // gets a position, falling back to the default when none was stored.
            if (staticTextContentInfoDto.Version >= 1)//新模版拆分为单独字段
            {
                if (staticTextContentInfoDto.Position != null)
                {
                    Position = StaticTextTagPositionModel.Load(staticTextContentInfoDto.Position);
                }
            }
            else                                                                        //老模版包裹在一起
            {
                Position = StaticTextTagPositionModel.Load(staticTextContentInfoDto.Position ?? StaticTextTagPositionInfoDto.Default());
            }

            FontStyleInfo = new NewFontWithFontStyleData(staticTextContentInfoDto.FontStyleData);
        }

        public void Save([NotNull]StaticTextContentInfoDto staticTextContentInfoDto)
        {   
            if (staticTextContentInfoDto == null)
            {
                throw new ArgumentNullException("staticTextContentInfoDto");
            }
            staticTextContentInfoDto.LanguageSN = LanguageSN;
            staticTextContentInfoDto.LabelContent = LabelContent;
            // A null Position leaves the DTO's existing position untouched rather than clearing
            // it.
            if (Position != null)
            {
                if (staticTextContentInfoDto.Position == null)
                {
                    staticTextContentInfoDto.Position = new StaticTextTagPositionInfoDto();
                }
                Position.Save(staticTextContentInfoDto.Position);
            }

            staticTextContentInfoDto.FontStyleData = FontStyleInfo.SaveTo();

            // Stamping version 2 marks the DTO as already carrying FontStyleData, so a later Load
            // skips the FontInfo conversion.
            staticTextContentInfoDto.Version = 2;

        }
    }
}
