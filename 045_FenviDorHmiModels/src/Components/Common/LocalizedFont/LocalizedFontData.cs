/*
 * Models per-language fonts: each LocalizedFontData pairs a language id with a NewFontData, and
 * LocalizedFontDataList collects them. Both load from DTOs through their constructors and write
 * back through SaveTo, with the list delegating to each item in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Common.LocalizedFont;
using FenviDor.Font;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Font;

namespace FenviDor.Hmi.Models.Components.Common.LocalizedFont
{
    [Serializable]
    public class LocalizedFontData : ReversableBusinessBase<LocalizedFontData>
    {
        public static readonly PropertyInfo<int> LanguageIdProperty = RegisterProperty<int>(c => c.LanguageId);

        public int LanguageId
        {
            get { return GetProperty(LanguageIdProperty); }
            set { SetProperty(LanguageIdProperty, value); }
        }

        public static readonly PropertyInfo<NewFontData> FontProperty = RegisterProperty<NewFontData>(c => c.Font);

        public NewFontData Font
        {
            get
            {
                return GetProperty(FontProperty);
            }
            set
            {
                SetProperty(FontProperty, value);
            }
        }

        /// <summary>
        /// Loading copies the language id and builds a new NewFontData from the DTO's font,
        /// skipping the checks that a normal property set would run.
        /// </summary>
        public LocalizedFontData([NotNull] LocalizedFontDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }

            using (BypassPropertyChecks)
            {
                LanguageId = dto.LanguageId;
                Font = new NewFontData(dto.Font);
            }
        }

        public LocalizedFontDto SaveTo()
        {
            return new LocalizedFontDto
            {
                LanguageId = LanguageId,
                Font = Font.SaveTo()
            };
        }
    }

    [Serializable]
    public class LocalizedFontDataList : ReversableBusinessListBase<LocalizedFontDataList, LocalizedFontData>
    {
        /// <summary>
        /// Starts the list with exactly one entry for the given language, using
        /// NewFontDto.Default() as its font; for example, languageId 2 gives a one-item list whose
        /// font is the default.
        /// </summary>
        public LocalizedFontDataList(int languageId)
        {
            var dto = new LocalizedFontDto()
            {
                LanguageId = languageId,
                Font = NewFontDto.Default()
            };

            Add(new LocalizedFontData(dto));
        }

        public LocalizedFontDataList([NotNull] IEnumerable<LocalizedFontDto> dtos)
        {
            if (dtos == null)
            {
                throw new ArgumentNullException("dtos");
            }

            // Items loaded from DTOs are added inside SuppressReverse, unlike the single default
            // item that the other constructor adds.
            using (SuppressReverse)
            {
                foreach (var dto in dtos)
                {
                    Add(new LocalizedFontData(dto));
                }
            }
        }

        [NotNull]
        public List<LocalizedFontDto> SaveTo()
        {
            // Output keeps the list's item order; an empty list yields an empty list, never null.
            return Items.Select(item => item.SaveTo()).ToList();
        }
    }
}
