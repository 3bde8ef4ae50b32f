/*
 * Turns alert and event configuration models into build-time structures: event actions with flags,
 * an operation table and an optional mail record, and event counters with register variables.
 * AlertCounterBuilder keeps only the counter sets that use group statistics and hands each one to
 * EventCounterBuilder. Every builder takes an untyped buildContext that is cast to IBuildContext,
 * and its Services container supplies the register, project, label, tag, session, text, language
 * and window services. A null context throws ArgumentNullException before any output is created.
 */
using AddressCompiler;
using BuildContexts;
using BuildServices;
using EventCounters;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Configurations.AlertAndEvent;
using LocalizationTables;
using Operations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AlertActions
{
    internal static class AlertActionBuilder
    {
        /// <summary>
        /// Extension on object, so the cast to AlertAndEventActionModel fails with
        /// InvalidCastException for any other model type; the null check covers only the context.
        /// </summary>
        public static EvtAct BuildAlertAction(this object actionModel, object buildContext, Guid? popupWindowId = null) {
            if (buildContext == null) {
                throw new ArgumentNullException("buildContext");
            }
            var eventAction = new EvtAct() {_ops = new OperGrps()};
            if (((AlertAndEventActionModel)actionModel).IsPrint) {
                // Bit 0 of the action flag records printing; the email branch below adds bit 1
                // (2u) to the same word.
                eventAction._flag |= 1u;
            }
            BuildOperations((AlertAndEventActionModel)actionModel, buildContext, eventAction, popupWindowId);
            if (((AlertAndEventActionModel)actionModel).IsTriggerEmail) {
                eventAction._flag |= 2u;
                eventAction._mail = BuildSendMail((AlertAndEventActionModel)actionModel, buildContext);
            }
            else {
                // The mail record is null whenever email is off, so only actions with bit 1 set
                // carry one.
                eventAction._mail = null;
            }
            return eventAction;
        }

        private static SendMail BuildSendMail(AlertAndEventActionModel action, object buildContext) {
            // The recipient index is the group serial minus one, so GroupSerialId 3 stores 2.
            var mail = new SendMail() { _iRecipient = action.GroupSerialId - 1 };
            if (action.UseContentAsTitle) {
                // With bit 0 set no separate title string is built; otherwise the title comes from
                // a single-text library item.
                Torvoto.BitHelper.SetBitOn(ref mail._flag, 0);
            }
            else {
                mail._title = GetServices(buildContext).TextLibraryService().GetTStr(LocalizationTableBuilder.ToSingleTextLibItem(action.EmailTitle, GetServices(buildContext).TextLibraryContext()));
            }
            // Content is always resolved, across all languages, whether or not the title is taken
            // from it.
            mail._content = GetServices(buildContext).TextLibraryService().GetTStr(LocalizationTableBuilder.ToAllLanguagesTextLibItem(action.EmailContent, GetServices(buildContext).TextLibraryContext(), GetServices(buildContext).LanguageService()));
            return mail;
        }

        /// <summary>
        /// Operations are appended in a fixed order, macro, bit write, word write, popup window,
        /// then the caller's window GUID, so an action with several options enabled lists them in
        /// that sequence.
        /// </summary>
        private static void BuildOperations(AlertAndEventActionModel action, object buildContext, EvtAct eventAction, Guid? popupWindowId = null) {
            // A fresh table replaces whatever the operation group held, and it stays empty if no
            // option is enabled.
            eventAction._ops._ops = new OperOffsTab();
            if (action.IsMacro) {
                Oper macroOperation = OperationFactory.BuildGuidOperation(action.MacroID);
                eventAction._ops._ops.References.Add(macroOperation);
            }
            if (action.IsBitAddr) {
                Oper bitOperation = OperationFactory.BuildSwitchOperation(action.BitAddress, action.BitValue, GetServices(buildContext).RegisterTableService(), GetServices(buildContext).HmiProjectService(), GetServices(buildContext).AddressLabelService(), GetServices(buildContext).DeviceTagLibraryService(), GetServices(buildContext).SessionCache());
                eventAction._ops._ops.References.Add(bitOperation);
            }
            if (action.IsWordAddr) {
                Oper wordOperation = OperationFactory.BuildDataTypeOperation(action.WordAddress, action.WordValue, GetServices(buildContext).RegisterTableService(), GetServices(buildContext).HmiProjectService(), GetServices(buildContext).AddressLabelService(), GetServices(buildContext).DeviceTagLibraryService(), GetServices(buildContext).SessionCache());
                eventAction._ops._ops.References.Add(wordOperation);
            }
            if (action.IsPopupWindow) {
                Oper popupOperation = OperationFactory.BuildWindowOperation(action.WindowId, GetServices(buildContext).WindowManager(), false);
                eventAction._ops._ops.References.Add(popupOperation);
            }
            if (popupWindowId.HasValue) {
                // This is added on top of any model popup, so both window operations can be
                // present.
                Oper windowOperation = OperationFactory.BuildWindowGuidOperation(popupWindowId.GetValueOrDefault(), GetServices(buildContext).WindowManager());
                eventAction._ops._ops.References.Add(windowOperation);
            }
        }

        /// <summary>
        /// Casts on every call; a context that is not an IBuildContext throws InvalidCastException.
        /// </summary>
        private static HmiServiceContainer GetServices(object buildContext) {
            return ((IBuildContext)buildContext).Services;
        }
    }
}

namespace AlertCounters
{
    internal static class AlertCounterBuilder
    {
        public static EvtCntOffsTab BuildCounterSet(this IEnumerable<GroupAlertAndEventCounterSetModel> counterSets, object buildContext) {
            if (buildContext == null) {
                throw new ArgumentNullException("buildContext");
            }
            var table = new EvtCntOffsTab();
            // Sets with UseGroupStatistic false are skipped, so the table can hold fewer entries
            // than the input, or none.
            foreach (var counterSet in counterSets.Where(m => m.UseGroupStatistic))
            {
                table.References.Add(counterSet.BuildEventCounter(buildContext));
            }
            return table;
        }
    }
}

namespace EventCounters
{
    internal static class EventCounterBuilder
    {
        public static EvtCnt BuildEventCounter(this object counterSetModel, object buildContext) {
            if (counterSetModel == null) {
                throw new ArgumentNullException("item");
            }
            if (buildContext == null) {
                throw new ArgumentNullException("buildContext");
            }
            var counterSet = (GroupAlertAndEventCounterSetModel)counterSetModel;
            var counter = new EvtCnt();
            // The group id is written into the flag word before any optional parts are added.
            Torvoto.BitHelper.SetBits(ref counter._flag, 0, 8, counterSet.GroupId);
            if (counterSet.IsReportCurEventCount) {
                counter._nowItms = CreateVar(counterSet.CurEventCountAddress, buildContext);
            }
            if (counterSet.IsReportAccEventCount) {
                counter._totalItms = CreateVar(counterSet.AccEventCountAddress, buildContext);
            }
            if (counterSet.IsClearAccEventCount) {
                counter._clear = CreateVar(counterSet.ClearAccEventCountAddress, buildContext);
            }
            if (counterSet.IsShieldcommunication) {
                // 256u is bit 8 of the same flag word that holds the group id bits, marking that a
                // communication-disable variable follows.
                counter._flag |= 256u;
                counter._disableCom = CreateVar(counterSet.ShieldcommunicationAddress, buildContext);
            }
            return counter;
        }

        private static Var CreateVar(object address, object buildContext) {
            // Resolves the address through the register table, project, label, tag library and
            // session cache services taken from the context.
            return RegisterCompiler.BuildAddressValue(address, ((IBuildContext)buildContext).Services.RegisterTableService(), ((IBuildContext)buildContext).Services.HmiProjectService(), ((IBuildContext)buildContext).Services.AddressLabelService(), ((IBuildContext)buildContext).Services.DeviceTagLibraryService(), ((IBuildContext)buildContext).Services.SessionCache());
        }
    }
}
