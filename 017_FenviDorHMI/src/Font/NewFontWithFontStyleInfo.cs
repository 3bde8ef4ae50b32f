/*
 * Lets a font be given either as the name of a font style from the project library or as an
 * explicit NewFontInfo, switched by UseFontStyle. When UseFontStyle changes, UseFontStyleRule
 * swaps between the two and keeps the side being dropped in private fields, so toggling back can
 * restore it. FontStyleNameRule checks the style name against the project's font style library
 * only while a style is in use. Load fills the properties without running rules; CheckRules and
 * NotifyChange trigger them afterwards.
 */
using System;
using System.Xml.Serialization;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Font;
using FenviDor.Hmi.Models.Font;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Services.Fs;
using FenviDor.Utility;

namespace FenviDor.Hmi.Font
{
    public class NewFontWithFontStyleInfo :DataModelBase<NewFontWithFontStyleInfo,NewFontWithFontStyleData>,INewFontWithFontStyleData
    {
        #region 字段
        private readonly IDependencyResolver _resolver;
        /// <summary>
        /// Remembered font and style name for restoring after a toggle. They live only in this
        /// instance, not in Data.
        /// </summary>
        private NewFontInfo _preNewFontInfo;
        private string _preFontStyleName;

        public static readonly PropertyInfo<bool> UseFontStyleProperty =
            RegisterProperty<bool>(c => c.UseFontStyle);

        public static readonly PropertyInfo<string> FontStyleNameProperty =
            RegisterProperty<string>(c => c.FontStyleName);

        public static readonly PropertyInfo<NewFontInfo> FontProperty =
            RegisterProperty<NewFontInfo>(c => c.Font);
        #endregion 字段

        #region 属性
        public bool UseFontStyle
        {
            get { return GetProperty(UseFontStyleProperty); }
            set { SetProperty(UseFontStyleProperty, value); }
        }

        public string FontStyleName
        {
            get { return GetProperty(FontStyleNameProperty); }
            set { SetProperty(FontStyleNameProperty, value); }
        }

        [CanBeNull]
        public NewFontInfo Font
        {
            get { return GetProperty(FontProperty); }
            set { SetProperty(FontProperty, value); }
        }
        INewFontInfo INewFontWithFontStyleData.Font => Font;
      

        #endregion 属性
        #region 规则
        /// <summary>
        /// Runs only when UseFontStyle itself changes. It is disabled as an affected property and
        /// during CheckRules, so it does not fire again on the very changes it makes.
        /// </summary>
        private class UseFontStyleRule : PropertyRule
        {
            public UseFontStyleRule() : base(UseFontStyleProperty)
            {
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = false;

                AffectedProperties.Add(FontStyleNameProperty);
                AffectedProperties.Add(FontProperty);
            }
            protected override void Execute(RuleContext context)
            {
                var info = (NewFontWithFontStyleInfo)context.Target;

                if (info.UseFontStyle)
                {
                    // Switching to a style keeps the current font so switching back can restore
                    // it.
                    info._preNewFontInfo = info.Font;

                    // With no remembered style name, FontStyleName and Font are left as they are.
                    if (!string.IsNullOrWhiteSpace(info._preFontStyleName))
                    {
                        info.AddOutValueAndSyncData(context, FontStyleNameProperty, info._preFontStyleName);
                        info.AddOutValueAndSyncData(context, FontProperty, null);
                    }
                }
                else
                {
                    // Switching back restores the remembered font. On the first switch, when none
                    // is remembered, it builds a font from NewFontDto.Default().
                    var newFont = (info._preNewFontInfo ?? info._resolver.Resolve<NewFontInfo>().Load(new NewFontData(NewFontDto.Default())));

                    // The style name is remembered before being cleared so a later switch back to
                    // a style can restore it.
                    info._preFontStyleName = info.FontStyleName;
                    info.AddOutValueAndSyncData(context, FontProperty, newFont);
                    info.AddOutValueAndSyncData(context, FontStyleNameProperty, null);
                }
            }
        }

        private class FontStyleNameRule : BusinessRule
        {
            public FontStyleNameRule() : base(FontStyleNameProperty) { }

            protected override void Execute(RuleContext context)
            {
                var newFont = (NewFontWithFontStyleInfo)context.Target;

                var project = HmiServices.ProjectService.CurrentProject;

                // Checks only while a style is in use and a project is open.
                if (project == null || !newFont.UseFontStyle) { return; }

                // An empty name gets its own error and skips the library lookup.
                if (string.IsNullOrEmpty(newFont.FontStyleName))
                {
                    context.AddErrorResult(StringParser.Parse("${res:FontStyle_FontStyleEmpty}"));

                    return;
                }

                if (!project.Services.FontStyleLibraryService.IsFontStyleExsist(newFont.FontStyleName))
                {
                    context.AddErrorResult(StringParser.Parse("${res:FontStyleLib_FontStyleNameNotExsit}"));
                }
            }
        }
        #endregion 规则
        #region 构造函数
        public NewFontWithFontStyleInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }
        #endregion 构造函数

        /// <summary>
        /// Marking FontStyleName as changed re-runs FontStyleNameRule.
        /// </summary>
        internal void CheckRules()
        {
            PropertyHasChanged(FontStyleNameProperty);
        }

        /// <summary>
        /// Re-runs the nested font's numeric-char rules. The style name is rechecked only while a
        /// style is in use.
        /// </summary>
        public void NotifyChange()
        {
            if (Font != null)
            {
                Font.NotifyChange();
            }

            if (UseFontStyle)
            {
                PropertyHasChanged(FontStyleNameProperty);
            }
        }
        #region 公共方法
        public NewFontWithFontStyleInfo Load([NotNull] NewFontWithFontStyleData withFontStyleData)
        {
            Data = withFontStyleData ?? throw new ArgumentNullException(nameof(withFontStyleData));

            using (BypassPropertyChecks)
            {
                UseFontStyle = withFontStyleData.UseFontStyle;
                FontStyleName = withFontStyleData.FontStyleName;
                // Font is replaced only when the data carries one; otherwise it keeps its current
                // value, which is null on a new instance.
                if (withFontStyleData.Font != null)
                {
                    Font = _resolver.Resolve<NewFontInfo>().Load(withFontStyleData.Font);
                }
            }

            return this;
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // Links UseFontStyle to FontStyleName and Font, so changing UseFontStyle also re-runs
            // their rules.
            BusinessRules.AddRule(new Dependency(UseFontStyleProperty, FontStyleNameProperty, FontProperty));
            BusinessRules.AddRule(new UseFontStyleRule());
            BusinessRules.AddRule(new FontStyleNameRule());
        }
        #endregion 公共方法
    }
}
