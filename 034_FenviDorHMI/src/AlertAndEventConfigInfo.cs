/*
 * Holds the alert-and-event configuration: a collection of items, one global settings set, and an
 * import/export type. The configuration is stored as a DTO file at RelativeFileName. Child_Fetch
 * reads the DTO, and LoadFromDto copies it into the CSLA properties. LoadFromDto also upgrades
 * files whose Version is below 2. Save builds a DTO through SaveTo, stamps it as version 2, writes
 * it, and queues an alert-and-event build item. The class also exposes the data through
 * ILocationDescriptor and IAlertAndEventConfigModel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using Csla;
using FenviDor.Hmi;
using FenviDor.Hmi.Configurations.AlertAndEvent;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Utility;
using ICSharpCode.Core;
using FenviDor.Hmi.AddressLabel;

namespace FenviDor.HMI
{
	[Serializable]
	public class AlertAndEventConfigInfo : XmlFileModelBase<AlertAndEventConfigInfo>, ILocationDescriptor, INotifyPropertyChanged, IAlertAndEventConfigModel
	{
		#region prop

		/// <summary>
		/// 报警与事件
		/// </summary>
		public const string RelativeFileName = @"HMI\System\AlertAndEventConfigInfo.cfg";

		/// <summary>
		/// Set only by LoadFromDto during the version-below-2 upgrade, when a global set exists.
		/// Otherwise it keeps its default of 0.
		/// </summary>
		public int AlertAndEventItemsCount;

		#region AlertAndEventItems

		private static readonly PropertyInfo<AlertAndEventItemCollection> AlertAndEventItemsProperty = RegisterProperty<AlertAndEventItemCollection>(c => c.AlertAndEventItems);
		public AlertAndEventItemCollection AlertAndEventItems
		{
			get { return GetProperty(AlertAndEventItemsProperty); }
			set { SetProperty(AlertAndEventItemsProperty, value); }
		}

		#endregion

		#region AlertAndEventGlobalSet

		private static readonly PropertyInfo<AlertAndEventSet> AlertAndEventGlobalSetProperty = RegisterProperty<AlertAndEventSet>(c => c.AlertAndEventGlobalSet);
		public AlertAndEventSet AlertAndEventGlobalSet
		{
			get { return GetProperty(AlertAndEventGlobalSetProperty); }
			set { SetProperty(AlertAndEventGlobalSetProperty, value); }
		}

		#endregion

		#region ImportExportType

		public static readonly PropertyInfo<ImportExportType> ImportExportTypeProperty = RegisterProperty<ImportExportType>(c => c.ImportExportType);
		public ImportExportType ImportExportType
		{
			get { return GetProperty(ImportExportTypeProperty); }
			set { SetProperty(ImportExportTypeProperty, value); }
		}

		#endregion

		#endregion

		#region init

		/// <summary>
		/// Initializes a new instance of this class.
		/// </summary>
		protected override void Child_Create()
		{
			// BypassPropertyChecks lets the default child objects be assigned without running CSLA
			// property checks. The base creation logic runs only after these defaults are set.
			using (BypassPropertyChecks)
			{
				AlertAndEventItems = AlertAndEventItemCollection.CreateAsChild();
				AlertAndEventGlobalSet = AlertAndEventSet.CreateAsChild();
				ImportExportType = ImportExportType.Cfg;
			}

			base.Child_Create();
		}

		#endregion

		#region ILocationDescriptor 成员

		string ILocationDescriptor.Location
		{
			// Resolves a resource reference through StringParser, so the location text comes from
			// the resource lookup.
			get { return StringParser.Parse("${res:报警与事件}"); }
		}

		#endregion

		#region IAlertAndEventConfigModel 成员

		IEnumerable<IAlertAndEventItemModel> IAlertAndEventConfigModel.AlertAndEventItems
		{
			get { return AlertAndEventItems; }
		}

		IAlertAndEventSetModel IAlertAndEventConfigModel.AlertAndEventGlobalSet
		{
			get { return AlertAndEventGlobalSet; }
		}

		#endregion

		#region load & save

		private void LoadFromDto(AlertAndEventConfigInfoDto alertAndEventConfigInfoDto)
		{
			if (alertAndEventConfigInfoDto == null)
				throw new ArgumentNullException("alertAndEventConfigInfoDto");

			if (alertAndEventConfigInfoDto.Version < 1)
			{
				alertAndEventConfigInfoDto.ImportExportType = FenviDor.Models.HMI.ImportExportTypeDto.Export;
			}
			using (BypassPropertyChecks)
			{
				// When a section is missing from the DTO, the matching property keeps its current
				// value instead of being set to null.
				if (alertAndEventConfigInfoDto.AlertAndEventItems != null)
				{
					AlertAndEventItems = AlertAndEventItemCollection.FetchAsChild(alertAndEventConfigInfoDto.AlertAndEventItems);
				}

				if (alertAndEventConfigInfoDto.AlertAndEventGlobalSet != null)
				{
					AlertAndEventGlobalSet = AlertAndEventSet.FetchAsChild(alertAndEventConfigInfoDto.AlertAndEventGlobalSet);
				}
				ImportExportType = alertAndEventConfigInfoDto.ImportExportType.FromDto();
			}
			// Upgrade for files older than version 2: each enabled statistics address gets a word
			// count of twice the item count. For example, 5 items gives SetWordCount(10). A null
			// item collection counts as 0 items.
			if (alertAndEventConfigInfoDto.Version < 2 && AlertAndEventGlobalSet != null)
			{
				//具体针对扩散栏目种计数地址的处理
				AlertAndEventItemsCount = AlertAndEventItems == null ? 0 : AlertAndEventItems.Count;
				int itemCountOffsetStep = AlertAndEventItemsCount * 2;
				SingleAlertAndEventStatisticsSet globalSet = AlertAndEventGlobalSet.EventCounterSet.SingleAlertAndEventStatistics;
				if (globalSet.UseSingleStatistic && globalSet.UseTriggerTimes)
				{
                    globalSet.TriggerTimesAddress.SetWordCount(itemCountOffsetStep);
				}
				if (globalSet.UseSingleStatistic && globalSet.UseContinuedTime)
				{
                    globalSet.ContinuedTimeAddress.SetWordCount(itemCountOffsetStep);
				}
			}
		}

		[Obfuscation]
		protected override void Child_Fetch(string fileName)
		{
			// The base fetch runs first, and then the DTO from the same file is loaded into this
			// object.
			base.Child_Fetch(fileName);

			LoadFromDto(DataContractSerializerHelper.LoadDto<AlertAndEventConfigInfoDto>(fileName));
		}

		protected override void Save(string fileName)
		{
			DataContractSerializerHelper.SaveDto<AlertAndEventConfigInfoDto>(this.SaveTo(), fileName);

			PerfLog.AddPerfLog("Save AlarmAndEventConfigInfo", LogType.PerfLog);
			// Each save queues an alert-and-event build item after the file has been written.
			BuildQueueService.AddBuildItem(BuildItemType.AlertAndEvent);
		}

		private AlertAndEventConfigInfoDto SaveTo()
		{
			AlertAndEventConfigInfoDto result =
				new AlertAndEventConfigInfoDto();
			if (AlertAndEventItems != null)
			{
				// The DTO is newly constructed here, so when a list is created it is presized to
				// the item count before the items save into it.
				if (result.AlertAndEventItems == null)
					result.AlertAndEventItems = new List<AlertAndEventItemDto>(AlertAndEventItems.Count);
				AlertAndEventItems.Save(result.AlertAndEventItems);
			}
			if (AlertAndEventGlobalSet != null)
			{
				if (result.AlertAndEventGlobalSet == null)
					result.AlertAndEventGlobalSet = new AlertAndEventSetDto();
				AlertAndEventGlobalSet.Save(result.AlertAndEventGlobalSet);
			}
			result.ImportExportType = this.ImportExportType.ToDto();

			// Saved files are stamped as version 2, so reloading them skips both upgrade branches
			// in LoadFromDto.
			result.Version = 2;

			return result;
		}

		#endregion
	}
}
