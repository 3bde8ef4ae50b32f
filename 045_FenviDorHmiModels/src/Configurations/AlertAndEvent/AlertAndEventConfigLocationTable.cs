/*
 * Shared location frames naming parts of the alert-and-event configuration. Checkers use them to
 * build location paths, and location managers compare dequeued frames against them. Identity
 * frames name fields or groups. Tab frames name tabbed sections such as the action phases and the
 * global-set tabs. GetGuidLocationFrame wraps an item's GUID as the frame that follows
 * AlertAndEventItems.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Configurations.AlertAndEvent
{
    public static class AlertAndEventConfigLocationTable
    {
		/// <summary>
		/// Builds a new frame on each call; the manager dequeues it as a GuidIdentityLocationFrame
		/// and uses its Id to find the item.
		/// </summary>
		[NotNull]
		public static GuidIdentityLocationFrame GetGuidLocationFrame(System.Guid id)
		{
			return new GuidIdentityLocationFrame(id);
		}
		/// <summary>
		/// First branch below the configuration; in both the checker and the manager it is
		/// immediately followed by an item GUID frame.
		/// </summary>
		public static IdentityLocationFrame AlertAndEventItems = new IdentityLocationFrame("AlertAndEventItems");
		public static IdentityLocationFrame TriggerConditionCollection = new IdentityLocationFrame("TriggerConditionCollection");
		public static IdentityLocationFrame TextItemID = new IdentityLocationFrame("TextItemID");
		public static IdentityLocationFrame StringTableContent = new IdentityLocationFrame("StringTableContent");
		public static IdentityLocationFrame AudioFileId = new IdentityLocationFrame("AudioFileId");
		public static IdentityLocationFrame Actions = new IdentityLocationFrame("Actions");

		/// <summary>
		/// These three are tab frames, unlike the identity frames around them, so a reader
		/// expecting a TabItemLocationFrame can dequeue them.
		/// </summary>
		public static TabItemLocationFrame BeforeAction = new TabItemLocationFrame("BeforeAction");
		public static TabItemLocationFrame AfterAction = new TabItemLocationFrame("AfterAction");
		public static TabItemLocationFrame RestoreAction = new TabItemLocationFrame("RestoreAction");

		public static IdentityLocationFrame MacroID = new IdentityLocationFrame("MacroID");
		public static IdentityLocationFrame BitAddress = new IdentityLocationFrame("BitAddress");
		public static IdentityLocationFrame WordAddress = new IdentityLocationFrame("WordAddress");
		public static IdentityLocationFrame WindowId = new IdentityLocationFrame("WindowId");
		public static IdentityLocationFrame AttachWindowId = new IdentityLocationFrame("AttachWindowId");

		/// <summary>
		/// Second top-level branch; the checker and manager follow it with exactly one of
		/// HisDataSaveSet, EventCounterSet or EventPrintSet.
		/// </summary>
		public static IdentityLocationFrame AlertAndEventGlobalSet = new IdentityLocationFrame("AlertAndEventGlobalSet");

		/// <summary>
		/// The checker also appends HistoryDataSaveLocationTable.DbOperation after this frame for
		/// database-operation settings.
		/// </summary>
		public static TabItemLocationFrame HisDataSaveSet = new TabItemLocationFrame("HisDataSaveSet");

		/// <summary>
		/// Paths with this tab are passed on to AlertAndEventCounterSetLocationManager.
		/// </summary>
		public static TabItemLocationFrame EventCounterSet = new TabItemLocationFrame("EventCounterSet");
		public static IdentityLocationFrame CurEventCountAddress = new IdentityLocationFrame("CurEventCountAddress");
		public static IdentityLocationFrame GroupCurEventCountAddress = new IdentityLocationFrame("GroupCurEventCountAddress");
		public static IdentityLocationFrame ShieldcommunicationAddress = new IdentityLocationFrame("ShieldcommunicationAddress");
		public static IdentityLocationFrame UseGroupCounterSet = new IdentityLocationFrame("UseGroupCounterSet");

		public static IdentityLocationFrame AccEventCountAddress = new IdentityLocationFrame("AccEventCountAddress");
		public static IdentityLocationFrame GroupAccEventCountAddress = new IdentityLocationFrame("GroupAccEventCountAddress");
		public static IdentityLocationFrame ClearAccEventCountAddress = new IdentityLocationFrame("ClearAccEventCountAddress");
		public static IdentityLocationFrame GroupClearAccEventCountAddress = new IdentityLocationFrame("GroupClearAccEventCountAddress");

		public static IdentityLocationFrame CurrentAlarmStatusAddress = new IdentityLocationFrame("CurrentAlarmStatusAddress");
		/// <summary>
		/// The model's upgrade step for files below version 2 resizes the trigger-times and
		/// continued-time address word counts.
		/// </summary>
		public static IdentityLocationFrame TriggerTimesAddress = new IdentityLocationFrame("TriggerTimesAddress");
		public static IdentityLocationFrame ContinuedTimeAddress = new IdentityLocationFrame("ContinuedTimeAddress");

		public static IdentityLocationFrame ClearRecordsAddress = new IdentityLocationFrame("ClearRecordsAddress");


		/// <summary>
		/// Third global-set tab, resolved by AlertAndEventPrintSetLocationManager.
		/// </summary>
		public static TabItemLocationFrame EventPrintSet = new TabItemLocationFrame("EventPrintSet");

		/// <summary>
		/// EventDisplaySet is not among the global-set tabs the manager recognizes, so a path with
		/// it after AlertAndEventGlobalSet throws there.
		/// </summary>
		public static TabItemLocationFrame EventDisplaySet = new TabItemLocationFrame("EventDisplaySet");
		public static IdentityLocationFrame AlarmStateTriggerTextId = new IdentityLocationFrame("AlarmStateTriggerTextId");
		public static IdentityLocationFrame AlarmStateResumeTextId = new IdentityLocationFrame("AlarmStateResumeTextId");
		public static IdentityLocationFrame AlarmStateConfirmTextId = new IdentityLocationFrame("AlarmStateConfirmTextId");
    }
}
