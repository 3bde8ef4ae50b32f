/*
 * Holds one text per language for a single-selector part, together with the font used to draw it,
 * and keeps a list of these entries that is loaded from and written back to DTOs. Each entry is
 * built through the CSLA data portal: the static CreateAsChild and FetchAsChild methods hand their
 * arguments to DataPortal, which calls the matching private Child_Create or Child_Fetch to fill
 * the properties. Save copies an entry into a DTO the caller supplies, and the list's Save turns
 * every entry into a fresh DTO appended to the caller's collection. The list also builds entries
 * from language configuration items and finds an entry by its language number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;
using FenviDor.Model;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.SingleSelectorPart {
    /// <summary>
    /// FontInfo is registered with RelationshipTypes.Child, so CSLA treats the font as a child
    /// object of this entry rather than a plain value.
    /// </summary>
    [Serializable]
    public class SingleSelectorLanguageTextInfo : XmlModelBase<SingleSelectorLanguageTextInfo>,

        Hmi.Components.Parts.SingleSelectorPart.ISingleSelectorLanguageTextModel
    {

        #region 属性


        /// <summary>
        /// Language number of this text; the creators that take arguments require it to be at least
        /// 1, while the parameterless creation leaves it at -1.
        /// </summary>
        public static readonly PropertyInfo<int> LanguageSNProperty =
            RegisterProperty<int>(c => c.LanguageSN);

        public int LanguageSN { get { return GetProperty(LanguageSNProperty); } set { SetProperty(LanguageSNProperty, value); } }

        /// <summary>
        /// 语种化字符串
        /// </summary>
        public static readonly PropertyInfo<string> LanguageTextProperty =
            RegisterProperty<string>(c => c.LanguageText);

        public string LanguageText { get { return GetProperty(LanguageTextProperty); } set { SetProperty(LanguageTextProperty, value); } }

        /// <summary>
        /// 当前项字符串字体参数
        /// </summary>
        public static readonly PropertyInfo<FontInfo> FontInfoProperty =
            RegisterProperty<FontInfo>(c => c.FontInfo, RelationshipTypes.Child);

        public FontInfo FontInfo { get { return GetProperty(FontInfoProperty); } set { SetProperty(FontInfoProperty, value); } }
        /// <summary>
        /// Explicit interface implementation that returns the same FontInfo object, exposed through
        /// the interface as IWritableFont.
        /// </summary>
        IWritableFont Hmi.Components.Parts.SingleSelectorPart.ISingleSelectorLanguageTextModel.FontInfo { get { return FontInfo; } }

        #endregion

        /// <summary>
        /// Builds a FontInfo child from the read-only font and passes it to the FontInfo overload
        /// below.
        /// </summary>
        public static SingleSelectorLanguageTextInfo CreateAsChild(int languageId, IReadonlyFont fontInfo)
        {
            return CreateAsChild(languageId, FontInfo.CreateAsChild(fontInfo));
        }

        public static SingleSelectorLanguageTextInfo CreateAsChild(int languageSn, FontInfo fontInfo)
        {
            // DataPortal.CreateChild runs the private Child_Create(int, FontInfo) below with these
            // two arguments.
            return DataPortal.CreateChild<SingleSelectorLanguageTextInfo>(languageSn, fontInfo);
        }

        [Obfuscation]
        [UsedImplicitly]
        private void Child_Create(int languageSn, FontInfo fontInfo)
        {
            // Checks run before any property is set. A language number of 0 or less throws, so 0
            // is rejected and 1 is accepted.
            if (fontInfo == null)
                throw new ArgumentNullException("fontInfo");
            if (languageSn <= 0)
                throw new ArgumentException("语种号必须大于等于1。");
            // BypassPropertyChecks lets the setters assign values without the usual CSLA rule and
            // authorization checks while the object is being built.
            using (BypassPropertyChecks)
            {
                LanguageSN = languageSn;
                FontInfo = fontInfo;
                // Alignment is forced to Left on the stored font object, whatever alignment the
                // source font carried. Because the same object is stored, a caller holding that
                // FontInfo sees the change too.
                FontInfo.Alignment = FenviDor.Hmi.Font.FontAlignment.Left;
            }
            base.Child_Create();
        }

        public static SingleSelectorLanguageTextInfo CreateAsChild(int languageSn, IFontInfo fontInfo, string languageText)
        {
            // DataPortal dispatches to the three-parameter Child_Create. Unlike the other
            // creators, this one also sets LanguageText, and a null text is stored as is.
            return DataPortal.CreateChild<SingleSelectorLanguageTextInfo>(languageSn, fontInfo, languageText);
        }

        [Obfuscation]
        [UsedImplicitly]
        private void Child_Create(int languageSn, FontInfo fontInfo, string languageText)
        {
            if (fontInfo == null)
                throw new ArgumentNullException("fontInfo");
            if (languageSn <= 0)
                throw new ArgumentException("语种号必须大于等于1。");
            using (BypassPropertyChecks)
            {
                LanguageSN = languageSn;
                FontInfo = fontInfo;
                FontInfo.Alignment = FenviDor.Hmi.Font.FontAlignment.Left;
                LanguageText = languageText;
            }
            base.Child_Create();
        }
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                // -1 marks an entry with no language assigned yet. It is a value the
                // argument-taking creators reject, so it cannot collide with a real language
                // number.
                LanguageSN = -1;
                // A default font is created so that a blank entry does not start with FontInfo
                // unset.
                FontInfo = FontInfo.CreateAsChild();
            }
            base.Child_Create();
        }

        public static SingleSelectorLanguageTextInfo FetchAsChild(SingleSelectorLanguageTextInfoDto singleSelectorLanguageTextInfoDto)
        {
            return DataPortal.FetchChild<SingleSelectorLanguageTextInfo>(singleSelectorLanguageTextInfoDto);
        }

        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(SingleSelectorLanguageTextInfoDto singleSelectorLanguageTextInfoDto)
        {
            if (singleSelectorLanguageTextInfoDto == null)
                throw new ArgumentNullException("singleSelectorLanguageTextInfoDto");
            using (BypassPropertyChecks)
            {
                // Values come straight from the DTO without the languageSn > 0 check the creators
                // apply, so stored data with 0 or -1 loads unchanged.
                LanguageSN = singleSelectorLanguageTextInfoDto.LanguageSN;
                LanguageText = singleSelectorLanguageTextInfoDto.LanguageText;
                // When the DTO carries no font, this method assigns no FontInfo.
                if (singleSelectorLanguageTextInfoDto.FontInfo != null)
                    FontInfo = FontInfo.FetchAsChild(singleSelectorLanguageTextInfoDto.FontInfo);
            }
        }

        /// <summary>
        /// Writes into a DTO the caller owns rather than returning a new one; LanguageSN and
        /// LanguageText are always overwritten.
        /// </summary>
        public void Save(SingleSelectorLanguageTextInfoDto singleSelectorLanguageTextInfoDto)
        {
            if (singleSelectorLanguageTextInfoDto == null)
                throw new ArgumentNullException("singleSelectorLanguageTextInfoDto");
            singleSelectorLanguageTextInfoDto.LanguageSN = LanguageSN;
            singleSelectorLanguageTextInfoDto.LanguageText = LanguageText;
            // The font is written only if one is set. A missing DTO font object is created first,
            // while an existing one is reused and filled in place. With FontInfo null, whatever
            // font the DTO already held is left untouched.
            if (FontInfo != null)
            {
                if (singleSelectorLanguageTextInfoDto.FontInfo == null)
                    singleSelectorLanguageTextInfoDto.FontInfo = new FontInfoDto();
                FontInfo.Save(singleSelectorLanguageTextInfoDto.FontInfo);
            }
        }
    }

    [Serializable]
    public class SingleSelectorLanguageTextInfoCollection : XmlModelList<SingleSelectorLanguageTextInfoCollection, SingleSelectorLanguageTextInfo>
    {
        /// <summary>
        /// The constructor is private, so instances come from the static factories through the data
        /// portal.
        /// </summary>
        private SingleSelectorLanguageTextInfoCollection() { }

        public static SingleSelectorLanguageTextInfoCollection CreateAsChild()
        {
            return DataPortal.CreateChild<SingleSelectorLanguageTextInfoCollection>();
        }

        public static SingleSelectorLanguageTextInfoCollection FetchAsChild(
            IEnumerable<SingleSelectorLanguageTextInfoDto> singleSelectorLanguageTextInfoDtoList)
        {
            return DataPortal.FetchChild<SingleSelectorLanguageTextInfoCollection>(singleSelectorLanguageTextInfoDtoList);
        }

        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(IEnumerable<SingleSelectorLanguageTextInfoDto> singleSelectorLanguageTextInfoDtoList)
        {
            if (singleSelectorLanguageTextInfoDtoList == null)
                throw new ArgumentNullException("singleSelectorLanguageTextInfoDtoList");
            // Entries are added in the order of the DTO sequence, each built by the entry's own
            // FetchAsChild; an empty sequence gives an empty list.
            foreach (var dto in singleSelectorLanguageTextInfoDtoList)
                Add(SingleSelectorLanguageTextInfo.FetchAsChild(dto));
        }

        public void Save(ICollection<SingleSelectorLanguageTextInfoDto> singleSelectorLanguageTextInfoDtoList)
        {
            if (singleSelectorLanguageTextInfoDtoList == null)
                throw new ArgumentNullException("singleSelectorLanguageTextInfoDtoList");
            // The target list is not cleared: one new DTO per entry is appended after anything
            // already there, in list order.
            foreach (var info in this)
            {
                var dto = new SingleSelectorLanguageTextInfoDto();
                info.Save(dto);
                singleSelectorLanguageTextInfoDtoList.Add(dto);
            }
        }

        /// <summary>
        /// 添加一个新的语种项，并使用推荐的默认值进行初始化。
        /// </summary>
        /// <returns>语种信息</returns>
        [NotNull]
        public SingleSelectorLanguageTextInfo Add([NotNull]IReadonlyLanguageConfigItem languageConfig)
        {
            // Appending is the same as inserting at index Count, so Add and Insert share one
            // creation path.
            return Insert(Count, languageConfig);
        }

        /// <summary>
        /// 在指定位置插入一个新的语种项，并使用推荐的默认值进行初始化。
        /// </summary>
        /// <returns>语种信息</returns>
        [NotNull]
        public SingleSelectorLanguageTextInfo Insert(int index, [NotNull]IReadonlyLanguageConfigItem languageConfig)
        {
            if (languageConfig == null)
                throw new ArgumentNullException("languageConfig");
            // The configuration's Id becomes the language number and its font goes through the
            // read-only font overload, so a configuration Id of 0 or less makes creation throw.
            var singleSelectorLanguageText = SingleSelectorLanguageTextInfo.CreateAsChild(languageConfig.Id, languageConfig.Font);
            // This calls the list's own Insert(int, item) overload, not this method, because the
            // second argument is an entry rather than a configuration item.
            Insert(index, singleSelectorLanguageText);
            return singleSelectorLanguageText;
        }

        /// <summary>
        /// 添加一个新的语种项。
        /// </summary>
        /// <param name="languageSn">语种号</param>
        /// <param name="fontInfo">字符串字体信息</param>
        /// <param name="languageText">语种化字符串</param>
        /// <returns>语种信息</returns>
        [NotNull]
        public SingleSelectorLanguageTextInfo AddNewItem(int languageSn, [NotNull]IFontInfo fontInfo, string languageText)
        {
            if (fontInfo == null)
                throw new ArgumentNullException("fontInfo");
            // The caller's font and text go straight into the new entry, which is appended at the
            // end of the list.
            var singleSelectorLanguageText = SingleSelectorLanguageTextInfo.CreateAsChild(languageSn, fontInfo, languageText);
            Add(singleSelectorLanguageText);
            return singleSelectorLanguageText;
        }

        /// <summary>
        /// 查找语种Id为指定的Id的语种项，返回结果可能为空。
        /// </summary>
        /// <param name="languageId">语言Id</param>
        /// <returns>指定语种的语言项，可能为null</returns>
        [CanBeNull]
        public SingleSelectorLanguageTextInfo TryGetItemById(int languageId)
        {
            // The id is validated first, so an invalid id throws instead of returning null.
            LanguageIdConstraint.CheckLanguageIdArgument(languageId, "languageId");
            // SingleOrDefault returns null when no entry has this language number, and throws
            // InvalidOperationException when two or more do, for example if AddNewItem was called
            // twice with the same languageSn.
            return Items.SingleOrDefault(t => t.LanguageSN == languageId);
        }
    }
}
