/*
 * Presents an AnimationUsageInfo for editing and supplies localized names for the four movement
 * directions, for use in a picker. The constructor only checks its arguments. The direction table
 * is built in OnInitialize, so Moveways stays null until the screen is first initialized.
 */
using System;

using Csla.Reflection;

using Torvoto.Annotations;
using Torvoto.Obdetor.Commons.Collections;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Model;
using FenviDor.Services.Fs;
using FenviDor.View;

namespace FenviDor.Hmi.Components.Parts.Animation {
    /// <summary>
    /// 动画详情
    /// </summary>
    public class AnimationUsageViewModel : ScreenWithModel<AnimationUsageInfo> {

        private readonly IDependencyResolver _resolver;

        /// <summary>
        /// 动作方式
        /// </summary>
        public ObservableDictionary<GraphicsAnimationDirectionType, string> Moveways { get;private set; }

        /// <inheritdoc />
        /// <exception cref="ArgumentNullException"><paramref name="resolver"/> is null.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="stringParser"/> is null.</exception>
        public AnimationUsageViewModel([NotNull] IDependencyResolver resolver,[NotNull] IStringParser stringParser){
            // Both dependencies are required; a null for either one throws before any field is
            // stored.
            if (resolver == null) {
                throw new ArgumentNullException(nameof(resolver));
            }

            if (stringParser == null) {
                throw new ArgumentNullException(nameof(stringParser));
            }

            _resolver = resolver;
        }

        /// <inheritdoc />
        protected override void OnInitialize() {
            base.OnInitialize();
            // Each direction key maps to text looked up by resource key through StringParser, so
            // display names come from resources rather than literals. Every initialization
            // replaces the whole dictionary and raises change notification through the private
            // setter's property.
            Moveways = new ObservableDictionary<GraphicsAnimationDirectionType, string> {
                {GraphicsAnimationDirectionType.LeftToRight, StringParser.Parse("${res:FenviDor.Components.GraphicsAnimationDirectionTypeItems.LeftToRight}")},
                {GraphicsAnimationDirectionType.RightToLeft, StringParser.Parse("${res:FenviDor.Components.GraphicsAnimationDirectionTypeItems.RightToLeft}")},
                {GraphicsAnimationDirectionType.TopToBottom, StringParser.Parse("${res:FenviDor.Components.GraphicsAnimationDirectionTypeItems.TopToBottom}")},
                {GraphicsAnimationDirectionType.BottomToTop, StringParser.Parse("${res:FenviDor.Components.GraphicsAnimationDirectionTypeItems.BottomToTop}")}
            };
        }
    }
}
