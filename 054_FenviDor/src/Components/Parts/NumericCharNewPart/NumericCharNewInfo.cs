/*
 * Serializable settings for a numeric-character part: character layout, keyboard input, the normal
 * numeric configuration, a numeric-setting variant, and operator settings built from ratio, zoom,
 * logic, offset and sub-conversion objects. The classes nest: NumericCharNormalDto and
 * NumericCharNumericSettingDto each hold a NumericLimitDto and a NumericOperatorDto, and the
 * NumericOperatorDto holds a NumericOperatorSettingDto. The static Default methods build starting
 * configurations. NumericCharNormalDto.Default passes its own DataType to
 * NumericOperatorSettingDto.Default, so the data type decides which operator sub-object is filled.
 * Every member omits its default value (null, zero or false) when serialized.
 */
using System;
using System.Text;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Components.Common.KeyBoardSetting;
using FenviDor.Components.Common.NumericLimit;
using FenviDor.Components.Common.BrowseMode;
using FenviDor.Components.Common.Encoding;
using FenviDor.Models.HMI;
using FenviDor.Hmi.Address;
using System.Runtime.Serialization;
using FenviDor.Models;
using FenviDor.Components.Common;
using FenviDor.Components.Parts.NumericCharPart;

namespace FenviDor.Components.Parts.NumericCharNewPart
{
    #region NumericCharCharSetting
    [DataContractAttribute(Namespace = "http://schemas.torvoto.example/fs/model/1", Name = "NumericCharCharSetting")]
    public class NumericCharCharSettingDto
    {
        [DataMemberAttribute(EmitDefaultValue = false)]
        public Int32 TotalRowCount
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public Int32 ShowRowCount
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public Int32 CharCount
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public EncodingDto Encoding
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public BrowseModeDto BrowseMode
        {
            get;
            set;
        }

        /// <summary>
        /// Each call builds a new object with one total row, one shown row and two characters.
        /// BrowseMode and Encoding are filled from their own Default methods, so neither is null in
        /// a default-built setting.
        /// </summary>
        public static NumericCharCharSettingDto Default()
        {
            return new NumericCharCharSettingDto()
            {
                TotalRowCount = 1,
                ShowRowCount = 1,
                CharCount = 2,
                BrowseMode = BrowseModeDto.Default(),
                Encoding = EncodingDto.Default()
            };
        }
    }
    #endregion

    #region NumericCharKeyBoard
    /// <summary>
    /// UseInputOrder and UseNotInputOrder are separate flags, and nothing here stops both from
    /// being true. InputOrder and Group are stored whether or not UseInputOrder or UseGroup is set,
    /// and a zero value of either is omitted from the output.
    /// </summary>
    [DataContractAttribute(Namespace = "http://schemas.torvoto.example/fs/model/1", Name = "NumericCharKeyBoard")]
    public class NumericCharKeyBoardDto
    {
        [DataMemberAttribute(EmitDefaultValue = false)]
        public KeyBoardConfigDto KeyBoard
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public Boolean UseInputOrder
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public Boolean UseNotInputOrder
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public Int32 InputOrder
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public Boolean UseGroup
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public Int32 Group
        {
            get;
            set;
        }
    }
    #endregion

    #region NumericCharNormal
    [DataContractAttribute(Namespace = "http://schemas.torvoto.example/fs/model/1", Name = "NumericCharNormal")]
    public class NumericCharNormalDto
    {
        [DataMemberAttribute(EmitDefaultValue = false)]
        public OperationAttribDto OperationAttrib
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public Boolean IsPassWord
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public DataTypeDto PasswordDataType
        {
            get;
            set;
        }

        /// <summary>
        /// The class keeps both ReadAddress and WriteAddress whatever this flag says. Default sets
        /// the flag false and leaves both addresses null, so they are omitted from the output until
        /// assigned.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public Boolean IsReadAndWriteAddressDifferent
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public AddressDto ReadAddress
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public AddressDto WriteAddress
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public DataTypeDto DataType
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public Int32 IntegerValue
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public Int32 DecimalValue
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public NumericLimitDto NumericLimit
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public Boolean IsShowPlus
        {
            get;
            set;
        }


        /// <summary>
        /// Order = 1 puts IsShowZero after every member that has no Order; those members are
        /// written first, in alphabetical order. The serializer expects elements in this order when
        /// reading, so changing Order changes the layout of stored data.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false, Order = 1)]
        public Boolean IsShowZero
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public Boolean IsLeadZero
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public NumericOperatorDto NumericOperator
        {
            get;
            set;
        }

        /// <summary>
        /// This flag is separate from NumericOperator.UseNumericalOperator. Default sets only the
        /// nested flag, and this one stays false.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public Boolean UseNumericalOperator
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public Boolean IsScientificNotation
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public Int32 ScientificMantissa
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public Boolean IsFilterReadOnly
        {
            get;
            set;
        }

        /// <summary>
        /// Builds a new normal configuration: numeric-display operation, UInt16 data and password
        /// types, IntegerValue 4, DecimalValue 0, the limit switched on and the operator block
        /// switched off. IsShowPlus, IsShowZero, IsScientificNotation, ScientificMantissa and both
        /// addresses stay at their defaults.
        /// </summary>
        public static NumericCharNormalDto Default()
        {
            var nn = new NumericCharNormalDto();
            nn.OperationAttrib = OperationAttribDto.NumericDisplay;
            nn.IsReadAndWriteAddressDifferent = false;
            nn.IsPassWord = false;
            nn.PasswordDataType = DataTypeDto.UInt16;
            // DataType must be assigned before the NumericOperator block below is built, because
            // that block passes it to NumericOperatorSettingDto.Default.
            nn.DataType = DataTypeDto.UInt16;
            nn.IsLeadZero = false;
            nn.IntegerValue = 4;
            nn.DecimalValue = 0;
            // The limit runs from constant 0 to constant 9999 with UseLimit on. The overflow
            // colours are stored as the names "Blue" and "Red".
            nn.NumericLimit = new NumericLimitDto()
            {
                UseLimit = true,
                MinLimit = new VariableDto() { VariableType = VariableTypeDto.Constant, Constant = (short)0 },
                MaxLimit = new VariableDto() { VariableType = VariableTypeDto.Constant, Constant = 9999 },
                OverflowMinColor = "Blue",
                OverflowMaxColor = "Red"
            };
            // With DataType UInt16 the settings Default takes its ratio branch: ComputationType is
            // RatioTransformation, with constant 0F as minimum and 100F as maximum, and
            // LogicOperator stays null. UseNumericalOperator is false, so the operator is stored
            // but switched off.
            nn.NumericOperator = new NumericOperatorDto()
            {
                UseNumericalOperator = false,
                NumericOperator = NumericOperatorSettingDto.Default(nn.DataType)
            };
            return nn;
        }
    }
    #endregion

    #region NumericCharNumericSetting
    /// <summary>
    /// Repeats the numeric display members of NumericCharNormalDto, without its addresses, password
    /// or operation members, and adds a Version number.
    /// </summary>
    [DataContractAttribute(Namespace = "http://schemas.torvoto.example/fs/model/1", Name = "NumericCharNumericSetting")]
    public class NumericCharNumericSettingDto
    {
        [DataMemberAttribute(EmitDefaultValue = false)]
        public DataTypeDto DataType
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public Int32 IntegerValue
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public Int32 DecimalValue
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public Boolean IsShowPlus
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public Boolean IsLeadZero
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public NumericLimitDto NumericLimit
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public NumericOperatorDto NumericOperator
        {
            get;
            set;
        }

        /// <summary>
        /// IsShowZero and Version both have Order = 1. Both are therefore written after the
        /// unordered members, and alphabetically between themselves: IsShowZero before Version.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false, Order = 1)]
        public Boolean IsShowZero
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false, Order = 1)]
        public Int32 Version
        {
            get;
            set;
        }

        /// <summary>
        /// Uses the same data type, digit values and limit as NumericCharNormalDto.Default. The
        /// operator block, however, gets no NumericOperatorSettingDto, so
        /// NumericOperator.NumericOperator is null here. Version stays 0, which is omitted from the
        /// output.
        /// </summary>
        public static NumericCharNumericSettingDto Default()
        {
            return new NumericCharNumericSettingDto()
            {
                DataType = DataTypeDto.UInt16,
                IsLeadZero = false,
                IntegerValue = 4,
                DecimalValue = 0,
                NumericLimit = new NumericLimitDto()
                {
                    UseLimit = true,
                    MinLimit = new VariableDto() { VariableType = VariableTypeDto.Constant, Constant = (short)0 },
                    MaxLimit = new VariableDto() { VariableType = VariableTypeDto.Constant, Constant = 9999 },
                    OverflowMinColor = "Blue",
                    OverflowMaxColor = "Red"
                },
                NumericOperator = new NumericOperatorDto()
                {
                    UseNumericalOperator = false
                }
            };
        }
    }
    #endregion

    #region NumericOperator
    /// <summary>
    /// Holds the on/off flag apart from the settings, so the settings can stay filled in while the
    /// operator is off.
    /// </summary>
    [DataContractAttribute(Namespace = "http://schemas.torvoto.example/fs/model/1", Name = "NumericOperator")]
    public class NumericOperatorDto
    {
        [DataMemberAttribute(EmitDefaultValue = false)]
        public Boolean UseNumericalOperator
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public NumericOperatorSettingDto NumericOperator
        {
            get;
            set;
        }
    }
    #endregion

    #region NumericCharNormal
    [DataContractAttribute(Namespace = "http://schemas.torvoto.example/fs/model/1", Name = "NumericCharNormal")]
    public class NumericOperatorSettingDto
    {
        [DataMemberAttribute(EmitDefaultValue = false)]
        public NumericalComputationTypeDto ComputationType
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public RatioConversionDto RatioConversion
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public ZoomDto Zoom
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public SubMicroConversionDto SubMicroConversion
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public LogicOperatorDto LogicOperator
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public OffsetDto Offset
        {
            get;
            set;
        }

        /// <summary>
        /// Builds settings with exactly one computation sub-object filled, picked by data type.
        /// Hex16, Hex32, Binary16 and Binary32 get LogicOperation, with AND against the UInt16
        /// constant 0. Every other type gets RatioTransformation, from constant 0F to 100F. Zoom,
        /// SubMicroConversion and Offset stay null in both branches. For example,
        /// Default(DataTypeDto.Binary32) returns LogicOperator set and RatioConversion null, while
        /// Default(DataTypeDto.UInt16) returns the reverse.
        /// </summary>
        public static NumericOperatorSettingDto Default(DataTypeDto datatype)
        {
            var ss = new NumericOperatorSettingDto();
            if (datatype == DataTypeDto.Hex16 || datatype == DataTypeDto.Hex32 || datatype == DataTypeDto.Binary16 || datatype == DataTypeDto.Binary32)
            {
                ss.ComputationType = NumericalComputationTypeDto.LogicOperation;
                ss.LogicOperator = new LogicOperatorDto()
                {
                    LogicType = NumericalLogicTypeDto.AND,
                    LogicValue = new VariableDto() { VariableType = VariableTypeDto.Constant, Constant = (UInt16)0 }
                };
            }
            else
            {
                ss.ComputationType = NumericalComputationTypeDto.RatioTransformation;
                ss.RatioConversion = new RatioConversionDto()
                {
                    MinValue = new VariableDto() { VariableType = VariableTypeDto.Constant, Constant = 0F },
                    MaxValue = new VariableDto() { VariableType = VariableTypeDto.Constant, Constant = 100F }
                };
            }
            return ss;
        }
    }
    #endregion

    #region Offset
    [DataContractAttribute(Namespace = "http://schemas.torvoto.example/fs/model/1", Name = "Offset")]
    public class OffsetDto
    {
        [DataMemberAttribute(EmitDefaultValue = false)]
        public OffSetTypeDto OffSetValueType
        {
            get;
            set;
        }

        /// <summary>
        /// A Byte, so the value ranges from 0 to 255; zero is omitted from the output.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public Byte OffSetValue
        {
            get;
            set;
        }
    }
    #endregion

    #region RatioConversion
    /// <summary>
    /// MaxValue is declared before MinValue, but the serializer orders unordered members
    /// alphabetically, so MaxValue is written first whatever the declaration order.
    /// </summary>
    [DataContractAttribute(Namespace = "http://schemas.torvoto.example/fs/model/1", Name = "RatioConversion")]
    public class RatioConversionDto
    {
        [DataMemberAttribute(EmitDefaultValue = false)]
        public VariableDto MaxValue
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public VariableDto MinValue
        {
            get;
            set;
        }
    }
    #endregion

    #region SubMicroConversion
    [DataContractAttribute(Namespace = "http://schemas.torvoto.example/fs/model/1", Name = "SubMicroConversion")]
    public class SubMicroConversionDto
    {
        [DataMemberAttribute(EmitDefaultValue = false)]
        public Boolean UseInputMicro
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public Guid InputMacro
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public Guid OutputMacro
        {
            get;
            set;
        }
    }
    #endregion

    #region Zoom
    /// <summary>
    /// No Default method in these classes creates a ZoomDto, so a default-built settings object has
    /// Zoom null.
    /// </summary>
    [DataContractAttribute(Namespace = "http://schemas.torvoto.example/fs/model/1", Name = "Zoom")]
    public class ZoomDto
    {
        [DataMemberAttribute(EmitDefaultValue = false)]
        public VariableDto GainValue
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public VariableDto OffsetValue
        {
            get;
            set;
        }
    }
    #endregion
}
