/*
 * Holds the text, font and tag position settings of a switch-change part for one language, keyed
 * by a language number. The object is created through the data portal, either from a language
 * number and font or with no arguments, or it is rebuilt from a DTO. Both create paths force the
 * font to centre alignment and attach new horizontal and vertical tag position children. Save
 * copies the state back into a DTO that the caller supplies, so loading and saving run in opposite
 * directions over the same DTO shape.
 */
using System;
using System.Diagnostics.Contracts;
using System.Reflection;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;
using FenviDor.Model;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.SwitchChangePart
{
    /// <summary>
    /// One entry per language. The owning collection finds entries by LanguageSN, so two entries
    /// with the same number break its lookups.
    /// </summary>
    [Serializable]
    public class SwitchChangeLanguageTextInfo : XmlModelBase<SwitchChangeLanguageTextInfo>, ISwitchChangeLanguageTextModel
    {
        /// <summary>
        /// Language number used as the lookup key. The argument-taking create path accepts only
        /// values of 1 or more. The parameterless path sets -1.
        /// </summary>
        public static readonly PropertyInfo<int> LanguageSNProperty = RegisterProperty<int>(c => c.LanguageSN);
        public int LanguageSN
        {
            get { return GetProperty(LanguageSNProperty); }
            set { SetProperty(LanguageSNProperty, value); }
        }

        public static readonly PropertyInfo<string> LanguageTextProperty = RegisterProperty<string>(c => c.LanguageText);
        public string LanguageText
        {
            get { return GetProperty(LanguageTextProperty); }
            set { SetProperty(LanguageTextProperty, value); }
        }
        
        public static readonly PropertyInfo<FontInfo> FontInfoProperty = RegisterProperty<FontInfo>(c => c.FontInfo);
        public FontInfo FontInfo
        {
            get { return GetProperty(FontInfoProperty); }
            set { SetProperty(FontInfoProperty, value); }
        }

        /// <summary>
        /// The tag positions are registered as child relationships, while FontInfo is registered as
        /// a plain property.
        /// </summary>
        public static readonly PropertyInfo<TagHorizontalPositionInfo> TagHorizontalPositionProperty = RegisterProperty<TagHorizontalPositionInfo>(c => c.TagHorizontalPosition, RelationshipTypes.Child);
        public TagHorizontalPositionInfo TagHorizontalPosition
        {
            get { return GetProperty(TagHorizontalPositionProperty); }
            set { SetProperty(TagHorizontalPositionProperty, value); }
        }

        public static readonly PropertyInfo<TagVerticalPositionInfo> TagVerticalPositionProperty = RegisterProperty<TagVerticalPositionInfo>(c => c.TagVerticalPosition, RelationshipTypes.Child);
        public TagVerticalPositionInfo TagVerticalPosition
        {
            get { return GetProperty(TagVerticalPositionProperty); }
            set { SetProperty(TagVerticalPositionProperty, value); }
        }

        /// <summary>
        /// These explicit interface members expose the concrete children through their interface
        /// types without changing the public property types.
        /// </summary>
        IWritableFont ISwitchChangeLanguageTextModel.FontInfo
        {
            get { return FontInfo; }
        }

        ITagHorizontalPositionModel ISwitchChangeLanguageTextModel.TagHorizontalPosition
        {
            get { return TagHorizontalPosition; }
        }

        ITagVerticalPositionModel ISwitchChangeLanguageTextModel.TagVerticalPosition
        {
            get { return TagVerticalPosition; }
        }

        #region Factory Methods

        [Obfuscation]
        [UsedImplicitly]
        private void Child_Create(int languageSn, FontInfo fontInfo)
        {
            // The font is checked before the language number, so a call with a null font and a
            // number of 0 raises ArgumentNullException.
            if (fontInfo == null)
            {
                throw new ArgumentNullException("fontInfo");
            }
            // Zero and negative numbers are rejected here. For example, languageSn 0 throws, and
            // languageSn 1 passes.
            if (languageSn <= 0)
            {
                throw new ArgumentException("语种号必须大于等于1。");
            }
            // BypassPropertyChecks sets the values directly, without running the checks that
            // SetProperty runs in normal use. LanguageText is not assigned and keeps its default.
            using (BypassPropertyChecks)
            {
                LanguageSN = languageSn;
                FontInfo = fontInfo;
                // This changes the FontInfo object that the caller passed in. The caller's
                // instance itself becomes centre-aligned.
                FontInfo.Alignment = FontAlignment.Center;
                // Each create path attaches new tag position children, so a newly created entry
                // never has null positions.
                TagHorizontalPosition = TagHorizontalPositionInfo.CreateAsChild();
                TagVerticalPosition = TagVerticalPositionInfo.CreateAsChild();
            }
            // The base create step is called last, after every property has been assigned.
            base.Child_Create();
        }

        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                // -1 fails the range check used by the other create path, so this value only comes
                // through the parameterless route.
                LanguageSN = -1;
                FontInfo = FontInfo.CreateAsChild();
                FontInfo.Alignment = FontAlignment.Center;
                TagHorizontalPosition = TagHorizontalPositionInfo.CreateAsChild();
                TagVerticalPosition = TagVerticalPositionInfo.CreateAsChild();
            }
            base.Child_Create();
        }

        /// <summary>
        /// Wraps the read-only font in a new FontInfo and then uses the FontInfo overload. The
        /// entry therefore owns its font instance.
        /// </summary>
        public static SwitchChangeLanguageTextInfo CreateAsChild(int languageId, IReadonlyFont fontInfo)
        {
            return CreateAsChild(languageId, FontInfo.CreateAsChild(fontInfo));
        }

        /// <summary>
        /// DataPortal.CreateChild sends the two arguments to the matching private Child_Create(int,
        /// FontInfo).
        /// </summary>
        public static SwitchChangeLanguageTextInfo CreateAsChild(int languageSn, FontInfo fontInfo)
        {
            return DataPortal.CreateChild<SwitchChangeLanguageTextInfo>(languageSn, fontInfo);
        }

        /// <summary>
        /// DataPortal.FetchChild sends the DTO to the private Child_Fetch below.
        /// </summary>
        public static SwitchChangeLanguageTextInfo FetchAsChild(SwitchChangeLanguageTextInfoDto switchChangeLanguageTextInfoDto)
        {
            return DataPortal.FetchChild<SwitchChangeLanguageTextInfo>(switchChangeLanguageTextInfoDto);
        }

        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(SwitchChangeLanguageTextInfoDto switchChangeLanguageTextInfoDto)
        {
            if (switchChangeLanguageTextInfoDto == null)
            {
                throw new ArgumentNullException("switchChangeLanguageTextInfoDto");
            }

            using (BypassPropertyChecks)
            {
                LanguageSN = switchChangeLanguageTextInfoDto.LanguageSN;
                LanguageText = switchChangeLanguageTextInfoDto.LanguageText;
                // When a child DTO is null, its property is not assigned, so a fetched entry can
                // lack a font or a tag position. The collection's TryGetItemById fills in missing
                // tag positions later.
                if (switchChangeLanguageTextInfoDto.FontInfo != null)
                {
                    FontInfo = FontInfo.FetchAsChild(switchChangeLanguageTextInfoDto.FontInfo);
                }
                if (switchChangeLanguageTextInfoDto.TagHorizontalPosition != null)
                {
                    TagHorizontalPosition = TagHorizontalPositionInfo.FetchAsChild(switchChangeLanguageTextInfoDto.TagHorizontalPosition);
                }
                if (switchChangeLanguageTextInfoDto.TagVerticalPosition != null)
                {
                    TagVerticalPosition = TagVerticalPositionInfo.FetchAsChild(switchChangeLanguageTextInfoDto.TagVerticalPosition);
                }
            }
        }

        /// <summary>
        /// Writes into the DTO the caller passes, and overwrites LanguageSN and LanguageText.
        /// </summary>
        public void Save(SwitchChangeLanguageTextInfoDto switchChangeLanguageTextInfoDto)
        {
            if (switchChangeLanguageTextInfoDto == null)
            {
                throw new ArgumentNullException("switchChangeLanguageTextInfoDto");
            }
                        
            switchChangeLanguageTextInfoDto.LanguageSN = LanguageSN; 
            switchChangeLanguageTextInfoDto.LanguageText = LanguageText;
            // An existing child DTO is reused and only created when absent. A null property here
            // leaves the DTO's matching child as it was.
            if (FontInfo != null)
            {
                if (switchChangeLanguageTextInfoDto.FontInfo == null)
                {
                    switchChangeLanguageTextInfoDto.FontInfo = new FontInfoDto();
                }
                FontInfo.Save(switchChangeLanguageTextInfoDto.FontInfo);
            }
            if (TagHorizontalPosition != null)
            {
                if (switchChangeLanguageTextInfoDto.TagHorizontalPosition == null)
                {
                    switchChangeLanguageTextInfoDto.TagHorizontalPosition = new TagHorizontalPositionInfoDto();
                }
                TagHorizontalPosition.Save(switchChangeLanguageTextInfoDto.TagHorizontalPosition);
            }
            if (TagVerticalPosition != null)
            {
                if (switchChangeLanguageTextInfoDto.TagVerticalPosition == null)
                {
                    switchChangeLanguageTextInfoDto.TagVerticalPosition = new TagVerticalPositionInfoDto();
                }
                TagVerticalPosition.Save(switchChangeLanguageTextInfoDto.TagVerticalPosition);
            }
        }
        #endregion
        #region Constructors

        /// <summary>
        /// Public parameterless constructor, alongside the data portal create paths above.
        /// </summary>
        public SwitchChangeLanguageTextInfo() { }

        #endregion

    }
}
