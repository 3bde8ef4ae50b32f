/*
 * Converts the settings of a numeric or character part (`a`) into device-side structures, using
 * `b` as the services or target object. `BuildCondTrig` yields a trigger only for bit-controlled
 * input parts. `BuildEditInf` resolves a font and lays out rows and characters. `ApplyEditFlags`
 * ORs mode, encoding, condition and display bits into an existing `TCmpTxtEdit`. All three read
 * the same accessor chains on `a` and share no state beyond the static `formulaDataList`.
 */
namespace ComponentAccessors
{
    using FenviDor.Build.Common.Structs;
    using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;
    using FenviDor.Hmi.Models.Font;
    using System;
    using System.Runtime.CompilerServices;
    using System.Collections.Generic;
    using FenviDor.Font;
    using FenviDor.Hmi.Font;
    using FenviDor.HMI.Formula;
    using Torvoto;
    using NumericCharPart = FenviDor.Hmi.Components.Parts.NumericCharPart;
    using ControlSettingsNew = FenviDor.Hmi.Components.Parts.ControlSettingsNew;
    using ConditionControl = FenviDor.Hmi.ConditionControl;

    internal static partial class ComponentConverter
    {
        /// <summary>
        /// The setter stores the given list reference itself, so callers that keep the list can
        /// still change what every later reader of this property sees.
        /// </summary>
        public static List<FormulaDataInfo> FormulaDataList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return formulaDataList; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { formulaDataList = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static CondTrig BuildCondTrig(this object a, object b)
        {
            NumericCharPart.OperationAttrib operationAttrib = GetOperationAttrib(GetNormalData(a));
            if (operationAttrib != NumericCharPart.OperationAttrib.NumericInput && operationAttrib != NumericCharPart.OperationAttrib.CharInput)
            {
                return null;
            }
            if (GetKeyMode(GetKeyBoard(GetKeyBoardData(a))) != NumericCharPart.KeyMode.BitControl)
            {
                return null;
            }
            // `_x` is built from the keyboard's bit-control address plus five lookups taken from
            // `b`'s services, which are fetched again for each argument; the final argument is
            // false.
            return new CondTrig
            {
                _flag = 16u,
                _x = AddressCompiler.RegisterCompiler.BuildAddressValue(
                    GetBitControlAddress(GetKeyBoard(GetKeyBoardData(a))),
                    GetRecordSource(GetServices(b)),
                    GetCachedItems(GetServices(b)),
                    GetPendingItems(GetServices(b)),
                    GetLookupTable(GetServices(b)),
                    GetDefaultItems(GetServices(b)),
                    false)
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static EditInf BuildEditInf(this object a, object b)
        {
            object fontInfo;
            // When the part uses a font style, the font is looked up by style name in the current
            // project's library, and a missing project gives null; otherwise the style's own font
            // is taken.
            if (UsesFontStyle(GetFontWithStyle(GetFontData(a))))
            {
                object project = GetCurrentProject(GetProjectService());
                fontInfo = project == null
                    ? null
                    : FindFontByStyleName(GetFontStyleLibrary(GetProjectServices(project)), GetFontStyleName(GetFontWithStyle(GetFontData(a))));
            }
            else
            {
                fontInfo = GetStyleFont(GetFontWithStyle(GetFontData(a)));
            }
            // Any null result, whether from a missing project, an unknown style name or an absent
            // font, falls back to a new default font, so the adapter always receives a font.
            if (fontInfo == null)
            {
                fontInfo = new NewFontData((NewFontDto)CreateDefaultFont());
            }
            NewFontInfoToEditableFontInfoAdapter editableFontInfo = new NewFontInfoToEditableFontInfoAdapter((INewFontInfo)fontInfo);
            NumericCharPart.OperationAttrib operationAttrib = GetOperationAttrib(GetNormalData(a));
            // Numeric modes return early with one row, one displayed row and a width equal to
            // integer digits plus decimal digits; for example, 5 integer and 2 decimal digits give
            // `_rowChs` 7.
            if (operationAttrib != NumericCharPart.OperationAttrib.CharDisplay && operationAttrib != NumericCharPart.OperationAttrib.CharInput)
            {
                return new EditInf
                {
                    _ft = (TFont)InvokeBinaryTarget(editableFontInfo, b),
                    _prm = (TxtPrm)InvokeUnaryTarget(GetFontPosition(GetFontData(a))),
                    _nRows = 1,
                    _dspRows = 1,
                    _rowChs = GetIntegerValue(GetNormalData(a)) + GetDecimalValue(GetNormalData(a))
                };
            }
            // Character modes take total rows, shown rows and characters per row from the
            // character settings.
            EditInf result = new EditInf
            {
                _nRows = GetTotalRowCount(GetCharSettingData(a)),
                _dspRows = GetShowRowCount(GetCharSettingData(a)),
                _rowChs = GetCharCount(GetCharSettingData(a)),
                _ft = (TFont)InvokeBinaryTarget(editableFontInfo, b),
                _prm = (TxtPrm)InvokeUnaryTarget(GetFontPosition(GetFontData(a)))
            };
            // Bit 31 of the font flag is set only for a monospaced font, while bit 30 is always
            // set in this branch; the numeric branch never sets either bit.
            if (IsMonospacedFont(editableFontInfo))
            {
                BitHelper.SetBitOn(ref result._ft._flag, 31);
            }
            BitHelper.SetBitOn(ref result._ft._flag, 30);
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ApplyEditFlags(object a, object b)
        {
            TCmpTxtEdit txtEdit = (TCmpTxtEdit)b;
            NumericCharPart.OperationAttrib operationAttrib = GetOperationAttrib(GetNormalData(a));
            if (operationAttrib == NumericCharPart.OperationAttrib.NumericInput || operationAttrib == NumericCharPart.OperationAttrib.CharInput)
            {
                // Input parts must use touch or bit control; any other key mode throws with the
                // mode value appended to the message.
                NumericCharPart.KeyMode keyMode = GetKeyMode(GetKeyBoard(GetKeyBoardData(a)));
                if (keyMode == NumericCharPart.KeyMode.TouchControl)
                {
                    txtEdit._flag |= 1u;
                }
                else if (keyMode == NumericCharPart.KeyMode.BitControl)
                {
                    txtEdit._flag |= 2u;
                }
                else
                {
                    throw new InvalidOperationException("KeyMode数据异常:" + keyMode);
                }
                if (UsesInputOrder(GetKeyBoardData(a)))
                {
                    txtEdit._flag |= 32u;
                }
                // The enable-condition bits are considered only when the enable condition's
                // effective type is `Condition`; `Disable` adds 256 and `Hidden` adds 512, and
                // other operation types add nothing.
                if (GetEffectiveType(GetEnableConditionControl(GetEnableControlSettings(GetControlSettingsData(a)))) == ConditionControl.EffectiveType.Condition)
                {
                    ControlSettingsNew.InvalidOperationType invalidOperationType = GetInvalidOperationType(GetEnableControlSettings(GetControlSettingsData(a)));
                    if (invalidOperationType == ControlSettingsNew.InvalidOperationType.Disable)
                    {
                        txtEdit._flag |= 256u;
                    }
                    if (invalidOperationType == ControlSettingsNew.InvalidOperationType.Hidden)
                    {
                        txtEdit._flag |= 512u;
                    }
                }
            }
            // Encoding and browse-mode bits apply only to character display or input; each
            // encoding test is independent, so several of these bits can be set together.
            if (operationAttrib == NumericCharPart.OperationAttrib.CharDisplay || operationAttrib == NumericCharPart.OperationAttrib.CharInput)
            {
                if (IsHighLowBitExchanged(GetCharEncoding(GetCharSettingData(a))))
                {
                    txtEdit._flag |= 4u;
                }
                if (IsUnicodeEncoding(GetCharEncoding(GetCharSettingData(a))))
                {
                    txtEdit._flag |= 8u;
                }
                if (IsUtf8Encoding(GetCharEncoding(GetCharSettingData(a))))
                {
                    txtEdit._flag |= 128u;
                }
                if (GetUseScrollBar(GetBrowseMode(GetCharSettingData(a))))
                {
                    BitHelper.SetBitOn(ref txtEdit._flag, 13);
                }
                if (UsesSlidingScreen(GetBrowseMode(GetCharSettingData(a))))
                {
                    BitHelper.SetBitOn(ref txtEdit._flag, 14);
                }
                if (IsGbHighLowBitExchanged(GetCharEncoding(GetCharSettingData(a))))
                {
                    BitHelper.SetBitOn(ref txtEdit._flag, 6);
                }
            }
            // The password bit is checked for every operation type, numeric parts included.
            if (IsPassword(GetNormalData(a)))
            {
                txtEdit._flag |= 16u;
            }
            // Bit 32768 comes from the display settings when the part uses the same display
            // setting, otherwise from the communication settings; null settings or a null
            // condition leave it unset.
            if (IsSameDisplaySetting(GetCommunicationSettingData(a)))
            {
                var displaySettings = GetDisplaySettings2(GetDisplaySettings(a));
                if (displaySettings != null && GetEffectiveType(GetDisplayConditionControl(displaySettings)) == ConditionControl.EffectiveType.Condition)
                {
                    txtEdit._flag |= 32768u;
                }
            }
            else
            {
                var communicationSettings = GetCommunicationSettingData(a);
                if (communicationSettings != null
                    && GetCommunicationConditionControl(communicationSettings) != null
                    && GetEffectiveType(GetCommunicationConditionControl(communicationSettings)) == ConditionControl.EffectiveType.Condition)
                {
                    txtEdit._flag |= 32768u;
                }
            }
            if (GetUseDynamicGraph(GetDynamicGraphData(a)))
            {
                BitHelper.SetBitOn(ref txtEdit._flag, 31);
            }
            // The operator value is null-checked before its computation type is read. Bit 11 is
            // set only for numeric display or input with the operator enabled and the ratio
            // transformation type.
            if (GetOperatorValue(GetNumericOperator(GetNormalData(a))) != null
                && (operationAttrib == NumericCharPart.OperationAttrib.NumericDisplay || operationAttrib == NumericCharPart.OperationAttrib.NumericInput)
                && GetUseNumericalOperator(GetNumericOperator(GetNormalData(a)))
                && GetComputationType(GetOperatorValue(GetNumericOperator(GetNormalData(a)))) == NumericCharPart.NumericalComputationType.RatioTransformation)
            {
                BitHelper.SetBitOn(ref txtEdit._flag, 11);
            }
        }
    }
}
