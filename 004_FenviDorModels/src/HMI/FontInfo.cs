/*
 * Holds the text-style settings of an HMI font as CSLA managed properties and moves them between
 * this object, other font interfaces, loose parameter lists and FontInfoDto. Instances come only
 * from the CreateAsChild and FetchAsChild factories, which reach the matching Child_Create or
 * Child_Fetch through the child data portal. A FontName rule warns when the object is referenced
 * in a project and that project's font file service reports the font unavailable. The reference
 * hooks rerun that rule. SaveTo stamps Version 1 on the DTO, and the DTO fetch reads that version
 * to decide whether to replace a legacy font name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;
using ICSharpCode.Core;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Reference;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Reference;
using FenviDor.Services;
using FenviDor.Utility;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// CSLA clones and moves business objects by serializing them, so this attribute is needed by
    /// the Clone calls below and by the data portal.
    /// </summary>
    [Serializable]
    public class FontInfo : XmlModelBase<FontInfo>, IEditableFontInfo, IFontModel
    {
        #region Properties

        #region FontType

        /// <summary>
        /// Each property is registered once here. SetProperty in a setter marks the object dirty
        /// and runs that property's rules; LoadProperty, used by the factories, stores the value
        /// without doing either.
        /// </summary>
        public static readonly PropertyInfo<FontType> FontTypeProperty = RegisterProperty<FontType>(c => c.FontType);

        public FontType FontType
        {
            get { return GetProperty(FontTypeProperty); }
            set { SetProperty(FontTypeProperty, value); }
        }

        #endregion

        #region IsMonospaced

        public static readonly PropertyInfo<bool> IsMonospacedProperty =
            RegisterProperty<bool>(c => c.IsMonospaced);

        public bool IsMonospaced
        {
            get { return GetProperty(IsMonospacedProperty); }
            set { SetProperty(IsMonospacedProperty, value); }
        }

        #endregion

        #region FontName

        public static readonly PropertyInfo<string> FontNameProperty = RegisterProperty<string>(c => c.FontName);

        public string FontName
        {
            get { return GetProperty(FontNameProperty); }
            // Setting FontName through this setter reruns the availability rule added in
            // AddBusinessRules.
            set { SetProperty(FontNameProperty, value); }
        }

        #endregion

        #region FontSize

        public static readonly PropertyInfo<double> FontSizeProperty = RegisterProperty<double>(c => c.FontSize);

        public double FontSize
        {
            get { return GetProperty(FontSizeProperty); }
            set { SetProperty(FontSizeProperty, value); }
        }

        #endregion

        #region IsBold

        public static readonly PropertyInfo<bool> IsBoldProperty = RegisterProperty<bool>(c => c.IsBold);

        public bool IsBold
        {
            get { return GetProperty(IsBoldProperty); }
            set { SetProperty(IsBoldProperty, value); }
        }

        #endregion

        #region IsItalic

        public static readonly PropertyInfo<bool> IsItalicProperty = RegisterProperty<bool>(c => c.IsItalic);

        public bool IsItalic
        {
            get { return GetProperty(IsItalicProperty); }
            set { SetProperty(IsItalicProperty, value); }
        }

        #endregion

        #region IsUnderline

        public static readonly PropertyInfo<bool> IsUnderlineProperty = RegisterProperty<bool>(c => c.IsUnderline);

        public bool IsUnderline
        {
            get { return GetProperty(IsUnderlineProperty); }
            set { SetProperty(IsUnderlineProperty, value); }
        }

        #endregion

        #region FontColor

        public static readonly PropertyInfo<string> FontColorProperty = RegisterProperty<string>(c => c.FontColor);

        /// <summary>
        /// Colours are kept as text. The defaults use the #AARRGGBB form, for example #FF000000 for
        /// opaque black.
        /// </summary>
        public string FontColor
        {
            get { return GetProperty(FontColorProperty); }
            set { SetProperty(FontColorProperty, value); }
        }

        #endregion

        #region Alignment

        public static readonly PropertyInfo<FontAlignment> AlignmentProperty =
            RegisterProperty<FontAlignment>(c => c.Alignment);

        public FontAlignment Alignment
        {
            get { return GetProperty(AlignmentProperty); }
            set { SetProperty(AlignmentProperty, value); }
        }

        #endregion

        #region IsHorizontalScaling

        public static readonly PropertyInfo<bool> HorizontalScalingIsEnabledProperty =
            RegisterProperty<bool>(c => c.HorizontalScalingIsEnabled);

        public bool HorizontalScalingIsEnabled
        {
            get { return GetProperty(HorizontalScalingIsEnabledProperty); }
            set { SetProperty(HorizontalScalingIsEnabledProperty, value); }
        }

        #endregion

        #region HorizontalScaling

        public static readonly PropertyInfo<int> HorizontalScalingProperty =
            RegisterProperty<int>(c => c.HorizontalScaling);

        /// <summary>
        /// This value is stored independently of HorizontalScalingIsEnabled. The creators set it to
        /// 100 while that flag keeps its default of false.
        /// </summary>
        public int HorizontalScaling
        {
            get { return GetProperty(HorizontalScalingProperty); }
            set { SetProperty(HorizontalScalingProperty, value); }
        }

        #endregion

        #region LineSpace

        public static readonly PropertyInfo<int?> LineSpaceProperty = RegisterProperty<int?>(c => c.LineSpace);

        /// <summary>
        /// LineSpace, WordSpace and the two shadow offsets are nullable, but their setters drop
        /// null. Assigning null leaves the previous value in place, so only LoadProperty, as used
        /// by the IReadonlyFont and nullable Child_Fetch paths, can store null.
        /// </summary>
        public int? LineSpace
        {
            get { return GetProperty(LineSpaceProperty); }
            set
            {
                // 防止XML序列化到FLX文件中时，无值从拓扑图软件转到组态软件时出现值为0的情况，屏蔽掉
                if (value.HasValue)
                {
                    // With no value the call is skipped entirely, so the property is neither
                    // changed nor marked dirty.
                    SetProperty(LineSpaceProperty, value);
                }
            }
        }

        #endregion

        #region WordSpace

        public static readonly PropertyInfo<int?> WordSpaceProperty = RegisterProperty<int?>(c => c.WordSpace);

        public int? WordSpace
        {
            get { return GetProperty(WordSpaceProperty); }
            set
            {
                // 防止XML序列化到FLX文件中时，无值从拓扑图软件转到组态软件时出现值为0的情况，屏蔽掉
                if (value.HasValue)
                {
                    SetProperty(WordSpaceProperty, value);
                }
            }
        }

        #endregion

        #region TextOrientation

        public static readonly PropertyInfo<FontOrientation> OrientationProperty =
            RegisterProperty<FontOrientation>(c => c.Orientation);

        /// <summary>
        /// Load, Copy, the IReadonlyFont creator and the DTO paths carry Orientation. The two
        /// parameter-list Child_Fetch overloads take no orientation, so they leave it at its
        /// default.
        /// </summary>
        public FontOrientation Orientation
        {
            get { return GetProperty(OrientationProperty); }
            set { SetProperty(OrientationProperty, value); }
        }

        #endregion

        #region IsShadowEffects

        public static readonly PropertyInfo<bool> ShadowEffectIsEnabledProperty =
            RegisterProperty<bool>(c => c.ShadowEffectIsEnabled);

        /// <summary>
        /// ShadowColor and the offsets are kept whatever this flag says. The creators set a black
        /// shadow colour and zero offsets while the flag stays false.
        /// </summary>
        public bool ShadowEffectIsEnabled
        {
            get { return GetProperty(ShadowEffectIsEnabledProperty); }
            set { SetProperty(ShadowEffectIsEnabledProperty, value); }
        }

        #endregion

        #region ShadowFontColor

        public static readonly PropertyInfo<string> ShadowColorProperty =
            RegisterProperty<string>(c => c.ShadowColor);

        /// <summary>
        /// 阴影颜色
        /// </summary>
        public string ShadowColor
        {
            get { return GetProperty(ShadowColorProperty); }
            set { SetProperty(ShadowColorProperty, value); }
        }

        #endregion

        #region ShadowOffsetX

        public static readonly PropertyInfo<int?> ShadowOffsetXProperty =
            RegisterProperty<int?>(c => c.ShadowOffsetX);

        /// <summary>
        /// 阴影X轴偏移量
        /// </summary>
        public int? ShadowOffsetX
        {
            get { return GetProperty(ShadowOffsetXProperty); }
            set
            {
                // 防止XML序列化到FLX文件中时，无值从拓扑图软件转到组态软件时出现值为0的情况，屏蔽掉
                if (value.HasValue)
                {
                    SetProperty(ShadowOffsetXProperty, value);
                }
            }
        }

        #endregion

        #region ShadowOffsetY

        public static readonly PropertyInfo<int?> ShadowOffsetYProperty =
            RegisterProperty<int?>(c => c.ShadowOffsetY);

        /// <summary>
        /// 阴影Y轴偏移量
        /// </summary>
        public int? ShadowOffsetY
        {
            get { return GetProperty(ShadowOffsetYProperty); }
            set
            {
                // 防止XML序列化到FLX文件中时，无值从拓扑图软件转到组态软件时出现值为0的情况，屏蔽掉
                if (value.HasValue)
                {
                    SetProperty(ShadowOffsetYProperty, value);
                }
            }
        }

        #endregion

        #endregion

        #region IReadonlyFont Members

        /// <summary>
        /// Each of the four interface Clone implementations returns the same CSLA Clone of this
        /// object, typed as the interface that was asked for.
        /// </summary>
        IReadonlyFont IReadonlyFont.Clone()
        {
            return Clone();
        }

        public void Load(IReadonlyFont font)
        {
            // Load copies through the public setters. Each change therefore marks this object
            // dirty and runs property rules, and a null spacing or shadow offset in the source
            // keeps this object's current value.
            FontType = font.FontType;
            IsMonospaced = font.IsMonospaced;
            FontName = font.FontName;
            FontSize = font.FontSize;
            IsBold = font.IsBold;
            IsItalic = font.IsItalic;
            IsUnderline = font.IsUnderline;
            FontColor = font.FontColor;
            Alignment = font.Alignment;
            HorizontalScalingIsEnabled = font.HorizontalScalingIsEnabled;
            HorizontalScaling = font.HorizontalScaling;
            LineSpace = font.LineSpace;
            WordSpace = font.WordSpace;
            Orientation = font.Orientation;
            ShadowEffectIsEnabled = font.ShadowEffectIsEnabled;
            ShadowColor = font.ShadowColor;
            ShadowOffsetX = font.ShadowOffsetX;
            ShadowOffsetY = font.ShadowOffsetY;
        }

        #endregion

        #region IWritableFont Members

        IWritableFont IWritableFont.Clone()
        {
            return Clone();
        }

        #endregion

        #region IWritableFontInfo Members

        IEditableFontInfo IEditableFontInfo.Clone()
        {
            return Clone();
        }

        #endregion

        #region IFontInfo Members

        IFontInfo IFontInfo.Clone()
        {
            return Clone();
        }

        #endregion

        #region DataPortal_Create
        /// <summary>
        /// Defaults for a new font, written with LoadProperty inside BypassPropertyChecks so no
        /// rules run and nothing is marked dirty while they are set. The name comes from the
        /// passed configuration service.
        /// </summary>
        protected void Child_Create(IGlobalConfigurationService service)
        {
            using (BypassPropertyChecks)
            {
                LoadProperty(FontTypeProperty, FontType.Vector);
                LoadProperty(FontNameProperty, service.GetFontNameByFontLibType());
                // The parameterless Child_Create repeats these same defaults. Changing one set
                // without the other makes new fonts differ depending on which factory created
                // them.
                LoadProperty(FontSizeProperty, 16.0);
                LoadProperty(FontColorProperty, "#FF000000");
                LoadProperty(HorizontalScalingProperty, 100);
                LoadProperty(ShadowColorProperty, "#FF000000");
                LoadProperty(LineSpaceProperty, 0);
                LoadProperty(WordSpaceProperty, 0);
                LoadProperty(ShadowOffsetXProperty, 0);
                LoadProperty(ShadowOffsetYProperty, 0);
            }
            // The base create step checks the object's rules, so it runs only after every default
            // has been loaded.
            base.Child_Create();
        }

        protected FontInfo()
        {
            /* Require use of factory methods */
        }

        public static FontInfo CreateAsChild()
        {
            // This reaches the parameterless Child_Create override, which takes the font name from
            // FontModel.GetFontName() instead of a configuration service.
            return DataPortal.CreateChild<FontInfo>();
        }

        public static FontInfo CreateAsChild([NotNull] IReadonlyFont fontInfo)
        {
            // The null check happens before the data portal call, so a null argument fails here
            // with this parameter name; the private Child_Create checks again.
            if (fontInfo == null) throw new ArgumentNullException("fontInfo");
            return DataPortal.CreateChild<FontInfo>(fontInfo);
        }

        public static FontInfo CreateAsChild(IGlobalConfigurationService service)
        {
            // This reaches the protected Child_Create that takes the configuration service and
            // asks it for the font name.
            return DataPortal.CreateChild<FontInfo>(service);
        }

        protected override void Child_Create()
        {
            // Values go in with LoadProperty, so the fresh object is neither dirty nor
            // rule-checked until base.Child_Create runs below.
            using (BypassPropertyChecks)
            {
                LoadProperty(FontTypeProperty, FontType.Vector);
                LoadProperty(FontNameProperty, FontModel.GetFontName());
                LoadProperty(FontSizeProperty, 16.0);
                LoadProperty(FontColorProperty, "#FF000000");
                LoadProperty(HorizontalScalingProperty, 100);
                LoadProperty(ShadowColorProperty, "#FF000000");
                LoadProperty(LineSpaceProperty, 0);
                LoadProperty(WordSpaceProperty, 0);
                LoadProperty(ShadowOffsetXProperty, 0);
                LoadProperty(ShadowOffsetYProperty, 0);
            }
            base.Child_Create();
        }

        [Obfuscation]
        [UsedImplicitly]
        private void Child_Create([NotNull] IReadonlyFont fontInfo)
        {
            if (fontInfo == null) throw new ArgumentNullException("fontInfo");

            using (BypassPropertyChecks)
            {
                // Every field is copied with LoadProperty, and no rules run. Unlike Load and Copy,
                // a null spacing or shadow offset in the source is stored as null rather than
                // skipped.
                LoadProperty(FontTypeProperty, fontInfo.FontType);
                LoadProperty(IsMonospacedProperty, fontInfo.IsMonospaced);
                LoadProperty(FontNameProperty, fontInfo.FontName);
                LoadProperty(FontSizeProperty, fontInfo.FontSize);
                LoadProperty(IsBoldProperty, fontInfo.IsBold);
                LoadProperty(IsItalicProperty, fontInfo.IsItalic);
                LoadProperty(IsUnderlineProperty, fontInfo.IsUnderline);
                LoadProperty(FontColorProperty, fontInfo.FontColor);
                LoadProperty(AlignmentProperty, fontInfo.Alignment);
                LoadProperty(HorizontalScalingIsEnabledProperty, fontInfo.HorizontalScalingIsEnabled);
                LoadProperty(HorizontalScalingProperty, fontInfo.HorizontalScaling);
                LoadProperty(LineSpaceProperty, fontInfo.LineSpace);
                LoadProperty(WordSpaceProperty, fontInfo.WordSpace);
                LoadProperty(OrientationProperty, fontInfo.Orientation);
                LoadProperty(ShadowEffectIsEnabledProperty, fontInfo.ShadowEffectIsEnabled);
                LoadProperty(ShadowColorProperty, fontInfo.ShadowColor);
                LoadProperty(ShadowOffsetXProperty, fontInfo.ShadowOffsetX);
                LoadProperty(ShadowOffsetYProperty, fontInfo.ShadowOffsetY);
            }
        }

        #endregion

        #region FetchAsChild

        /// <summary>
        /// Builds an existing, not new, child from raw values. Spacing and shadow offsets are plain
        /// ints here, so they can never arrive as null.
        /// </summary>
        public static FontInfo FetchAsChild(
            FontType fontType, bool isMonospaced, string fontName, double fontSize, bool isBold, bool isItalic,
            bool isUnderline, string fontColor, FontAlignment alignment, bool isHorizontalScaling,
            int horizontalScaling, int lineSpace, int wordSpace, bool isShadowEffects,
            string shadowColor, int shadowOffsetX, int shadowOffsetY)
        {
            // The arguments are passed in the same order as the Child_Fetch parameters.
            return DataPortal.FetchChild<FontInfo>(
                fontType, isMonospaced, fontName, fontSize, isBold, isItalic, isUnderline, fontColor, alignment,
                isHorizontalScaling,
                horizontalScaling, lineSpace, wordSpace, isShadowEffects, shadowColor, shadowOffsetX, shadowOffsetY);
        }

        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(
            FontType fontType, bool isMonospaced, string fontName, double fontSize, bool isBold, bool isItalic,
            bool isUnderline, string fontColor, FontAlignment alignment, bool isHorizontalScaling,
            int horizontalScaling, int lineSpace, int wordSpace, bool isShadowEffects,
            string shadowColor, int shadowOffsetX, int shadowOffsetY)
        {
            // Plain LoadProperty calls store each value directly, so during the fetch nothing is
            // marked dirty and no rules run.
            LoadProperty(FontTypeProperty, fontType);
            LoadProperty(IsMonospacedProperty, isMonospaced);
            LoadProperty(FontNameProperty, fontName);
            LoadProperty(FontSizeProperty, fontSize);
            LoadProperty(IsBoldProperty, isBold);
            LoadProperty(IsItalicProperty, isItalic);
            LoadProperty(IsUnderlineProperty, isUnderline);
            LoadProperty(FontColorProperty, fontColor);
            LoadProperty(AlignmentProperty, alignment);
            LoadProperty(HorizontalScalingIsEnabledProperty, isHorizontalScaling);
            LoadProperty(HorizontalScalingProperty, horizontalScaling);
            LoadProperty(LineSpaceProperty, lineSpace);
            LoadProperty(WordSpaceProperty, wordSpace);
            LoadProperty(ShadowEffectIsEnabledProperty, isShadowEffects);
            LoadProperty(ShadowColorProperty, shadowColor);
            LoadProperty(ShadowOffsetXProperty, shadowOffsetX);
            LoadProperty(ShadowOffsetYProperty, shadowOffsetY);
        }

        /// <summary>
        /// 兼容非空检查，重载一下传入可以为null的参数
        /// </summary>
        /// <param name="fontType"></param>
        /// <param name="isMonospaced"></param>
        /// <param name="fontName"></param>
        /// <param name="fontSize"></param>
        /// <param name="isBold"></param>
        /// <param name="isItalic"></param>
        /// <param name="isUnderline"></param>
        /// <param name="fontColor"></param>
        /// <param name="alignment"></param>
        /// <param name="isHorizontalScaling"></param>
        /// <param name="horizontalScaling"></param>
        /// <param name="lineSpace"></param>
        /// <param name="wordSpace"></param>
        /// <param name="isShadowEffects"></param>
        /// <param name="shadowColor"></param>
        /// <param name="shadowOffsetX"></param>
        /// <param name="shadowOffsetY"></param>
        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(
            FontType fontType, bool isMonospaced, string fontName, double fontSize, bool isBold, bool isItalic,
            bool isUnderline, string fontColor, FontAlignment alignment, bool isHorizontalScaling,
            int horizontalScaling, int? lineSpace, int? wordSpace, bool isShadowEffects,
            string shadowColor, int? shadowOffsetX, int? shadowOffsetY)
        {
            // Loading matches the int overload, except that null spacing or offsets are stored as
            // null instead of being skipped as the setters would.
            LoadProperty(FontTypeProperty, fontType);
            LoadProperty(IsMonospacedProperty, isMonospaced);
            LoadProperty(FontNameProperty, fontName);
            LoadProperty(FontSizeProperty, fontSize);
            LoadProperty(IsBoldProperty, isBold);
            LoadProperty(IsItalicProperty, isItalic);
            LoadProperty(IsUnderlineProperty, isUnderline);
            LoadProperty(FontColorProperty, fontColor);
            LoadProperty(AlignmentProperty, alignment);
            LoadProperty(HorizontalScalingIsEnabledProperty, isHorizontalScaling);
            LoadProperty(HorizontalScalingProperty, horizontalScaling);
            LoadProperty(LineSpaceProperty, lineSpace);
            LoadProperty(WordSpaceProperty, wordSpace);
            LoadProperty(ShadowEffectIsEnabledProperty, isShadowEffects);
            LoadProperty(ShadowColorProperty, shadowColor);
            LoadProperty(ShadowOffsetXProperty, shadowOffsetX);
            LoadProperty(ShadowOffsetYProperty, shadowOffsetY);
        }

        #endregion


        #region Business rules

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // The rule is attached to FontName. It runs whenever FontName changes through
            // SetProperty and whenever CheckRules is called for that property.
            var fontNameBusinessRulesLambda = new Lambda(FontNameProperty, c =>
            {
                var source = c.Target as FontInfo;
                // Fonts that are not referenced are never checked, so they never show the warning.
                // Rerunning the rule after the font is dereferenced replaces an earlier warning
                // with no result.
                if (!source.IsReferenced)
                {
                    return;
                }


                // If there is no project context or no font file service, the check is skipped
                // rather than treated as a missing font.
                var service = source.ProjectContext?.Services.FontFileService;
                if (service != null && !service.IsFontAvailable(source.FontName))
                {
                    // This is a warning, not an error, so in CSLA it is shown but does not make
                    // the object invalid. The message is filled with the font's family name and
                    // the service's default font display name.
                    c.AddWarningResult(FontNameProperty, string.Format(StringParser.Parse("${res:FenviDor.Models.HMI.FontInfo.UnAvaiableFont}"), FontHelper.GetFontFamilyName(source.FontName), service.DefaultFontDisplayName));
                }
            });
            BusinessRules.AddRule(fontNameBusinessRulesLambda);
        }

        #region 引用字体库功能

        //如果引用的字体不可用显示警告信息

        //对象引用时触发
        protected override void OnReferenced(IHmiProject projectContext)
        {
            // The rule's outcome depends on IsReferenced and ProjectContext, and a change to
            // either does not trigger it the way a FontName change does. It is rerun here so a
            // needed warning actually appears.
            base.OnReferenced(projectContext);
            //检查FontName属性
            this.BusinessRules.CheckRules(FontNameProperty);
        }


        //解引用时触发
        protected override void OnUnReferenced()
        {
            // Rerun so the result reflects the new reference state. Once the object is no longer
            // referenced, the rule returns early and any earlier warning is dropped.
            base.OnUnReferenced();
            //检查FontName属性
            this.BusinessRules.CheckRules(FontNameProperty);
        }

        //向ReferenceRelaitons添加引用关系，
        //引用关系包含：是什么类型引用（字体库类型），引用的属性（FontName）
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            // Declares FontName as the property through which this object refers to a resource of
            // the Font reference type.
            referenceRelations.Add(new ReferenceRelationInfo(FontNameProperty, FenviDor.Hmi.Reference.ReferenceTypes.Font));
        }

        #endregion

        #endregion

        #region 复制 XML

        public static void Copy(FontInfo srcFont, FontInfo dstFont)
        {
            // Nothing happens if either side is null. Otherwise the values go through dstFont's
            // setters, so dstFont becomes dirty, its rules run, and a null spacing or shadow
            // offset in srcFont leaves dstFont's value unchanged.
            if (srcFont != null && dstFont != null)
            {
                dstFont.FontType = srcFont.FontType;
                dstFont.IsMonospaced = srcFont.IsMonospaced;
                dstFont.FontName = srcFont.FontName;
                dstFont.FontSize = srcFont.FontSize;
                dstFont.IsBold = srcFont.IsBold;
                dstFont.IsItalic = srcFont.IsItalic;
                dstFont.IsUnderline = srcFont.IsUnderline;
                dstFont.FontColor = srcFont.FontColor;
                dstFont.Alignment = srcFont.Alignment;
                dstFont.HorizontalScalingIsEnabled = srcFont.HorizontalScalingIsEnabled;
                dstFont.HorizontalScaling = srcFont.HorizontalScaling;
                dstFont.LineSpace = srcFont.LineSpace;
                dstFont.WordSpace = srcFont.WordSpace;
                dstFont.Orientation = srcFont.Orientation;
                dstFont.ShadowEffectIsEnabled = srcFont.ShadowEffectIsEnabled;
                dstFont.ShadowColor = srcFont.ShadowColor;
                dstFont.ShadowOffsetX = srcFont.ShadowOffsetX;
                dstFont.ShadowOffsetY = srcFont.ShadowOffsetY;
            }
        }

        #endregion

        #region Dto

        /// <summary>
        /// Builds the child from a stored DTO. A null DTO raises ArgumentNullException inside
        /// Child_Fetch.
        /// </summary>
        public static FontInfo FetchAsChild(FontInfoDto fontInfoDto)
        {
            return DataPortal.FetchChild<FontInfo>(fontInfoDto);
        }

        [Obfuscation]
        [UsedImplicitly]
        protected void Child_Fetch(FontInfoDto fontInfoDto)
        {
            if (fontInfoDto == null)
            {
                throw new ArgumentNullException(nameof(fontInfoDto));
            }
            // 现兼容字库名为"Microsoft YaHei"的情况
            if (fontInfoDto.Version < 1)
            {
                // A legacy DTO, one with Version below 1 (SaveTo always writes 1), that holds this
                // literal name for a vector font gets the current project's configured font name
                // instead. For example, a Version 0 vector DTO with that name is renamed, while a
                // Version 1 DTO keeps its name. The DTO object itself is modified.
                if (fontInfoDto.FontType == FontTypeDto.Vector && fontInfoDto.FontName.Equals("Microsoft YaHei"))
                {
                    // The replacement name comes from the global project service's current
                    // project, not from this object's ProjectContext.
                    var displayFontName = FenviDor.Hmi.Services.HmiServices.ProjectService.CurrentProject?.Services
                                .GlobalConfigurationService.GetFontNameByFontLibType();
                    // If there is no current project, or it returns an empty name, the stored name
                    // is kept.
                    if (!string.IsNullOrEmpty(displayFontName))
                    {
                        fontInfoDto.FontName = displayFontName;
                    }
                }
            }

            // Setters inside BypassPropertyChecks skip rules and dirty tracking, but their own
            // null guards still apply. A null spacing or offset in the DTO therefore leaves the
            // property as it was.
            using (BypassPropertyChecks)
            {
                // FromDto and ToDto convert the enum values between their DTO and model forms.
                FontType = fontInfoDto.FontType.FromDto();
                IsMonospaced = fontInfoDto.IsMonospaced;
                FontName = fontInfoDto.FontName;
                FontSize = fontInfoDto.FontSize;
                IsBold = fontInfoDto.IsBold;
                IsItalic = fontInfoDto.IsItalic;
                IsUnderline = fontInfoDto.IsUnderline;
                FontColor = fontInfoDto.FontColor;
                Alignment = fontInfoDto.Alignment.FromDto();
                HorizontalScalingIsEnabled = fontInfoDto.HorizontalScalingIsEnabled;
                HorizontalScaling = fontInfoDto.HorizontalScaling;
                LineSpace = fontInfoDto.LineSpace;
                WordSpace = fontInfoDto.WordSpace;
                Orientation = fontInfoDto.Orientation.FromDto();
                ShadowEffectIsEnabled = fontInfoDto.ShadowEffectIsEnabled;
                ShadowColor = fontInfoDto.ShadowColor;
                ShadowOffsetX = fontInfoDto.ShadowOffsetX;
                ShadowOffsetY = fontInfoDto.ShadowOffsetY;
            }
        }

        public void Save(FontInfoDto fontInfoDto)
        {
            if (fontInfoDto == null)
            {
                throw new ArgumentNullException("fontInfoDto");
            }

            // Save only adds the null check. SaveTo does the writing into the caller's DTO and
            // returns it.
            SaveTo(fontInfoDto);
        }

        public FontInfoDto SaveTo(FontInfoDto fontInfoDto)
        {
            // SaveTo uses fontInfoDto at once, so a null DTO throws NullReferenceException here;
            // Save guards against that with ArgumentNullException.
            fontInfoDto.FontType = FontType.ToDto();
            fontInfoDto.IsMonospaced = IsMonospaced;
            fontInfoDto.FontName = FontName;
            fontInfoDto.FontSize = FontSize;
            fontInfoDto.IsBold = IsBold;
            fontInfoDto.IsItalic = IsItalic;
            fontInfoDto.IsUnderline = IsUnderline;
            fontInfoDto.FontColor = FontColor;
            fontInfoDto.Alignment = Alignment.ToDto();
            fontInfoDto.HorizontalScalingIsEnabled = HorizontalScalingIsEnabled;
            fontInfoDto.HorizontalScaling = HorizontalScaling;
            // Nullable values are written as they are, so a null is saved as null.
            fontInfoDto.LineSpace = LineSpace;
            fontInfoDto.WordSpace = WordSpace;
            fontInfoDto.Orientation = Orientation.ToDto();
            fontInfoDto.ShadowEffectIsEnabled = ShadowEffectIsEnabled;
            fontInfoDto.ShadowColor = ShadowColor;
            fontInfoDto.ShadowOffsetX = ShadowOffsetX;
            fontInfoDto.ShadowOffsetY = ShadowOffsetY;
            // Version 1 marks the DTO as current, so loading it back through Child_Fetch skips the
            // legacy font-name replacement.
            fontInfoDto.Version = 1;
            return fontInfoDto;
        }

        #endregion
    }
}
