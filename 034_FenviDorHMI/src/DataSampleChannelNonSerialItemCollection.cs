/*
 * Holds the channel items of a non-serial channel setting as a child list that is loaded from and
 * saved to transfer objects, one item per object. Whenever the list changes inside an open
 * reversible transaction, it publishes a message carrying the owning data sample's Id so that
 * listeners can react.
 */
using System;
using Csla;
using FenviDor.Model;
using Torvoto.Annotations;
using System.Collections.Generic;
using System.Reflection;
using System.Collections.Specialized;
using FenviDor.Services.Fs;
using FenviDor.Hmi;

namespace FenviDor.HMI
{
    /// <summary>
	/// 数据采样非串占通道信息集合实体 (DataSampleChannelNonSerialItemCollection)
	/// </summary>
	[Serializable]
	public class DataSampleChannelNonSerialItemCollection : XmlModelList<DataSampleChannelNonSerialItemCollection, DataSampleChannelNonSerialItemInfo>
	{
		#region Factory Methods

		/// <summary>
		/// 私有构造方法
		/// </summary>
		private DataSampleChannelNonSerialItemCollection()
		{
		}

		/// <summary>
		/// 显示静态创建方法
		/// </summary>
		public static DataSampleChannelNonSerialItemCollection CreateAsChild()
		{
			return DataPortal.CreateChild<DataSampleChannelNonSerialItemCollection>();
		}

		#region 子对象构造

		/// <summary>
		/// 显示静态创建方法
		/// </summary>
		public static DataSampleChannelNonSerialItemCollection FetchAsChild(IEnumerable<DataSampleChannelNonSerialItemDto> items)
		{
			return DataPortal.FetchChild<DataSampleChannelNonSerialItemCollection>(items);
		}

		/// <summary>
		/// 静态创建方法
		/// </summary>		
		/// <param name="items">XML实体传输对象</param>
		[Obfuscation, UsedImplicitly]
		private void Child_Fetch(IEnumerable<DataSampleChannelNonSerialItemDto> items)
		{
			if (items == null) {
				throw new ArgumentNullException("items");
			}
			// Items are added in input order, and an empty sequence yields an empty list.
			foreach (var item in items) {
				this.Add(DataSampleChannelNonSerialItemInfo.FetchAsChild(item));
			}
		}

		#endregion
		
		#endregion
		
		#region DTO相关
		
		/// <summary>
		/// 保存到XML实体传输对象
		/// </summary>
		/// <param name="items">XML实体传输对象</param>
		public void Save(ICollection<DataSampleChannelNonSerialItemDto> items)
		{
			if (items == null) {
				throw new ArgumentNullException("items");
			}
			// Each item writes into its own new transfer object, which is appended to the caller's
			// collection after any entries it already holds.
			foreach (var model in this) {
				var dto = new DataSampleChannelNonSerialItemDto();
				model.Save(dto);
				items.Add(dto);
			}
		}
		
		#endregion

		#region 集合管理

		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			base.OnCollectionChanged(e);
			// Changes made with no current transaction, or after that transaction has finished,
			// publish nothing.
			if (Reversible.Transaction.Current != null && !Reversible.Transaction.Current.IsFinished) {
				var target = this.Parent as DataSampleChannelNonSerialInfo;
				if (target != null) {
					// The message needs a data sample Id, so both parents must be of the expected
					// types; otherwise the change is not reported.
					var dataSampleInfo = target.Parent as DataSampleInfo;
					if (dataSampleInfo != null) {
						var message = new FenviDor.Hmi.Models.Components.Parts.SamplingChannel.DataSampleChannelCollectionChangedMessage {
							DataSampleId = dataSampleInfo.Id
						};
						EventAggregator.Publish(message);
					}
				}
			}
		}

		#endregion
	}
}
