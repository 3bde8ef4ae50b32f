/*
 * Turns a location inside a text/numeric part into the data at that place. It takes the next tab
 * frame off the locating context, picks the setting group that tab stands for, and hands the rest
 * of the context to that group's own location manager. The tabs match the frames
 * NumericCharChecker attaches to its results, so a reported issue can be followed back to its
 * source. A frame that cannot be matched throws instead of returning false.
 */
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraphNew;
using FenviDor.Hmi.Models.Components.Parts.CommunicationSettingNew;
using FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.FontSet;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using System;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart
{
    /// <summary>
    /// 文本器件位置管理器。
    /// </summary>
    public class NumericCharLocationManager : LocationManager, ILocationChecker
    {
        /// <summary>
        /// The part whose setting groups are handed to the child location managers.
        /// </summary>
        private readonly INumericCharModel _model;

        /// <summary>
        /// 初始化 <see cref="NumericCharLocationManager"/> 的新实例。
        /// </summary>
        /// <param name="model">文本器件。</param>
        public NumericCharLocationManager([NotNull] INumericCharModel model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }

        /// <summary>
        /// 验证当前位置管理器是否可以定位指定的位置上下文。
        /// </summary>
        /// <param name="locatingContext">定位上下文。</param>
        public bool CanLocate(LocatingContext locatingContext)
        {
            // Delegates entirely to the base class check; this class adds no rule of its own.
            return IsLoactionValid(locatingContext);
        }

        /// <summary>
        /// 获取当前 <see cref="LocationManager"/> 的数据。
        /// </summary>
        /// <param name="locatingContext">定位上下文。</param>
        /// <param name="getData">选择当前位置的数据的委托。</param>
        /// <exception cref="ArgumentNullException"><paramref name="locatingContext"/> is <see langword="null"/>。</exception>
        /// <exception cref="NotRecognizedLocationFrameException">位置上下文无法识别。</exception>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException(nameof(locatingContext));
            }

            // Dequeue consumes one frame, so each child manager sees only the frames below the
            // tab. If the next frame is not a TabItemLocationFrame, frame is null and the method
            // falls through to the exception.
            var frame = locatingContext.Dequeue() as TabItemLocationFrame;
            if (frame != null)
            {
                // Each table property builds a new frame on every read, so matching here depends
                // on how TabItemLocationFrame defines ==, not on instance identity.
                if (frame == NumericCharLocationTable.NumericCharCommon)
                {
                    return new NumericCharNormalLocationManager(_model.NumericCharNormalData).TryGetData(locatingContext, getData);
                }

                if (frame == NumericCharLocationTable.NumericCharNumberFormatSetting)
                {
                    return new NumericCharNumericSetLocationManager(_model.NumericCharNumericSetData).TryGetData(locatingContext, getData);
                }

                // Any frames left in the context after this tab are ignored.
                if (frame == NumericCharLocationTable.NumericCharCharSet)
                {
                    // 返回true表示选中属性页，不细分到每个属性项编辑
                    return true;
                }

                if (frame == NumericCharLocationTable.NumericCharDisplaySetting)
                {
                    return new DisplaySettingsWithConditionLocationManager(_model.DisplaySettings).TryGetData(locatingContext, getData);
                }

                if (frame == NumericCharLocationTable.NumericCharKeyboardSetting)
                {
                    // 返回true表示选中属性页，不细分到每个属性项编辑
                    return true;
                }

                if (frame == NumericCharLocationTable.NumericCharControlSetting)
                {
                    return new ControlSettingsDataLocationManager(_model.ControlSettingsData).TryGetData(locatingContext, getData);
                }

                if (frame == NumericCharLocationTable.NumericCharFont)
                {
                    // Font location gets the same three inputs as the font checker, so both
                    // resolve fields in the same way.
                    return new NumericCharFontDataLocationManager(_model.FontData.FontWithStyleData, _model.NumericCharCharSettingData, _model.NumericCharNormalData).TryGetData(locatingContext, getData);
                }

                if (frame == NumericCharLocationTable.Graph)
                {
                    return new GraphPropertyLocationManager(_model.Graph).TryGetData(locatingContext, getData);
                }

                if (frame == NumericCharLocationTable.DynamicGraphInfo)
                {
                    return new DynamicGraphLocationManager(_model.DynamicGraphData).TryGetData(locatingContext, getData);
                }

                if (frame == NumericCharLocationTable.NumericCharCommunicationSetting)
                {
                    return new CommunicationSettingLocationManager(_model.CommunicationSettingNew).TryGetData(locatingContext, getData);
                }
            }

            // Reached when the frame is null or matches no tab, and the offending frame is passed
            // along so the caller can report it.
            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
