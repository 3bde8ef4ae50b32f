/*
 * Turns a switch part's formula-transfer settings into an ActionMessage. The part is cast to
 * SwitchFormulaTransferModel and the context to ServiceHost, whose service container supplies a
 * FormulaIdProvider and the four values passed to ValueFactory. The transfer type picks the
 * HmOSOCCX0A value and fills the first two slots of hb4SM0fTsW. A third slot is filled only when a
 * notice address is enabled.
 */
using System;
using System.Runtime.CompilerServices;
using AddressRanges;
using Boxing;
using ChannelSourceModels;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.FormulaTransfer;
using ServiceHosting;

namespace SwitchFormulaTransferBuild
{
    internal static class SwitchFormulaTransferMapper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ActionMessage BuildFormulaTransfer(this object formulaTransferPart, object context)
        {
            // These are direct casts, so an object of another type throws InvalidCastException. A
            // null part or context fails at its first member access instead.
            var model = (SwitchFormulaTransferModel)formulaTransferPart;
            var services = (ServiceContainer)((ServiceHost)context).Services;
            var formulaIdProvider = (FormulaIdProvider)services.YEQaJ6KMad;
            var message = new ActionMessage();
            // The indexing below assumes hb4SM0fTsW already holds an object array with at least
            // three slots; otherwise the cast or the index throws.
            switch (model.FormulaTransfer)
            {
                case SwitchFormulaTransferType.Asynchronous:
                    message.HmOSOCCX0A = 2049u;
                    ((object[])message.hb4SM0fTsW)[0] = ValueSerializer.PackUInt32(formulaIdProvider.GetFormulaId(model.FormulaSourceAddress));
                    ((object[])message.hb4SM0fTsW)[1] = ValueFactory.p6ur2u3nrJ(
                                    model.PLCAddress,
                                    services.mEYaSYbdyV,
                                    services.coGa2ddGua,
                                    services.pL1a5XubA1,
                                    services.cMbajv0Jr6);
                    break;
                case SwitchFormulaTransferType.Synchronization:
                    message.HmOSOCCX0A = 2050u;
                    ((object[])message.hb4SM0fTsW)[0] = ValueSerializer.PackUInt32(formulaIdProvider.GetFormulaId(model.FormulaAddress));
                    ((object[])message.hb4SM0fTsW)[1] = ValueFactory.p6ur2u3nrJ(
                                    model.PLCSourceAddress,
                                    services.mEYaSYbdyV,
                                    services.coGa2ddGua,
                                    services.pL1a5XubA1,
                                    services.cMbajv0Jr6);
                    break;
                default:
                    // Any value other than the two handled types ends the build, and the offending
                    // value is appended to the message.
                    throw new InvalidOperationException("SwitchFormulaTransferType数据异常" + model.FormulaTransfer.ToString());
            }

            // When IsNoticeAddress is false, slot 2 keeps whatever ActionMessage's constructor put
            // there.
            if (model.IsNoticeAddress)
            {
                ((object[])message.hb4SM0fTsW)[2] = ValueFactory.p6ur2u3nrJ(
                                model.NoticeAddress,
                                services.mEYaSYbdyV,
                                services.coGa2ddGua,
                                services.pL1a5XubA1,
                                services.cMbajv0Jr6);
            }
            return message;
        }
    }
}
