/*
 * Wraps a TagStatusData as an ITagStateModel. Id and LanguageTextInfos read straight from the
 * wrapped status, and Add and Insert put new per-language text entries with a default font into
 * its Items list. TryGetItemById finds the text for a language or falls back to a default one. The
 * static constructor registers ContinuousLinq dependencies, so changes to the status's Id or Items
 * raise PropertyChanged for Id and LanguageTextInfos.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ContinuousLinq.Reactive;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Components.Parts.Tag;
using FenviDor.Hmi.Models.Font;
using FenviDor.Hmi.Services;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty
{
    public partial class TagStateInfoAdapter : ReactiveObject,ITagStateModel
    {
        private TagStatusData _tagStatus;

        public int Id
        {
            get { return TagStatus.Id; }
        }

        public IEnumerable<ITagLanguageTextModel> LanguageTextInfos
        {
            // Creates new TagLanguageTextInfoAdapter wrappers on every enumeration, so two reads
            // do not yield the same wrapper objects.
            get { return TagStatus.Items.Select(t => new TagLanguageTextInfoAdapter(t)); }
        }

        public ITagLanguageTextModel  TryGetItemById(int languageId)
        {
            // Linear search by LanguageSN. When nothing matches, the returned adapter wraps a
            // fresh default entry that is not added to Items, so edits to it are not kept in the
            // status.
            var item =LanguageTextInfos.FirstOrDefault(t => t.LanguageSN == languageId);
            return item ?? (new TagLanguageTextInfoAdapter(Default(languageId)));
            
        }

        /// <summary>
        /// Default label text: black, TrueType, size 16, horizontal scaling 100. The font name is
        /// null when no project is open, because of the null-conditional lookup.
        /// </summary>
        /// <summary>
        /// Appends a text of the given language, with the project's default font, to the wrapped status.
        /// </summary>
        public ITagLanguageTextModel Add(IReadonlyLanguageConfigItem languageConfig)
        {
            // Appends by inserting at the current count; for example, with two items the new one
            // goes to index 2.
            return Insert(TagStatus.Items.Count, languageConfig);
        }

        /// <summary>
        /// Inserts a text of the given language, with the project's default font, into the wrapped status.
        /// </summary>
        public ITagLanguageTextModel Insert(int index, IReadonlyLanguageConfigItem languageConfig)
        {
            if (languageConfig == null)
            {
                throw new ArgumentNullException(nameof(languageConfig));
            }
            // The entry is built and stored before the adapter is made, so the returned adapter
            // wraps the stored object itself.
            var item = Default(languageConfig.Id);
            TagStatus.Items.Insert(index, item);
            return new TagLanguageTextInfoAdapter(item);
        }

        private TagStatusLanguageData Default(int languageId)
        {
            var defaultLanguage= new TagStatusLanguageData()
            {
                LanguageId = languageId,
                FontStyleInfo = new NewFontWithFontStyleData(new FenviDor.Font.NewFontWithFontStyleDto())
                {
                
                }
            };
            // The font name comes from the open project's global configuration. With no current
            // project the null-conditional yields null.
            var fontName =
                HmiServices.ProjectService.CurrentProject?.Services.GlobalConfigurationService.GetFontNameByFontLibType();
            // Replaces the font built above with black, Vector type, size 16 and horizontal
            // scaling 100; other fields keep their defaults.
            defaultLanguage.FontStyleInfo.Font = new NewFontData()
            {
                FontColor = "Black",
                FontName = fontName,
                FontType=FenviDor.Hmi.Font.FontType.Vector,
                FontSize = 16,
                Advanced = new NewFontAdvancedSettingsData()
                {
                   HorizontalScaling=100
                }
            };
            return defaultLanguage;
        }

        public TagStatusData TagStatus
        {
            get { return _tagStatus; }
            set
            {
                if (value == _tagStatus)
                {
                    return;
                }
                _tagStatus = value;
                OnPropertyChanged(() => TagStatus);
            }
        }
        public TagStateInfoAdapter([NotNull] TagStatusData tagStatusData)
        {
            if (tagStatusData == null)
            {
                throw new ArgumentNullException(nameof(tagStatusData));
            }
            TagStatus = tagStatusData;
        }
        /// <summary>
        /// Runs once for the type. The registrations re-raise change notifications for Id and
        /// LanguageTextInfos when the matching paths on TagStatus change.
        /// </summary>
        static TagStateInfoAdapter()
        {

            var dependsOn = Register<TagStateInfoAdapter>();
            dependsOn.Call(t =>
                      {

                          t.OnPropertyChanged(() => t.Id);
                      }).OnChanged(t => t.TagStatus.Id);
            dependsOn.Call(t =>
                      {
                          t.OnPropertyChanged(() => t.LanguageTextInfos);
                      }).OnChanged(t => t.TagStatus.Items);


        }
    }
}
