/*
 * Holds one recipe group's display format and value limits as a CSLA child object, and converts it
 * to and from ReciptGroupDataInfoDto. New objects come from CreateAsChild, which runs
 * Child_Create's defaults; loaded objects come from FetchAsChild (through Child_Fetch) or
 * DtoToInfo; Save and SaveTo write back to a DTO. Child_Fetch, DtoToInfo and SaveTo all call
 * GetMaxMinValue with the group's DataType so that a missing limit can be filled with that type's
 * range, so an unsupported DataType makes them throw. The loading paths write such defaults into
 * the DTO they were given, and SaveTo writes them into the info object.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using Csla;
using FenviDor.Components.Common;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Formula;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Model;
using FenviDor.Models.HMI;

namespace FenviDor.HMI.Formula
{
    /// <inheritdoc/>
    [Serializable]
    public class ReciptGroupDataInfo : XmlModelBase<ReciptGroupDataInfo>
    {
        #region Properties
        /// <summary>
        /// Each property is backed by a static PropertyInfo registered with CSLA, and its accessors
        /// go through GetProperty and SetProperty rather than a field, so the framework tracks
        /// every value change.
        /// </summary>
        public static readonly PropertyInfo<Guid> PIdProperty = RegisterProperty<Guid>(c => c.PId);
        /// <summary>
        /// 父Id
        /// </summary>
        public Guid PId
        {
            get { return GetProperty(PIdProperty); }
            set { SetProperty(PIdProperty, value); }
        }

        public static readonly PropertyInfo<Guid> IdProperty = RegisterProperty<Guid>(c => c.Id);
        /// <summary>
        /// 组唯一Id
        /// </summary>
        public Guid Id
        {
            get { return GetProperty(IdProperty); }
            set { SetProperty(IdProperty, value); }
        }

        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(c => c.Name);
        /// <summary>
        /// 组名
        /// </summary>
        public string Name
        {
            get { return GetProperty(NameProperty); }
            set { SetProperty(NameProperty, value); }
        }

        public static readonly PropertyInfo<int> SerialNumberProperty = RegisterProperty<int>(c => c.SerialNumber);
        /// <summary>
        /// 显示序号
        /// </summary>
        public int SerialNumber
        {
            get { return GetProperty(SerialNumberProperty); }
            set { SetProperty(SerialNumberProperty,value); }
        }

        public static readonly PropertyInfo<int> IntergerPlaceProperty = RegisterProperty<int>(c => c.IntergerPlace);
        /// <summary>
        /// 整数位
        /// </summary>
        public int IntergerPlace
        {
            get { return GetProperty(IntergerPlaceProperty); }
            set { SetProperty(IntergerPlaceProperty,value); }
        }

        public static readonly PropertyInfo<int> DecimalPlaceProperty = RegisterProperty<int>(c => c.DecimalPlace);
        /// <summary>
        /// 小数位
        /// </summary>
        public int DecimalPlace
        {
            get { return GetProperty(DecimalPlaceProperty); }
            set { SetProperty(DecimalPlaceProperty,value); }
        }

        public static readonly PropertyInfo<bool> IsLeadZeroProperty = RegisterProperty<bool>(c => c.IsLeadZero);
        /// <summary>
        /// 首位是否补零
        /// </summary>
        public bool IsLeadZero
        {
            get { return GetProperty(IsLeadZeroProperty); }
            set { SetProperty(IsLeadZeroProperty,value); }
        }

        /// <summary>
        /// This is the library's DataType enum, not DataTypeInfo; it crosses to the DTO through
        /// ToDto and FromDto.
        /// </summary>
        public static readonly PropertyInfo<DataType> DataTypeProperty = RegisterProperty<DataType>(c => c.DataType);
        /// <summary>
        /// 数据类型
        /// </summary>
        public DataType DataType
        {
            get { return GetProperty(DataTypeProperty); }
            set { SetProperty(DataTypeProperty,value); }
        }

        /// <summary>
        /// Each code path in this class that builds a limit uses VariableType Constant and a Word
        /// address whose data type matches the group, with the type's range value as the constant.
        /// </summary>
        public static readonly PropertyInfo<VariableData> MaxLimitProperty = RegisterProperty<VariableData>(c => c.MaxLimit);
        /// <summary>
        /// 限制值上限
        /// </summary>
        public VariableData MaxLimit
        {
            get { return GetProperty(MaxLimitProperty); }
            set { SetProperty(MaxLimitProperty,value); }
        }

        public static readonly PropertyInfo<VariableData> MinLimitProperty = RegisterProperty<VariableData>(c => c.MinLimit);
        /// <summary>
        /// 限制值下限
        /// </summary>
        public VariableData MinLimit
        {
            get { return GetProperty(MinLimitProperty); }
            set { SetProperty(MinLimitProperty,value); }
        }

        /// <summary>
        /// These text bounds are kept separately from MinLimit and MaxLimit; only Child_Create
        /// derives them, and the loading paths copy them unchanged.
        /// </summary>
        public static readonly PropertyInfo<string> InputMinValueProperty = RegisterProperty<string>(c => c.InputMinValue);
        /// <summary>
        /// 输入值限制下限
        /// </summary>
        public string InputMinValue
        {
            get { return GetProperty(InputMinValueProperty); }
            set { SetProperty(InputMinValueProperty,value); }
        }

        public static readonly PropertyInfo<string> InputMaxValueProperty = RegisterProperty<string>(c => c.InputMaxValue);
        /// <summary>
        /// 输入值限制上限
        /// </summary>
        public string InputMaxValue
        {
            get { return GetProperty(InputMaxValueProperty); }
            set { SetProperty(InputMaxValueProperty,value); }
        }

        public static readonly PropertyInfo<bool> IsNumericalLimitProperty = RegisterProperty<bool>(c => c.IsNumericalLimit);
        /// <summary>
        /// 是否数值限制
        /// </summary>
        public bool IsNumericalLimit
        {
            get { return GetProperty(IsNumericalLimitProperty); }
            set { SetProperty(IsNumericalLimitProperty,value); }
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Returns the boxed lower and upper bound for a data type, boxed as that type's own CLR
        /// type (for example UInt16 for UInt16, Hex16 and Binary16), so callers can store them
        /// directly as limit constants.
        /// </summary>
        private static void GetMaxMinValue(out object min, out object max, DataType dataType)
        {
            switch (dataType)
            {
                case DataType.UInt16:
                case DataType.Hex16:
                case DataType.Binary16:
                    min = (UInt16) 0;
                    max = (UInt16) 65535;
                    return;
                case DataType.Int16:
                    min = Int16.MinValue;
                    max = Int16.MaxValue;
                    return;
                case DataType.UInt32:
                case DataType.Hex32:
                case DataType.Binary32:
                    min = (UInt32)0;
                    max = UInt32.MaxValue;
                    return;
                case DataType.Int32:
                    min = Int32.MinValue;
                    max = Int32.MaxValue;
                    return;
                // Four BCD digits fit in 16 bits, so the largest value is 9999; eight digits in 32
                // bits give 99999999.
                case DataType.BCD16:
                    min = Convert.ToUInt16(0);
                    max = Convert.ToUInt16(9999);
                    return;
                case DataType.BCD32:
                    min = Convert.ToUInt32(0);
                    max = Convert.ToUInt32(99999999);
                    return;
                // The single-precision range is taken from the Int32 bounds converted to float,
                // not from Single.MinValue and Single.MaxValue.
                case DataType.Single:
                    min = Convert.ToSingle(Int32.MinValue);
                    max = Convert.ToSingle(Int32.MaxValue);
                    return;
                // String and Bool have no numeric range, so both bounds are empty strings.
                case DataType.String:
                    min = string.Empty;
                    max = string.Empty;
                    return;
                // Double is bounded at plus and minus 10^19, converted from an unsigned long
                // literal.
                case DataType.Double:
                    min = -(Convert.ToDouble(10000000000000000000UL));
                    max = Convert.ToDouble(10000000000000000000UL);
                    return;
                case DataType.UInt64:
                    min = (UInt64) 0;
                    max = UInt64.MaxValue;
                    return;
                case DataType.Int64:
                    min = Int64.MinValue;
                    max = Int64.MaxValue;
                    return;
                case DataType.Bool:
                    min = string.Empty;
                    max = string.Empty;
                    return;
            }
            // Any enum value without a case above, including an undefined number, ends here with
            // InvalidEnumArgumentException.
            throw new InvalidEnumArgumentException("dataType", (Int32)dataType, typeof(DataType));
        }
        #endregion

        #region Create

        /// <summary>
        /// Create a new child object.
        /// </summary>
        /// <remarks> A new object is created.</remarks>
        public static ReciptGroupDataInfo CreateAsChild()
        {
            // DataPortal.CreateChild constructs the object and invokes Child_Create below, so the
            // result always carries those defaults and a fresh Id.
            return DataPortal.CreateChild<ReciptGroupDataInfo>();
        }

        /// <summary>
        /// Child create operation.
        /// </summary>
        /// <remarks> This is private code executed when a Create call is
        /// made, prior to the UI developer getting access to the new
        /// object.</remarks>
        protected override void Child_Create()
        {
            // BypassPropertyChecks lets the defaults be assigned without triggering per-property
            // rule checks.
            using (BypassPropertyChecks)
            {
                Id = Guid.NewGuid();
                Name = "";
                SerialNumber = 1;
                IntergerPlace = 4;
                DecimalPlace = 0;
                IsLeadZero = false;
                DataType = DataType.UInt16;
                object min;
                object max;
                // Because DataType was just set to UInt16, this yields a min of (UInt16)0 and a
                // max of (UInt16)65535.
                GetMaxMinValue(out min, out max, DataType);
                MaxLimit = new VariableData(new VariableDto()
                {
                    Constant = max,
                    VariableType = VariableTypeDto.Constant,
                    Variable = new AddressDto()
                    {
                        AddressType = AddressTypeDto.Word,
                        DataType = DataType.ToDto()
                    },
                    IsConstant = false,
                });
                // The constant from GetMaxMinValue is replaced at once, so a new group's maximum
                // is the string "9999" rather than 65535, the same text that InputMaxValue
                // receives below.
                MaxLimit.Constant = "9999";
                MinLimit = new VariableData(new VariableDto()
                {
                    Constant = min,
                    VariableType = VariableTypeDto.Constant,
                    Variable = new AddressDto()
                    {
                        AddressType = AddressTypeDto.Word,
                        DataType = DataType.ToDto()
                    },
                    IsConstant = false
                });
                // The text minimum is read back from the minimum limit's constant instead of being
                // written as a literal.
                InputMinValue = MinLimit.Constant.ToString();
                InputMaxValue = "9999";
                IsNumericalLimit = true;
            }

            // Called only after the bypass block has closed, so the base logic sees a fully
            // populated object.
            base.Child_Create();
        }
        #endregion

        #region Fetch
        public static ReciptGroupDataInfo FetchAsChild(ReciptGroupDataInfoDto formulaDataInfoDto)
        {
            // DataPortal.FetchChild passes the DTO on to Child_Fetch below.
            return DataPortal.FetchChild<ReciptGroupDataInfo>(formulaDataInfoDto);
        }

        /// <summary>
        /// 列表显示使用，最小化属性计算，只根据列表显示需要处理
        /// </summary>
        [Obfuscation(Exclude = true)]
        private void Child_Fetch(ReciptGroupDataInfoDto groupDataInfoDto)
        {
            using (BypassPropertyChecks)
            {
                Id = groupDataInfoDto.Id;
                Name = groupDataInfoDto.Name;
                SerialNumber = groupDataInfoDto.SerialNumber;
                IntergerPlace = groupDataInfoDto.IntergerPlace;
                DecimalPlace = groupDataInfoDto.DecimalPlace;
                IsLeadZero = groupDataInfoDto.IsLeadZero;
                DataType = groupDataInfoDto.DataType.FromDto();
                object min;
                object max;
                // The range is computed before the null checks, so an unsupported DataType throws
                // even when the DTO already has both limits.
                GetMaxMinValue(out min, out max, DataType);
                // A missing limit is replaced with the type's range and stored back into the
                // caller's DTO, so after loading, that DTO no longer has a null limit.
                if (groupDataInfoDto.MinLimit == null)
                {
                    groupDataInfoDto.MinLimit = new VariableDto()
                    {
                        Constant = min,
                        VariableType = VariableTypeDto.Constant,
                        Variable = new AddressDto()
                        {
                            AddressType = AddressTypeDto.Word,
                            DataType = DataType.ToDto()
                        }
                    };
                }
                // The limit wraps the DTO's VariableDto, whether it came from the DTO or was just
                // created.
                MinLimit = new VariableData(groupDataInfoDto.MinLimit);
                if (groupDataInfoDto.MaxLimit == null)
                {
                    groupDataInfoDto.MaxLimit = new VariableDto()
                    {
                        Constant = max,
                        VariableType = VariableTypeDto.Constant,
                        Variable = new AddressDto()
                        {
                            AddressType = AddressTypeDto.Word,
                            DataType = DataType.ToDto()
                        }
                    };
                }
                MaxLimit = new VariableData(groupDataInfoDto.MaxLimit);
                InputMinValue = groupDataInfoDto.InputMinValue;
                InputMaxValue = groupDataInfoDto.InputMaxValue;
                IsNumericalLimit = groupDataInfoDto.IsNumericalLimit;
            }
        }
        #endregion

        #region Save

        /// <summary>
        /// 填充DTO
        /// </summary>
        public void Save(ReciptGroupDataInfoDto groupDataInfoDto)
        {
            // Fills an existing DTO rather than creating one; MinLimit and MaxLimit must be
            // non-null, because this method calls SaveTo on them without supplying defaults.
            groupDataInfoDto.Id = Id;
            groupDataInfoDto.Name = Name;
            groupDataInfoDto.SerialNumber = SerialNumber;
            groupDataInfoDto.IntergerPlace = IntergerPlace;
            groupDataInfoDto.DecimalPlace = DecimalPlace;
            groupDataInfoDto.IsLeadZero = IsLeadZero;
            groupDataInfoDto.DataType = DataType.ToDto();
            groupDataInfoDto.MinLimit = MinLimit.SaveTo();
            groupDataInfoDto.MaxLimit = MaxLimit.SaveTo();
            groupDataInfoDto.InputMinValue = InputMinValue;
            groupDataInfoDto.InputMaxValue = InputMaxValue;
            groupDataInfoDto.IsNumericalLimit = IsNumericalLimit;
        }

        /// <summary>
        /// 从DTO转出
        /// </summary>
        public static ReciptGroupDataInfo DtoToInfo(ReciptGroupDataInfoDto groupDataInfoDto)
        {
            // Starting from CreateAsChild gives a fully defaulted object whose fields are then
            // overwritten; these assignments run outside BypassPropertyChecks, so normal property
            // checks apply.
            var result = CreateAsChild();
            result.Id = groupDataInfoDto.Id;
            result.Name = groupDataInfoDto.Name;
            result.SerialNumber = groupDataInfoDto.SerialNumber;
            result.IntergerPlace = groupDataInfoDto.IntergerPlace;
            result.DecimalPlace = groupDataInfoDto.DecimalPlace;
            result.IsLeadZero = groupDataInfoDto.IsLeadZero;
            result.DataType = groupDataInfoDto.DataType.FromDto();
            object min;
            object max;
            GetMaxMinValue(out min, out max, result.DataType);
            // As in Child_Fetch, a missing limit is filled with the type's range and written back
            // into the passed DTO before it is wrapped.
            if (groupDataInfoDto.MinLimit == null)
            {
                groupDataInfoDto.MinLimit = new VariableDto()
                {
                    Constant = min,
                    VariableType = VariableTypeDto.Constant,
                    Variable = new AddressDto()
                    {
                        AddressType = AddressTypeDto.Word,
                        DataType = result.DataType.ToDto()
                    }
                };
            }
            result.MinLimit = new VariableData(groupDataInfoDto.MinLimit);
            if (groupDataInfoDto.MaxLimit == null)
            {
                groupDataInfoDto.MaxLimit = new VariableDto()
                {
                    Constant = max,
                    VariableType = VariableTypeDto.Constant,
                    Variable = new AddressDto()
                    {
                        AddressType = AddressTypeDto.Word,
                        DataType = result.DataType.ToDto()
                    }
                };
            }
            result.MaxLimit = new VariableData(groupDataInfoDto.MaxLimit);
            result.InputMinValue = groupDataInfoDto.InputMinValue;
            result.InputMaxValue = groupDataInfoDto.InputMaxValue;
            result.IsNumericalLimit = groupDataInfoDto.IsNumericalLimit;
            return result;
        }

        /// <summary>
        /// 从Info转出DTO
        /// </summary>
        public static ReciptGroupDataInfoDto SaveTo(ReciptGroupDataInfo reciptGroupData)
        {
            // Unlike Save, this builds a new DTO and tolerates missing limits on the info object.
            var groupDataInfoDto = new ReciptGroupDataInfoDto();
            groupDataInfoDto.Id = reciptGroupData.Id;
            groupDataInfoDto.Name = reciptGroupData.Name;
            groupDataInfoDto.SerialNumber = reciptGroupData.SerialNumber;
            groupDataInfoDto.IntergerPlace = reciptGroupData.IntergerPlace;
            groupDataInfoDto.DecimalPlace = reciptGroupData.DecimalPlace;
            groupDataInfoDto.IsLeadZero = reciptGroupData.IsLeadZero;
            groupDataInfoDto.DataType = reciptGroupData.DataType.ToDto();
            object min;
            object max;
            GetMaxMinValue(out min, out max, reciptGroupData.DataType);
            if (reciptGroupData.MinLimit == null)
            {
                // A missing limit is assigned to the info object itself, not only to the DTO, and
                // its address reuses the data type already converted into the DTO.
                reciptGroupData.MinLimit = new VariableData(new VariableDto()
                {
                    Constant = min,
                    VariableType = VariableTypeDto.Constant,
                    Variable = new AddressDto()
                    {
                        AddressType = AddressTypeDto.Word,
                        DataType = groupDataInfoDto.DataType
                    }
                });
            }
            groupDataInfoDto.MinLimit = reciptGroupData.MinLimit.SaveTo();
            if (reciptGroupData.MaxLimit == null)
            {
                reciptGroupData.MaxLimit = new VariableData(new VariableDto()
                {
                    Constant = max,
                    VariableType = VariableTypeDto.Constant,
                    Variable = new AddressDto()
                    {
                        AddressType = AddressTypeDto.Word,
                        DataType = groupDataInfoDto.DataType
                    }
                });
            }
            groupDataInfoDto.MaxLimit = reciptGroupData.MaxLimit.SaveTo();
            groupDataInfoDto.InputMinValue = reciptGroupData.InputMinValue;
            groupDataInfoDto.InputMaxValue = reciptGroupData.InputMaxValue;
            groupDataInfoDto.IsNumericalLimit = reciptGroupData.IsNumericalLimit;
            return groupDataInfoDto;
        }
        #endregion
    }
}
