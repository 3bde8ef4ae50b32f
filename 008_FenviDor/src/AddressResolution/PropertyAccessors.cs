/*
 * Converts a numeric or character part description into a TCmpTxtEdit build record, reading each
 * setting through accessor calls on the part and on the build context. ToTextEdit fills the record
 * in a fixed sequence: geometry, key and graphic id, data bindings, keyboard, operation
 * parameters, condition controls, dynamic graph and macros. The operation flags come last because
 * they depend on values gathered earlier. Graphic ids are shared through the static GraphicIdCache
 * while IsReady is set, so that cache carries state across calls. ResolveGroupId derives a group
 * id for input parts from their control settings.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Torvoto;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.HMI.Formula;
using OperationAttrib = FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib;
using SettingPopKey = FenviDor.Hmi.Components.Parts.NumericCharPart.SettingPopKey;
using NumericalComputationType = FenviDor.Hmi.Components.Parts.NumericCharPart.NumericalComputationType;

namespace AddressResolution
{
    internal static partial class PropertyAccessors
    {
        public static object SharedState;
        private static object keyPrefix;
        /// <summary>
        /// Maps a key made of the graphic unique id, a "|" and the graphic size to a computed
        /// graphic id. ToTextEdit reads and writes it only while IsReady is true, so it must be
        /// non-null then, and entries are never removed here.
        /// </summary>
        public static Dictionary<string, uint> GraphicIdCache;
        /// <summary>
        /// When false, ToTextEdit computes the graphic id on every call and leaves GraphicIdCache
        /// untouched.
        /// </summary>
        public static bool IsReady;
        private static List<FormulaDataInfo> FormulaInfos;

        /// <summary>
        /// Builds the text-edit record for part a using context b, shifting its rectangle by c,
        /// which is the zero vector by default. Many fields are set only for NumericInput or
        /// CharInput parts and keep their defaults otherwise. Any exception is logged against the
        /// context and replaced by a LocatedBuildException that points at the part's location.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TCmpTxtEdit ToTextEdit(this object a, object b, System.Windows.Vector c = default(System.Windows.Vector))
        {
            try
            {
                TCmpTxtEdit ret = new TCmpTxtEdit();
                ApplySettings(a, ret);
                ret._rt = (Rect)ApplyVectorOffset(GetDisplaySettingsPosition(GetDisplaySettings(a)), c);
                // When the browse mode uses a scroll bar and more rows exist than are shown, the
                // scroll bar width is taken from the right edge. For example, 10 total rows, 4
                // shown and a width of 16 move _x2 left by 16, while 4 of 4 rows leave it
                // unchanged.
                if (GetBrowseUseScrollBar(GetCharBrowseMode(GetNumericCharSettingData(a)))
                    && GetCharTotalRowCount(GetNumericCharSettingData(a)) > GetCharShowRowCount(GetNumericCharSettingData(a)))
                {
                    ret._rt._x2 -= ConvertToInt16(GetBrowseScrollBarWidth(GetCharBrowseMode(GetNumericCharSettingData(a))));
                }
                // The width is stored even when no scroll bar space was reserved above.
                ret._brwsWd = ConvertToUInt32(GetBrowseScrollBarWidth(GetCharBrowseMode(GetNumericCharSettingData(a))));
                ret._keyId = ComputeObjectKey(a, b);
                if (IsReady)
                {
                    // A graphic with unique id 42 produces a key starting with "42|", followed by
                    // the text of its size.
                    string graphicKey = GetGraphicUniqueId(a).ToString() + "|" + GetGraphicSize(GetDisplaySettingsPosition(GetDisplaySettings(a))).ToString();
                    // The cache is keyed by the graphic's unique id and its size, so later parts
                    // reuse a computed value only when both match.
                    if (GraphicIdCache.ContainsKey(graphicKey))
                    {
                        ret._gId = GraphicIdCache[graphicKey];
                    }
                    else
                    {
                        // On a cache miss the hash is computed from the graphics collection, the
                        // size and the model data, then stored so later parts with the same key
                        // reuse it.
                        uint gId = CalculateSizeHash(GetGraphicsCollection(a), GetGraphicSize(GetDisplaySettingsPosition(GetDisplaySettings(a))), GetModelData(GetServices(b)));
                        ret._gId = gId;
                        if (!GraphicIdCache.ContainsKey(graphicKey))
                        {
                            GraphicIdCache.Add(graphicKey, gId);
                        }
                    }
                }
                else
                {
                    ret._gId = CalculateSizeHash(GetGraphicsCollection(a), GetGraphicSize(GetDisplaySettingsPosition(GetDisplaySettings(a))), GetModelData(GetServices(b)));
                }
                ret._edit = (EditInf)MergeValues(a, b);
                ret._read = (Var)ReduceValues(a, b);
                ret._write = (Var)ChainValues(a, b);
                ret._trig = (CondTrig)SplitValues(a, b);
                // An input sequence exists only for input parts; display parts get null.
                ret._seq = (InputSeq)(GetNormalOperationAttrib(GetNormalData(a)) == OperationAttrib.NumericInput || GetNormalOperationAttrib(GetNormalData(a)) == OperationAttrib.CharInput ? UnwrapValue(GetKeyBoardData(a)) : null);
                // Keyboard control is set only for popup keyboards. It uses the number keyboard id
                // for numeric input and the char keyboard id for char input, and other modes leave
                // _key unset.
                if (GetUsePopKeyBoard(GetKeyBoardKeys(GetKeyBoardData(a))) == SettingPopKey.Popup)
                {
                    if (GetNormalOperationAttrib(GetNormalData(a)) == OperationAttrib.NumericInput)
                    {
                        ret._key = (KeyBdCtr)ResolveKeyBoardValue(GetKeyBoardKeys(GetKeyBoardData(a)), b, GetNumberKeyBoardId(GetKeyBoardSetting(GetKeyBoardKeys(GetKeyBoardData(a)))));
                    }
                    else if (GetNormalOperationAttrib(GetNormalData(a)) == OperationAttrib.CharInput)
                    {
                        ret._key = (KeyBdCtr)ResolveKeyBoardValue(GetKeyBoardKeys(GetKeyBoardData(a)), b, GetCharKeyBoardId(GetKeyBoardSetting(GetKeyBoardKeys(GetKeyBoardData(a)))));
                    }
                }
                // optD and datInf keep these defaults unless FillLocalizedTexts runs, and both are
                // consulted only after every other field is set.
                bool optD = false;
                TObjOffsTab datInf = new TObjOffsTab();
                if (GetNormalOperationAttrib(GetNormalData(a)) == OperationAttrib.NumericInput || GetNormalOperationAttrib(GetNormalData(a)) == OperationAttrib.CharInput)
                {
                    // When operation recording is disabled in the model, the part's record
                    // operation setting is switched off and localized texts are not filled.
                    if (IsOperationRecordDisabled(GetItemHolderValue(GetModelItems(GetServices(b)))))
                    {
                        SetRecordOperation(GetSafetySettings(GetControlSettingsData(a)), false);
                    }
                    else
                    {
                        FillLocalizedTexts(a, b, out optD, out datInf);
                    }
                    string addressName = (string)GetAddressName4(a);
                    // The widget, action and info names passed here are chosen by operation mode.
                    // The flag bits set near the end of the method are applied to this object.
                    ret._operPrm = SafetyOperationBuilder.SafetyOperationHelper.CreateOperPrm(GetControlSettingsData(a),
                                                                                               b,
                                                                                               (string)GetNumericCharWidgetName(GetComponentId(a), GetNormalOperationAttrib(GetNormalData(a))),
                                                                                               addressName,
                                                                                               (string)GetNumericCharActionName(GetNormalOperationAttrib(GetNormalData(a))),
                                                                                               (string)GetNumericCharInfoName(GetNormalOperationAttrib(GetNormalData(a))));
                    ((object[])GetNotifyField(ret))[0] = ResolveOperatorValue(GetWrittenBeforeAction(GetControlSettingsData(a)), b);
                    ((object[])GetNotifyField(ret))[1] = ResolveOperatorValue(GetWrittenAfterAction(GetControlSettingsData(a)), b);
                }
                // Enable control applies only to input parts, while display control is built for
                // every part from the same five model values.
                ret._enbCtrl = (CondCtrl)(GetNormalOperationAttrib(GetNormalData(a)) == OperationAttrib.NumericInput || GetNormalOperationAttrib(GetNormalData(a)) == OperationAttrib.CharInput ? ComposeSixValues(GetEnableControlSettings(GetControlSettingsData(a)), GetModelSnapshot(GetServices(b)), GetModelLabel(GetServices(b)), GetModelTimestamp(GetServices(b)), GetModelOwner(GetServices(b)), GetModelEntries(GetServices(b))) : null);
                ret._dspCtrl = (CondCtrl)BuildExpression(GetDisplaySettings2(GetDisplaySettings(a)), GetModelSnapshot(GetServices(b)), GetModelLabel(GetServices(b)), GetModelTimestamp(GetServices(b)), GetModelOwner(GetServices(b)), GetModelEntries(GetServices(b)));
                if (IsUseDynamicGraph(GetDynamicGraphSettings(a)))
                {
                    ret._dyna = (DynaGraphCtrl)EvaluateValuePair(GetDynamicGraphSettings(a), b);
                }
                // Macro info is filled only when a numeric operator exists, the mode is
                // NumericDisplay or NumericInput, the operator is enabled with Macro computation,
                // and a sub conversion is present. Slot 0 gets the output macro, or an empty
                // MacInf when its guid is empty. Slot 1 gets the input macro only for NumericInput
                // with a non-empty guid, and an empty MacInf otherwise.
                if (GetSetNumericOperator(GetNormalNumericOperator(GetNormalData(a))) != null
                    && (GetNormalOperationAttrib(GetNormalData(a)) == OperationAttrib.NumericDisplay || GetNormalOperationAttrib(GetNormalData(a)) == OperationAttrib.NumericInput)
                    && IsUseNumericalOperator(GetNormalNumericOperator(GetNormalData(a)))
                    && GetComputationType(GetSetNumericOperator(GetNormalNumericOperator(GetNormalData(a)))) == NumericalComputationType.Macro
                    && GetSubMicroConversion(GetSetNumericOperator(GetNormalNumericOperator(GetNormalData(a)))) != null)
                {
                    ((object[])GetTCmpMac(ret))[0] = GetSubMicroConversion(GetSetNumericOperator(GetNormalNumericOperator(GetNormalData(a)))) != null && IsEmptyGuid(GetOutputMacro(GetSubMicroConversion(GetSetNumericOperator(GetNormalNumericOperator(GetNormalData(a))))))
                        ? new MacInf()
                        : GetMacInfo(GetModelDataSource(GetServices(b)), GetOutputMacro(GetSubMicroConversion(GetSetNumericOperator(GetNormalNumericOperator(GetNormalData(a))))));
                    ((object[])GetTCmpMac(ret))[1] = GetNormalOperationAttrib(GetNormalData(a)) == OperationAttrib.NumericInput && !IsEmptyGuid(GetInputMacro(GetSubMicroConversion(GetSetNumericOperator(GetNormalNumericOperator(GetNormalData(a))))))
                        ? GetMacInfo(GetModelDataSource(GetServices(b)), GetInputMacro(GetSubMicroConversion(GetSetNumericOperator(GetNormalNumericOperator(GetNormalData(a))))))
                        : new MacInf();
                }
                // If communication shares the display setting, the display expression is rebuilt
                // for it; otherwise its own condition is evaluated.
                if (IsSameDisplaySetting(GetCommunicationSettingData(a)))
                {
                    ret._commCtrl = (CondCtrl)BuildExpression(GetDisplaySettings2(GetDisplaySettings(a)), GetModelSnapshot(GetServices(b)), GetModelLabel(GetServices(b)), GetModelTimestamp(GetServices(b)), GetModelOwner(GetServices(b)), GetModelEntries(GetServices(b)));
                }
                else
                {
                    ret._commCtrl = (CondCtrl)EvaluateCondition(GetCommunicationSettingData(a), GetModelSnapshot(GetServices(b)), GetModelLabel(GetServices(b)), GetModelTimestamp(GetServices(b)), GetModelOwner(GetServices(b)), GetModelEntries(GetServices(b)));
                }
                // Bit 10 records that FillLocalizedTexts reported optD.
                if (optD)
                {
                    BitHelper.SetBitOn(ref ret._operPrm._flag, 10);
                }
                // Event data is attached, and bit 9 set, only when at least one event entry was
                // collected.
                if (GetEvtDatCount(((ReferenceList<EvtDatInf>)datInf).References) > 0)
                {
                    ret._operPrm._datInf = datInf;
                    BitHelper.SetBitOn(ref ret._operPrm._flag, 9);
                }
                return ret;
            }
            catch (Exception ex)
            {
                // The original exception is logged here. What is thrown instead is a new
                // LocatedBuildException placed at the part's frame and at the common numeric/char
                // tab location.
                LogError(GetServiceResult(b), GetExceptionMessage(ex), ex);
                BuildErrors.LocatedBuildException error = new BuildErrors.LocatedBuildException();
                SetLocationFrame(error, GetLocationFrame24(a));
                SetTabItemLocationFrame(error, GetNumericCharCommonLocation());
                throw error;
            }
        }

        /// <summary>
        /// Resolves the group id of an input part from its keyboard setting, or 0 when none applies.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static uint ResolveGroupId(object a, object b)
        {
            // Only input modes can have a group id; display modes fall through to the default
            // branch.
            switch (GetNormalOperationAttrib(GetNormalData(a)))
            {
                case OperationAttrib.NumericInput:
                case OperationAttrib.CharInput:
                    // A key id of 0 is handled like an unused keyboard, so both cases return 0.
                    if (!IsUseKeyboard(GetControlSettingsData(a)) || GetKeyId(GetControlSettingsData(a)) == 0)
                    {
                        return 0;
                    }
                    return ComputeValueHash(GetControlSettingsData(a), b);
                default:
                    return 0;
            }
        }
    }
}
