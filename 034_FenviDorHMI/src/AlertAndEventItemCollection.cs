/*
 * Holds the alert and event items of a configuration as a child list that is built from transfer
 * objects and written back to them, one item per object. Creation and loading go through the data
 * portal, which runs Child_Fetch to add each item. Whenever items are added or removed, or the
 * list is reset, the list resizes the parent's per-item statistic address ranges to two words for
 * each item.
 */
using System;
using Csla;
using FenviDor.Model;
using System.Collections.Generic;
using System.Reflection;
using System.Collections.Specialized;

namespace FenviDor.HMI
{
	/// <summary>
	/// 报警和事件配置集合实体 (AlertAndEventItemCollection)
	/// </summary>
	[Serializable]
	public class AlertAndEventItemCollection : XmlModelList<AlertAndEventItemCollection, AlertAndEventItem>
	{
		#region Factory Methods

		/// <summary>
		/// 私有构造方法
		/// </summary>
		private AlertAndEventItemCollection()
		{
		}

		/// <summary>
		/// 显示静态创建方法
		/// </summary>
		public static AlertAndEventItemCollection CreateAsChild()
		{
			return DataPortal.CreateChild<AlertAndEventItemCollection>();
		}

		#region 子对象构造

		/// <summary>
		/// 显示实例从Dto创建方法
		/// </summary>
		/// <param name="alertAndEventItemDtoList">XML实体传输对象</param>
		public static AlertAndEventItemCollection FetchAsChild(IEnumerable<AlertAndEventItemDto> alertAndEventItemDtoList)
		{
			return DataPortal.FetchChild<AlertAndEventItemCollection>(alertAndEventItemDtoList);
		}

		/// <summary>
		/// 隐藏静态从Dto创建方法
		/// </summary>		
		/// <param name="alertAndEventItemDtoList">XML实体传输对象</param>
		[Obfuscation]
		private void Child_Fetch(IEnumerable<AlertAndEventItemDto> alertAndEventItemDtoList)
		{
			if (alertAndEventItemDtoList == null) {
				throw new ArgumentNullException("alertAndEventItemDtoList");
			}
			// Each transfer object becomes one child item in input order, and an empty sequence
			// leaves the list empty.
			foreach (var alertAndEventItemDto in alertAndEventItemDtoList) {
				this.Add(AlertAndEventItem.FetchAsChild(alertAndEventItemDto));
			}
		}
		
		#endregion
		
		#endregion
		
		#region DTO相关
		
		/// <summary>
		/// 保存到XML实体传输对象
		/// </summary>
		/// <param name="alertAndEventItemDtoList">XML实体传输对象</param>
		public void Save(ICollection<AlertAndEventItemDto> alertAndEventItemDtoList)
		{
			if (alertAndEventItemDtoList == null) {
				throw new ArgumentNullException("alertAndEventItemDtoList");
			}
			// New entries are appended, so any entries already in the target collection stay ahead
			// of them.
			foreach (var alertAndEventItem in this) {
				var alertAndEventItemDto = new AlertAndEventItemDto();
				alertAndEventItem.Save(alertAndEventItemDto);
				alertAndEventItemDtoList.Add(alertAndEventItemDto);
			}
		}
		
		#endregion
		
		#region 集合管理

		/// <summary>
		/// 重写 OnCollectionChanged 使得完成子对象集合对父对象的关联
		/// </summary>
		/// <param name="e"></param>
		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			//do the normal collection changed behaviors
			base.OnCollectionChanged(e);
			// Move and Replace leave the number of items unchanged, so only these three actions
			// resize the address ranges.
			if (e.Action == NotifyCollectionChangedAction.Add 
			    || e.Action == NotifyCollectionChangedAction.Remove
			    || e.Action == NotifyCollectionChangedAction.Reset) {
				// Without an AlertAndEventConfigInfo parent there is nothing to resize, so the
				// method stops here.
				var parent = this.Parent as AlertAndEventConfigInfo;
				if (parent == null) {
					return;
				}
				// The size comes from the parent's item count at two words per item: 5 items give
				// 10 words, and 0 items give 0.
				var alertAndEventItemsCount = parent.AlertAndEventItemsCount;
				var setInfo = parent.AlertAndEventGlobalSet.EventCounterSet.SingleAlertAndEventStatistics;
				// Each range is resized only when single statistics and its own statistic kind are
				// both switched on.
				if (setInfo.UseSingleStatistic && setInfo.UseTriggerTimes) {
					setInfo.TriggerTimesAddress.SetWordCount(alertAndEventItemsCount * 2);
				}
				if (setInfo.UseSingleStatistic && setInfo.UseContinuedTime) {
					setInfo.ContinuedTimeAddress.SetWordCount(alertAndEventItemsCount * 2);
				}
			}
		}
		
		#endregion
	}
}
