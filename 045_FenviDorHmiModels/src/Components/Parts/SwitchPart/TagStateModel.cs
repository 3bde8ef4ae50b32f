/*
 * Represents one tag state, identified by Id and flagged as an error state or not, that holds one
 * TagLanguageTextModel per language. Add and Insert create a language entry seeded from a language
 * configuration's Id and font, and TryGetItemById finds an entry by language. Load and Save map
 * the state and its list to and from a TagStateInfoDto and hand each entry to
 * TagLanguageTextModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Configurations.Language;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart
{
    [Serializable]
    public class TagStateModel : ModelBaseModel, ITagStateModel
    {
        public int Id { get; set; }

        public List<TagLanguageTextModel> LanguageTextInfos { get; set; }
        IEnumerable<ITagLanguageTextModel> ITagStateModel.LanguageTextInfos { get { return LanguageTextInfos; } }

        public bool IsErrorState { get; set; }


        public ITagLanguageTextModel Add(IReadonlyLanguageConfigItem languageConfig)
        {
            // Appending is an Insert at index Count. Both need LanguageTextInfos to hold a list,
            // and Insert follows List.Insert, which accepts indexes from 0 to Count inclusive.
            return Insert(LanguageTextInfos.Count, languageConfig);
        }

        public ITagLanguageTextModel Insert(int index, IReadonlyLanguageConfigItem languageConfig)
        {
            if (languageConfig == null) throw new ArgumentNullException("languageConfig");

            // A new entry gets the language's id and a FontModel built from the language's font,
            // but no text and no positions.
            var t = new TagLanguageTextModel
                {
                    LanguageSN = languageConfig.Id,
                    FontInfo = new FontModel(languageConfig.Font)
                };
            LanguageTextInfos.Insert(index, t);
            return t;
        }

        public ITagLanguageTextModel TryGetItemById(int languageId)
        {
            LanguageIdConstraint.CheckLanguageIdArgument(languageId, "languageId");

            // SingleOrDefault returns null when no entry has this language and throws
            // InvalidOperationException when two or more do, so each language should appear only
            // once per state.
            return LanguageTextInfos.SingleOrDefault(t => t.LanguageSN == languageId);
        }

        [NotNull]
        public static TagStateModel Load(TagStateInfoDto tagStateInfoDto)
        {
            if (tagStateInfoDto == null) throw new ArgumentNullException("tagStateInfoDto");

            var result = new TagStateModel();
            result.LoadCore(tagStateInfoDto);
            return result;
        }

        private void LoadCore(TagStateInfoDto tagStateInfoDto)
        {
            Id = tagStateInfoDto.Id;

            if (tagStateInfoDto.LanguageTextInfos != null)
            {
                LanguageTextInfos = tagStateInfoDto.LanguageTextInfos.Select(TagLanguageTextModel.Load).ToList();
            }
            IsErrorState = tagStateInfoDto.IsErrorState;
        }

        public void Save(TagStateInfoDto tagStateInfoDto)
        {
            if (tagStateInfoDto == null) throw new ArgumentNullException("tagStateInfoDto");

            tagStateInfoDto.Id = Id;
            if (LanguageTextInfos != null)
            { 
                // Replaces the DTO's list with newly built DTOs instead of updating the existing
                // ones. If LanguageTextInfos is null, the DTO's list is left unchanged.
                tagStateInfoDto.LanguageTextInfos = LanguageTextInfos.Select(t =>
                    {
                        var infoDto = new TagLanguageTextInfoDto();
                        t.Save(infoDto);
                        return infoDto;
                    }).ToList();
            }
            tagStateInfoDto.IsErrorState = IsErrorState;
        }
    }
}
