/*
 * Business object for a zoom setting made of a gain value and an offset value, each held as a
 * VariableInfo. Load checks its three arguments for null and stores the services. It then builds a
 * fresh VariableInfo for each value through the resolver, inside a property-check bypass.
 * InitNumericLimitDataType must run after Load because it reads both values. ZoomViewModel calls
 * it once its child views hold those same objects. The IZoom interface exposes both values as
 * IVariable.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Common.Variable;
using FenviDor.Hmi.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.Hmi.Device;
using FenviDor.Models.HMI;
using FenviDor.Model;
using Torvoto.Infrastructure;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.Zoom;

namespace FenviDor.Hmi.Components.Parts.NumericChar.NumericSet.Zoom
{
    public class ZoomInfo : DataModelBase<ZoomInfo, ZoomData>, IZoom
    {
        #region notifiable properties

        public static readonly PropertyInfo<VariableInfo> GainValueProperty =
            RegisterProperty<VariableInfo>(c => c.GainValue);
        public static readonly PropertyInfo<VariableInfo> OffsetValueProperty =
            RegisterProperty<VariableInfo>(c => c.OffsetValue);

        #endregion

        #region private

        /// <summary>
        /// Creates a new VariableInfo for each value on every Load call.
        /// </summary>
        private readonly IDependencyResolver _resolver;

        #endregion

        #region public members

        /// <summary>
        /// Null until Load has run.
        /// </summary>
        public IDeviceService DeviceService { get; private set; }

        public IAddressLabelService AddressLabelService { get; private set; }

        /// <summary>
        /// 乘法宏的增益因子
        /// </summary>
        public VariableInfo GainValue
        {
            get => GetProperty(GainValueProperty);
            set => SetProperty(GainValueProperty, value);
        }

        /// <summary>
        /// 加法宏的偏移量
        /// </summary>
        public VariableInfo OffsetValue
        {
            get => GetProperty(OffsetValueProperty);
            set => SetProperty(OffsetValueProperty, value);
        }

        /// <summary>
        /// Explicit implementations that hand out the same objects as the public properties.
        /// </summary>
        IVariable IZoom.GainValue => GainValue;
        IVariable IZoom.OffsetValue => OffsetValue;

        public ZoomInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        public ZoomInfo Load(ZoomData data, [NotNull] IDeviceService deviceService,
            [NotNull] IAddressLabelService addressLabelService) 
        {
            // Each null check throws before the later assignments. A null service therefore leaves
            // Data already replaced while the properties keep their old values.
            Data = data ?? throw new ArgumentNullException(nameof(data));
            DeviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            AddressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));
            using (BypassPropertyChecks)
            {
                // A value bound to a variable keeps that variable's data type, falling back to
                // Float when it has none; constants and addresses always load as Float.
                GainValue = _resolver.Resolve<VariableInfo>().Load(data.GainValue,
                    data.GainValue?.VariableType == VariableType.Variable
                        ? data.GainValue.Variable.DataType ?? DataType.Float
                        : DataType.Float, deviceService, addressLabelService);
                // A null OffsetValue in the data makes the ?. test false, so it takes the Float
                // branch, as with the gain.
                OffsetValue = _resolver.Resolve<VariableInfo>().Load(data.OffsetValue,
                    data.OffsetValue?.VariableType == VariableType.Variable
                        ? data.OffsetValue.Variable.DataType ?? DataType.Float
                        : DataType.Float, deviceService, addressLabelService);
            }
            return this;
        }

        /// <summary>
        /// 初始化数值微调按键的最大值，最小值
        /// </summary>
        public void InitNumericLimitDataType()
        {
            // The same bounds are used for both values and are applied only to constant
            // values; other kinds keep the limits they already have.
            DataTypeHelper.GetMinMaxValue(out object min, out object max, 5, 0, DataType.Int);
            if (GainValue.VariableType == VariableType.Constant)
            {
                // Convert.ToSingle turns the boxed bounds into floats, the type both limits take.
                GainValue.Maximum = Convert.ToSingle(max);
                GainValue.Minimum = Convert.ToSingle(min);
            }
            if (OffsetValue.VariableType == VariableType.Constant)
            {
                OffsetValue.Maximum = Convert.ToSingle(max);
                OffsetValue.Minimum = Convert.ToSingle(min);
            }
        }
        #endregion
    }
}
