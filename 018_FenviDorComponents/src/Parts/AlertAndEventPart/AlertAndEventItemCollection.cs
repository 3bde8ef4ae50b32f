/*
 * Builds and stores the ordered column definitions for an alarm and event table, each an
 * AlertAndEventItem with a type, a visibility flag and a title. New collections come from
 * CreateAsChild, which uses the CSLA data portal to run Child_Create. Child_Create picks a default
 * column set for the given AlarmCategory and gives each column its localized title. Stored
 * collections come from FetchAsChild, which loads the DTOs as they are, or upgrades them by adding
 * hidden status, restore and confirm columns when the first DTO has Version 0. Save writes each
 * item back out as a new DTO, and MergeFrom copies titles from another collection, matching items
 * by column type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using Csla;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Parts.AlertAndEventPart;
using FenviDor.Model;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.AlertAndEventPart
{
    /// <summary>
    /// A CSLA child list of column items whose item order is the column order that Save writes out
    /// and Child_Fetch restores.
    /// </summary>
    [Serializable]
    public class AlertAndEventItemCollection : XmlModelList<AlertAndEventItemCollection, AlertAndEventItem>
	{
        /// <summary>
        /// Kept private, so instances come only through the data portal factories below, which run
        /// Child_Create or Child_Fetch.
        /// </summary>
        private AlertAndEventItemCollection() { }

        /// <summary>
        /// The category defaults to History; DataPortal.CreateChild passes it to Child_Create,
        /// whose filters decide which columns the new collection holds.
        /// </summary>
        public static AlertAndEventItemCollection CreateAsChild(AlarmCategory alarmCategory = AlarmCategory.History)
		{
			return DataPortal.CreateChild<AlertAndEventItemCollection>(alarmCategory);
		}

		/// <summary>
		/// Each case filters the candidate types and maps every kept type to a new visible item
		/// with its default title; the items follow the enum's declaration order, because Where and
		/// Select keep the source order.
		/// </summary>
		protected void Child_Create(AlarmCategory alarmCategory)
		{
			// Only the sixteen columns the list build codes are default columns for any category;
			// each starts as a candidate and is then filtered per category below.
			IEnumerable<AlertAndEventTypes> alertAndEventTypesEnums = ((AlertAndEventTypes[])Enum.GetValues(typeof (AlertAndEventTypes))).Where(t => t != AlertAndEventTypes.MultiColumnContinuedTime
			    && t != AlertAndEventTypes.EventStatus && t != AlertAndEventTypes.ConfirmMethod && t != AlertAndEventTypes.ConfirmationType
			    && t != AlertAndEventTypes.TriggerValue && t != AlertAndEventTypes.ResumeValue);
		    // Holds a deferred query, so no item is created until AddRange enumerates it;
		    // enumerating it a second time would build a fresh set of items.
		    IEnumerable<AlertAndEventItem> alertAndEventItemList = null;
            switch (alarmCategory)
            {
                // History and HistoryWithStatistics share one column set that drops the status,
                // restore, confirm and ContinuedTime columns but keeps the occurrence date, time
                // and count.
                case AlarmCategory.History:
                case AlarmCategory.HistoryWithStatistics:
                    alertAndEventItemList = alertAndEventTypesEnums.Where(t => 
                    t != AlertAndEventTypes.TriggerStatus
                    && t != AlertAndEventTypes.ConfirmStatus
                    && t != AlertAndEventTypes.RestoreDate
                    && t != AlertAndEventTypes.RestoreTime
                    && t != AlertAndEventTypes.ConfirmDate
                    && t != AlertAndEventTypes.ConfirmTime
                    && t != AlertAndEventTypes.ContinuedTime).Select(x =>
                         {
                             var alertAndEventItem = AlertAndEventItem.CreateAsChild();
                             alertAndEventItem.IsVisible = true;
                             alertAndEventItem.AlertAndEventType = x;
                             // Sets the title under key 1 of TitleDescription; a type with no case
                             // in InitDefaultTitleDescription gets no title.
                             InitDefaultTitleDescription(x, alertAndEventItem);
                             return alertAndEventItem;
                         });
                    break;
                // The Latest category keeps the status, restore and confirm columns but drops
                // EventOccurCount and ContinuedTime.
                case AlarmCategory.
                Latest:
                    alertAndEventItemList = alertAndEventTypesEnums.Where(t => 
                    t != AlertAndEventTypes.EventOccurCount
                    && t != AlertAndEventTypes.ContinuedTime).Select(x =>
                         {
                             var alertAndEventItem = AlertAndEventItem.CreateAsChild();
                             alertAndEventItem.IsVisible = true;
                             alertAndEventItem.AlertAndEventType = x;
                             InitDefaultTitleDescription(x, alertAndEventItem);
                             return alertAndEventItem;
                         });
                    break;
                // ConfirmDate is listed twice; the second test has no further effect. Marquee
                // also drops the two occurrence columns, which History and HistoryWithStatistics keep.
                case AlarmCategory.Marquee:
                    alertAndEventItemList =
                        alertAndEventTypesEnums.Where(t =>
                            t != AlertAndEventTypes.TriggerStatus
                            && t != AlertAndEventTypes.ConfirmStatus
                            && t != AlertAndEventTypes.RestoreDate
                            && t != AlertAndEventTypes.RestoreTime
                            && t != AlertAndEventTypes.ConfirmDate
                            && t != AlertAndEventTypes.EventOccurDate
                            && t != AlertAndEventTypes.EventOccurTime
                            && t != AlertAndEventTypes.ConfirmDate
                            && t != AlertAndEventTypes.ConfirmTime).Select(x =>
                         {
                             var alertAndEventItem = AlertAndEventItem.CreateAsChild();
                             alertAndEventItem.IsVisible = true;
                             alertAndEventItem.AlertAndEventType = x;
                             InitDefaultTitleDescription(x, alertAndEventItem);
                             return alertAndEventItem;
                         });
                    break;
                // Statistics applies no per-category filter, so every one of the sixteen coded
                // types becomes a visible column.
                case AlarmCategory.Statistics:
                    alertAndEventItemList = alertAndEventTypesEnums.Select(x =>
                         {
                             var alertAndEventItem = AlertAndEventItem.CreateAsChild();
                             alertAndEventItem.IsVisible = true;
                             alertAndEventItem.AlertAndEventType = x;
                             InitDefaultTitleDescription(x, alertAndEventItem);
                             return alertAndEventItem;
                         });
                    break;
           }
           // All items are added in one call after the switch, and the parameterless Child_Create
           // runs only once they are in the list.
           AddRange(alertAndEventItemList);
           Child_Create();
        }

        /// <summary>
        /// Adds the default caption under key 1 of the item's TitleDescription, resolving a
        /// resource reference through StringParser. RowNo is resolved through the
        /// FenviDor.Services.Fs parser, and every other case through the ICSharpCode.Core parser
        /// imported above.
        /// </summary>
        private static void InitDefaultTitleDescription(AlertAndEventTypes alertAndEventTypes, AlertAndEventItem item)
        {
            switch (alertAndEventTypes)
            {
                case AlertAndEventTypes.RowNo:
                    item.TitleDescription.Add(1, FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.GraphicsDesigner.Presentation.Shapes.AlertAndEventTypes.RowNo}"));
                    break;
                case AlertAndEventTypes.EventIndex:
                    item.TitleDescription.Add(1, StringParser.Parse("${res:序号}"));
                    break;
                case AlertAndEventTypes.EventNo:
                    item.TitleDescription.Add(1, StringParser.Parse("${res:编号}"));
                    break;
                case AlertAndEventTypes.EventGroup:
                    item.TitleDescription.Add(1, StringParser.Parse("${res:组别}"));
                    break;
                case AlertAndEventTypes.EventLevel:
                    item.TitleDescription.Add(1, StringParser.Parse("${res:级别}"));
                    break;
                case AlertAndEventTypes.EventOccurDate:
                    item.TitleDescription.Add(1, StringParser.Parse("${res:FenviDor.GraphicsDesigner.Presentation.Shapes.AlertAndEventTypes.EventOccurDate}"));
                    break;
                case AlertAndEventTypes.EventOccurTime:
                    item.TitleDescription.Add(1, StringParser.Parse("${res:FenviDor.GraphicsDesigner.Presentation.Shapes.AlertAndEventTypes.EventOccurTime}"));
                    break;
                case AlertAndEventTypes.TriggerStatus:
                    item.TitleDescription.Add(1, StringParser.Parse("${res:AlertAndEventType.TriggerStatus}"));
                    break;
                case AlertAndEventTypes.ConfirmStatus:
                    item.TitleDescription.Add(1, StringParser.Parse("${res:AlertAndEventType.ConfirmStatus}"));
                    break;
                case AlertAndEventTypes.EventOccurCount:
                    item.TitleDescription.Add(1, StringParser.Parse("${res:计数}"));
                    break;
                case AlertAndEventTypes.EventContent:
                    item.TitleDescription.Add(1, StringParser.Parse("${res:内容}"));
                    break;
                case AlertAndEventTypes.RestoreDate:
                    item.TitleDescription.Add(1, StringParser.Parse("${res:AlertAndEventType.RestoreDate}"));
                    break;
                case AlertAndEventTypes.RestoreTime:
                    item.TitleDescription.Add(1, StringParser.Parse("${res:AlertAndEventType.RestoreTime}"));
                    break;
                case AlertAndEventTypes.ConfirmDate:
                    item.TitleDescription.Add(1, StringParser.Parse("${res:AlertAndEventType.ConfirmDate}"));
                    break;
                case AlertAndEventTypes.ConfirmTime:
                    item.TitleDescription.Add(1, StringParser.Parse("${res:AlertAndEventType.ConfirmTime}"));
                    break;
                case AlertAndEventTypes.ContinuedTime:
                    item.TitleDescription.Add(1, StringParser.Parse("${res:AlertAndEventContinuedTime}"));
                    break;
            }
        }

        /// <summary>
        /// Copies captions from another collection by column type: for each item there, the first
        /// item here with the same AlertAndEventType takes its TitleDescriptionId and merges in its
        /// TitleDescription. Visibility and order here stay as they are. For example, if
        /// lastEventItems holds EventNo and TriggerStatus and this is a Marquee set, which has no
        /// TriggerStatus, only EventNo is updated.
        /// </summary>
        public void MergeFrom(AlertAndEventItemCollection lastEventItems)
        {
            lastEventItems.ToList().ForEach(x =>
            {
                var item = this.FirstOrDefault(t => t.AlertAndEventType == x.AlertAndEventType);
                if (item == null) return;
                item.TitleDescriptionId = x.TitleDescriptionId;
                item.TitleDescription.MergeFrom(x.TitleDescription);
            });
        }

        /// <summary>
        /// Loads a stored collection; DataPortal.FetchChild hands the DTO sequence to Child_Fetch.
        /// </summary>
        public static AlertAndEventItemCollection FetchAsChild(IEnumerable<AlertAndEventItemDto> alertAndEventItemDtoList)
		{
			return DataPortal.FetchChild<AlertAndEventItemCollection>(alertAndEventItemDtoList);
		}

		/// <summary>
		/// Throws on a null sequence; otherwise each DTO becomes one item, in the order given.
		/// </summary>
		[Obfuscation]
		private void Child_Fetch(IEnumerable<AlertAndEventItemDto> alertAndEventItemDtoList)
		{
			if (alertAndEventItemDtoList == null)
			{
				throw new ArgumentNullException(nameof(alertAndEventItemDtoList));
			}
			// Reuses the sequence when it is already a list and otherwise materializes it once, so
			// the Count check and the loops below do not enumerate the source twice.
			var list = alertAndEventItemDtoList as IList<AlertAndEventItemDto> ?? alertAndEventItemDtoList.ToList();
            // Only the first DTO's Version is checked, so a version-0 first entry sends the whole
            // list down the old-format path. An empty list loads as an empty collection.
            if (list.Count > 0 && list[0].Version == 0)
            {
                SyncOldVersion(list);
                return;
            }
			foreach (var dto in list)
			{
				Add(AlertAndEventItem.FetchAsChild(dto));
			}
		}

        /// <summary>
        /// Loads every DTO as the normal path does, then upgrades the layout. For example, old DTOs
        /// RowNo, EventOccurCount and EventContent become RowNo, EventOccurCount, ConfirmStatus,
        /// EventContent, RestoreDate, RestoreTime, ConfirmDate and ConfirmTime, with the five added
        /// columns hidden. If no DTO is EventOccurCount, no ConfirmStatus column is added.
        /// </summary>
        private void SyncOldVersion(IEnumerable<AlertAndEventItemDto> alertAndEventItemDtos)
        {
            foreach (var dto in alertAndEventItemDtos)
            {
                Add(AlertAndEventItem.FetchAsChild(dto));
                // The ConfirmStatus column goes right after EventOccurCount, so it sits next to that
                // column in the upgraded order.
                if (dto.AlertAndEventType == AlertAndEventTypesDto.EventOccurCount)
                {
                    var alertAndEventItem = AlertAndEventItem.CreateAsChild();
                    // Added hidden, so the columns on screen stay as they were before the upgrade.
                    alertAndEventItem.IsVisible = false;
                    alertAndEventItem.AlertAndEventType = AlertAndEventTypes.ConfirmStatus;
                    // Gets the same title that InitDefaultTitleDescription gives ConfirmStatus.
                    alertAndEventItem.TitleDescription.Add(1, StringParser.Parse("${res:AlertAndEventType.ConfirmStatus}"));
                    Add(alertAndEventItem);
                }
            }
            InitOldVersion();
        }

        /// <summary>
        /// Appends hidden RestoreDate, RestoreTime, ConfirmDate and ConfirmTime columns at the end,
        /// in that order, each titled as InitDefaultTitleDescription would title it. It does not
        /// check whether these types are already in the list.
        /// </summary>
        private void InitOldVersion()
        {
            var restoreDateItem = AlertAndEventItem.CreateAsChild();
            restoreDateItem.IsVisible = false;
            restoreDateItem.AlertAndEventType = AlertAndEventTypes.RestoreDate;
            restoreDateItem.TitleDescription.Add(1, StringParser.Parse("${res:AlertAndEventType.RestoreDate}"));
            Add(restoreDateItem);
            var restoreTimeItem = AlertAndEventItem.CreateAsChild();
            restoreTimeItem.IsVisible = false;
            restoreTimeItem.AlertAndEventType = AlertAndEventTypes.RestoreTime;
            restoreTimeItem.TitleDescription.Add(1, StringParser.Parse("${res:AlertAndEventType.RestoreTime}"));
            Add(restoreTimeItem);
            var confirmDateItem = AlertAndEventItem.CreateAsChild();
            confirmDateItem.IsVisible = false;
            confirmDateItem.AlertAndEventType = AlertAndEventTypes.ConfirmDate;
            confirmDateItem.TitleDescription.Add(1, StringParser.Parse("${res:AlertAndEventType.ConfirmDate}"));
            Add(confirmDateItem);
            var confirmTimeItem = AlertAndEventItem.CreateAsChild();
            confirmTimeItem.IsVisible = false;
            confirmTimeItem.AlertAndEventType = AlertAndEventTypes.ConfirmTime;
            confirmTimeItem.TitleDescription.Add(1, StringParser.Parse("${res:AlertAndEventType.ConfirmTime}"));
            Add(confirmTimeItem);
        }

        /// <summary>
        /// Appends one new DTO per item, in collection order, to the caller's collection; entries
        /// already there are kept, so a non-empty collection leaves its old DTOs ahead of the new
        /// ones. Each item fills its own DTO through AlertAndEventItem.Save.
        /// </summary>
        public void Save(ICollection<AlertAndEventItemDto> alertAndEventItemDtoList)
		{
            if (alertAndEventItemDtoList == null)
            {
                throw new ArgumentNullException(nameof(alertAndEventItemDtoList));
            }
			foreach (var item in this)
			{
				var dto = new AlertAndEventItemDto();
				item.Save(dto);
				alertAndEventItemDtoList.Add(dto);
			}
		}
    }
}
