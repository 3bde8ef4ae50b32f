/*
 * Models text per language: LocalizedLanguageData pairs a language id with a string, and
 * LocalizedLanguageDataList collects them. Constructors load from DTOs and SaveTo writes DTOs
 * back, with the list mapping each item in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Common.LocalizedLanguage;
using FenviDor.Hmi.Models.Common;

namespace FenviDor.Hmi.Models.Components.Common.LocalizedLanguage
{
    [Serializable]
    public class LocalizedLanguageData : ReversableBusinessBase<LocalizedLanguageData>
    {
        public static readonly PropertyInfo<int> LanguageIdProperty = RegisterProperty<int>(c => c.LanguageId);

        public int LanguageId
        {
            get { return GetProperty(LanguageIdProperty); }
            set { SetProperty(LanguageIdProperty, value); }
        }

        public static readonly PropertyInfo<string> TextProperty = RegisterProperty<string>(c => c.Text);

        public string Text
        {
            get { return GetProperty(TextProperty); }
            set { SetProperty(TextProperty, value); }
        }

        /// <summary>
        /// Leaves the language id and text at their registered defaults.
        /// </summary>
        public LocalizedLanguageData()
        {
        }

        /// <summary>
        /// Copies the id and text as they are under BypassPropertyChecks, so loading skips the
        /// checks that a normal property set would run.
        /// </summary>
        public LocalizedLanguageData([NotNull] LocalizedLanguageDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }

            using (BypassPropertyChecks)
            {
                LanguageId = dto.LanguageId;
                Text = dto.Text;
            }
        }

        public LocalizedLanguageDto SaveTo()
        {
            return new LocalizedLanguageDto
            {
                LanguageId = LanguageId,
                Text = Text
            };
        }
    }

    [Serializable]
    public class LocalizedLanguageDataList : ReversableBusinessListBase<LocalizedLanguageDataList, LocalizedLanguageData>
    {
        /// <summary>
        /// Creates an empty list, unlike the DTO constructor, which fills it.
        /// </summary>
        public LocalizedLanguageDataList()
        {
        }

        public LocalizedLanguageDataList([NotNull] IEnumerable<LocalizedLanguageDto> languageDtos)
        {
            if (languageDtos == null)
            {
                throw new ArgumentNullException("languageDtos");
            }

            // Items loaded from DTOs are added inside the SuppressReverse scope.
            using (SuppressReverse)
            {
                // No de-duplication happens: two DTOs with the same language id become two items.
                foreach (var languageDto in languageDtos)
                {
                    Add(new LocalizedLanguageData(languageDto));
                }
            }
        }

        [NotNull]
        public List<LocalizedLanguageDto> SaveTo()
        {
            // Each item converts itself; item order is kept, and an empty list yields an empty
            // result rather than null.
            return Items.Select(item => item.SaveTo()).ToList();
        }
    }
}
