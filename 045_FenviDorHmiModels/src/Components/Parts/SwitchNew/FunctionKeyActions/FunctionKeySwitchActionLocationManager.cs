/*
 * Resolves the rest of a location path under a function-key switch action. It accepts only the
 * Keyboard and MacroId frames that FunctionKeySwitchActionChecker attaches to its errors, and each
 * must be the last frame in the path.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SwitchNew;
using FenviDor.Hmi.Models.Components.Common.LocationTableForScreen;
using FenviDor.Hmi.Models.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew.FunctionKeyActions
{
    /// <summary>
    ///     表示功能键开关动作数据的定位器。
    /// </summary>
    public class FunctionKeySwitchActionLocationManager : LocationManager
    {
        private readonly IFunctionKeySwitchActionData _model;

        /// <summary>
        ///     初始化一个 <see cref="FunctionKeySwitchActionLocationManager"/> 类实例。
        /// </summary>
        /// <param name="model">
        ///     功能键开关动作的数据所绑定的 <see cref="IFunctionKeySwitchActionData"/> 类规则模块实例。
        /// </param>
        public FunctionKeySwitchActionLocationManager([NotNull]IFunctionKeySwitchActionData model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        /// <summary>
        ///     派生类获取模块数据的方法。
        /// </summary>
        /// <param name="locatingContext">
        ///     定位上下文。
        /// </param>
        /// <param name="getData">
        ///     回调，用于在耗时的操作完成后获取到数据。
        /// </param>
        protected override bool GetDataCore(FenviDor.Hmi.Locating.LocatingContext locatingContext, Action<object> getData = null)
        {
            // Checked explicitly because the context is used at once to dequeue a frame.
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            // Dequeue consumes the next frame, so HasFrame below tells whether anything follows
            // it.
            var frame = locatingContext.Dequeue<FenviDor.Locating.IdentityLocationFrame>();
            // A recognized frame is accepted only when it is the last one; Keyboard followed by
            // any further frame falls through to the exception.
            if (frame == SwitchSettingsLocationTable.Keyboard)
            {
                if (!locatingContext.HasFrame)
                {
                    return true;
                }
            }
            else if (frame == MacroSelectorLocationTable.MacroId)
            {
                if (!locatingContext.HasFrame)
                {
                    return true;
                }
            }
            // Reached for an unknown frame, or for a known frame with more frames after it; both
            // cases report the dequeued frame.
            throw new FenviDor.Locating.NotRecognizedLocationFrameException(frame);
        }
    }
}
