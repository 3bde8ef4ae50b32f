/*
 * Fills a DataTransmissionResult from a data-transmission item. It copies the timer settings from
 * its TriggerAndBreakInfo, which must be a TimerTriggerAndBreakModel. It then delegates the
 * trigger values, set info and before and after notices to other builders.
 */
using DataTransmissionNotices;
using FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak;

internal static class DataTransmissionBuilder
{
    public static DataTransmissionResult BuildDataTransmissionEntry(this object nodeModel, object item)
    {
        DataTransmissionResult result = new DataTransmissionResult();

        if (((TimerTriggerAndBreakModel)((DataTransmissionItemModel)nodeModel).TriggerAndBreakInfo).EnableHighSpeedTimer)
        {
            // ORs bit 1 into wO2BDgNgUj; other bits are left as constructed.
            result.wO2BDgNgUj |= 1u;
        }
        result.XD0BbZX5oS = ((TimerTriggerAndBreakModel)((DataTransmissionItemModel)nodeModel).TriggerAndBreakInfo).ExecutionCycle;
        // DelayExecutionCycle is copied only when IsDelay is set; otherwise b5oBWPmOiY keeps its
        // constructed value.
        if (((TimerTriggerAndBreakModel)((DataTransmissionItemModel)nodeModel).TriggerAndBreakInfo).IsDelay)
        {
            result.b5oBWPmOiY = ((TimerTriggerAndBreakModel)((DataTransmissionItemModel)nodeModel).TriggerAndBreakInfo).DelayExecutionCycle;
        }
        result.jjTB5FLTAl = ValueResolver.QbgnInfCsA(((DataTransmissionItemModel)nodeModel).TriggerAndBreakInfo, item);
        result.zJGBs9a3Nb = ValueResolver.dIgnAfjkbb(((DataTransmissionItemModel)nodeModel).TriggerAndBreakInfo, item);
        result.SbcBoCHVUc = SetFormatter.AUFKtmdCeV(((DataTransmissionItemModel)nodeModel).DataTransmissionSetInfo, item);
        // Slot 0 holds the before-notice items and slot 1 the after-notice items.
        result.OAiB8IOfOf()[0] = NoticeRecordBuilder.BuildBeforeNoticeItems(((DataTransmissionItemModel)nodeModel).DataTransmissionNoticeInfo, item);
        result.OAiB8IOfOf()[1] = NoticeRecordBuilder.BuildAfterNoticeItems(((DataTransmissionItemModel)nodeModel).DataTransmissionNoticeInfo, item);

        return result;
    }
}
