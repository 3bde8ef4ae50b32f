/*
 * Holds a font definition as a business object: type, monospaced flag, name, size, bold and
 * italic, color, alignment and child advanced settings, all loaded from a NewFontData. Load fills
 * the properties inside BypassPropertyChecks, so no rules run while loading; CheckRules and
 * NotifyChange/NotifyPropertyChanged run them afterwards. One rule warns when the font name is
 * unavailable in the current project. Two rules reach a NumericCharInfo through the chain
 * NewFontWithFontStyleInfo → NewFontWithPostionInfo → Data.Parent. They report errors only for
 * unsuitable monospaced or Graphic settings, and only when the operation attribute is neither
 * Const nor Pointer.
 */
using System;
using System.Linq.Expressions;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Font;
using FenviDor.Hmi.Font.Advanced;
using FenviDor.Hmi.Models.Font;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Services;
using FenviDor.Services.Fs;
using FenviDor.Utility;

namespace FenviDor.Hmi.Font
{
    public class NewFontInfo :DataModelBase<NewFontInfo,NewFontData>,INewFontInfo
    {
        #region 字段
        public static readonly PropertyInfo<FontType> FontTypeProperty =
            RegisterProperty<FontType>(c => c.FontType);

        public static readonly PropertyInfo<bool> IsMonospacedProperty =
            RegisterProperty<bool>(c => c.IsMonospaced);

        public static readonly PropertyInfo<string> FontNameProperty =
            RegisterProperty<string>(c => c.FontName);

        public static readonly PropertyInfo<double> FontSizeProperty =
            RegisterProperty<double>(c => c.FontSize);

        public static readonly PropertyInfo<bool> IsBoldProperty =
            RegisterProperty<bool>(c => c.IsBold);

        public static readonly PropertyInfo<bool> IsItalicProperty =
            RegisterProperty<bool>(c => c.IsItalic);

        public static readonly PropertyInfo<string> FontColorProperty =
            RegisterProperty<string>(c => c.FontColor);

        public static readonly PropertyInfo<FontAlignment> AlignmentProperty =
            RegisterProperty<FontAlignment>(c => c.Alignment);

        /// <summary>
        /// Registered as a child relationship, so the advanced settings object is managed as part
        /// of this object.
        /// </summary>
        public static readonly PropertyInfo<NewFontAdvancedSettingsInfo> AdvancedProperty =
            RegisterProperty<NewFontAdvancedSettingsInfo>(c => c.Advanced, RelationshipTypes.Child);
        #endregion 字段

        #region 属性
        public FontType FontType
        {
            get { return GetProperty(FontTypeProperty); }
            set { SetProperty(FontTypeProperty, value); }
        }

        public bool IsMonospaced
        {
            get { return GetProperty(IsMonospacedProperty); }
            set { SetProperty(IsMonospacedProperty, value); }
        }

        public string FontName
        {
            get { return GetProperty(FontNameProperty); }
            set { SetProperty(FontNameProperty, value); }
        }

        public double FontSize
        {
            get { return GetProperty(FontSizeProperty); }
            set { SetProperty(FontSizeProperty, value); }
        }

        public bool IsBold
        {
            get { return GetProperty(IsBoldProperty); }
            set { SetProperty(IsBoldProperty, value); }
        }

        public bool IsItalic
        {
            get { return GetProperty(IsItalicProperty); }
            set { SetProperty(IsItalicProperty, value); }
        }

        public string FontColor
        {
            get { return GetProperty(FontColorProperty); }
            set { SetProperty(FontColorProperty, value); }
        }

        public FontAlignment Alignment
        {
            get { return GetProperty(AlignmentProperty); }
            set { SetProperty(AlignmentProperty, value); }
        }
        public NewFontAdvancedSettingsInfo Advanced
        {
            get => GetProperty(AdvancedProperty);
            set => SetProperty(AdvancedProperty, value);
        }
        #endregion 属性

        /// <summary>
        /// Builds the DTO from the backing Data object, not from the managed property values.
        /// </summary>
        public NewFontDto ToNewFontDto()
        {
            return Data.SaveTo();
        }

        /// <summary>
        /// Through INewFontInfo, Advanced can be read, but assignments made through the interface
        /// are discarded.
        /// </summary>
        INewFontAdvancedSettingsInfo INewFontInfo.Advanced { get => Advanced; set { } }

        /// <summary>
        /// Adds the FontName availability rule, the IsMonospaced rule and the FontType rule.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            BusinessRules.AddRule(new FontNameChangedRule());
            AddIsMonospacedRule();
            AddFontTypeRule();
        }

        private void AddIsMonospacedRule()
        {
            var rule = new Lambda(IsMonospacedProperty, t =>
            {
                var info = t.Target as NewFontInfo;
                // Any break in the expected parent chain leaves numericChar null, and the rule
                // then adds nothing, for example when this font is not nested under a numeric
                // char.
                var numericCharInfo = (info?.Parent as NewFontWithFontStyleInfo)?.Parent as NewFontWithPostionInfo;
                var numericChar = numericCharInfo?.Data?.Parent as NumericCharInfo;
                if (info!=null && numericChar!=null)
                {
                    // Const and Pointer operation attributes exempt the font from this check.
                    if (numericChar.NormalData.OperationAttrib == Hmi.Components.Parts.NumericCharPart.OperationAttrib.Const ||
                        numericChar.NormalData.OperationAttrib == Hmi.Components.Parts.NumericCharPart.OperationAttrib.Pointer)
                    {
                        return;
                    }

                    // Monospaced is an error only when the numeric char's encoding is Unicode.
                    if (numericChar.CharSettingData.Encoding.IsUnicode && info.IsMonospaced)
                    {
                        

                            t.AddErrorResult(FenviDor.Services.Fs.StringParser.Parse("${res:HMI_NumericCharFontMonospacedRule}"));
                    }
                }
            });
            BusinessRules.AddRule(rule);
        }
        public void AddFontTypeRule()
        {
            var rule = new Lambda(FontTypeProperty, t =>
            {
                var info = t.Target as NewFontInfo;
                var numericCharInfo = (info?.Parent as NewFontWithFontStyleInfo)?.Parent as NewFontWithPostionInfo;
                var numericChar = numericCharInfo?.Data?.Parent as NumericCharInfo;
                if (info != null && numericChar != null)
                {
                    if (numericChar.NormalData.OperationAttrib == Hmi.Components.Parts.NumericCharPart.OperationAttrib.Const ||
                        numericChar.NormalData.OperationAttrib == Hmi.Components.Parts.NumericCharPart.OperationAttrib.Pointer)
                    {
                        return;
                    }
                    // A Graphic font type is an error whenever the encoding is not ASCII-only, for
                    // example a Unicode numeric char with FontType.Graphic.
                    if (!numericChar.CharSettingData.Encoding.IsOnlyAscii && info.FontType == FontType.Graphic)
                    {
                        t.AddErrorResult(FenviDor.Services.Fs.StringParser.Parse("${res:NumericChar.NotSupportedGraphicFont}"));
                    }
                }
            });
            BusinessRules.AddRule(rule);
        }
        #region 规则
        /// <summary>
        /// Produces a warning, not an error, so an unavailable font does not make the object
        /// invalid. It does nothing when there is no current project.
        /// </summary>
        public class FontNameChangedRule : PropertyRule
        {
            public FontNameChangedRule() : base(FontNameProperty) { }

            protected override void Execute(RuleContext context)
            {
                var font = (NewFontInfo)context.Target;
                var fontFileService = HmiServices.ProjectService.CurrentProject?.Services.FontFileService;
                if (fontFileService != null)
                {
                    // Warns if the name is either unavailable or has an invalid font id. The
                    // message shows the family name of the font and the service's default font
                    // display name.
                    if (!fontFileService.IsFontAvailable(font.FontName)||!fontFileService.IsFontIdValid(font.FontName))
                    {
                        context.AddWarningResult(string.Format(StringParser.Parse("${res:FenviDor.Models.HMI.FontInfo.UnAvaiableFont}"), FontHelper.GetFontFamilyName(font.FontName), fontFileService.DefaultFontDisplayName));
                    }
                }
            }
        }
        #endregion 规则
        /// <summary>
        /// Data is assigned before the properties, so a null argument throws before any state
        /// changes.
        /// </summary>
        public NewFontInfo Load([NotNull] NewFontData data)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));

            using (BypassPropertyChecks)
            {
                FontType = data.FontType;
                IsMonospaced = data.IsMonospaced;
                FontName = data.FontName;
                FontSize = data.FontSize;
                IsBold = data.IsBold;
                IsItalic = data.IsItalic;
                FontColor = data.FontColor;
                Alignment = data.Alignment;
                // A fresh advanced settings object is built from the data on every Load, replacing
                // any earlier child.
                Advanced = _resolver.Resolve<NewFontAdvancedSettingsInfo>().Load(data.Advanced);
            }

            return this;
        }

        public void Reload()
        {
            // Discards edits to the managed properties by reloading them from the same Data
            // object.
            Load(Data);

            // Raises an unknown-property change because Load ran with property checks bypassed.
            OnUnknownPropertyChanged();
        }

        internal void CheckRules()
        {
            // Only the FontName rule is checked here; the NotifyPropertyChanged call then re-runs
            // the IsMonospaced and FontType rules.
            BusinessRules.CheckRules(FontNameProperty);

            NotifyPropertyChanged();
        }

        /// <summary>
        /// Same body as NotifyPropertyChanged: marks IsMonospaced and FontType as changed so their
        /// numeric-char rules run again.
        /// </summary>
        public void NotifyChange()
        {
            PropertyHasChanged(IsMonospacedProperty);
            PropertyHasChanged(FontTypeProperty);
        }

        public void NotifyPropertyChanged()
        {
            PropertyHasChanged(IsMonospacedProperty);
            PropertyHasChanged(FontTypeProperty);
        }
        public NewFontInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }
        #region 字段
        private readonly IDependencyResolver _resolver;
        #endregion 字段
    }
}
