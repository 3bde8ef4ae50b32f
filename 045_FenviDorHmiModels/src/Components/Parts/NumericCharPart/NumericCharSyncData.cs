/*
 * Maps the property DTOs of a numeric/character part onto a separate set of DTOs: normal data,
 * numeric settings, character settings, font with position, and keyboard settings. Each static
 * method takes only its source DTOs, builds a new target object and returns it, so the methods
 * share no state and may be called in any order. Addresses pass through ToNewAddress and enum
 * values through the converter classes. Optional sub-objects are filled only when the controlling
 * flag or mode asks for them. No argument is checked for null.
 */
using System;
using FenviDor.Components.Parts.NumericCharNewPart;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Font;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart
{
    public class NumericCharSyncData
    {
        /// <summary>
        /// Builds the normal-data DTO from the common properties; numberFormat is read only for the
        /// password data type.
        /// </summary>
        public static NumericCharNormalDto SyncNormalData(NumericCharCommonPropertyInfoDto commonDto,
            NumericCharNumberFormatPropertyInfoDto numberFormat)
        {
            // OperationAttrib, IsPassWord and the read/write split flag are copied directly, and
            // ReadAddress is always converted, even when WriteAddress is not.
            var normalData = new NumericCharNormalDto()
            {
                OperationAttrib = commonDto.OPAttrib,
                IsPassWord = commonDto.IsPassWord,
                IsReadAndWriteAddressDifferent = commonDto.IsReadAndWriteAddressDifferent,
                ReadAddress = commonDto.ReadAddress.ToNewAddress(),
            };
            // A password data type is set only for NumericDisplay or NumericInput with IsPassWord on;
            // the other modes never get one, even with IsPassWord set.
            if (commonDto.OPAttrib == OperationAttribDto.NumericDisplay || commonDto.OPAttrib == OperationAttribDto.NumericInput)
            {
                if (commonDto.IsPassWord)
                    normalData.PasswordDataType = NumericCharDataTypeConverter.ConvertTo(numberFormat.DataType);
            }


            // WriteAddress is converted only when reads and writes use separate addresses;
            // otherwise it stays at its default and only ReadAddress is set.
            if (commonDto.IsReadAndWriteAddressDifferent)
            {
                normalData.WriteAddress = commonDto.WriteAddress.ToNewAddress();
            }
            return normalData;
        }

        /// <summary>
        /// Builds the numeric format, limit and operator settings; commonDto is consulted only to
        /// tell whether a SubMacro operation belongs to an input part.
        /// </summary>
        public static NumericCharNumericSettingDto SyncNumericSettingData(NumericCharCommonPropertyInfoDto commonDto,
            NumericCharNumberFormatPropertyInfoDto numberFormat)
        {
            // UseLimit is set true unconditionally and IsShowBeforeZero becomes IsLeadZero. For
            // each limit the constant is always copied, while the address is converted only when
            // the value type is Variable and is null otherwise, e.g. a constant minimum of 0 gives
            // Constant 0 and Variable null.
            var numericSetting = new NumericCharNumericSettingDto()
            {
                DataType = NumericCharDataTypeConverter.ConvertTo(numberFormat.DataType),
                IntegerValue = numberFormat.IntegerValue,
                DecimalValue = numberFormat.DecimalValue,
                IsShowPlus = numberFormat.IsShowPlus,
                IsLeadZero = numberFormat.IsShowBeforeZero,
                NumericLimit = new FenviDor.Components.Common.NumericLimit.NumericLimitDto()
                {
                    UseLimit = true,
                    MinLimit = new FenviDor.Components.Common.VariableDto()
                    {
                        VariableType =
                            NumericCharValueTypeConverter.ConvertTo(numberFormat.MinValueType),
                        Constant = numberFormat.MinValueConstant,
                        Variable = numberFormat.MinValueType == NumericCharValueTypeDto.Variable ? numberFormat.MinValueVariable.ToNewAddress() : null
                    },
                    MaxLimit = new FenviDor.Components.Common.VariableDto()
                    {
                        VariableType =
                            NumericCharValueTypeConverter.ConvertTo(numberFormat.MaxValueType),
                        Constant = numberFormat.MaxValueConstant,
                        Variable = numberFormat.MaxValueType == NumericCharValueTypeDto.Variable ? numberFormat.MaxValueVariable.ToNewAddress() : null
                    },

                    OverflowMinValue = numberFormat.IsLowerLowerLimit,
                    OverflowMinColor = numberFormat.LowerLimitColor,
                    OverflowMinBlink = numberFormat.IsTwinkleWhenLowerLimit,

                    OverflowMaxValue = numberFormat.IsExceedUpperLimit,
                    OverflowMaxColor = numberFormat.UpperLimitColor,
                    OverflowMaxBlink = numberFormat.IsTwinkleWhenUpperLimit,



                }
            };


            // The operator object is always created, with UseNumericalOperator mirroring
            // IsNumericalComputation; its inner setting stays unset when computation is off.
            numericSetting.NumericOperator = new NumericOperatorDto()
            {
                UseNumericalOperator = numberFormat.IsNumericalComputation
            };

            if (numberFormat.IsNumericalComputation)
            {
                numericSetting.NumericOperator.NumericOperator = new NumericOperatorSettingDto()
                {
                    ComputationType =
                        numberFormat.ComputationType,
                };

                // One sub-setting is filled according to ComputationType; a type not listed here
                // leaves only ComputationType set.
                switch (numberFormat.ComputationType)
                {

                    // Ratio conversion takes its range from the proportion min and max settings,
                    // with each constant narrowed to float by Convert.ToSingle.
                    case NumericalComputationTypeDto.RatioTransformation:
                        numericSetting.NumericOperator.NumericOperator.RatioConversion = new RatioConversionDto()
                        {
                            MaxValue = new FenviDor.Components.Common.VariableDto()
                            {
                                VariableType =
                                    NumericCharValueTypeConverter.ConvertTo(
                                        numberFormat.ProportionMaxValueType),
                                Constant = Convert.ToSingle(numberFormat.ProportionMaxValueConstant),
                                Variable = numberFormat.ProportionMaxValueType == NumericCharValueTypeDto.Variable ? numberFormat.ProportionMaxValueVariable.ToNewAddress() : null
                            },
                            MinValue = new FenviDor.Components.Common.VariableDto()
                            {
                                VariableType =
                                    NumericCharValueTypeConverter.ConvertTo(
                                        numberFormat.ProportionMinValueType),
                                Constant = Convert.ToSingle(numberFormat.ProportionMinValueConstant),
                                Variable = numberFormat.ProportionMinValueType == NumericCharValueTypeDto.Variable ? numberFormat.ProportionMinValueVariable.ToNewAddress() : null
                            },
                        };
                        break;
                    // Zoom takes a gain and an offset, each a constant plus an address that is
                    // converted only for the Variable value type, like the limits above.
                    case NumericalComputationTypeDto.Zoom:
                        numericSetting.NumericOperator.NumericOperator.Zoom =
                            new ZoomDto()
                            {
                                GainValue = new FenviDor.Components.Common.VariableDto()
                                {
                                    VariableType =
                                        NumericCharValueTypeConverter.ConvertTo(
                                            numberFormat.ZoomValueType),
                                    Constant = Convert.ToSingle(Convert.ToSingle(numberFormat.ZoomValueConstant)),
                                    Variable = numberFormat.ZoomValueType == NumericCharValueTypeDto.Variable ? numberFormat.ZoomValueVariable.ToNewAddress() : null
                                },
                                OffsetValue = new FenviDor.Components.Common.VariableDto()
                                {
                                    VariableType =
                                        NumericCharValueTypeConverter.ConvertTo(
                                            numberFormat.OffsetValueType),
                                    Constant = Convert.ToSingle(Convert.ToSingle(numberFormat.OffsetValueConstant)),
                                    Variable = numberFormat.OffsetValueType == NumericCharValueTypeDto.Variable ? numberFormat.OffsetValueVariable.ToNewAddress() : null
                                },
                            };
                        break;
                    // Logic operation copies LogicType and its operand; the operand constant is
                    // passed without the float conversion the ratio and zoom cases use.
                    case NumericalComputationTypeDto.LogicOperation:
                        numericSetting.NumericOperator.NumericOperator.LogicOperator =
                            new LogicOperatorDto()
                            {
                                LogicType = numberFormat.LogicType,
                                LogicValue = new FenviDor.Components.Common.VariableDto()
                                {
                                    VariableType =
                                        NumericCharValueTypeConverter.ConvertTo(
                                            numberFormat.LogicValueType),
                                    Constant = numberFormat.LogicValueConstant,
                                    Variable = numberFormat.LogicValueType == NumericCharValueTypeDto.Variable ? numberFormat.LogicValueVariable.ToNewAddress() : null
                                },
                            };
                        break;
                    // Displacement copies its offset type and value straight across, with no
                    // constant/variable split.
                    case NumericalComputationTypeDto.Displacement:
                        numericSetting.NumericOperator.NumericOperator.Offset =
                            new OffsetDto()
                            {
                                OffSetValueType = numberFormat.OffSetValueType,
                                OffSetValue = numberFormat.OffSetValue,
                            };
                        break;
                    // The output macro is always set; an input macro is taken only for
                    // NumericInput parts, and every other mode gets Guid.Empty with UseInputMicro
                    // left at its default.
                    case NumericalComputationTypeDto.SubMacro:
                        numericSetting.NumericOperator.NumericOperator.SubMicroConversion = new SubMicroConversionDto()
                        {
                            OutputMacro = numberFormat.OutputMacro,
                        };

                        if (commonDto.OPAttrib == OperationAttribDto.NumericInput)
                        {
                            numericSetting.NumericOperator.NumericOperator.SubMicroConversion.UseInputMicro = true;
                            numericSetting.NumericOperator.NumericOperator.SubMicroConversion.InputMacro =
                                numberFormat.InputMacro;
                        }
                        else
                        {
                            numericSetting.NumericOperator.NumericOperator.SubMicroConversion.InputMacro = Guid.Empty;
                        }

                        break;
                }
            }
            return numericSetting;
        }

        /// <summary>
        /// Row and character counts come from charFormat, while encoding and browse-mode flags come
        /// from commonDto; IsUseTouchGesture becomes UseSlidingScreen.
        /// </summary>
        public static NumericCharCharSettingDto SyncCharSettingData(NumericCharCommonPropertyInfoDto commonDto,
            NumericCharCharSetInfoDto charFormat)
        {
            return new NumericCharCharSettingDto()
            {
                TotalRowCount = charFormat.TotalRowCount,
                ShowRowCount = charFormat.ShowRowCount,
                CharCount = charFormat.CharCount,
                Encoding = new FenviDor.Components.Common.Encoding.EncodingDto()
                {
                    IsOnlyAscii = commonDto.IsOnlyASCII,
                    IsUnicode = commonDto.IsUnicode,
                    IsGbExchangedHighAndLowBit = commonDto.IsGbExchangedHighAndLowBit,
                    IsExchangedHighAndLowBit = commonDto.IsExchangedHighAndLowBit,
                },
                BrowseMode = new FenviDor.Components.Common.BrowseMode.BrowseModeDto()
                {
                    UseScrollBar = commonDto.IsUseScrollBar,
                    ScrollBarWidth = commonDto.ScrollBarWidth,
                    UseSlidingScreen = commonDto.IsUseTouchGesture,
                }
            };
        }

        /// <summary>
        /// Font style is switched off unconditionally, and both margins pass through
        /// Convert.ToInt32, which rounds a fractional value to the nearest integer with ties to
        /// even, e.g. 2.5 gives 2 and 3.5 gives 4.
        /// </summary>
        public static NewFontWithPostionDto SyncFontSettingData(NumericCharFontPropertyInfoDto fontDto)
        {
            return new NewFontWithPostionDto()
            {
                FontWithStyle = new NewFontWithFontStyleDto()
                {
                    UseFontStyle = false,
                    Font = fontDto.NumericCharFont.ToNewFont()
                },
                FontPostion = new NewFontPostionDto()
                {
                    HorizontalAlignmentType = fontDto.NumericCharHorizontalPosition.NumericCharHorizontalAlignmentType,
                    HorizontalMargin = Convert.ToInt32(fontDto.NumericCharHorizontalPosition.Margin),
                    VerticalAlignmentType = fontDto.NumericCharVerticalPosition.NumericCharVerticalAlignmentType,
                    VerticalMargin = Convert.ToInt32(fontDto.NumericCharVerticalPosition.Margin),
                }
            };
        }

        /// <summary>
        /// Builds the keyboard input-order and group settings, then attaches a keyboard config
        /// whose optional parts depend on KeyMode and SettingPopKey.
        /// </summary>
        public static NumericCharKeyBoardDto SyncKeyBoardSettingData(NumericCharKeySettingPropertyInfoDto keyDto)
        {
            var keyBoardSetting = new NumericCharKeyBoardDto()
            {
                UseInputOrder = keyDto.IsUseInputOrder,
                UseNotInputOrder = keyDto.IsUseNotInputOrder,
                InputOrder = keyDto.InputOrder,
                UseGroup = keyDto.IsUseGroup,
                Group = keyDto.Group
            };



            var keyBoardConfig = new FenviDor.Components.Common.KeyBoardSetting.KeyBoardConfigDto()
            {
                KeyMode = keyDto.KeyMode,
                UsePopKeyBoard = keyDto.SettingPopKey,

            };
            // A bit-control address is converted only in BitControl mode; other modes leave
            // BitControlAddress unset.
            if (keyDto.KeyMode == KeyModeDto.BitControl)
            {
                keyBoardConfig.BitControlAddress = keyDto.BitControlAddress.ToNewAddress();
            }
            // Pop-up keyboard placement is attached only when SettingPopKey is Yes, and the single
            // KeyWindowId is used for both the number and the character keyboard.
            if (keyDto.SettingPopKey == SettingPopKeyDto.Yes)
            {
                var keyBoardSettingDto = new FenviDor.Components.Common.KeyBoardSetting.KeyBoardSettingDto()
                {
                    KeyBoardPosition = keyDto.SettingKeyPosition,
                    KeyPopPosition = keyDto.KeyPopPosition,
                    AssignedYPosition = keyDto.AssignedYPosition,
                    AssignedXPosition = keyDto.AssignedXPosition,
                    NumberKeyBoardId = keyDto.KeyWindowId,
                    CharKeyBoardId = keyDto.KeyWindowId
                };

                keyBoardConfig.KeyBoardSetting = keyBoardSettingDto;

            }

            // The config is attached last and unconditionally, so KeyBoard is never null on the
            // returned object.
            keyBoardSetting.KeyBoard = keyBoardConfig;
            return keyBoardSetting;
        }
    }
}
