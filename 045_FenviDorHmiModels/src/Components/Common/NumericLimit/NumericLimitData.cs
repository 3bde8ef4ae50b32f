/*
 * Stores optional numeric minimum and maximum limits as variables, each with its own overflow
 * behaviour (take the limit's value, a color, blinking). It converts to and from a DTO, where
 * UseLimit decides whether anything beyond that flag is read or written.
 * NumericLimitLocaionManager resolves a location path against the limits: the first frame selects
 * MinLimit or MaxLimit, and the remaining frames go to a VariableAddressLocationManager for that
 * variable. NumericLimitLocationTable builds the frames from the interface's member names, and the
 * manager compares against those frames.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Common.NumericLimit;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Parts.Recipe.RecipeSetting;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Common.NumericLimit
{
    /// <summary>
    /// 数値制限情報
    /// </summary>
    [Serializable]
    public class NumericLimitData : ReversableBusinessBase<NumericLimitData>, INumericLimitData
    {
        /// <summary>
        /// <see cref="UseLimit"/> のプロパティ情報を表現します。
        /// </summary>
        public static readonly PropertyInfo<bool> UseLimitProperty =
            RegisterProperty<bool>(c => c.UseLimit);

        /// <summary>
        /// 数値制限を使用するか否かを表す値を取得または設定します。
        /// </summary>
        public bool UseLimit
        {
            get => GetProperty(UseLimitProperty);
            set => SetProperty(UseLimitProperty, value);
        }

        /// <summary>
        /// <see cref="MinLimit"/> のプロパティ情報を表現します。
        /// </summary>
        public static readonly PropertyInfo<VariableData> MinLimitProperty =
            RegisterProperty<VariableData>(c => c.MinLimit);

        /// <summary>
        /// 最小の数値制限を取得または設定します。
        /// </summary>
        public VariableData MinLimit
        {
            get => GetProperty(MinLimitProperty);
            set => SetProperty(MinLimitProperty, value);
        }

        /// <summary>
        /// <see cref="OverflowMinValue"/> のプロパティ情報を表現します。
        /// </summary>
        public static readonly PropertyInfo<bool> OverflowMinValueProperty =
            RegisterProperty<bool>(c => c.OverflowMinValue);

        /// <summary>
        /// 最小値がオーバーフローした時に最小値と同値にするか否かを表す値を取得または設定します。
        /// </summary>
        public bool OverflowMinValue
        {
            get => GetProperty(OverflowMinValueProperty);
            set => SetProperty(OverflowMinValueProperty, value);
        }

        /// <summary>
        /// <see cref="OverflowMinColor"/> のプロパティ情報を表現します。
        /// </summary>
        public static readonly PropertyInfo<string> OverflowMinColorProperty =
            RegisterProperty<string>(c => c.OverflowMinColor);

        /// <summary>
        /// 最小値がオーバーフローした時の色を取得または設定します。
        /// </summary>
        public string OverflowMinColor
        {
            get => GetProperty(OverflowMinColorProperty);
            set => SetProperty(OverflowMinColorProperty, value);
        }

        /// <summary>
        /// <see cref="OverflowMinBlink"/> のプロパティ情報を表現します。
        /// </summary>
        public static readonly PropertyInfo<bool> OverflowMinBlinkProperty =
            RegisterProperty<bool>(c => c.OverflowMinBlink);

        /// <summary>
        /// 最小値がオーバーフローした時に点滅するか否かを表す値を取得または設定します。
        /// </summary>
        public bool OverflowMinBlink
        {
            get => GetProperty(OverflowMinBlinkProperty);
            set => SetProperty(OverflowMinBlinkProperty, value);
        }

        /// <summary>
        /// <see cref="MaxLimit"/> のプロパティ情報を表現します。
        /// </summary>
        public static readonly PropertyInfo<VariableData> MaxLimitProperty =
            RegisterProperty<VariableData>(c => c.MaxLimit);

        /// <summary>
        /// 最大の数値制限を取得または設定します。
        /// </summary>
        public VariableData MaxLimit
        {
            get => GetProperty(MaxLimitProperty);
            set => SetProperty(MaxLimitProperty, value);
        }

        /// <summary>
        /// <see cref="OverflowMaxValue"/> のプロパティ情報を表現します。
        /// </summary>
        public static readonly PropertyInfo<bool> OverflowMaxValueProperty =
            RegisterProperty<bool>(c => c.OverflowMaxValue);

        /// <summary>
        /// 最大値がオーバーフローした時に最大値と同値にするか否かを表す値を取得または設定します。
        /// </summary>
        public bool OverflowMaxValue
        {
            get => GetProperty(OverflowMaxValueProperty);
            set => SetProperty(OverflowMaxValueProperty, value);
        }

        /// <summary>
        /// <see cref="OverflowMaxColor"/> のプロパティ情報を表現します。
        /// </summary>
        public static readonly PropertyInfo<string> OverflowMaxColorProperty =
            RegisterProperty<string>(c => c.OverflowMaxColor);

        /// <summary>
        /// 最大値がオーバーフローした時の色を取得または設定します。
        /// </summary>
        public string OverflowMaxColor
        {
            get => GetProperty(OverflowMaxColorProperty);
            set => SetProperty(OverflowMaxColorProperty, value);
        }

        /// <summary>
        /// <see cref="OverflowMaxBlink"/> のプロパティ情報を表現します。
        /// </summary>
        public static readonly PropertyInfo<bool> OverflowMaxBlinkProperty =
            RegisterProperty<bool>(c => c.OverflowMaxBlink);

        /// <summary>
        /// 最大値がオーバーフローした時に点滅するか否かを表す値を取得または設定します。
        /// </summary>
        public bool OverflowMaxBlink
        {
            get => GetProperty(OverflowMaxBlinkProperty);
            set => SetProperty(OverflowMaxBlinkProperty, value);
        }

        /// <summary>
        /// Explicit interface members expose both limits as IVariable, which is the form the
        /// location manager reads them through.
        /// </summary>
        IVariable INumericLimitData.MinLimit => MinLimit;

        /// <summary>
        /// Same as MinLimit: the stored VariableData passed through as IVariable.
        /// </summary>
        IVariable INumericLimitData.MaxLimit => MaxLimit;

        /// <summary>
        /// DTOから復元するファクトリメソッド
        /// </summary>
        /// <param name="dto"></param>
        public NumericLimitData([NotNull] NumericLimitDto dto)
        {
            // A null DTO throws before any property is touched.
            if (dto == null)
            {
                throw new System.ArgumentNullException(nameof(dto));
            }

            using (BypassPropertyChecks)
            {
                UseLimit = dto.UseLimit;
                // With limits off, the constructor returns from inside the using block, which
                // still ends the property-check bypass. Every min/max property then keeps its
                // registered default and nothing else is read from the DTO.
                if (!UseLimit) return;
                // Min side first, then max side: each limit variable is rebuilt from its DTO,
                // followed by its clamp, color and blink settings.
                MinLimit = new VariableData(dto.MinLimit);
                OverflowMinValue = dto.OverflowMinValue;
                OverflowMinColor = dto.OverflowMinColor;
                OverflowMinBlink = dto.OverflowMinBlink;
                MaxLimit = new VariableData(dto.MaxLimit);
                OverflowMaxValue = dto.OverflowMaxValue;
                OverflowMaxColor = dto.OverflowMaxColor;
                OverflowMaxBlink = dto.OverflowMaxBlink;
            }
        }

        /// <summary>
        ///     DTOに変換します。
        /// </summary>
        /// <returns></returns>
        public NumericLimitDto SaveTo()
        {
            // Only UseLimit is set at first; the rest is filled in below only when limits are on.
            var ret = new NumericLimitDto
            {
                UseLimit = UseLimit,
            };
            // With limits off the DTO holds only the flag. For example, colors set while UseLimit
            // is false are not saved, so a load after such a save leaves them at their defaults.
            if (!UseLimit) return ret;
            // With limits on, both MinLimit and MaxLimit are dereferenced, so both must be set; a
            // model built from a DTO with UseLimit true has them.
            ret.MinLimit = MinLimit.SaveTo();
            ret.OverflowMinValue = OverflowMinValue;
            ret.OverflowMinColor = OverflowMinColor;
            ret.OverflowMinBlink = OverflowMinBlink;
            ret.MaxLimit = MaxLimit.SaveTo();
            ret.OverflowMaxValue = OverflowMaxValue;
            ret.OverflowMaxColor = OverflowMaxColor;
            ret.OverflowMaxBlink = OverflowMaxBlink;
            return ret;
        }
    }
    
    public class NumericLimitLocaionManager : LocationManager
    {
        private readonly INumericLimitData _model;

        /// <inheritdoc />
        public NumericLimitLocaionManager(INumericLimitData model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }

        /// <inheritdoc />
        protected override bool GetDataCore([NotNull] LocatingContext locatingContext, Action<object> getData = null)
        {
            // Null check before the context is read.
            if (locatingContext == null)
            {
                throw new ArgumentNullException(nameof(locatingContext));
            }

            // The frame is dequeued before the UseLimit check, so the context has already advanced
            // by one frame when false is returned.
            var name = locatingContext.Dequeue<IdentityLocationFrame>();

            // With limits off every path resolves to false without the frame name being checked,
            // so even an unknown frame does not throw here.
            if (!_model.UseLimit) return false;

            if (name == NumericLimitLocationTable.MinLimit)
            {
                // The remaining frames are resolved against the minimum limit variable, and this
                // method returns whatever that lookup returns.
                return new VariableAddressLocationManager(_model.MinLimit).TryGetData(locatingContext, getData);
            }

            if (name == NumericLimitLocationTable.MaxLimit)
            {
                // The same delegation as the minimum branch, applied to the maximum limit
                // variable.
                return new VariableAddressLocationManager(_model.MaxLimit).TryGetData(locatingContext, getData);
            }

            // Reached only when limits are on and the frame is neither MinLimit nor MaxLimit.
            throw new NotRecognizedLocationFrameException(name);
        }
    }


    /// <summary>
    ///     <see cref="NumericLimitData" />の LocationTable を表します。
    /// </summary>
    public class NumericLimitLocationTable
    {
        /// <summary>
        ///     <see cref="INumericLimitData.MinLimit"/> を表現する要素を取得します。
        /// </summary>
        public static IdentityLocationFrame MinLimit => new IdentityLocationFrame(nameof(INumericLimitData.MinLimit));

        /// <summary>
        ///     <see cref="INumericLimitData.MaxLimit"/> を表現する要素を取得します。
        /// </summary>
        public static IdentityLocationFrame MaxLimit => new IdentityLocationFrame(nameof(INumericLimitData.MaxLimit));
    }
}
