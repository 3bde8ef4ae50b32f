/*
 * Builds IComponentSizeLimt objects for the different kinds of text-bearing components. Each
 * overload checks its arguments, wraps the component's texts as IReadonlyTextModel adapters, and
 * passes them to ComponentSizeLimt together with the language and text library services. It also
 * passes a parameter adapter, the language-independence flag and, for some kinds, a limitMax value
 * or an extra-size function. Multi-state components get one text adapter per state id, while
 * static text gets a single adapter.
 */
using System;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Graphicses.StaticText;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart;
using FenviDor.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.TextLibrary;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using SingleSelectorComponentSizeLimiterParameterAdapter = FenviDor.Components.Parts.SingleSelectorPart.SingleSelectorComponentSizeLimiterParameterAdapter;

namespace FenviDor.Components.Text
{
    public static class ComponentSizeLimtFactory
    {
        [NotNull]
        public static IComponentSizeLimt CreateForTag([NotNull]ITagPropertyModel tagPropertyInfo,
            IReadonlyGraphicsAnimation graphicsAnimation,
            [NotNull]ILanguageConfigurationService languageConfigurationService,
            [NotNull]ITextLibraryService textLibraryService)
        {
            if (tagPropertyInfo == null) { throw new ArgumentNullException("tagPropertyInfo"); }
            if (languageConfigurationService == null) { throw new ArgumentNullException("languageConfigurationService"); }
            if (textLibraryService == null) { throw new ArgumentNullException("textLibraryService"); }
            // One TagWritableTextModelAdapter is made for each tag state, keyed by the state's Id.
            // The animation goes into AnimationComponentSizeLimiterParameterAdapter exactly as
            // passed.
            return  new FenviDor.Hmi.Models.Components.ComponentSizeLimt(
                tagPropertyInfo.TagStateInfos.Select(t => 
                      new Hmi.Models.Components.Parts.SwitchPart.TagWritableTextModelAdapter(tagPropertyInfo,t.Id))
                                .Cast<IReadonlyTextModel>(),
                languageConfigurationService,textLibraryService
                ,new Hmi.Models.Components.AnimationComponentSizeLimiterParameterAdapter(graphicsAnimation),
                tagPropertyInfo.IsLanguageIndependent);
        }
        [NotNull]
        public static IComponentSizeLimt CreateForStaticText([NotNull]StaticTextNormalInfo staticTextNormalInfo,
            [NotNull]ILanguageConfigurationService languageConfigurationService,
            [NotNull]ITextLibraryService textLibraryService)
        {
            if (staticTextNormalInfo == null) { throw new ArgumentNullException("staticTextNormalInfo"); }
            if (languageConfigurationService == null) { throw new ArgumentNullException("languageConfigurationService"); }
            if (textLibraryService == null) { throw new ArgumentNullException("textLibraryService"); }
            // Static text has a single text model, not one per state, and is built with limitMax
            // set to true.
            return new FenviDor.Hmi.Models.Components.ComponentSizeLimt(
                new StaticTextWritableTextModelAdapter(staticTextNormalInfo), languageConfigurationService, textLibraryService
                , new FenviDor.Hmi.Models.Components.AnimationComponentSizeLimiterParameterAdapter(staticTextNormalInfo.Animation)
                ,staticTextNormalInfo.IsLanguageIndependent,limitMax: true                );
        }

        [NotNull]
        public static IComponentSizeLimt CreateForStaticText([NotNull]FenviDor.Hmi.Models.Components.Graphicses.StaticText.StaticTextNormalModel staticTextNormalInfo,
           [NotNull]ILanguageConfigurationService languageConfigurationService,
           [NotNull]ITextLibraryService textLibraryService)
        {
            if (staticTextNormalInfo == null) { throw new ArgumentNullException("staticTextNormalInfo"); }
            if (languageConfigurationService == null) { throw new ArgumentNullException("languageConfigurationService"); }
            if (textLibraryService == null) { throw new ArgumentNullException("textLibraryService"); }
            // Same construction as the overload above, but it reads from a StaticTextNormalModel
            // instead of a StaticTextNormalInfo.
            return new FenviDor.Hmi.Models.Components.ComponentSizeLimt(
                new StaticTextWritableTextModelAdapter(staticTextNormalInfo), languageConfigurationService, textLibraryService
                , new FenviDor.Hmi.Models.Components.AnimationComponentSizeLimiterParameterAdapter(staticTextNormalInfo.Animation)
                , staticTextNormalInfo.IsLanguageIndependent, limitMax: true);
        }

        #region 切换改变部件

        [NotNull]
        public static IComponentSizeLimt CreateForSwitchChange([NotNull]IObservableSwitchChangeTextModel textModel,
           [NotNull]ILanguageConfigurationService languageConfigurationService,
           [NotNull]ITextLibraryService textLibraryService)
        {
            if (textModel == null) { throw new ArgumentNullException("textModel"); }
            if (languageConfigurationService == null) { throw new ArgumentNullException("languageConfigurationService"); }
            if (textLibraryService == null) { throw new ArgumentNullException("textLibraryService"); }
            // One adapter is made for each switch-change state id. Unlike static text, this passes
            // limitMax: false.
            return new FenviDor.Hmi.Models.Components.ComponentSizeLimt(
                textModel.SwitchChangeStateInfos.Select(t => new Hmi.Models.Components.Parts.SwitchChangePart.SwitchChangeWritableTextModelAdapter(textModel, t.Id))
                    .Cast<IReadonlyTextModel>(), languageConfigurationService, textLibraryService,
                    new FenviDor.Hmi.Models.Components.AnimationComponentSizeLimiterParameterAdapter(textModel.GraphicsAnimation),
                    textModel.IsLanguageIndependent, limitMax: false);
        }

        #endregion

        #region 默认大小限制器

        public static IComponentSizeLimt DefaultSizeLimt(IGraphicPosition position)
        {
            // Built from the position alone, with no texts or services, and the argument is not
            // checked.
            return new FenviDor.Hmi.Models.Components.ComponentSizeLimt(position);
        }
        #endregion

        #region 单选器

        /// <summary>
        ///单选器为特殊化处理：补足了滚动条或高亮条的长度
        /// </summary>
        public static IComponentSizeLimt CreateForSingleSelector([NotNull]SingleSelectorInfo singleSelectorInfo,
            [NotNull]ILanguageConfigurationService languageConfigurationService,
            [NotNull]ITextLibraryService textLibraryService)
        {
            if (singleSelectorInfo == null) { throw new ArgumentNullException("singleSelectorInfo"); }
            if (languageConfigurationService == null) { throw new ArgumentNullException("languageConfigurationService"); }
            if (textLibraryService == null) { throw new ArgumentNullException("textLibraryService"); }
            var singleSelectorSettingInfo = singleSelectorInfo.SettingInfo;

            // The parameter adapter is built from the setting info, not from an animation. The
            // lambda passed as the extra-size function captures singleSelectorInfo, so its
            // NormalInfo is read each time the function is called.
            return new FenviDor.Hmi.Models.Components.ComponentSizeLimt(
                singleSelectorSettingInfo.SingleSelectorStateInfos.Select(t =>
                    new SingleSelectorWritableTextModelAdapter(singleSelectorSettingInfo, t.Id)).Cast<IReadonlyTextModel>(),
                    languageConfigurationService, textLibraryService,
                new SingleSelectorComponentSizeLimiterParameterAdapter(singleSelectorSettingInfo),
                singleSelectorSettingInfo.IsLanguageIndependent, t => ExtraSizeFunc(t, singleSelectorInfo));
        }

        /// <summary>
        /// Chooses the extra space added for the selector's scroll bar or highlight bar from its
        /// state attribute type. Example with ScrollBarWidth 16 and a text size of 100x20:
        /// ListingAndCheckBox gives (16, 0), and DropDownListing gives (16, 20). Any other value
        /// throws InvalidEnumArgumentException.
        /// </summary>
        private static Size ExtraSizeFunc(Size size, SingleSelectorInfo singleSelectorInfo)
        {
            StateAttribType stateAttribType = singleSelectorInfo.NormalInfo.StateAttribType;
            switch (stateAttribType)
            {
                case StateAttribType.ListingAndCheckBox:
                    return new Size(singleSelectorInfo.NormalInfo.ScrollBarWidth, 0);
                case StateAttribType.DropDownListing:
                    return new Size(singleSelectorInfo.NormalInfo.ScrollBarWidth, size.Height);
                default:
                    throw new InvalidEnumArgumentException("stateAttribType", (int)stateAttribType, typeof(StateAttribType));
            }
        }

        #endregion
    }
}
