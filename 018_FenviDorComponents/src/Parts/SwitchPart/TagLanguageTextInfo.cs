/*
 * Holds one language's text for a tag, with its font and its horizontal and vertical position
 * children, as a CSLA child object that is created through DataPortal or fetched from and saved to
 * a TagLanguageTextInfoDto. Creation goes CreateAsChild, then DataPortal.CreateChild, then
 * Child_Create, which checks the language number and builds default position children. Fetching
 * goes FetchAsChild, then Child_Fetch, which copies the DTO fields and fetches each child only
 * when the DTO carries it. Save writes the values back and creates any missing child DTOs. The
 * explicit ILocalizedText and ITagStateModel members expose the same stored values under those
 * interfaces.
 */
namespace FenviDor.Components.Parts.SwitchPart
{
    using System;
    using System.Linq.Expressions;
    using System.Reflection;

    using Csla;

    using Torvoto.Annotations;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Configurations.Language;
    using FenviDor.Hmi.Font;
    using FenviDor.Model;
    using FenviDor.Models.HMI;

    using ITagStateModel = FenviDor.Hmi.Components.Parts.SwitchPart.ITagLanguageTextModel;
    using ITagHorizontalPositionModel = FenviDor.Hmi.Components.Parts.SwitchPart.ITagHorizontalPositionModel;
    using ITagVerticalPositionModel = FenviDor.Hmi.Components.Parts.SwitchPart.ITagVerticalPositionModel;

    /// <summary>
    /// 一个标记的语种对应的文字信息。
    /// </summary>
    [Serializable]
    public class TagLanguageTextInfo : XmlModelBase<TagLanguageTextInfo>, ILocalizedText, ITagStateModel
    {
        /// <summary>
        /// 该类型语种号属性。
        /// </summary>
        public static readonly PropertyInfo<int> LanguageSNProperty =
            RegisterProperty<int>(c => c.LanguageSN);

        /// <summary>
        /// 语种号属性。
        /// </summary>
        public int LanguageSN
        {
            // Values go through CSLA's registered-property storage keyed by LanguageSNProperty
            // rather than a backing field, so SetProperty takes part in CSLA change tracking and
            // rule checks.
            get { return this.GetProperty(LanguageSNProperty); }
            set { this.SetProperty(LanguageSNProperty, value); }
        }

        /// <summary>
        /// 文字名称属性。
        /// </summary>
        public static readonly PropertyInfo<string> LanguageTextProperty =
            RegisterProperty<string>(c => c.LanguageText);

        /// <summary>
        /// 文字名称属性。
        /// </summary>
        public string LanguageText
        {
            get
            {
                return this.GetProperty(LanguageTextProperty);
            }

            set
            {
                this.SetProperty(LanguageTextProperty, value);
            }
        }

        /// <summary>
        /// 该类型字体属性。
        /// </summary>
        public static readonly PropertyInfo<FontInfo> FontInfoProperty =
            RegisterProperty<FontInfo>(c => c.FontInfo, RelationshipTypes.Child);

        /// <summary>
        /// 字体属性。
        /// </summary>
        public FontInfo FontInfo
        {
            get { return this.GetProperty(FontInfoProperty); }
            set { this.SetProperty(FontInfoProperty, value); }
        }

        /// <summary>
        /// 字体。
        /// </summary>
        IWritableFont ITagStateModel.FontInfo
        {
            // Returns the same FontInfo instance, so callers of the interface get a writable font
            // whose edits change this object's child.
            get { return FontInfo; }
        }

        /// <summary>
        /// 该类型标签横轴位置属性。
        /// </summary>
        public static readonly PropertyInfo<TagHorizontalPositionInfo> TagHorizontalPositionProperty =
            RegisterProperty<TagHorizontalPositionInfo>(c => c.TagHorizontalPosition, RelationshipTypes.Child);

        /// <summary>
        /// 标签横轴位置属性。
        /// </summary>
        public TagHorizontalPositionInfo TagHorizontalPosition
        {
            get { return this.GetProperty(TagHorizontalPositionProperty); }
            // The setter is private, so the position children are assigned only by this class's
            // create and fetch paths.
            private set { this.SetProperty(TagHorizontalPositionProperty, value); }
        }

        /// <summary>
        /// 标签横轴位置。
        /// </summary>
        ITagHorizontalPositionModel ITagStateModel.TagHorizontalPosition
        {
            get { return TagHorizontalPosition; }
        }

        /// <summary>
        /// 该类型标签纵轴位置属性。
        /// </summary>
        public static readonly PropertyInfo<TagVerticalPositionInfo> TagVerticalPositionProperty =
            RegisterProperty<TagVerticalPositionInfo>(c => c.TagVerticalPosition, RelationshipTypes.Child);

        /// <summary>
        /// 标签纵轴位置属性。
        /// </summary>
        public TagVerticalPositionInfo TagVerticalPosition
        {
            get { return this.GetProperty(TagVerticalPositionProperty); }
            private set { this.SetProperty(TagVerticalPositionProperty, value); }
        }

        /// <summary>
        /// 标签纵轴位置。
        /// </summary>
        ITagVerticalPositionModel ITagStateModel.TagVerticalPosition
        {
            get { return TagVerticalPosition; }
        }
        
        /// <summary>
        /// 创建一个新的子对象。
        /// </summary>
        /// <param name="languageId">语种Id号。</param>
        /// <param name="fontInfo">字体配置。</param>
        /// <returns>创建的子对象。</returns>
        public static TagLanguageTextInfo CreateAsChild(int languageId, IReadonlyFont fontInfo)
        {
            // Turns the read-only font into a FontInfo child first; because the result's type is
            // FontInfo, this call binds to the overload below rather than to itself.
            return CreateAsChild(languageId, FontInfo.CreateAsChild(fontInfo));
        }

        /// <summary>
        /// 创建一个新的子对象。
        /// </summary>
        /// <param name="languageSn">语种Id号。</param>
        /// <param name="fontInfo">字体配置。</param>
        /// <returns>创建的子对象。</returns>
        public static TagLanguageTextInfo CreateAsChild(int languageSn, FontInfo fontInfo)
        {
            // DataPortal.CreateChild routes the two arguments to the private Child_Create(int,
            // FontInfo) by matching their types.
            return DataPortal.CreateChild<TagLanguageTextInfo>(languageSn, fontInfo);
        }

        /// <summary>
        /// 创建一个新的子对象。
        /// </summary>
        /// <param name="languageSn">语种Id号。</param>
        /// <param name="fontInfo">字体配置。</param>
        [UsedImplicitly]
        [Obfuscation]
        private void Child_Create(int languageSn, FontInfo fontInfo)
        {
            if (fontInfo == null)
            {
                throw new ArgumentNullException("fontInfo");
            }

            // Language numbers start at 1, so 0 or a negative value such as the -1 default of the
            // parameterless create is rejected.
            if (languageSn <= 0)
            {
                throw new ArgumentException("语种号必须大于等于1。");
            }
            
            // The assignments run with property checks bypassed, so no setter runs its checks
            // against a half-built object.
            using (this.BypassPropertyChecks)
            {
                this.LanguageSN = languageSn;
                this.FontInfo = fontInfo;
                // Alignment is forced to Center on the supplied font object itself, replacing
                // whatever alignment it came with.
                this.FontInfo.Alignment = FontAlignment.Center;
                // Fresh position children are always created here rather than taken from
                // arguments; LanguageText is left unset on this path.
                this.TagHorizontalPosition = TagHorizontalPositionInfo.CreateAsChild();
                this.TagVerticalPosition = TagVerticalPositionInfo.CreateAsChild();
            }

            // This calls the base class's Child_Create, not this class's override, so the
            // parameterless defaults below (LanguageSN -1 and a new font) are not applied on this
            // path.
            base.Child_Create();
        }

        /// <summary>
        /// 创建一个新的子对象。
        /// </summary>
        protected override void Child_Create()
        {
            using (this.BypassPropertyChecks)
            {
                // -1 lies outside the range of 1 and above that the other create path accepts.
                this.LanguageSN = -1;
                this.FontInfo = FontInfo.CreateAsChild();
                // Unlike the other create path, the font is built from scratch here, so
                // monospacing is switched off explicitly along with the centering.
                this.FontInfo.IsMonospaced = false;
                this.FontInfo.Alignment = FontAlignment.Center;
                this.TagHorizontalPosition = TagHorizontalPositionInfo.CreateAsChild();
                this.TagVerticalPosition = TagVerticalPositionInfo.CreateAsChild();
            }

            base.Child_Create();
        }

        /// <summary>
        /// ILocalizedText reads the id and text straight from LanguageSN and LanguageText, so both
        /// views always show the same values without a copy.
        /// </summary>
        int ILocalizedText.LanguageId
        {
            get { return this.LanguageSN; }
        }

        string ILocalizedText.Text
        {
            get
            {
                return this.LanguageText;
            }

            set
            {
                // Writing through the interface goes through the LanguageText setter, with the
                // same tracking as a direct assignment.
                this.LanguageText = value;
            }
        }
        
        /// <summary>
        /// 将Dto对象的数据转移到当前对象。
        /// </summary>
        /// <param name="tagLanguageTextInfoDto">Dto对象。</param>
        /// <returns>转移的当前对象。</returns>
        public static TagLanguageTextInfo FetchAsChild(TagLanguageTextInfoDto tagLanguageTextInfoDto)
        {
            // DataPortal.FetchChild hands the DTO to the private Child_Fetch below.
            return DataPortal.FetchChild<TagLanguageTextInfo>(tagLanguageTextInfoDto);
        }

        /// <summary>
        /// 将Dto对象的数据转移到当前对象。
        /// </summary>
        /// <param name="tagLanguageTextInfoDto">Dto对象。</param>
        [UsedImplicitly]
        [Obfuscation]
        private void Child_Fetch(TagLanguageTextInfoDto tagLanguageTextInfoDto)
        {
            if (tagLanguageTextInfoDto == null)
            {
                throw new ArgumentNullException("tagLanguageTextInfoDto");
            }

            using (this.BypassPropertyChecks)
            {
                // Scalar fields are copied unconditionally, so a null LanguageText in the DTO
                // becomes null here.
                this.LanguageSN = tagLanguageTextInfoDto.LanguageSN;
                this.LanguageText = tagLanguageTextInfoDto.LanguageText;

                // Each child is fetched only when the DTO carries it; a missing one leaves the
                // property unassigned, and Save later skips it.
                if (tagLanguageTextInfoDto.FontInfo != null)
                {
                    this.FontInfo = FontInfo.FetchAsChild(tagLanguageTextInfoDto.FontInfo);
                }

                if (tagLanguageTextInfoDto.TagHorizontalPosition != null)
                {
                    this.TagHorizontalPosition = TagHorizontalPositionInfo.FetchAsChild(tagLanguageTextInfoDto.TagHorizontalPosition);
                }

                if (tagLanguageTextInfoDto.TagVerticalPosition != null)
                {
                    this.TagVerticalPosition = TagVerticalPositionInfo.FetchAsChild(tagLanguageTextInfoDto.TagVerticalPosition);
                }
            }
        }        

        /// <summary>
        /// 将对象保存到Dto对象。
        /// </summary>
        /// <param name="tagLanguageTextInfoDto">需要填入的Dto对象。</param>
        public void Save(TagLanguageTextInfoDto tagLanguageTextInfoDto)
        {
            if (tagLanguageTextInfoDto == null)
            {
                throw new ArgumentNullException("tagLanguageTextInfoDto");
            }

            // Scalar fields overwrite the DTO's values, while child DTOs are reused when present
            // and created only when absent, so a partly filled DTO can be passed in.
            tagLanguageTextInfoDto.LanguageSN = this.LanguageSN;
            tagLanguageTextInfoDto.LanguageText = this.LanguageText;

            // A null child on this object leaves the matching DTO member unchanged, whatever it
            // held before.
            if (this.FontInfo != null)
            {
                if (tagLanguageTextInfoDto.FontInfo == null)
                {
                    tagLanguageTextInfoDto.FontInfo = new FontInfoDto();
                }

                this.FontInfo.Save(tagLanguageTextInfoDto.FontInfo);
            }

            if (this.TagHorizontalPosition != null)
            {
                if (tagLanguageTextInfoDto.TagHorizontalPosition == null)
                {
                    tagLanguageTextInfoDto.TagHorizontalPosition = new  TagHorizontalPositionInfoDto();
                }

                this.TagHorizontalPosition.Save(tagLanguageTextInfoDto.TagHorizontalPosition);
            }

            if (this.TagVerticalPosition != null)
            {
                if (tagLanguageTextInfoDto.TagVerticalPosition == null)
                {
                    tagLanguageTextInfoDto.TagVerticalPosition = new TagVerticalPositionInfoDto();
                }

                this.TagVerticalPosition.Save(tagLanguageTextInfoDto.TagVerticalPosition);
            }
        }
    }
}
