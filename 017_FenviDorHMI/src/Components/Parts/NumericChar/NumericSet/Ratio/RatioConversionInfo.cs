/*
 * CSLA business object holding the two ratio bounds of a numeric character as VariableInfo
 * children, also exposed as IVariable through IRatioConversion. Load builds each child from a
 * RatioConversionData bound through the resolver, and treats a bound without a variable as Int16.
 * InitNumericLimitDataType then makes both bounds constants limited to the Int16 range. Validation
 * centers on MaxValue: a Dependency reruns its rules when MinValue changes, a lambda reports an
 * error when both constants are in the wrong order, and OnChildChanged and CheckRules rerun it
 * after edits inside either child.
 */
using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Components.Common.Variable;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.Ratio;
using FenviDor.Model;
using FenviDor.Services;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using System;
using FenviDor.Models.HMI;


namespace FenviDor.Hmi.Components.Parts.NumericChar.NumericSet.Ratio
{
    using IVariable = Components.Common.IVariable;

    /// <summary>
    /// 比例转换
    /// </summary>
    public class RatioConversionInfo : DataModelBase<RatioConversionInfo, RatioConversionData>, NumericCharPart.NumericSet.IRatioConversion
    {
        /// <summary>
        /// Used by Load to create the two VariableInfo children.
        /// </summary>
        private readonly IDependencyResolver _resolver;
        #region 附加属性
        /// <summary>
        /// Both services are assigned only in Load and passed on to each child's Load.
        /// </summary>
        public IDeviceService DeviceService { get; private set; }

        public IAddressLabelService AddressLabelService { get; private set; }
        #endregion

        #region 属性
        /// <summary>
        /// 最大值
        /// </summary>
        public VariableInfo MaxValue
        {
            get { return GetProperty(MaxValueProperty); }
            set { SetProperty(MaxValueProperty, value); }
        }

        /// <summary>
        /// 最小值
        /// </summary>
        public VariableInfo MinValue
        {
            get { return GetProperty(MinValueProperty); }
            set { SetProperty(MinValueProperty, value); }
        }
        #region Interface Implements

        /// <summary>
        /// Explicit interface members return the same MaxValue and MinValue children, typed as
        /// IVariable.
        /// </summary>
        IVariable NumericCharPart.NumericSet.IRatioConversion.MaxValue
        {
            get { return MaxValue; }
        }

        IVariable NumericCharPart.NumericSet.IRatioConversion.MinValue
        {
            get { return MinValue; }
        }

        #endregion
        #endregion

        #region 属性定义

        /// <summary>
        /// 最大值属性
        /// </summary>
        public static readonly PropertyInfo<VariableInfo> MaxValueProperty
            = RegisterProperty<VariableInfo>(c => c.MaxValue);

        /// <summary>
        /// 最小值属性
        /// </summary>
        public static readonly PropertyInfo<VariableInfo> MinValueProperty
            = RegisterProperty<VariableInfo>(c => c.MinValue);
        #endregion

        #region 构造函数

        /// <summary>
        /// 构造
        /// </summary>
        public RatioConversionInfo([NotNull] IDependencyResolver resolver)
        {
            // A null resolver throws at once, so Load never has to deal with a missing resolver.
            this._resolver = resolver ?? throw new ArgumentNullException("resolver");
        }
        #endregion

        /// <summary>
        /// Must run before the children are used: MaxValue and MinValue stay unset until this call.
        /// It returns this, so loading can be chained.
        /// </summary>
        public RatioConversionInfo Load(RatioConversionData data, [NotNull] IDeviceService deviceService, [NotNull] IAddressLabelService addressLabelService)
        {
            Data = data
                   ?? throw new ArgumentNullException("data");
            DeviceService = deviceService
                            ?? throw new ArgumentNullException("deviceService");
            AddressLabelService = addressLabelService
                                  ?? throw new ArgumentNullException("addressLabelService");

            using (BypassPropertyChecks)
            {
                // A stored bound with no variable is loaded as Int16; otherwise the variable's own
                // data type is used. The minimum bound is decided the same way on its own.
                var dataType = (data.MaxValue.Variable == null) ? DataType.Int16 : data.MaxValue.Variable.DataType.Value;
                MaxValue = _resolver.Resolve<VariableInfo>().Load(data.MaxValue, dataType, deviceService, addressLabelService);

                dataType = (data.MinValue.Variable == null) ? DataType.Int16 : data.MinValue.Variable.DataType.Value;
                MinValue = _resolver.Resolve<VariableInfo>().Load(data.MinValue, dataType, deviceService, addressLabelService);
            }
            return this;
        }


        public void InitNumericLimitDataType()
        {
            // Both bounds become constants, and each one's Maximum and Minimum are set to the
            // Int16 limits from DataTypeHelper, converted to float.
            MaxValue.DataTypeCase = DataTypeCase.Constant;
            DataTypeHelper.GetMinMaxValue(out var minValue, out var maxValue, 5, 0, DataType.Int16);

            MaxValue.Maximum = Convert.ToSingle(maxValue);
            MaxValue.Minimum = Convert.ToSingle(minValue);

            MinValue.Maximum = Convert.ToSingle(maxValue);
            MinValue.Minimum = Convert.ToSingle(minValue);

            MinValue.DataTypeCase = DataTypeCase.Constant;
        }

        /// <summary>
        /// 子类属性发生变化
        /// </summary>
        /// <param name="e"></param>
        protected override void OnChildChanged(Csla.Core.ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            // Validation reruns only when the change comes from one of the two bound objects, for
            // example an edit to MinValue's constant; other child changes just pass through the
            // base handler.
            if (e.ChildObject == MinValue ||
                e.ChildObject == MaxValue)
            {
                CheckRules();
            }
        }

        /// <summary>
        /// 检测规则
        /// </summary>
        public void CheckRules()
        {
            // Reporting MaxValueProperty as changed makes CSLA run that property's rules,
            // including the min/max lambda. It also marks the object dirty and raises the change
            // notification.
            PropertyHasChanged(MaxValueProperty);
        }

        /// <summary>
        /// 添加业务验证规则
        /// </summary>
        protected override void AddBusinessRules()
        {
            // The Dependency declared here makes each MinValue change also recheck MaxValue's
            // rules, so the order error appears whichever bound was edited.
            base.AddBusinessRules();

            //最大值和最小值之间的依赖关系
            BusinessRules.AddRule(new Dependency(
                MinValueProperty,
                MaxValueProperty));

            AddRatioMaxMinRule();
        }

        /// <summary>
        /// 添加比例最大值最小验证
        /// </summary>
        private void AddRatioMaxMinRule()
        {
            var maxMinRule = new Lambda(MaxValueProperty, t =>
            {
                // The target is the object being validated, so both bounds are read from it.
                var data = (RatioConversionInfo)t.Target;

                // The comparison applies only when both bounds have the VariableType Constant.
                // Other combinations raise no error here.
                if (data.MaxValue.VariableType == Components.Common.VariableType.Constant && data.MinValue.VariableType == Components.Common.VariableType.Constant &&
                    System.Convert.ToDecimal(data.MinValue.Constant) >= System.Convert.ToDecimal(data.MaxValue.Constant))
                {
                    // Example: constants min 10 and max 10 give 10 >= 10, so the error is attached
                    // to MaxValue. Min 5 and max 10 pass.
                    t.AddErrorResult(Fs.StringParser.Parse("${res:FenviDor.Components.Parts.NumericCharNumberFormat.MaxThanMin}"));
                }
            });
            BusinessRules.AddRule(maxMinRule);
        }

        /// <summary>
        /// Converts value to the CLR type that matches dataType. BCD16 and BCD32 map to UInt16 and
        /// UInt32. A data type with no case returns the initial boxed 1, and a value out of range
        /// for the target type makes Convert throw OverflowException, for example 70000 as Int16.
        /// </summary>
        private object ConvertedNumber(object value, DataType dataType)
        {
            object modelValue = 1;
            switch (dataType)
            {
                case DataType.UInt16:
                    modelValue = System.Convert.ToUInt16(value);
                    break;
                case DataType.Int16:
                    modelValue = System.Convert.ToInt16(value);
                    break;
                case DataType.UInt32:
                    modelValue = System.Convert.ToUInt32(value);
                    break;
                case DataType.Int32:
                    modelValue = System.Convert.ToInt32(value);
                    break;
                case DataType.UInt64:
                    modelValue = System.Convert.ToUInt64(value);
                    break;
                case DataType.Int64:
                    modelValue = System.Convert.ToInt64(value);
                    break;
                case DataType.BCD16:
                    modelValue = System.Convert.ToUInt16(value);
                    break;
                case DataType.BCD32:
                    modelValue = System.Convert.ToUInt32(value);
                    break;
                case DataType.Float:
                    modelValue = System.Convert.ToSingle(value);
                    break;
                case DataType.Double:
                    modelValue = System.Convert.ToDouble(value);
                    break;
            }
            return modelValue;
        }
    }
}
