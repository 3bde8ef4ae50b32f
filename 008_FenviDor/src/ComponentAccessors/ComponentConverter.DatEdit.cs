/*
 * Converts a numeric character-part model into a TCmpDatEdit record. It reads the model's normal
 * data and settles the digit count and the scientific-notation flag. It then builds the edit base,
 * the data format, the limit range and, when needed, a calculation object. Password fields take
 * their own path, with limits fixed to the full unsigned range of the password type. Helpers here
 * compute a digit length and a set of operation flag bits. Another helper fills record-operation
 * texts and event references from the context's record-component table. Any failure in ToDatEdit
 * is rethrown as a LocationFrames that carries the component's location.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using AlarmLimits;
using BuildServices;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Components.Common.LocalizedLanguage;
using FenviDor.Hmi.Models.Components.Common.NumericLimit;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart;
using LocationState;
using PlaceholderBinding;
using DataType = FenviDor.Hmi.DataType;
using NumericLimitDto = FenviDor.Components.Common.NumericLimit.NumericLimitDto;
using RecordComponentInfo = FenviDor.DBModel.RecordComponentInfo;
using OperationAttrib = FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib;
using NumericalComputationType = FenviDor.Hmi.Components.Parts.NumericCharPart.NumericalComputationType;
using TextUsingType = FenviDor.Hmi.Components.Text.TextUsingType;

// ReSharper disable once CheckNamespace
namespace ComponentAccessors {
    internal static partial class ComponentConverter {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static TCmpDatEdit ToDatEdit(this System.Object model, System.Object context, Vector offset = default(Vector)) {
            try {
                System.Object normalData = GetNormalData(model);
                System.Int32 mantissa = GetScientificMantissa(normalData);
                System.Boolean scientific = IsScientificNotationEnabled(normalData);
                OperationAttrib operation = GetOperationAttrib(normalData);
                // Scientific notation is dropped for date/time input and coded-change operations,
                // and the mantissa digits go with it.
                if (scientific && (operation == OperationAttrib.DateTimeInput || operation == OperationAttrib.CodedChange)) {
                    mantissa = 0;
                    scientific = false;
                }

                // A password field keeps no mantissa digits. Its scientific flag is cleared below,
                // after _digitLen is taken, so _digitLen here is already 0.
                if (IsPassword(normalData)) {
                    mantissa = 0;
                }

                DataType dataType = GetDataType(normalData);
                // BCD, hex and binary types show raw digit patterns, so neither mantissa digits
                // nor scientific notation apply to them.
                if (dataType == DataType.BCD16 || dataType == DataType.BCD32
                    || dataType == DataType.Hex16 || dataType == DataType.Hex32
                    || dataType == DataType.Binary16 || dataType == DataType.Binary32) {
                    mantissa = 0;
                    scientific = false;
                }

                // _digitLen takes the mantissa after every reset above. For example, mantissa 3 on
                // an Int16 numeric input stays 3, but the same setting on Hex16 becomes 0.
                TCmpDatEdit edit = new TCmpDatEdit { _edit = ToComponentEdit(model, context, offset), _digitLen = ToInt32Value(mantissa) };
                if (IsPassword(normalData)) {
                    scientific = false;
                }

                if (scientific) {
                    // Bit 0 of _flag marks scientific display. It is set only if the flag survived
                    // the operation, password and data-type checks.
                    edit._flag |= 1u;
                }

                if (IsPassword(normalData)) {
                    // The password format is built from the password data type, not the general
                    // data type, and skips the decimal and flag settings of the normal path.
                    DataFmt passwordFormat = new DataFmt { _nInts = ToUInt32Value(model) };
                    SetDataFormat(passwordFormat, ConvertDataType(GetPasswordDataType(normalData)));
                    edit._fmt = passwordFormat;

                    // The model's own numeric limit is ignored here. Min and max are fresh default
                    // variables typed as the password type.
                    NumericLimitDto limitDto = new NumericLimitDto();
                    SetMinLimit(limitDto, CreateDefaultVariable(true));
                    ((AddressDto)GetVariable(GetMinLimit(limitDto))).DataType = ToDataTypeDto(GetPasswordDataType(normalData));
                    SetMaxLimit(limitDto, CreateDefaultVariable(true));
                    ((AddressDto)GetVariable(GetMaxLimit(limitDto))).DataType = ToDataTypeDto(GetPasswordDataType(normalData));

                    DataType passwordType = GetPasswordDataType(normalData);
                    // UInt16 gets 0 to 65535 and UInt32 gets 0 to UInt32.MaxValue. Any other
                    // password type keeps the default variables' values.
                    if (passwordType == DataType.UInt16) {
                        SetConstantValue(GetMinLimit(limitDto), 0);
                        SetConstantValue(GetMaxLimit(limitDto), 65535);
                    }
                    else if (passwordType == DataType.UInt32) {
                        SetConstantValue(GetMinLimit(limitDto), 0);
                        SetConstantValue(GetMaxLimit(limitDto), System.UInt32.MaxValue);
                    }

                    SetUseLimit(limitDto, true);
                    NumericLimitData data = new NumericLimitData(limitDto);
                    edit._lmt = AlarmRangeFactory.BuildAlarmRange(data, context, GetPasswordDataType(normalData));

                    // A monospaced font used without a font style sets bit 16 of the format flags.
                    // This is the same test GetOperationFlags uses.
                    System.Object styleFont = GetStyleFont(GetFontWithStyle(GetFontData(model)));
                    if (styleFont != null && !UsesFontStyle(GetFontWithStyle(GetFontData(model))) && IsFontMonospaced(styleFont)) {
                        edit._fmt._datFlg |= 16u;
                    }

                    // The password path ends here, so no calculation object is attached.
                    return edit;
                }

                DataFmt format = new DataFmt { _nInts = ToUInt32Value(model) };
                SetDataFormat(format, ConvertDataType(GetDataType(normalData)));
                // The flags are assigned outright rather than OR-ed, so they replace whatever
                // _datFlg held before.
                format._datFlg = GetFlagsValue(model, scientific);
                format._nDecs = ConvertToUInt32(GetDecimalValue(normalData));
                edit._fmt = format;
                edit._lmt = AlarmRangeFactory.BuildAlarmRange(GetNumericLimit(normalData), context, GetDataType(normalData));

                // A display or input part whose numeric operator is enabled and computes by
                // SubMacro is returned without a _calc object.
                if (GetOperatorValue(GetNumericOperator(normalData)) != null
                    && (operation == OperationAttrib.NumericDisplay || operation == OperationAttrib.NumericInput)
                    && GetUseNumericalOperator(GetNumericOperator(normalData))
                    && GetComputationType(GetOperatorValue(GetNumericOperator(normalData))) == NumericalComputationType.SubMacro) {
                    return edit;
                }

                // In every other case, the calculation is built from the normal data and the
                // context and cast to DataCalc.
                edit._calc = (DataCalc)CombineObjects(normalData, context);
                return edit;
            }
            catch (System.Exception) {
                // Any exception above is replaced by a LocationFrames naming the component
                // location and the numeric-char common table. The original exception is not
                // attached.
                LocationFrames frames = new LocationFrames();
                SetLocationFrame(frames, GetComponentLocation(model));
                SetTabItemLocation(frames, GetNumericCharCommonTable());
                throw frames;
            }
        }

        /// <summary>
        /// Counts display digits. A UInt16 password needs 5, since 65535 has five digits, and a
        /// UInt32 password needs 10. Any other password type throws. An integer count of 0 yields
        /// 1. Signed and floating types add one place, so 4 integer digits give 5 for Int16 but 4
        /// for UInt16.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static System.UInt32 GetDataLength(System.Object model) {
            System.Object normalData = GetNormalData(model);
            if (IsPassword(normalData)) {
                DataType passwordType = GetPasswordDataType(normalData);
                if (passwordType == DataType.UInt16) {
                    return 5u;
                }
                if (passwordType == DataType.UInt32) {
                    return 10u;
                }
                throw new InvalidOperationException((System.String)ConcatText("密码选中时数据异常", GetDataType(normalData).ToString()));
            }

            if (GetIntegerValue(normalData) == 0) {
                return 1u;
            }

            switch (GetDataType(normalData)) {
                case DataType.Int16:
                case DataType.Int32:
                case DataType.Single:
                case DataType.Double:
                case DataType.Int64:
                    return ConvertToUInt32(GetIntegerValue(normalData) + 1);
                default:
                    return ConvertToUInt32(GetIntegerValue(normalData));
            }
        }

        /// <summary>
        /// Builds format bits. Bit 1 is always set. Bit 2 means the numeric operator is used, 4
        /// means show plus, and 16 means a monospaced font without style. Bit 8 (leading zeros) and
        /// bit 32 (show zero) are set only when not scientific. For example, show plus with leading
        /// zeros, not scientific, gives 1|4|8 = 13.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static System.UInt32 GetOperationFlags(System.Object model, System.Boolean scientific) {
            System.Object normalData = GetNormalData(model);
            System.UInt32 flags = 0u;
            flags |= 1u;
            if (GetUseNumericalOperator(GetNumericOperator(normalData))) {
                flags |= 2u;
            }

            if (IsShowPlusEnabled(normalData)) {
                flags |= 4u;
            }

            if (IsLeadZeroEnabled(normalData) && !scientific) {
                flags |= 8u;
            }

            System.Object styleFont = GetStyleFont(GetFontWithStyle(GetFontData(model)));
            if (styleFont != null && !UsesFontStyle(GetFontWithStyle(GetFontData(model))) && IsFontMonospaced(styleFont)) {
                flags |= 16u;
            }

            if (IsShowZeroEnabled(normalData) && !scientific) {
                flags |= 32u;
            }

            return flags;
        }

        /// <summary>
        /// Both out values are set first, so the early returns leave showError false and an empty
        /// table. That happens when there is no record table, no entry for the component's unique
        /// id, or a null list.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void PopulateRecordTexts(this object component, object context, out bool showError, out TObjOffsTab relatedObjects) {
            showError = false;
            relatedObjects = new TObjOffsTab();
            if (((HmiServiceContainer)GetServices(context)).RecordComponents() == null) {
                return;
            }

            if (!((HmiServiceContainer)GetServices(context)).RecordComponents().ContainsKey(GetGraphicUniqueId(component).ToString())) {
                return;
            }

            try {
                List<RecordComponentInfo> relates = ((HmiServiceContainer)GetServices(context)).RecordComponents()[GetGraphicUniqueId(component).ToString()];
                if (relates == null) {
                    return;
                }

                // The first record alone decides whether record operation is enabled and supplies
                // the window and component ids for every entry. An empty list throws here, and the
                // catch below logs it.
                RecordComponentInfo info = relates[0];
                SetIsRecordOperation(GetSafetySettings(GetControlSettingsData(component)), IsComponentEnabled(info));
                if (!IsRecordOperationEnabled(GetSafetySettings(GetControlSettingsData(component)))) {
                    return;
                }

                // showError is passed to every BuildOperationRecords call in the loop below.
                if (IsRecordChangesEnabled(info)) {
                    showError = true;
                }

                // The safety settings get a new, empty localized-language list before the loop,
                // which replaces any texts they held.
                object safetySettings = GetSafetySettings(GetControlSettingsData(component));
                LocalizedTextsData texts = new LocalizedTextsData();
                SetTextUsingType(texts, TextUsingType.LocalizedLanguageList);
                SetLocalizedLanguageList(texts, new LocalizedLanguageDataList());
                SetLocalizedTexts(safetySettings, texts);

                System.String name = System.String.Empty;
                foreach (RecordComponentInfo record in relates) {
                    // A null or empty language serial number maps to language id 1; any other
                    // value is parsed as an integer.
                    int languageId = GetLanguageSn(record) == null || StringEquals(System.String.Empty, GetLanguageSn(record)) ? 1 : ParseInt(GetLanguageSn(record));

                    EvtDatInf evtInf;
                    PlaceholderResolver.BuildOperationRecords(showError, context, GetDescription(record), GetWindowId(info), GetComponentId2(info), languageId, out evtInf, out name);
                    // Event entries are kept only when they hold at least one reference.
                    if (GetEventCount(evtInf._dats.References) > 0) {
                        relatedObjects.References.Add(evtInf);
                    }

                    object languageList = GetLocalizedLanguageList(GetLocalizedTexts(GetSafetySettings(GetControlSettingsData(component))));
                    LocalizedLanguageData text = new LocalizedLanguageData();
                    SetLanguageId(text, languageId);
                    // Each record adds a language entry with the resolved name, even when its
                    // event entry was skipped.
                    SetText(text, name);
                    ((Collection<LocalizedLanguageData>)languageList).Add(text);
                }
            }
            catch (System.Exception ex) {
                // Errors are logged and swallowed. The out values keep whatever was added before
                // the failure.
                LogError(GetServiceItems(context), GetExceptionMessage(ex), ex);
            }
        }

        /// <summary>
        /// The two external triggers run before the fields are reset. KeyPrefix is set, IdByGuid
        /// starts empty, and IsInitialized starts false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static ComponentConverter() {
            TriggerExternalInit();
            TriggerExternalSetup();
            LastSource = null;
            KeyPrefix = "NumericCharInfoExtension_";
            IdByGuid = new Dictionary<System.String, System.UInt32>();
            IsInitialized = false;
        }

        /// <summary>
        /// Forwards straight to ApplyEditFlags with the same arguments.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ApplyValue(object target, object value) {
            ApplyEditFlags(target, value);
        }

        /// <summary>
        /// The direct cast throws InvalidCastException for any object that is not a
        /// NumericCharModel.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDisplaySettings(object a) {
            return ((NumericCharModel)a).DisplaySettings;
        }

        /// <summary>
        /// The direct cast throws InvalidCastException for any object that is not a
        /// DisplaySettingsWithConditionModel.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetConditionPosition(object a) {
            return ((DisplaySettingsWithConditionModel)a).Position;
        }
    }
}
