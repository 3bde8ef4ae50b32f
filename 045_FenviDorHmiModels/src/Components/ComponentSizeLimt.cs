/*
 * Works out minimum and maximum width and height for a component, either by copying them from an
 * existing graphic position or from the measured size of its text. The two text constructors
 * measure one text model or a list of them, then both hand off to Calculate, which adds optional
 * extra size and sets each axis separately. On an axis with no animation along it and no
 * truncation, the minimum equals the text size plus the extra size, and the maximum does too when
 * limitMax is true. Animation along an axis lowers that axis's minimum to 1 plus the extra size
 * and lifts its maximum to double.MaxValue. Truncation lowers the minimums only. The four limits
 * have private setters and are assigned only while an instance is being constructed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Components.Text;
using FenviDor.Hmi.TextLibrary;

namespace FenviDor.Hmi.Models.Components
{
    /// <summary>
    /// 部品に使用する文字列の長さに応じてサイズを制限するクラス。
    /// </summary>
    public class ComponentSizeLimt : IComponentSizeLimt, INotifyPropertyChanged
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentSizeLimt" /> class.
        /// </summary>
        /// <param name="graphics"> サイズ制限情報。 </param>
        public ComponentSizeLimt(IGraphicPosition graphics)
        {
            // Copies the four limits as they stand; no text is measured and Calculate is not run,
            // so the animation and truncation rules do not apply on this path.
            this.MinWidth = graphics.MinWidth;
            this.MinHeight = graphics.MinHeight;
            this.MaxWidth = graphics.MaxWidth;
            this.MaxHeight = graphics.MaxHeight;
        }

        /// <summary>大きさの下限を取得する。</summary>
        /// <value>
        /// 大きさの下限。
        /// </value>
        public double MinWidth { get; private set; }

        /// <summary>大きさの上限を取得する。</summary>
        /// <value>
        /// 大きさの上限。
        /// </value>
        public double MaxWidth { get; private set; }

        /// <summary>大きさの下限を取得する。</summary>
        /// <value>
        /// 大きさの下限。
        /// </value>
        public double MinHeight { get; private set; }

        /// <summary>大きさの上限を取得する。</summary>
        /// <value>
        /// 大きさの上限。
        /// </value>
        public double MaxHeight { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentSizeLimt" /> class.
        /// </summary>
        /// <param name="textModel"> テキストモデル。 </param>
        /// <param name="languageConfigurationService">言語設定。</param>
        /// <param name="textLibraryService"> テキストライブラリサービス。 </param>
        /// <param name="componentSizeLimiterParameter">サイズ制限パラメータ情報。</param>
        /// <param name="isLanguageIndependent">言語依存性の有無。</param>
        /// <param name="extraSizeFunc"> テキストサイズに加算する関数。 </param>
        /// <param name="limitMax"> 最大サイズを制限するかどうか。 </param>
        public ComponentSizeLimt(
            [NotNull] IReadonlyTextModel textModel,
            [NotNull] IReadonlyLanguageConfigService languageConfigurationService,
            [NotNull] IReadonlyTextLibraryService textLibraryService,
            [NotNull] IComponentSizeLimiterParameter componentSizeLimiterParameter,
            bool isLanguageIndependent = false,
            Func<Size, Size> extraSizeFunc = null,
            bool limitMax = true)
        {
            // In this constructor only the limiter parameter is checked for null before use.
            if (componentSizeLimiterParameter == null)
            {
                throw new ArgumentNullException("componentSizeLimiterParameter");
            }

            Size textSize;
            if (isLanguageIndependent)
            {
                // Language-independent text is measured from the one text fetched with the fixed
                // index 1, instead of through the language-configuration path used in the other
                // branch.
                textSize = textModel
                    .GetReadonlyText(1, languageConfigurationService, textLibraryService)
                    .GetTextSizeWithPosition();
            }
            else
            {
                textSize = textModel.GetMaxTextSizeWithPosition(languageConfigurationService, textLibraryService);
            }

            // Both text constructors end here, and Calculate assigns all four limits.
            this.Calculate(textSize, componentSizeLimiterParameter, extraSizeFunc, limitMax);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentSizeLimt" /> class.
        /// </summary>
        /// <param name="textModels"> テキストモデルリスト。 </param>
        /// <param name="languageConfigurationService">言語設定。</param>
        /// <param name="textLibraryService"> テキストライブラリサービス。 </param>
        /// <param name="componentSizeLimiterParameter">サイズ制限パラメータ情報。</param>
        /// <param name="isLanguageIndependent">言語依存性の有無。</param>
        /// <param name="extraSizeFunc"> テキストサイズに加算する関数。 </param>
        /// <param name="limitMax"> 最大サイズを制限するかどうか。 </param>
        public ComponentSizeLimt(
            [NotNull] IEnumerable<IReadonlyTextModel> textModels,
            [NotNull] IReadonlyLanguageConfigService languageConfigurationService,
            [NotNull] IReadonlyTextLibraryService textLibraryService,
            [NotNull] IComponentSizeLimiterParameter componentSizeLimiterParameter,
            bool isLanguageIndependent = false,
            Func<Size, Size> extraSizeFunc = null,
            bool limitMax = true)
        {
            if (textModels == null)
            {
                throw new ArgumentNullException("textModels");
            }
            if (languageConfigurationService == null)
            {
                throw new ArgumentNullException("languageConfigurationService");
            }
            if (textLibraryService == null)
            {
                throw new ArgumentNullException("textLibraryService");
            }
            if (componentSizeLimiterParameter == null)
            {
                throw new ArgumentNullException("componentSizeLimiterParameter");
            }

            Size textSize;
            // Materialising the sequence once lets Count be tested and makes sure a lazy source,
            // such as the Select queries built by the factory, is enumerated a single time.
            var textModelList = textModels.ToList();
            if (textModelList.Count <= 0)
            {
                // An empty list measures as 0 x 0, so the limits come only from the extra size and
                // the 1.0 floors; with no extra size and no animation or truncation, MinWidth and
                // MaxWidth are both 0.
                textSize = new Size();
            }
            else if (isLanguageIndependent)
            {
                // This follows the same choice as the single-model constructor, index 1 for
                // language-independent text and the configured-language path otherwise, but it is
                // taken over every model in the list.
                textSize = textModelList.GetMaxTextSizeWithPosition(
                    1,
                    languageConfigurationService,
                    textLibraryService);
            }
            else
            {
                textSize = textModelList.GetMaxTextSizeWithPosition(languageConfigurationService, textLibraryService);
            }

            this.Calculate(textSize, componentSizeLimiterParameter, extraSizeFunc, limitMax);
        }

        /// <summary>
        /// Sets each axis independently. An axis stays pinned to the text plus extra size unless
        /// animation along it or truncation loosens the minimum. A false limitMax or animation
        /// along that axis removes the maximum.
        /// </summary>
        private void Calculate(
            Size textSize,
            [NotNull] IComponentSizeLimiterParameter parameter,
            Func<Size, Size> extraSizeFunc,
            bool limitMax)
        {
            // With no function the extra size is 0 x 0. The function receives the measured text
            // size, so the extra it returns can depend on it.
            var extraSize = extraSizeFunc == null ? new Size() : extraSizeFunc(textSize);

            // 横アニメーションの有無
            var isHorizontal = UsingHorizontalAnimation(parameter);
            // Example: text 80 x 20 with extra 10 x 0, no animation and no truncation, gives
            // MinWidth 90. With truncation, MinWidth becomes 1 + 10 = 11, while MaxWidth stays 90
            // when limitMax is true.
            this.MinWidth = isHorizontal || parameter.ToTruncate
                ? 1.0 + extraSize.Width
                : textSize.Width + extraSize.Width;
            // Horizontal animation removes the width cap even when limitMax is true. When limitMax
            // is false the cap is double.MaxValue on both axes whatever the animation.
            this.MaxWidth = limitMax && !isHorizontal ? textSize.Width + extraSize.Width : double.MaxValue;

            // 縦アニメーションの有無
            var isVertical = UsingVerticalAnimation(parameter);
            // Height follows the same rule as width but uses vertical animation. Because the
            // truncation flag is shared, truncation lowers both minimums together.
            this.MinHeight = isVertical || parameter.ToTruncate
                ? 1.0 + extraSize.Height
                : textSize.Height + extraSize.Height;
            this.MaxHeight = limitMax && !isVertical ? textSize.Height + extraSize.Height : double.MaxValue;
        }

        /// <summary>
        /// Both conditions are needed: a horizontal direction while UsingAnimation is false counts
        /// as no animation.
        /// </summary>
        private static bool UsingHorizontalAnimation(IComponentSizeLimiterParameter parameter)
            => parameter.UsingAnimation &&
                (parameter.AnimationDirectionType == GraphicsAnimationDirectionType.LeftToRight ||
                    parameter.AnimationDirectionType == GraphicsAnimationDirectionType.RightToLeft);

        /// <summary>
        /// Any direction outside these four values counts as neither axis, so both axes stay pinned
        /// to the text.
        /// </summary>
        private static bool UsingVerticalAnimation(IComponentSizeLimiterParameter parameter)
            => parameter.UsingAnimation &&
                (parameter.AnimationDirectionType == GraphicsAnimationDirectionType.TopToBottom ||
                    parameter.AnimationDirectionType == GraphicsAnimationDirectionType.BottomToTop);

        /// <summary>
        /// プロパティが変更された時に呼び出されます。
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// プロパティ変更イベントを送信します。
        /// </summary>
        /// <param name="propertyName">変更されたプロパティ名。</param>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
