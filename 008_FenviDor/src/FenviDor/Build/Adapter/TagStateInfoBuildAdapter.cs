/*
 * Presents a TagStatusData as an ITagStateModel for build-time use, exposing its id and its
 * language texts through TagLanguageTextInfoBuildAdapter wrappers. The model is read-only, so
 * adding or inserting language texts throws. A lookup by language falls back to a generated
 * default text, so callers get a non-null result even for languages the data has no entry for.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Font;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Parts.Tag;
using FenviDor.Hmi.Models.Font;
using FenviDor.Hmi.Services;

namespace FenviDor.Build.Adapter
{
    public class TagStateInfoBuildAdapter : ITagStateModel
    {
        public TagStateInfoBuildAdapter([NotNull] TagStatusData tagStatusData)
        {
            // A null argument fails here at construction, so later members can use TagStatus
            // without null checks.
            TagStatus = tagStatusData ?? throw new ArgumentNullException(nameof(tagStatusData));
        }

        public TagStatusData TagStatus { get; }
        
        public int Id => TagStatus.Id;

        /// <summary>
        /// The projection is lazy and creates new adapter instances on every enumeration.
        /// </summary>
        public IEnumerable<ITagLanguageTextModel> LanguageTextInfos => TagStatus.Items.Select(t => new TagLanguageTextInfoBuildAdapter(t));
        
        public ITagLanguageTextModel Add(IReadonlyLanguageConfigItem languageConfig)
        {
            throw new NotSupportedException();
        }

        public ITagLanguageTextModel Insert(int index, IReadonlyLanguageConfigItem languageConfig)
        {
            throw new NotSupportedException();
        }

        public ITagLanguageTextModel TryGetItemById(int languageId)
        {
            var text = LanguageTextInfos.FirstOrDefault(t => t.LanguageSN == languageId);
            // The default is built fresh on each miss and is not added to TagStatus.Items.
            // FontName is null when no project is open.
            return text ?? new TagLanguageTextInfoBuildAdapter(new TagStatusLanguageData
            {
                LanguageId = languageId,
                FontStyleInfo = new NewFontWithFontStyleData(new NewFontWithFontStyleDto())
                {
                    Font = new NewFontData
                    {
                        FontColor = "Black",
                        FontName =
                            HmiServices.ProjectService.CurrentProject?.Services.GlobalConfigurationService
                                .GetFontNameByFontLibType(),
                        FontType = FontType.Vector,
                        FontSize = 16,
                        Advanced = new NewFontAdvancedSettingsData
                        {
                            HorizontalScaling = 100
                        }
                    }
                }
            });
        }
    }
}
