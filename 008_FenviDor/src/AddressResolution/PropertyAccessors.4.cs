/*
 * Turns a numeric/character part's settings into build structures: a conditional trigger, edit and
 * font layout info, and a flag word on a text-edit record. Each method reads the part through
 * accessor helpers, fetching the same data, such as the operation attribute, several times instead
 * of caching it. The operation attribute picks the branches that apply. Write or ReadWrite enables
 * keyboard and enable-control handling, while Read or ReadWrite enables encoding, browse and
 * multi-row handling. A static FormulaInfos list shared by the class is exposed through a getter
 * and setter.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace AddressResolution
{
    internal static partial class PropertyAccessors
    {
        /// <summary>
        /// 获取条件语句的Trig属性值
        /// </summary>
        /// <param name="part"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static FenviDor.Build.Common.Structs.CondTrig BuildCondTrig(
          this object part, object context)
        {
            // Only Mono key mode can produce a trigger; Divided or any other mode returns null.
            switch (GetKeyMode(GetKeyBoardKeys(GetKeyBoardData(part))))
            {
                case FenviDor.Hmi.Components.Parts.NumericCharPart.KeyMode.Mono:
                    // Even in Mono mode, a part that cannot be written (not Write and not
                    // ReadWrite) gets no trigger.
                    if (GetNormalOperationAttrib(GetNormalData(part)) != FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib.Write
                        && GetNormalOperationAttrib(GetNormalData(part)) != FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib.ReadWrite)
                    {
                        return null;
                    }

                    // The flag is fixed at 16, and the address is built from the keyboard's bit
                    // control address plus the model snapshot, label, timestamp, owner and entries
                    // from the context's services, with false as the last argument.
                    return
                   new FenviDor.Build.Common.Structs.CondTrig
                   {
                       _flag = 16u,
                       _x = VariableFactories.RegisterAddressBuilder.BuildAddress(GetBitControlAddress(GetKeyBoardKeys(GetKeyBoardData(part))), GetModelSnapshot(GetServices(context)), GetModelLabel(GetServices(context)), GetModelTimestamp(GetServices(context)), GetModelOwner(GetServices(context)), GetModelEntries(GetServices(context)), false)
                   };
                default:
                    return null;
            }
        }

        /// <summary>
		/// 获取字符部件的外观
		/// </summary>
        /// <param name="part"></param>
        /// <param name="context"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
        static FenviDor.Build.Common.Structs.EditInf BuildEditInfo(
           this object part, object context)
        {
            object font;
            // A style-based font is looked up by style name in the current project's font style
            // library, and otherwise the part's own font is used.
            if (UsesFontStyle(GetFontWithStyle(GetFontData(part))))
            {
                // With no current project the lookup is skipped, so font stays null and falls
                // through to the default below.
                object project = GetCurrentProject(GetProjectService());
                font = project != null
                    ? FindNewFontByStyleName(GetFontStyleLibraryService(GetProjectServices(project)), GetFontStyleName(GetFontWithStyle(GetFontData(part))))
                    : null;
                if (font == null)
                {
                    // The style name was not found, or there was no project, so the default font
                    // DTO is wrapped instead.
                    font = new FenviDor.Hmi.Models.Font.NewFontData((FenviDor.Font.NewFontDto)GetDefaultFontDto());
                }
            }
            else
            {
                font = GetFont(GetFontWithStyle(GetFontData(part)));
                if (font == null)
                {
                    // The same default fallback as the style path, so the adapter below always
                    // receives a font object.
                    font = new FenviDor.Hmi.Models.Font.NewFontData((FenviDor.Font.NewFontDto)GetDefaultFontDto());
                }
            }

            FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty.NewFontInfoToEditableFontInfoAdapter fontAdapter =
                new FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty.NewFontInfoToEditableFontInfoAdapter((FenviDor.Hmi.Font.INewFontInfo)font);

            // Read-capable parts take their row count, shown rows and characters per row from the
            // character settings.
            if (GetNormalOperationAttrib(GetNormalData(part)) == FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib.Read
     || GetNormalOperationAttrib(GetNormalData(part)) == FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib.ReadWrite)
            {
                FenviDor.Build.Common.Structs.EditInf editInf = new FenviDor.Build.Common.Structs.EditInf()
                {
                    _nRows = GetCharTotalRowCount(GetNumericCharSettingData(part)),
                    _dspRows = GetCharShowRowCount(GetNumericCharSettingData(part)),
                    _rowChs = GetCharCount(GetNumericCharSettingData(part)),
                    _ft = (FenviDor.Build.Common.Structs.TFont)ResolveValue(fontAdapter, context), // 字体
                    _prm = (FenviDor.Build.Common.Structs.TxtPrm)ConvertWithLibrary( // 对齐方式
                            GetFontPosition(GetFontData(part)))
                };
                // Bit 31 of the font flag marks a monospaced font, and bit 30 is set on every
                // read-capable result but never on the single-row result below.
                if (IsMonospaced(fontAdapter))
                {
                    Torvoto.BitHelper.SetBitOn(ref editInf._ft._flag, 31);
                }
                Torvoto.BitHelper.SetBitOn(ref editInf._ft._flag, 30);
                return editInf;
            }
            // Parts that cannot be read get a single row whose width is integer digits plus
            // decimal digits, so 5 integer and 2 decimal digits give _rowChs = 7.
            return new FenviDor.Build.Common.Structs.EditInf()
            {
                _ft = (FenviDor.Build.Common.Structs.TFont)ResolveValue(fontAdapter, context), // 字体
                _prm = (FenviDor.Build.Common.Structs.TxtPrm)ConvertWithLibrary( // 对齐方式
                        GetFontPosition(GetFontData(part))),
                _nRows = 1,
                _dspRows = 1,
                _rowChs = GetIntegerValue(GetNormalData(part)) + GetDecimalValue(GetNormalData(part))
            };
        }

        /// <summary>
        ///  获取字符部件的属性
        /// </summary>
        /// <param name="part"></param>
        /// <param name="target"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void ApplyEditFlags(
          object part, object target)
        {
            // The cast throws InvalidCastException if target is not a TCmpTxtEdit, and all bits
            // below are ORed into its existing _flag.
            FenviDor.Build.Common.Structs.TCmpTxtEdit edit = (FenviDor.Build.Common.Structs.TCmpTxtEdit)target;
            FenviDor.Hmi.Components.Parts.NumericCharPart.KeyMode keyMode;

            // This block handles keyboard and enable-control flags, which only write-capable parts
            // receive.
            if (GetNormalOperationAttrib(GetNormalData(part)) == FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib.Write
                || GetNormalOperationAttrib(GetNormalData(part)) == FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib.ReadWrite)
            {
                keyMode = GetKeyMode(GetKeyBoardKeys(GetKeyBoardData(part)));
                // Divided sets 1 and Mono sets 2, and any other key mode throws, so a
                // write-capable part must use one of these two.
                if (keyMode == FenviDor.Hmi.Components.Parts.NumericCharPart.KeyMode.Divided)
                {
                    edit._flag |= 1u;
                }
                else if (keyMode == FenviDor.Hmi.Components.Parts.NumericCharPart.KeyMode.Mono)
                {
                    edit._flag |= 2u;
                }
                else
                {
                    throw new InvalidOperationException("KeyMode数据异常:" + GetKeyMode(GetKeyBoardKeys(GetKeyBoardData(part))).ToString());
                }

                // Value 32 is set when the keyboard uses input order.
                if (UsesInputOrder(GetKeyBoardData(part)))
                {
                    edit._flag |= 32u;
                }

                // Enable-control flags apply only when the enable condition's effective type is
                // SymbolicConstant. Disable adds 256 and Hide adds 512.
                if (GetEffectiveType(GetConditionControl(GetEnableControlSettings(GetControlSettingsData(part)))) == FenviDor.Hmi.ConditionControl.EffectiveType.SymbolicConstant)
                {
                    if (GetInvalidOperationType(GetEnableControlSettings(GetControlSettingsData(part))) == FenviDor.Hmi.Components.Parts.ControlSettingsNew.InvalidOperationType.Disable)
                    {
                        edit._flag |= 256u;
                    }
                    if (GetInvalidOperationType(GetEnableControlSettings(GetControlSettingsData(part))) == FenviDor.Hmi.Components.Parts.ControlSettingsNew.InvalidOperationType.Hide)
                    {
                        edit._flag |= 512u;
                    }
                }
            }

            // Encoding and browse flags apply only to read-capable parts, so a ReadWrite part
            // receives both this block and the one above.
            if (GetNormalOperationAttrib(GetNormalData(part)) == FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib.Read
                || GetNormalOperationAttrib(GetNormalData(part)) == FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib.ReadWrite)
            {
                // The encoding checks are independent, so several can be set together: swapped
                // bytes 4, Unicode 8, UTF-8 128, and GB byte swap at bit index 6.
                if (IsExchangedHighAndLowBit(GetEncoding(GetNumericCharSettingData(part))))
                {
                    edit._flag |= 4u;
                }
                if (IsUnicode(GetEncoding(GetNumericCharSettingData(part))))
                {
                    edit._flag |= 8u;
                }
                if (IsUtf8(GetEncoding(GetNumericCharSettingData(part))))
                {
                    edit._flag |= 128u;
                }
                // Scroll-bar browsing sets bit index 13, and sliding-screen browsing sets bit
                // index 14.
                if (GetBrowseUseScrollBar(GetCharBrowseMode(GetNumericCharSettingData(part))))
                {
                    Torvoto.BitHelper.SetBitOn(ref edit._flag, 13);
                }
                if (UsesSlidingScreen(GetCharBrowseMode(GetNumericCharSettingData(part))))
                {
                    Torvoto.BitHelper.SetBitOn(ref edit._flag, 14);
                }
                if (IsGbExchangedHighAndLowBit(GetEncoding(GetNumericCharSettingData(part))))
                {
                    Torvoto.BitHelper.SetBitOn(ref edit._flag, 6);
                }
            }

            // The password flag (16) is set whatever the operation attribute.
            if (IsPassWord(GetNormalData(part)))
            {
                edit._flag |= 16u;
            }

            // Flag 32768 comes from the display settings' condition when the communication setting
            // reuses the display setting, and otherwise from the communication setting's own
            // condition.
            if (IsSameDisplaySetting(GetCommunicationSettingData(part)))
            {
                object displaySettings = GetDisplaySettings2(GetDisplaySettings(part));
                // A null display settings object skips the flag instead of failing.
                if (displaySettings != null
                    && GetEffectiveType(GetDisplayConditionControl(displaySettings)) == FenviDor.Hmi.ConditionControl.EffectiveType.SymbolicConstant)
                {
                    edit._flag |= 32768u;
                }
            }
            else
            {
                // Both the communication data and its condition are null-checked before the
                // effective type is read.
                if (GetCommunicationSettingData(part) != null
                    && GetCommConditionControl(GetCommunicationSettingData(part)) != null
                    && GetEffectiveType(GetCommConditionControl(GetCommunicationSettingData(part))) == FenviDor.Hmi.ConditionControl.EffectiveType.SymbolicConstant)
                {
                    edit._flag |= 32768u;
                }
            }

            // A dynamic graph sets bit index 31 on the edit flag, separate from bit 31 on the font
            // flag.
            if (IsUseDynamicGraph(GetDynamicGraphData(part)))
            {
                Torvoto.BitHelper.SetBitOn(ref edit._flag, 31);
            }

            // Bit index 11 requires all four conditions: an operator object exists, the attribute
            // is None or Write, the numeric operator is in use, and its computation type is
            // Formula. Read and ReadWrite parts never get it.
            if (GetSetNumericOperator(GetNormalNumericOperator(GetNormalData(part))) != null
                && (GetNormalOperationAttrib(GetNormalData(part)) == FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib.None
                    || GetNormalOperationAttrib(GetNormalData(part)) == FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib.Write)
                && IsUseNumericalOperator(GetNormalNumericOperator(GetNormalData(part)))
                && GetComputationType(GetSetNumericOperator(GetNormalNumericOperator(GetNormalData(part)))) == FenviDor.Hmi.Components.Parts.NumericCharPart.NumericalComputationType.Formula)
            {
                Torvoto.BitHelper.SetBitOn(ref edit._flag, 11);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<FenviDor.HMI.Formula.FormulaDataInfo> GetFormulaDataList()
        {
            // This returns the stored list reference itself, so any change a caller makes is seen
            // by every other user of FormulaInfos.
            return FormulaInfos;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetFormulaDataList(List<FenviDor.HMI.Formula.FormulaDataInfo> formulaInfos)
        {
            // The given list replaces the shared one as-is, null included, with no copy or check.
            FormulaInfos = formulaInfos;
        }
    }
}
