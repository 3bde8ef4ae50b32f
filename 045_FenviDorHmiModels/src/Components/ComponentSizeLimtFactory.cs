/*
 * Builds ComponentSizeLimt instances for four kinds of part model, turning each model into
 * text-model adapters plus a limiter parameter. The tag, switch-change and single-selector
 * factories create one adapter per state id and pass limitMax false. This leaves their maximum
 * width and height at double.MaxValue, so only the minimums constrain them. The static-text
 * factory uses the single-model constructor with its defaults, so its maximum follows the text
 * size. Only the single-selector factory adds extra size, through ExtraSizeFunc, which depends on
 * the selector's state attribute type.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Components.Graphicses.StaticText;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Setting;
using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.TextLibrary;

namespace FenviDor.Hmi.Models.Components
{
    /// <summary>
    /// <see cref="ComponentSizeLimt" />クラスのファクトリクラス。
    /// </summary>
    public static class ComponentSizeLimtFactory
    {
        /// <summary>タグ毎の部品情報から<see cref="ComponentSizeLimt" />クラスのインスタンスを生成する。</summary>
        /// <param name="tagPropertyInfo"> タグ毎の部品情報。 </param>
        /// <param name="languageConfigurationService">言語設定</param>
        /// <param name="textLibraryService"> テキストライブラリサービス。 </param>
        /// <returns>
        /// 指定されたタグ毎の部品情報から生成された<see cref="ComponentSizeLimt" />を返す。
        /// </returns>
        [NotNull]
        public static IComponentSizeLimt CreateForTag(
            [NotNull] ITagPropertyModel tagPropertyInfo,
            [NotNull] IReadonlyLanguageConfigService languageConfigurationService,
            [NotNull] IReadonlyTextLibraryService textLibraryService)
        {
            // tagPropertyInfo is dereferenced below before the constructor runs its own checks, so
            // it is rejected here.
            if (tagPropertyInfo == null)
            {
                throw new ArgumentNullException("tagPropertyInfo");
            }
            if (languageConfigurationService == null)
            {
                throw new ArgumentNullException("languageConfigurationService");
            }
            if (textLibraryService == null)
            {
                throw new ArgumentNullException("textLibraryService");
            }
            // Creates one adapter per tag state id. The Select is lazy and runs once, when the
            // constructor calls ToList. Passing null and false means there is no extra size and
            // both maximums are double.MaxValue.
            return new ComponentSizeLimt(
                tagPropertyInfo.TagStateInfos.Select(
                    t => new TagWritableTextModelAdapter(tagPropertyInfo, t.Id)),
                languageConfigurationService,
                textLibraryService,
                new AnimationComponentSizeLimiterParameterAdapter(tagPropertyInfo.GraphicsAnimation),
                tagPropertyInfo.IsLanguageIndependent,
                null,
                false);
        }

        /// <summary>静的テキスト用の部品情報から<see cref="ComponentSizeLimt" />クラスのインスタンスを生成する。</summary>
        /// <param name="staticTextNormalInfo"> 静的テキスト標準情報。 </param>
        /// <param name="languageConfigurationService">言語設定</param>
        /// <param name="textLibraryService"> テキストライブラリサービス。 </param>
        /// <returns>
        /// 指定された静的テキスト部品情報から生成された<see cref="ComponentSizeLimt" />を返す。
        /// </returns>
        [NotNull]
        public static IComponentSizeLimt CreateForStaticText(
            [NotNull] StaticTextNormalModel staticTextNormalInfo,
            [NotNull] IReadonlyLanguageConfigService languageConfigurationService,
            [NotNull] IReadonlyTextLibraryService textLibraryService)
        {
            if (staticTextNormalInfo == null)
            {
                throw new ArgumentNullException("staticTextNormalInfo");
            }
            if (languageConfigurationService == null)
            {
                throw new ArgumentNullException("languageConfigurationService");
            }
            if (textLibraryService == null)
            {
                throw new ArgumentNullException("textLibraryService");
            }
            // Relies on the single-model constructor's defaults: no extra size and limitMax true,
            // so the maximum equals the measured text size on any axis without animation along it.
            // That constructor checks only the parameter for null, so the services are checked
            // above.
            return new ComponentSizeLimt(
                new StaticTextWritableTextModelAdapter(staticTextNormalInfo),
                languageConfigurationService,
                textLibraryService,
                new AnimationComponentSizeLimiterParameterAdapter(staticTextNormalInfo.Animation),
                staticTextNormalInfo.IsLanguageIndependent);
        }

        /// <summary>指定の状態で変化する部品情報から<see cref="ComponentSizeLimt" />クラスのインスタンスを生成する。</summary>
        /// <param name="textModel"> 文字列モデル。 </param>
        /// <param name="languageConfigurationService">言語設定</param>
        /// <param name="textLibraryService"> テキストライブラリサービス。 </param>
        /// <returns>
        /// 指定された状態で変化する部品情報
        /// から生成された<see cref="ComponentSizeLimt" />を返す。
        /// </returns>
        [NotNull]
        public static IComponentSizeLimt CreateForSwitchChange(
            [NotNull] ISwitchChangeTextModel textModel,
            [NotNull] IReadonlyLanguageConfigService languageConfigurationService,
            [NotNull] IReadonlyTextLibraryService textLibraryService)
        {
            if (textModel == null)
            {
                throw new ArgumentNullException("textModel");
            }
            if (languageConfigurationService == null)
            {
                throw new ArgumentNullException("languageConfigurationService");
            }
            if (textLibraryService == null)
            {
                throw new ArgumentNullException("textLibraryService");
            }
            // Same shape as CreateForTag: one adapter per switch-change state, the
            // language-independence flag taken from the text model, no extra size and no upper
            // bound.
            return new ComponentSizeLimt(
                textModel.SwitchChangeStateInfos.Select(
                    t => new SwitchChangeWritableTextModelAdapter(textModel, t.Id)),
                languageConfigurationService,
                textLibraryService,
                new AnimationComponentSizeLimiterParameterAdapter(textModel.GraphicsAnimation),
                textModel.IsLanguageIndependent,
                null,
                false);
        }

        /// <summary>単独セレクタ用の部品情報から<see cref="ComponentSizeLimt" />クラスのインスタンスを生成する。</summary>
        /// <param name="singleSelectorInfo"> 単独セレクタ用情報。 </param>
        /// <param name="languageConfigurationService">言語設定</param>
        /// <param name="textLibraryService"> テキストライブラリサービス。 </param>
        /// <returns>
        /// 指定された部品情報から生成された<see cref="ComponentSizeLimt" />を返す。
        /// </returns>
        public static IComponentSizeLimt CreateForSingleSelector(
            [NotNull] SingleSelectorModel singleSelectorInfo,
            [NotNull] IReadonlyLanguageConfigService languageConfigurationService,
            [NotNull] IReadonlyTextLibraryService textLibraryService)
        {
            if (singleSelectorInfo == null)
            {
                throw new ArgumentNullException("singleSelectorInfo");
            }
            if (languageConfigurationService == null)
            {
                throw new ArgumentNullException("languageConfigurationService");
            }
            if (textLibraryService == null)
            {
                throw new ArgumentNullException("textLibraryService");
            }
            // settingInfo supplies the states, the parameter adapter and the language flag, while
            // NormalInfo on the outer model drives the extra size.
            var settingInfo = singleSelectorInfo.SettingInfo;
            // Uses a selector-specific parameter adapter instead of an animation adapter. The
            // lambda puts off ExtraSizeFunc until Calculate runs inside the constructor, where it
            // receives the measured text size.
            return new ComponentSizeLimt(
                settingInfo.SingleSelectorStateInfos.Select(
                    t => new SingleSelectorWritableTextModelAdapter(settingInfo, t.Id)),
                languageConfigurationService,
                textLibraryService,
                new SingleSelectorComponentSizeLimiterParameterAdapter(settingInfo),
                settingInfo.IsLanguageIndependent,
                size => ExtraSizeFunc(size, singleSelectorInfo),
                false);
        }

        /// <summary>
        /// The extra width is always the scroll bar width. Example: list-and-check-box with text
        /// 100 x 40 and a scroll bar of 16 gives extra 16 x 0, so the minimum is 116 x 40 when the
        /// part is neither truncated nor animated.
        /// </summary>
        private static Size ExtraSizeFunc(
            Size size,
            [NotNull] SingleSelectorModel singleSelectorInfo)
        {
            // The state type is read when Calculate calls this function during construction, not
            // earlier when the factory method is entered.
            var stateAttribType = singleSelectorInfo.NormalInfo.StateAttribType;
            switch (stateAttribType)
            {
                case StateAttribType.ListingAndCheckBox:
                    // List-and-check-box states add only the scroll bar width, with no extra height.
                    return new Size(singleSelectorInfo.NormalInfo.ScrollBarWidth, 0.0);

                case StateAttribType.DropDownListing:
                    // Drop-down list states add the measured height again, so the minimum height doubles
                    // when not truncated or vertically animated. For example, 30 measured gives 30
                    // + 30 = 60.
                    return new Size(singleSelectorInfo.NormalInfo.ScrollBarWidth, size.Height);
                default:
                    // Any other StateAttribType throws InvalidEnumArgumentException. The exception
                    // leaves the ComponentSizeLimt constructor and so also leaves
                    // CreateForSingleSelector.
                    throw new InvalidEnumArgumentException(
                        "stateAttribType",
                        (int)stateAttribType,
                        typeof(StateAttribType));
            }
        }
    }
}
