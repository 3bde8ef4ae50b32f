/*
 * Models one font template: a serial number, a user-facing name, font type, font family, size,
 * style flags and color, plus a generated summary text. Each property setter except SN's and the
 * summary's own ends by assigning DisplayFontDescription. That setter discards the value it
 * receives and rebuilds the summary from the current FontDescription, FontType, FontName, FontSize
 * and style flags, so the summary follows whichever property changed last. Instances come from
 * CreateAsChild or FetchAsChild through the CSLA data portal and go back to a DTO through Save. A
 * lambda rule checks that the font exists, but only while the template is referenced in the
 * project, and it reruns whenever that reference state changes.
 */
using System;
using System.Reflection;
using FenviDor.Hmi.Font;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Hmi.Project;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Services;
using FenviDor.Utility;
using ICSharpCode.Core;

namespace FenviDor.HMI
{
    [Serializable]
    public class FontTemplateInfo : XmlModelBase<FontTemplateInfo>, ILocationDescriptor, IFontTemplateModel
    {
        #region 成员属性
        #region SN 属性
        /// <summary>
        /// 序号
        /// </summary>
        public int SN
        {
            get { return GetProperty(SNProperty); }
            set { SetProperty(SNProperty, value); }
        }

        /// <summary>
        /// FontDescription falls back to a name built from SN, so SN must already hold its value
        /// before FontDescription is assigned.
        /// </summary>
        public static readonly PropertyInfo<int> SNProperty = RegisterProperty<int>(c => c.SN);
        #endregion

        #region DisplayFontDescription 属性
        /// <summary>
        /// DisplayFontDescription 属性
        /// </summary>
        public string DisplayFontDescription
        {
            get { return GetProperty(DisplayFontDescriptionProperty); }
            set
            {
                // The incoming value is never used; the summary is always rebuilt. Format
                // arguments are: {0} the description; {1} one of two type labels, chosen by
                // whether FontType is Vector; {2} the display name of FontName; {3} the size; {4}
                // to {6} a space plus a style label for each flag that is set, or an empty string.
                // For example, with only IsBold true, {4} gets a space and its label while {5} and
                // {6} add nothing.
                var str =
                    string.Format(
                        StringParser.Parse("${res:FenviDor.HMI.FontTemplateInfo_DisplayFontDescription}"),
                        FontDescription,
                        FontType == FontType.Vector
                            ? StringParser.Parse("${res:FenviDor.HMI.FontTemplateInfo_DisplayFontDescription1}")
                            : StringParser.Parse("${res:FenviDor.HMI.FontTemplateInfo_DisplayFontDescription2}"),
                        FontNameCollection.GetFontDisplayName(FontName),
                        FontSize,
                        IsBold ? " " + StringParser.Parse("${res:FenviDor.HMI.FontTemplateInfo_DisplayFontDescription3}") : "",
                        IsItalic ? " " + StringParser.Parse("${res:FenviDor.HMI.FontTemplateInfo_DisplayFontDescription4}") : "",
                        IsUnderline ? " " + StringParser.Parse("${res:FenviDor.HMI.FontTemplateInfo_DisplayFontDescription5}") : "");

                SetProperty(DisplayFontDescriptionProperty, str);
            }
        }

        public static readonly PropertyInfo<string> DisplayFontDescriptionProperty =
            RegisterProperty<string>(c => c.DisplayFontDescription);
        #endregion

        #region FontDescription 属性
        /// <summary>
        /// FontDescription 属性
        /// </summary>
        public string FontDescription
        {
            get { return GetProperty(FontDescriptionProperty); }
            set
            {
                var str = value;

                // Null, empty or whitespace-only names are replaced by a resource label followed
                // by SN. With SN 3, an empty value becomes that label plus "3", so the stored text
                // can differ from the value passed in.
                if (string.IsNullOrWhiteSpace(str))
                {
                    str = StringParser.Parse("${res:FenviDor.HMI.FontTemplateConfigViewModel_Font}") + Convert.ToString(SN);
                }

                SetProperty(FontDescriptionProperty, str);

                // Only triggers the summary rebuild; DisplayFontDescription's setter ignores this
                // argument.
                DisplayFontDescription = Convert.ToString(value);
            }
        }

        public static readonly PropertyInfo<string> FontDescriptionProperty = RegisterProperty<string>(c => c.FontDescription);
        #endregion

        #region FontType 属性
        /// <summary>
        /// FontType 属性
        /// </summary>
        public FontType FontType
        {
            get { return GetProperty(FontTypeProperty); }
            set
            {
                SetProperty(FontTypeProperty, value);
                // As in the setters below, this assignment only refreshes the summary from the
                // current properties.
                DisplayFontDescription = Convert.ToString(value);
            }
        }

        public static readonly PropertyInfo<FontType> FontTypeProperty = RegisterProperty<FontType>(c => c.FontType);
        #endregion

        #region FontName 属性
        /// <summary>
        /// FontName 属性
        /// </summary>
        public string FontName
        {
            get { return GetProperty(FontNameProperty); }
            set
            {
                SetProperty(FontNameProperty, value);
                DisplayFontDescription = Convert.ToString(value);
            }
        }
        public static readonly PropertyInfo<string> FontNameProperty = RegisterProperty<string>(c => c.FontName);

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // The rule returns without a result while the template is not referenced. For a
            // referenced template it asks the project's font file service whether FontName is
            // available. A miss adds a warning, not an error, that names the font family and the
            // service's default font display name.
            BusinessRules.AddRule(
                new Lambda(
                    FontNameProperty,
                    c =>
                    {
                        var info = c.Target as FontTemplateInfo;
                        // Any target other than a FontTemplateInfo throws ArgumentNullException
                        // here.
                        if (info == null)
                        {
                            throw new ArgumentNullException("info");
                        }

                        if (!info.IsReferenced)
                            return;

                        IFontFileService fontFileService = info.ProjectContext.Services.FontFileService;
                        if (!fontFileService.IsFontAvailable(info.FontName))
                        {
                            c.AddWarningResult(FontNameProperty, string.Format(StringParser.Parse("${res:FenviDor.Models.HMI.FontInfo.UnAvaiableFont}"), FontHelper.GetFontFamilyName(info.FontName), fontFileService.DefaultFontDisplayName));
                        }
                    }
                    ));
        }

        #endregion

        #region FontSize 属性
        /// <summary>
        /// FontSize 属性
        /// </summary>
        public double FontSize
        {
            get { return GetProperty(FontSizeProperty); }
            set
            {
                SetProperty(FontSizeProperty, value);
                DisplayFontDescription = Convert.ToString(value);
            }
        }

        public static readonly PropertyInfo<double> FontSizeProperty = RegisterProperty<double>(c => c.FontSize);
        #endregion

        #region IsBold 属性
        /// <summary>
        /// IsBold 属性
        /// </summary>
        public bool IsBold
        {
            get { return GetProperty(IsBoldProperty); }
            set
            {
                SetProperty(IsBoldProperty, value);
                DisplayFontDescription = Convert.ToString(value);
            }
        }

        public static readonly PropertyInfo<bool> IsBoldProperty = RegisterProperty<bool>(c => c.IsBold);
        #endregion

        #region IsItalic 属性
        /// <summary>
        /// IsItalic 属性
        /// </summary>
        public bool IsItalic
        {
            get { return GetProperty(IsItalicProperty); }
            set
            {
                SetProperty(IsItalicProperty, value);
                DisplayFontDescription = Convert.ToString(value);
            }
        }

        public static readonly PropertyInfo<bool> IsItalicProperty = RegisterProperty<bool>(c => c.IsItalic);
        #endregion

        #region IsUnderline 属性
        /// <summary>
        /// IsUnderline 属性
        /// </summary>
        public bool IsUnderline
        {
            get { return GetProperty(IsUnderlineProperty); }
            set
            {
                SetProperty(IsUnderlineProperty, value);
                DisplayFontDescription = Convert.ToString(value);
            }
        }

        public static readonly PropertyInfo<bool> IsUnderlineProperty = RegisterProperty<bool>(c => c.IsUnderline);
        #endregion

        #region FontColor 属性
        /// <summary>
        /// FontColor 属性
        /// </summary>
        public string FontColor
        {
            get { return GetProperty(FontColorProperty); }
            set
            {
                SetProperty(FontColorProperty, value);
                // FontColor is not part of the summary text, but changing it still rebuilds the
                // summary.
                DisplayFontDescription = Convert.ToString(value);
            }
        }

        public static readonly PropertyInfo<string> FontColorProperty = RegisterProperty<string>(c => c.FontColor);
        #endregion

        public string FontDisplayName
        {
            // Computed from FontName on every read; it has no registered property and no stored
            // value.
            get
            {
                return FontNameCollection.GetFontDisplayName(FontName);
            }
        }

        #endregion

        #region 构造方法

        /// <summary>
        /// 初始化 FontTemplateInfo 类新实例。
        /// </summary>
        private FontTemplateInfo()
        {
        }

        #endregion

        #region Create methods

        /// <summary>
        /// 以子对象方式创建FontTemplateInfo对象
        /// </summary>
        public static FontTemplateInfo CreateAsChild(int sn, string fontDescription, FontType fontType, string fontName, double fontSize, bool isBold, bool isItalic, bool isUnderline, string fontColor)
        {
            // The arguments go through the data portal to the private Child_Create below, in the
            // same order.
            return DataPortal.CreateChild<FontTemplateInfo>(sn, fontDescription, fontType, fontName, fontSize, isBold, isItalic, isUnderline, fontColor);
        }

        [UsedImplicitly, Obfuscation]
        private void Child_Create(int sn, string fontDescription, FontType fontType, string fontName, double fontSize, bool isBold, bool isItalic, bool isUnderline, string fontColor)
        {
            // Checks are bypassed while the values are copied in. SN is set before FontDescription
            // so that an empty description gets the right number. Each later setter rebuilds the
            // summary, so after the block it reflects every value.
            using (BypassPropertyChecks)
            {
                FontName = fontName;
                SN = sn;
                FontDescription = fontDescription;
                FontType = fontType;
                FontSize = fontSize;
                IsBold = isBold;
                IsItalic = isItalic;
                IsUnderline = isUnderline;
                FontColor = fontColor;
            }

            base.Child_Create();
        }

        #endregion

        string ILocationDescriptor.Location
        {
            get { return StringParser.Parse("${res:字体模板}"); }
        }

        protected override void OnReferenced(IHmiProject projectContext)
        {
            // Reruns the FontName rule now that the template is referenced, so a missing font
            // shows its warning.
            base.OnReferenced(projectContext);
            //如果设置了字体名,则去检查文件是文件存在
            BusinessRules.CheckRules(FontNameProperty);
        }

        protected override void OnUnReferenced()
        {
            base.OnUnReferenced();
            // Reruns the rule after the reference is dropped; the rule then returns early and adds
            // no warning.
            BusinessRules.CheckRules(FontNameProperty);
        }

        #region Fetch methods

        public static FontTemplateInfo FetchAsChild(FontTemplateInfoDto fontTemplateInfoDto)
        {
            return DataPortal.FetchChild<FontTemplateInfo>(fontTemplateInfoDto);
        }

        [Obfuscation, UsedImplicitly]
        private void Child_Fetch(FontTemplateInfoDto fontTemplateInfoDto)
        {
            if (fontTemplateInfoDto == null)
            {
                throw new ArgumentNullException("fontTemplateInfoDto");
            }

            using (BypassPropertyChecks)
            {
                SN = fontTemplateInfoDto.SN;
                // The DTO's summary is never stored: the setter ignores its value, and each setter
                // below rebuilds the summary from the loaded properties.
                DisplayFontDescription = fontTemplateInfoDto.DisplayFontDescription;
                // SN is already loaded, so an empty description in the file becomes the SN-based
                // default name.
                FontDescription = fontTemplateInfoDto.FontDescription;
                FontType = fontTemplateInfoDto.FontType.FromDto();
                FontName = fontTemplateInfoDto.FontName;
                FontSize = fontTemplateInfoDto.FontSize;
                IsBold = fontTemplateInfoDto.IsBold;
                IsItalic = fontTemplateInfoDto.IsItalic;
                IsUnderline = fontTemplateInfoDto.IsUnderline;
                FontColor = fontTemplateInfoDto.FontColor;
            }
        }

        #endregion

        #region Save methods

        public void Save(FontTemplateInfoDto fontTemplateInfoDto)
        {
            if (fontTemplateInfoDto == null)
            {
                throw new ArgumentNullException("fontTemplateInfoDto");
            }

            fontTemplateInfoDto.SN = SN;
            // The rebuilt summary is written out along with every field it was made from; FontType
            // is converted with ToDto.
            fontTemplateInfoDto.DisplayFontDescription = DisplayFontDescription;
            fontTemplateInfoDto.FontDescription = FontDescription;
            fontTemplateInfoDto.FontType = FontType.ToDto();
            fontTemplateInfoDto.FontName = FontName;
            fontTemplateInfoDto.FontSize = FontSize;
            fontTemplateInfoDto.IsBold = IsBold;
            fontTemplateInfoDto.IsItalic = IsItalic;
            fontTemplateInfoDto.IsUnderline = IsUnderline;
            fontTemplateInfoDto.FontColor = FontColor;
        }
        #endregion
    }
}
