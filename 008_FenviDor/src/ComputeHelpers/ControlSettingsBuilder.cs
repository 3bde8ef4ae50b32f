/*
 * Turns a control-settings property model into the build structures for a part: an operation
 * parameter record with flag bits, timings, sound, message and name indexes, two operation groups
 * for before and after the operation, and an optional enable condition. Every public method takes
 * the model as object and casts it to ControlSettingsPropertyModel, so any other argument throws
 * InvalidCastException. Where the build context argument is used, it is cast to IBuildContext and
 * supplies the services for audio lookup, string indexes and address-based operations. The methods
 * share no state and can be called in any order.
 */
namespace ComputeHelpers
{
    using System;
    using BuildContexts;
    using BuildServices;
    using Operations;
    using CondBuilderHub;
    using FenviDor.Build.Common;
    using FenviDor.Build.Common.Structs;
    using FenviDor.Hmi.Components.Parts;
    using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
    using TitleTextBuilding;

    internal static class ControlSettingsBuilder
    {
        /// <summary>
        /// デバイスのパーツ共通設定メタモデルを運用パラメータへ変換します
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static FenviDor.Build.Common.Structs.OperPrm BuildOperParam(this object pmm, object wst, string wg=null, string af=null, string ac=null, string ii=null)
        {
            var model = (ControlSettingsPropertyModel)pmm;
            var visibility = model.VisibilityInfo;
            var op = new FenviDor.Build.Common.Structs.OperPrm();

            // Flags are ORed into a fresh zero value, so each checked property adds its own bit.
            // For example, confirm, record and lost focus forever together give 1|2|32 = 35.
            if (model.IsConfirmBeforeOperation) op._flag |= 1u;
            if (model.IsRecordOperation) op._flag |= 2u;
            // Bit 16 needs both the popup option and a visibility info that controls by user level
            // or by user permission. The popup option alone adds nothing.
            if ((visibility.IsControlUserLevel || visibility.IsControlUserPermission) && model.IsAutoPopupPasswordWindow) op._flag |= 16u;
            // The lost focus and disable on mismatch flags are kept only for the Condition enable
            // type; with any other enable type they are dropped even if checked.
            if (model.EnableType == ControlSettingsEnableType.Condition)
            {
                if (model.IsLostFocusWhenNotMatch) op._flag |= 64u;
                if (model.IsDisableWhenNotMatch) op._flag |= 128u;
            }
            // Unlike bits 64 and 128, bit 32 is kept whatever the enable type is.
            if (model.IsLostFocusForever) op._flag |= 32u;
            // This bit is set when a widget name or an address name is given. The action and info
            // names do not count here.
            if (!string.IsNullOrEmpty(wg) || !string.IsNullOrEmpty(af)) Torvoto.BitHelper.SetBitOn(ref op._flag, 8);

            // Convert.ToUInt16 throws OverflowException when a value falls outside 0 to 65535, so
            // these model times must fit an unsigned 16-bit field.
            op._minPressTm = Convert.ToUInt16(model.MinPressTime);
            // The waiting time is written only together with the confirm flag. Without
            // confirmation it is forced to 0 even if the model holds a value.
            op._waitConfirmTm = Convert.ToUInt16(model.IsConfirmBeforeOperation ? model.WaitingTime : 0u);
            op._minOperTm = Convert.ToUInt16(model.MinInterval);

            //接触メッセージ
            op._opStr = model.IsRecordOperation ? TitleTextBuilder.ResolveTitleText(model.OperationMsg, (IBuildContext)wst) : null;
            //効果音
            op._snd = (!model.PlaySound) ? null : new SndInf() { aud = GetServices(wst).AudioLibraryService().GetAudioInf(model.AudioToPlay) };

            //WidgeNames
            op._widgeName = string.IsNullOrEmpty(wg) ? 1u : ResolveNameIndex(wst, wg);
            // As with the widget name above, each name is resolved to an index only when given.
            // Null or empty names get 1 without a lookup, so ResolveNameIndex never sees an empty
            // name.
            op._actionName = string.IsNullOrEmpty(ac) ? 1u : ResolveNameIndex(wst, ac);
            op._addrName = string.IsNullOrEmpty(af) ? 1u : ResolveNameIndex(wst, af);
            op._infoName = string.IsNullOrEmpty(ii) ? 1u : ResolveNameIndex(wst, ii);

            return op;
        }

        /// <summary>
        /// デバイスのパーツ共通設定メタモデルを操作グループへ変換します
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static FenviDor.Build.Common.Structs.OperGrps BuildBeforeOperGroup(this object pmm,object wst)
        {
            var model = (ControlSettingsPropertyModel)pmm;
            // The table is created up front so that a model with none of the three options checked
            // still yields a valid, empty group rather than null.
            var og = new FenviDor.Build.Common.Structs.OperGrps() {_ops = new OperOffsTab()};

            // Operations are appended in a fixed order: bit notify, then word write, then macro.
            // Their positions in References follow that order whichever options are set.
            if(model.IsNoticeBitAddressBefore) og._ops.References.Add(CreateBitOper(model.BeforeBitAddress, model.BitNotifyActionBefore, model.PulseWidthBefore, wst));
            if(model.IsNoticeWordAddressBefore) og._ops.References.Add(CreateWordOper(model.BeforeWordAddress, model.WriteValueBefore, wst));
            if(model.IsTriggerMacroBefore) og._ops.References.Add(OperationFactory.BuildGuidOperation(model.TriggerMacroBefore));
            return og;
        }
        /// <summary>
        /// 運用が完了した時点の操作グループを作成する
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static FenviDor.Build.Common.Structs.OperGrps BuildAfterOperGroup(this object pmm,object wst)
        {
            var model = (ControlSettingsPropertyModel)pmm;
            var og = new FenviDor.Build.Common.Structs.OperGrps() {_ops = new OperOffsTab()};

            // This mirrors BuildBeforeOperGroup using the After properties, in the same bit, word,
            // macro order.
            if(model.IsNoticeBitAddressAfter) og._ops.References.Add(CreateBitOper(model.AfterBitAddress, model.BitNotifyActionAfter, model.PulseWidthAfter, wst));
            if(model.IsNoticeWordAddressAfter) og._ops.References.Add(CreateWordOper(model.AfterWordAddress, model.WriteValueAfter, wst));
            if(model.IsTriggerMacroAfter) og._ops.References.Add(OperationFactory.BuildGuidOperation(model.TriggerMacroAfter));
            return og;
        }

        /// <summary>
        /// デバイスのビジュアル表示条件を可視化ポイントに変換します
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static FenviDor.Build.Common.Structs.CondCtrl BuildCondCtrl(this object dgvb,object tsi,object bpo,object wg,object ac,object af)
        {
            // Only the enable type is read here. The arguments tsi, bpo, wg, ac and af pass
            // straight through to the condition builder.
            var model = (ControlSettingsPropertyModel)dgvb;
            // When the enable type is Always, no condition is built and null is returned, so the
            // caller must accept a missing condition.
            return (model.EnableType != ControlSettingsEnableType.Always) ? ConditionControlBuilder.BuildVisibilityCondition(model.VisibilityInfo,tsi,bpo,wg,ac,af) : null;
        }

        /// <summary>
        /// wst must be an IBuildContext, or the cast throws InvalidCastException.
        /// </summary>
        private static HmiServiceContainer GetServices(object wst)
        {
            return ((IBuildContext)wst).Services;
        }

        private static uint ResolveNameIndex(object wst, string name)
        {
            // Name indexes come from the string table that ShutdownService returns.
            return GetServices(wst).ShutdownService().GetStringIndex(name);
        }

        /// <summary>
        /// The services are fetched once from the context. The bit notify operation is built from
        /// the address, action and pulse width, together with the register table, project, address
        /// label, device tag library and session cache services.
        /// </summary>
        private static Oper CreateBitOper(object address, BitNotifyActionType action, double pulseWidth, object wst)
        {
            var services = GetServices(wst);
            return OperationFactory.BuildBitNotifyOperation(address, action, services.RegisterTableService(), pulseWidth,
                                                                   services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
        }

        /// <summary>
        /// This works like CreateBitOper but builds a write of writeValue to the word address, with
        /// no pulse width.
        /// </summary>
        private static Oper CreateWordOper(object address, double writeValue, object wst)
        {
            var services = GetServices(wst);
            return OperationFactory.BuildDataTypeOperation(address, writeValue, services.RegisterTableService(),
                                                                  services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
        }
    }
}
