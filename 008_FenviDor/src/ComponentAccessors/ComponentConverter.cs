/*
 * Converts a numeric/character part object into a TCmpTxtEdit runtime record. The record holds its
 * rectangle, graphic id, variable bindings, keyboard, operation parameters, condition controls and
 * conversion macros. The graphic id goes through the static IdByGuid cache, which is used only
 * once IsInitialized is set, so the two must be set up together. Most input-specific pieces are
 * filled only for NumericInput and CharInput. Any failure is logged and turned into a
 * LocationFrames exception that points at the component. ResolveId gives a checksum id for input
 * parts that use a keyboard, and 0 for the rest.
 */
using System;
using System.Runtime.CompilerServices;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts;
using ControlOperations;
using LocationState;
using NumericCharPart = FenviDor.Hmi.Components.Parts.NumericCharPart;

namespace ComponentAccessors
{
    internal static partial class ComponentConverter
    {
        #region Global Vars
        public static object LastSource;
        static object KeyPrefix;

        /// <summary>
        /// Maps a "GUID|size" key to its layout hash. Entries are only added here, never replaced,
        /// so a key keeps the first hash computed for it; the ContainsKey check before Add keeps
        /// duplicates out.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, uint> IdByGuid;
        /// <summary>
        /// Gates every use of IdByGuid in ToComponentEdit; while false, the dictionary is never
        /// touched.
        /// </summary>
        public static bool IsInitialized;
        static System.Collections.Generic.List<FenviDor.HMI.Formula.FormulaDataInfo> formulaDataList;
        #endregion

        //数字字符部件
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TCmpTxtEdit ToComponentEdit(this object a, object b, System.Windows.Vector c = new System.Windows.Vector())
        {
            // Set to true only by PopulateRecordTexts; it later decides whether flag bit 10 is
            // turned on.
            bool sign = false;
            // Declared outside the try so the record step can fill it through an out parameter
            // before flag bit 9 is checked.
            TObjOffsTab refVar_oa = default(TObjOffsTab);
            string t;
            try
            {
                TCmpTxtEdit r = new TCmpTxtEdit(); r = new TCmpTxtEdit();
                ApplyValue(a, r);
                // The rectangle is the display position offset by c; the default c is a zero
                // Vector.
                r._rt = (Rect)ApplyVectorOffset(GetConditionPosition(GetDisplaySettings(a)), c);
                if (GetUseScrollBar(GetBrowseMode(GetCharSettingData(a)))
                    && GetTotalRowCount(GetCharSettingData(a)) > GetShowRowCount(GetCharSettingData(a)))
                {
                    // The right edge shrinks only when rows overflow. For example, with 20 total
                    // rows, 10 shown and a scroll bar width of 16, _x2 drops by 16; with 10 total
                    // and 10 shown it is unchanged.
                    r._rt._x2 -= ConvertToInt16(GetScrollBarWidth(GetBrowseMode(GetCharSettingData(a))));
                }
                // The scroll bar width is stored even when the bar is off or the rows fit, so
                // _brwsWd alone does not show whether a bar is drawn.
                r._brwsWd = ConvertToUInt32(GetScrollBarWidth(GetBrowseMode(GetCharSettingData(a))));
                r._keyId = CombineToUInt(a, b);

                var services = GetServices(b);
                // The size is part of the key, so one graphic placed at two sizes gets two
                // separate hashes.
                string guidKey = GetGraphicUniqueId(a).ToString() + "|" + GetPositionSize(GetConditionPosition(GetDisplaySettings(a))).ToString();
                // Before initialization the cache is bypassed and the hash is recomputed on every
                // call. After it, each graphic GUID and size is hashed once and later elements
                // sharing both reuse the stored id. IdByGuid must therefore be non-null whenever
                // IsInitialized is true.
                if (IsInitialized)
                {
                    if (IdByGuid.ContainsKey(guidKey))
                    {
                        r._gId = IdByGuid[guidKey];
                    }
                    else
                    {
                        uint result = ComputeLayoutHash(GetGraphicsCollection(a), GetPositionSize(GetConditionPosition(GetDisplaySettings(a))), GetSourceItems(services));
                        r._gId = result;
                        IdByGuid.Add(guidKey, result);
                    }
                }
                else
                {
                    r._gId = ComputeLayoutHash(GetGraphicsCollection(a), GetPositionSize(GetConditionPosition(GetDisplaySettings(a))), GetSourceItems(services));
                }

                // The edit info and the read, write and trigger bindings are each derived from the
                // pair (a, b), whatever the operation.
                r._edit = (EditInf)ResolveBinding(a, b);
                r._read = (Var)TransformPair(a, b);
                r._write = (Var)MergeValues(a, b);
                r._trig = (CondTrig)EvaluatePair(a, b);

                var operation = GetOperationAttrib(GetNormalData(a));
                // Only NumericInput and CharInput accept input, so only they get an input sequence. All
                // other operations leave it null.
                r._seq = (InputSeq)(operation == NumericCharPart.OperationAttrib.NumericInput || operation == NumericCharPart.OperationAttrib.CharInput ? ExtractValue(GetKeyBoardData(a)) : null);
                // NumericInput takes the number keyboard id and CharInput the character keyboard
                // id. Any other operation leaves _key unset even with the pop-up enabled.
                if (GetPopKeySetting(GetKeyBoard(GetKeyBoardData(a))) == NumericCharPart.SettingPopKey.Yes)
                {
                    if (operation == NumericCharPart.OperationAttrib.NumericInput)
                    {
                        r._key = (KeyBdCtr)ApplyKeyBoardId(GetKeyBoard(GetKeyBoardData(a)), b, GetNumberKeyBoardId(GetKeyBoardSetting(GetKeyBoard(GetKeyBoardData(a)))));
                    }
                    else if (operation == NumericCharPart.OperationAttrib.CharInput)
                    {
                        r._key = (KeyBdCtr)ApplyKeyBoardId(GetKeyBoard(GetKeyBoardData(a)), b, GetCharKeyBoardId(GetKeyBoardSetting(GetKeyBoard(GetKeyBoardData(a)))));
                    }
                }

                // Reset before the input branch, so for display-only operations nothing turns on
                // flag bits 9 or 10.
                sign = false;
                refVar_oa = new TObjOffsTab();
                if (operation == NumericCharPart.OperationAttrib.NumericInput || operation == NumericCharPart.OperationAttrib.CharInput)
                {
                    // When the source disables record operation, the safety settings on a itself
                    // are changed and PopulateRecordTexts is skipped, so sign stays false.
                    if (IsOperationRecordDisabled(GetSubjectValue(GetSourceRecord(services))))
                    {
                        SetIsRecordOperation(GetSafetySettings(GetControlSettingsData(a)), false);
                    }
                    else
                    {
                        PopulateRecordTexts(a, b, out sign, out refVar_oa);
                    }
                    t = (string)GetAddressDisplayName(a);
                    // Built after the record step. Its widget, action and info names all depend on
                    // the operation, and t carries the address display name.
                    r._operPrm = ControlSettingsMapper.BuildOperParam(GetControlSettingsData(a), b, (string)GetNumericCharWidgetName(GetComponentId(a), operation), t, (string)GetNumericCharActionName(operation), (string)GetNumericCharInfoName(operation));
                    ((object[])GetNotify(r))[0] = MapOperands(GetWrittenBeforeAction(GetControlSettingsData(a)), b);
                    ((object[])GetNotify(r))[1] = MapOperands(GetWrittenAfterAction(GetControlSettingsData(a)), b);
                }

                // Display-only operations get a null enable control, so they have no enable
                // condition.
                r._enbCtrl = (CondCtrl)(operation == NumericCharPart.OperationAttrib.NumericInput || operation == NumericCharPart.OperationAttrib.CharInput
                    ? RunSixValueQuery(GetEnableControlSettings(GetControlSettingsData(a)), GetRecordSource(services), GetCachedItems(services), GetPendingItems(services), GetLookupTable(services), GetDefaultItems(services))
                    : null);
                // Unlike the enable control, the display control is built for every operation from
                // the display settings.
                r._dspCtrl = (CondCtrl)ApplyConditionControl(GetDisplaySettings2(GetDisplaySettings(a)), GetRecordSource(services), GetCachedItems(services), GetPendingItems(services), GetLookupTable(services), GetDefaultItems(services));
                // When the dynamic graph is off, _dyna is left at whatever the new record holds.
                if (GetUseDynamicGraph(GetDynamicGraphData(a)))
                {
                    r._dyna = (DynaGraphCtrl)CombineGraphData(GetDynamicGraphData(a), b);
                }

                var numericOperator = GetNumericOperator(GetNormalData(a));
                // Conversion macros apply only to NumericDisplay and NumericInput with SubMacro. An
                // empty output GUID yields an empty MacInf. The input macro is filled only for
                // NumericInput, since only it writes back.
                if (GetOperatorValue(numericOperator) != null
                    && (operation == NumericCharPart.OperationAttrib.NumericDisplay || operation == NumericCharPart.OperationAttrib.NumericInput)
                    && GetUseNumericalOperator(numericOperator)
                    && GetComputationType(GetOperatorValue(numericOperator)) == NumericCharPart.NumericalComputationType.SubMacro
                    && GetSubMicroConversion(GetOperatorValue(numericOperator)) != null)
                {
                    var conversion = GetSubMicroConversion(GetOperatorValue(numericOperator));
                    ((object[])GetMac(r))[0] = conversion != null && IsEmptyGuid(GetOutputMacro(conversion))
                        ? new MacInf()
                        : GetMacInfo(GetRootItems(services), GetOutputMacro(conversion));
                    ((object[])GetMac(r))[1] = operation == NumericCharPart.OperationAttrib.NumericInput && !IsEmptyGuid(GetInputMacro(conversion))
                        ? GetMacInfo(GetRootItems(services), GetInputMacro(conversion))
                        : new MacInf();
                }

                // With the same display setting, _commCtrl is built from exactly the inputs used
                // for _dspCtrl; otherwise it comes from the communication data.
                if (IsSameDisplaySetting(GetCommunicationSettingData(a)))
                {
                    r._commCtrl = (CondCtrl)ApplyConditionControl(GetDisplaySettings2(GetDisplaySettings(a)), GetRecordSource(services), GetCachedItems(services), GetPendingItems(services), GetLookupTable(services), GetDefaultItems(services));
                }
                else
                {
                    r._commCtrl = (CondCtrl)RunSixValueTransform(GetCommunicationSettingData(a), GetRecordSource(services), GetCachedItems(services), GetPendingItems(services), GetLookupTable(services), GetDefaultItems(services));
                }

                // sign can only be true after the input branch ran, so _operPrm has already been
                // assigned at this point.
                if (sign)
                {
                    Torvoto.BitHelper.SetBitOn(ref r._operPrm._flag, 10);
                }
                // The offset table and flag bit 9 are attached only when the table holds at least
                // one reference.
                if (GetCount(refVar_oa.References) > 0)
                {
                    r._operPrm._datInf = refVar_oa;
                    Torvoto.BitHelper.SetBitOn(ref r._operPrm._flag, 9);
                }
                return r;
            }
            catch (Exception oex)
            {
                // The original exception is logged, and what is thrown instead is a LocationFrames
                // carrying the component location and the numeric/char common table.
                LogError(GetServiceItems(b), GetExceptionMessage(oex), oex);
                LocationFrames frames = new LocationFrames();
                SetLocationFrame(frames, GetComponentLocation(a));
                SetTabItemLocation(frames, GetNumericCharCommonTable());
                throw frames;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static uint ResolveId(object a, object b)
        {
            // Returns a nonzero-path checksum only for NumericInput or CharInput parts that use a
            // keyboard and have a key id other than 0. Every other case returns 0u, so 0 means no
            // keyboard id.
            var operation = GetOperationAttrib(GetNormalData(a));
            if (operation == NumericCharPart.OperationAttrib.NumericInput || operation == NumericCharPart.OperationAttrib.CharInput)
            {
                if (GetUseKeyboard(GetControlSettingsData(a)) && GetKeyId(GetControlSettingsData(a)) != 0)
                {
                    return ComputeChecksum(GetControlSettingsData(a), b);
                }
            }
            return 0u;
        }
    }
}
