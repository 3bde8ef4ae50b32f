/*
 * Builds the compiled edit structure for a numeric character component. BuildEditStruct reads the
 * component's normal data and settles the digit length and scientific notation from the operation
 * attribute, password mode and data type. It then fills a TCmpDatEdit with the text edit, data
 * format, limit range and, in most cases, a calculation. Password fields take their own path with
 * a fixed unsigned limit range and return early. GetFieldWidth and GetDataFlags derive a width and
 * display flag bits. FillLocalizedTexts copies record settings and per-language event texts from
 * the service container onto the component's safety settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows;
using AlarmRangeBuilding;
using DeviceHosting;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Components.Common.NumericLimit;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Models.Components.Common.LocalizedLanguage;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart;

namespace AddressResolution
{
    internal static partial class PropertyAccessors
    {
        /// <summary>
        /// Both sequences run before the field assignments below, so any value they put in those
        /// fields is overwritten here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static PropertyAccessors()
        {
            RunStartupSequence();
            RunSetupSequence();
            SharedState = null;
            keyPrefix = "NumericCharInfoExtension_";
            KgT16cPasg = new Dictionary<string, uint>();
            IsReady = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ApplySettings(object nCh, object pHle)
        {
            // Passes both arguments unchanged to ApplyEditFlags.
            ApplyEditFlags(nCh, pHle);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDisplaySettings(object nCh)
        {
            // The cast throws InvalidCastException if nCh is not a NumericCharModel.
            return ((NumericCharModel)nCh).DisplaySettings;
        }

        /// <summary>
        ///     获取数值参数数据结构
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TCmpDatEdit BuildEditStruct(this object nCh, object ctx, Vector offset = default(Vector))
        {
            try
            {
                var nData = GetNormalData(nCh);
                var digitLen = GetDigitLength(nData);
                var attr = GetNormalOperationAttrib(nData);
                var sNt = IsScientificNotation(nData);
                // Trigger and WriteOnly fields drop scientific notation and digit length. For
                // example, a WriteOnly field marked scientific ends with digitLen 0 and no bit 1
                // in _flag.
                if (sNt && (attr == OperationAttrib.Trigger || attr == OperationAttrib.WriteOnly))
                {
                    digitLen = 0;
                    sNt = false;
                }

                if (IsPassWord(nData))
                {
                    digitLen = 0;
                }

                // BCD, hex and binary types force digit length 0 and plain notation, whatever the
                // earlier steps decided.
                switch (GetDataType(nData))
                {
                    case DataType.Bcd16:
                    case DataType.Bcd32:
                    case DataType.Hex16:
                    case DataType.Hex32:
                    case DataType.Binary16:
                    case DataType.Binary32:
                        digitLen = 0;
                        sNt = false;
                        break;
                }

                // _digitLen takes the digit length after all of the overrides above.
                var eTm = new TCmpDatEdit
                {
                    _edit = ToTextEdit(nCh, ctx, offset),
                    _digitLen = ConvertToInt32(digitLen)
                };

                // This runs after the edit is built but before the flag test, so a password field
                // never gets scientific bit 1.
                if (IsPassWord(nData))
                {
                    sNt = false;
                }

                if (sNt)
                {
                    // Bit 1 of _flag marks scientific notation.
                    eTm._flag |= 1u;
                }

                if (IsPassWord(nData))
                {
                    // The password format takes its type from the password data type, not from the
                    // field's main data type.
                    var pwdFmt = new DataFmt
                    {
                        _nInts = ConvertToUInt32(nCh)
                    };
                    SetDataFmtString(pwdFmt, ConvertDataTypeToObject(GetPasswordDataType(nData)));
                    eTm._fmt = pwdFmt;

                    // Min and max start as variables whose address type is the password data type,
                    // so the limits match that type.
                    var lmt = new NumericLimitDto();
                    SetNumericLimitMin(lmt, CreateDefaultVariable(true));
                    ((AddressDto)GetVariableValue(GetNumericLimitMin(lmt))).DataType = ToDataTypeDto(GetPasswordDataType(nData));
                    SetNumericLimitMax(lmt, CreateDefaultVariable(true));
                    ((AddressDto)GetVariableValue(GetNumericLimitMax(lmt))).DataType = ToDataTypeDto(GetPasswordDataType(nData));
                    // UInt16 gives the range 0 to 65535 and UInt32 gives 0 to uint.MaxValue. Any
                    // other type leaves both constants unset.
                    switch (GetPasswordDataType(nData))
                    {
                        case DataType.UInt16:
                            SetVariableConstant(GetNumericLimitMin(lmt), 0);
                            SetVariableConstant(GetNumericLimitMax(lmt), 65535);
                            break;
                        case DataType.UInt32:
                            SetVariableConstant(GetNumericLimitMin(lmt), 0);
                            SetVariableConstant(GetNumericLimitMax(lmt), uint.MaxValue);
                            break;
                    }

                    // The limit must be marked in use before it is turned into the alarm range
                    // below.
                    SetNumericLimitUse(lmt, true);
                    var limitData = new FenviDor.Hmi.Models.Components.Common.NumericLimit.NumericLimitData(lmt);
                    eTm._lmt = AlarmRangeBuilder.CreateAlarmRange(limitData, ctx, GetPasswordDataType(nData));

                    if (GetFont(GetFontWithStyle(GetFontData(nCh))) != null
                        && !UsesFontStyle(GetFontWithStyle(GetFontData(nCh)))
                        && IsFontMonospaced(GetFont(GetFontWithStyle(GetFontData(nCh)))))
                    {
                        // Bit 16 is set only for a monospaced font used without a font style.
                        // GetDataFlags applies the same test.
                        eTm._fmt._datFlg |= 16u;
                    }

                    // A password edit returns without a _calc.
                    return eTm;
                }

                var fmt = new DataFmt
                {
                    _nInts = ConvertToUInt32(nCh)
                };
                SetDataFmtString(fmt, ConvertDataTypeToObject(GetDataType(nData)));
                // Non-password flags come from ForwardUIntWithFlag, which receives the final
                // scientific-notation decision.
                fmt._datFlg = ForwardUIntWithFlag(nCh, sNt);
                fmt._nDecs = ConvertToUInt32(GetDecimalValue(nData));
                eTm._fmt = fmt;

                eTm._lmt = AlarmRangeBuilder.CreateAlarmRange(GetNumericLimit(nData), ctx, GetDataType(nData));

                // The calculation is skipped only when all of these hold: an operator is set, the
                // field is ReadOnly or ReadWrite, the operator is in use, and its computation type
                // is NoComputation.
                if (GetSetNumericOperator(GetNormalNumericOperator(nData)) != null
                    && (attr == OperationAttrib.ReadOnly || attr == OperationAttrib.ReadWrite)
                    && IsUseNumericalOperator(GetNormalNumericOperator(nData))
                    && GetComputationType(GetSetNumericOperator(GetNormalNumericOperator(nData))) == NumericalComputationType.NoComputation)
                {
                    return eTm;
                }

                eTm._calc = (DataCalc)CallTwoArgumentRoutine(nData, ctx);
                return eTm;
            }
            catch (Exception)
            {
                // Any failure is rethrown as a located build exception. It carries the component's
                // location frame and the common tab location, not the original exception.
                var located = new BuildErrors.LocatedBuildException();
                SetLocationFrame(located, GetLocationFrame24(nCh));
                SetTabItemLocationFrame(located, GetNumericCharCommonLocation());
                throw located;
            }
        }


        /// <summary>
        ///     返回数值显示的字符宽度
        /// </summary>
        /// <param name="nCh"></param>
        /// <returns>数值显示的字符宽度</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static uint GetFieldWidth(object nCh)
        {
            var nData = GetNormalData(nCh);
            if (IsPassWord(nData))
            {
                // A UInt16 password field is 5 characters wide, the number of digits in 65535. A
                // UInt32 field is 10 characters, the number of digits in uint.MaxValue. Other
                // types throw.
                switch (GetPasswordDataType(nData))
                {
                    case DataType.UInt16:
                        return 5u;
                    case DataType.UInt32:
                        return 10u;
                    default:
                        throw new InvalidOperationException((string)ConcatStrings("密码选中时数据异常", GetDataType(nData).ToString()));
                }
            }

            // Zero integer digits still gives a width of one character.
            if (GetIntegerValue(nData) == 0)
            {
                return 1u;
            }

            switch (GetDataType(nData))
            {
                // These types get one character more than their integer digits. For example, Int16
                // with 4 digits gives width 5, while a hex or BCD field with 4 digits stays 4.
                case DataType.Int16:
                case DataType.Int32:
                case DataType.Float:
                case DataType.Double:
                case DataType.Int64:
                    return ConvertToUInt32(GetIntegerValue(nData) + 1);
                default:
                    return ConvertToUInt32(GetIntegerValue(nData));
            }
        }
    
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static uint GetDataFlags(object nCh, bool pas)
        {
            var nData = GetNormalData(nCh);
            // Bit 1 is set on every result. For example, with show-plus and lead-zero on and pas
            // false, the result is 1|4|8 = 13. With pas true, lead zero is dropped and the result
            // is 5.
            uint itm = 0;
            itm |= 1;
            if (IsUseNumericalOperator(GetNormalNumericOperator(nData)))
            {
                itm |= 2;
            }
            if (IsShowPlus(nData))
            {
                itm |= 4;
            }
            // In password mode the leading-zero and show-zero bits are left out.
            if (IsLeadZero(nData) && !pas)
            {
                itm |= 8;
            }
            if (GetFont(GetFontWithStyle(GetFontData(nCh))) != null
                && !UsesFontStyle(GetFontWithStyle(GetFontData(nCh)))
                && IsFontMonospaced(GetFont(GetFontWithStyle(GetFontData(nCh)))))
            {
                itm |= 16;
            }
            if (IsShowZero(nData) && !pas)
            {
                itm |= 32;
            }
            return itm;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void FillLocalizedTexts(this object nCh, object nMsg, out bool isPwd, out TObjOffsTab eTs)
        {
            // Both outputs are set first, so every early return yields false and an empty table.
            isPwd = false;
            eTs = new TObjOffsTab();

            // The method returns when the record components map is missing or has no entry keyed
            // by the graphic's unique id string.
            if (((StudioServiceContainer)GetServices(nMsg)).GetRecordComponents() == null)
            {
                return;
            }

            if (!((StudioServiceContainer)GetServices(nMsg)).GetRecordComponents().ContainsKey(GetGraphicUniqueId(nCh).ToString()))
            {
                return;
            }

            try
            {
                var rcis = ((StudioServiceContainer)GetServices(nMsg)).GetRecordComponents()[GetGraphicUniqueId(nCh).ToString()];
                if (rcis != null)
                {
                    // The first record decides the record-operation flag and supplies the window
                    // and component ids for every item. An empty list throws, and the catch below
                    // logs it.
                    var rci = rcis[0];
                    SetRecordOperation(GetSafetySettings(GetControlSettingsData(nCh)), IsRecordComponentEnabled(rci));
                    if (IsRecordOperation(GetSafetySettings(GetControlSettingsData(nCh))))
                    {
                        // isPwd becomes true when the first record tracks changes, and that value
                        // is passed to each ResolveEventData call.
                        if (IsRecordChanges(rci))
                        {
                            isPwd = true;
                        }

                        var safety = GetSafetySettings(GetControlSettingsData(nCh));
                        // A fresh localized text list replaces the safety texts on each call, so
                        // languages from earlier calls are dropped.
                        var locTxtData = new LocalizedTextsData();
                        SetLocalizedUsingType(locTxtData, TextUsingType.CharProperties);
                        SetLocalizedLanguageList(locTxtData, new LocalizedLanguageDataList());
                        SetSafetyLocalizedTexts(safety, locTxtData);

                        var sid = string.Empty;
                        foreach (var item in rcis)
                        {
                            var sn = GetRecordLanguageSn(item);
                            // A missing or empty language serial maps to language 1. Otherwise the
                            // serial is parsed as an integer.
                            var languageId = sn == null || StringEquals(string.Empty, sn) ? 1 : ParseInt(sn);
                            EvtDatInf evtDatInf;
                            DataItemResolver.ResolveEventData(isPwd, nMsg, GetRecordDescription(item), GetRecordWindowId(rci), GetRecordComponentId(rci), languageId, out evtDatInf, out sid);
                            // Event info is added to the table only when it holds at least one
                            // data item.
                            if (GetEventDataCount(((ReferenceList<EvtDatItm>)evtDatInf._dats).References) > 0)
                            {
                                ((ReferenceList<EvtDatInf>)eTs).References.Add(evtDatInf);
                            }

                            // Each record adds a language entry whose text is the sid returned by
                            // the resolver, even when no event data was added.
                            var observableCollection = GetLocalizedLanguageList(GetSafetyLocalizedTexts(GetSafetySettings(GetControlSettingsData(nCh))));
                            var person = new LocalizedLanguageData();
                            SetLanguageId(person, sn == null || StringEquals(string.Empty, sn) ? 1 : ParseInt(sn));
                            SetLanguageText(person, sid);
                            ((Collection<LocalizedLanguageData>)observableCollection).Add(person);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is only logged. The outputs keep whatever was set before the failure,
                // so eTs may be partly filled.
                LogError(GetServiceResult(nMsg), GetExceptionMessage(ex), ex);
            }
        }
    }
}
