/*
 * Holds one language's title-bar text: a language number, the label text and a child font object,
 * all created through the CSLA child data portal. CreateAsChild leads to Child_Create, which makes
 * a new font child. FetchAsChild leads to Child_Fetch, which copies the DTO fields and then
 * fetches or creates the font. Save writes the values back into a DTO that the caller supplies.
 * FontInfo is registered with a child relationship, so CSLA includes the font's dirty and validity
 * state in this object's state.
 */
namespace FenviDor.Models.HMI {
    using System;
    using System.Linq.Expressions;
    using FenviDor.Hmi;
    using Csla;
    using FenviDor.Model;
    using FenviDor.Hmi.Project;
    using ICSharpCode.Core;

    /// <summary>
    /// 标题栏设置内容信息
    /// </summary>
    [Serializable]
    public class TitleSettingContentInfo : XmlModelBase<TitleSettingContentInfo>, ITitleSettingContentModel
    {
        #region 公共属性

        /// <summary>
        /// 语言的唯一标识
        /// </summary>
        public int LanguageSN
        {
            get
            {
                return GetProperty(LanguageSNProperty);
            }
            set
            {
                SetProperty(LanguageSNProperty, value);
            }
        }

        /// <summary>
        /// 标签内容
        /// </summary>
        public string LabelContent
        {
            get
            {
                return GetProperty(LabelContentProperty);
            }
            set
            {
                SetProperty(LabelContentProperty, value);
            }
        }

        /// <summary>
        /// 字体信息
        /// </summary>
        public FontInfo FontInfo
        {
            get
            {
                return GetProperty(FontInfoProperty);
            }
            private set
            {
                SetProperty(FontInfoProperty, value);
            }
        }

        /// <summary>
        /// Callers that use ITitleSettingContentModel get the same font object, typed as
        /// IFontModel. They cannot replace it, because the FontInfo setter is private.
        /// </summary>
        IFontModel ITitleSettingContentModel.FontInfo { get { return FontInfo; } }

        #endregion

        #region 构造器
        /// <summary>
        /// The constructor is private, so instances come only from the data portal through
        /// CreateAsChild or FetchAsChild.
        /// </summary>
        private TitleSettingContentInfo()
        { }

        /// <summary>
        /// 创建作为子的对象。
        /// </summary>
        /// <returns>指定类型的对象。</returns>
        public static TitleSettingContentInfo CreateAsChild()
        {
            return DataPortal.CreateChild<TitleSettingContentInfo>();
        }

        #endregion

        #region 数据门户

        #region Create

        /// <summary>
        /// 执行对象的初始化。
        /// </summary>
        protected override void Child_Create()
        {
            // BypassPropertyChecks lets the private setter assign without running authorization or
            // business rules during initialization. The font starts as a new child, so FontInfo is
            // not null after a create.
            using (BypassPropertyChecks)
            {
                FontInfo = FontInfo.CreateAsChild();
            }
            /* 调用基类的 Create 方法 */
            base.Child_Create();
        }

        #endregion

        #region Fetch
        /// <summary>
        /// 取回对象数据。
        /// </summary>
        /// <param name="titleSettingContentInfoDto">标题栏设置内容信息Dto</param>
        /// <returns>标题栏设置内容信息。</returns>
        public static TitleSettingContentInfo FetchAsChild(TitleSettingContentInfoDto titleSettingContentInfoDto)
        {
            return DataPortal.FetchChild<TitleSettingContentInfo>(titleSettingContentInfoDto);
        }

        /// <summary>
        /// 取回对象数据。
        /// </summary>
        /// <param name="titleSettingContentInfoDto">标题栏设置内容信息Dto</param>
        [System.Reflection.Obfuscation]
        private void Child_Fetch(TitleSettingContentInfoDto titleSettingContentInfoDto)
        {
            // A null DTO is rejected before any property is touched, so no half-loaded object
            // results.
            if (titleSettingContentInfoDto == null)throw new System.ArgumentNullException("titleSettingContentInfoDto");
            using (BypassPropertyChecks)
            {
                // The DTO values are copied as they are; for example, a null LabelContent in the
                // DTO stays null here.
                LanguageSN = titleSettingContentInfoDto.LanguageSN;
               LabelContent = titleSettingContentInfoDto.LabelContent;

                // When the DTO has no font, a new font child is created as Child_Create does, so
                // FontInfo is never null after a fetch.
                if (titleSettingContentInfoDto.FontInfo!= null)
                {
                    FontInfo = FontInfo.FetchAsChild(titleSettingContentInfoDto.FontInfo);
                }
                else
                {
                    FontInfo = FontInfo.CreateAsChild();
                }
            }
        }
        #endregion

        #region Save
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="titleSettingContentInfoDto">标题栏设置内容信息Dto</param>
        public void Save(TitleSettingContentInfoDto titleSettingContentInfoDto)
        {
            if (titleSettingContentInfoDto == null)throw new System.ArgumentNullException("titleSettingContentInfoDto");
            titleSettingContentInfoDto.LanguageSN = LanguageSN;
			titleSettingContentInfoDto.LabelContent = LabelContent;
			// The font is written only when this object has one. If the target DTO has no font
			// DTO, one is created first so that FontInfo.Save always has a target. An existing
			// font DTO is filled in place.
			if (this.FontInfo != null)
            {
                if (titleSettingContentInfoDto.FontInfo == null) titleSettingContentInfoDto.FontInfo = new FontInfoDto();
                this.FontInfo.Save(titleSettingContentInfoDto.FontInfo);
            }
        }
		#endregion
		
        #endregion

        #region 属性定义 标题栏设置内容信息
        /// <summary>
        /// 语言的唯一标识
        /// </summary>
		public static readonly PropertyInfo<int> LanguageSNProperty = RegisterProperty<int>(c => c.LanguageSN);
        /// <summary>
        /// 标签内容
        /// </summary>
		public static readonly PropertyInfo<string> LabelContentProperty = RegisterProperty<string>(c => c.LabelContent);
        /// <summary>
        /// 字体信息
        /// </summary>
		public static readonly PropertyInfo<FontInfo> FontInfoProperty = RegisterProperty<FontInfo>(c => c.FontInfo,relationship: RelationshipTypes.Child);
        
        #endregion
    }
}
