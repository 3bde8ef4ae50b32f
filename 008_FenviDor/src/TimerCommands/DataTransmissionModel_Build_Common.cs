/*
 * Compiles a data-transmission item model into a timer command record. ToTimerCommand copies the
 * item's trigger settings into the flag, cycle and delay fields and builds the trigger and end
 * conditions. It then fills the main operation group through CreateOperGroup and the two notice
 * slots through ToBeforeOperGroup and ToAfterOperGroup. The build context b is handed through to
 * every builder. Each group is an OperGrps whose _ops is a new OperOffsTab, used as a
 * ReferenceList of Oper and filled in order.
 */
using BuildContexts;
using DeviceHosting;
using InstructionBuilders;
using NoticeOperations;
using OperGroupFactories;
using TimerPartBuilders;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice;
using FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak;
namespace TimerCommands {
    /// <summary>
    /// 数据传输模型的编译器。
    /// </summary>
    internal static class TimerCommandMapper {
        /// <summary>
        /// 获取编译结果。
        /// </summary>
        /// <returns>编译结果，包括周期、触发条件、传输操作与通知信息等。</returns>
        public static TCmpTimer ToTimerCommand(this object a, object b) {
            // Both casts throw InvalidCastException if the item or its trigger info is of another
            // type.
            var item = (DataTransmissionItemModel)a;
            var trigger = (TimerTriggerAndBreakModel)item.TriggerAndBreakInfo;
            var result = new TCmpTimer();
            // Only bit 0x1 is touched here, so any other bits keep the value the new TCmpTimer
            // gives them.
            if (trigger.EnableHighSpeedTimer) result._flag|=0x1;
            result._cycle = trigger.ExecutionCycle;
            // When IsDelay is false, _nDelays is not assigned and keeps its constructed value.
            if (trigger.IsDelay) result._nDelays = trigger.DelayExecutionCycle;
            result._trig = (CondTrig)TimerTriggerBuilder.BuildTriggerCondition(trigger, b);
            result._end = (EndCond)TimerTriggerBuilder.BuildEndCondition(trigger, b);
            // Receives the uncast TriggerAndBreakInfo along with the context.
            result._ops = item.DataTransmissionSetInfo.CreateOperGroup(item.TriggerAndBreakInfo, b);
            // Slot 0 holds the pre-transmission notice group and slot 1 the post-transmission
            // group.
            result._notify[0] = item.DataTransmissionNoticeInfo.ToBeforeOperGroup(b);
            result._notify[1] = item.DataTransmissionNoticeInfo.ToAfterOperGroup(b);
            return result;
        }
    }
}
namespace NoticeOperations {
    /// <summary>
    /// 数据传输通知的编译器。
    /// </summary>
    internal static class NoticeOperMapper {
        /// <summary>
        /// 获取传输前通知的编译结果。
        /// </summary>
        public static OperGrps ToBeforeOperGroup(this object a, object b) {
            var notice = (DataTransmissionNoticeModel)a;
            var result = new OperGrps() { _ops = new OperOffsTab() };
            // This cast succeeds only because OperOffsTab is usable as a ReferenceList of Oper.
            var opers = (ReferenceList<Oper>)result._ops;
            // Operations are added bit first, then word, then macro; with no option enabled, an
            // empty group is returned.
            if (notice.IsNoticeBitAddressBefore)
                opers.References.Add(CreateBitOper(notice.BeforeBitAddress, notice.IsSetOnBefore, b));
            if (notice.IsNoticeWordAddressBefore)
                opers.References.Add(CreateWordOper(notice.BeforeWordAddress, notice.WriteValueBefore, b));
            if (notice.IsTriggerMacroBefore)
                opers.References.Add((Oper)InstructionFactory.CreateGuidInstruction(notice.TriggerMacroBefore));
            return result;
        }
        /// <summary>
        /// 获取传输后通知的编译结果。
        /// </summary>
        public static OperGrps ToAfterOperGroup(this object a, object b) {
            // Mirrors ToBeforeOperGroup, reading the After settings instead.
            var notice = (DataTransmissionNoticeModel)a;
            var result = new OperGrps() { _ops = new OperOffsTab() };
            var opers = (ReferenceList<Oper>)result._ops;
            if (notice.IsNoticeBitAddressAfter)
                opers.References.Add(CreateBitOper(notice.AfterBitAddress, notice.IsSetOnAfter, b));
            if (notice.IsNoticeWordAddressAfter)
                opers.References.Add(CreateWordOper(notice.AfterWordAddress, notice.WriteValueAfter, b));
            if (notice.IsTriggerMacroAfter)
                opers.References.Add((Oper)InstructionFactory.CreateGuidInstruction(notice.TriggerMacroAfter));
            return result;
        }
        /// <summary>
        /// The context must be a BuildContext whose Services is a StudioServiceContainer, or a cast
        /// throws.
        /// </summary>
        private static StudioServiceContainer GetServices(object context) {
            return (StudioServiceContainer)((BuildContext)context).Services;
        }
        private static Oper CreateBitOper(object address, bool isSetOn, object context) {
            var services = GetServices(context);
            // Builds a bit-write instruction from the address and isSetOn, using five services
            // from the container.
            return (Oper)InstructionFactory.CreateBoolInstruction(address, isSetOn, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetResourceService(), services.GetTagLibraryUpdater());
        }
        private static Oper CreateWordOper(object address, double value, object context) {
            var services = GetServices(context);
            // Builds a word-write instruction that writes the double value to the address, using
            // the same five services.
            return (Oper)InstructionFactory.CreateDataTypeInstruction(address, value, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetResourceService(), services.GetTagLibraryUpdater());
        }
    }
}
namespace OperGroupFactories {
    /// <summary>
    /// 操作组的编译器。
    /// </summary>
    internal static class OperGroupFactory {
        /// <summary>
        /// Wraps exactly one data-transmission instruction, built from a and b, in a new group.
        /// </summary>
        public static OperGrps ToSingleOperGroup(this object a, object b) {
            var result = new OperGrps() { _ops = new OperOffsTab() };
            var oper = (Oper)InstructionFactory.CreateDataTransmissionInstruction(a, b);
            ((ReferenceList<Oper>)result._ops).References.Add(oper);
            return result;
        }
        /// <summary>
        /// Wraps exactly one register-transmission instruction; ToTimerCommand passes the
        /// transmission settings, trigger info and build context.
        /// </summary>
        public static OperGrps CreateOperGroup(this object a, object b, object c) {
            var result = new OperGrps() { _ops = new OperOffsTab() };
            var oper = (Oper)InstructionFactory.CreateRegisterTransmissionInstruction(a, b, c);
            ((ReferenceList<Oper>)result._ops).References.Add(oper);
            return result;
        }
    }
}
