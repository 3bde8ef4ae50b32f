/*
 * Holds the channel settings a data sample uses when it does not use serial addressing: a pulse
 * count per pipe, the register type and a child list of channel items. Values come from the
 * Child_Create defaults or from a transfer object in Child_Fetch, and Save writes them back and
 * stamps version 1. While the parent data sample has serial addressing off, a rule on the channel
 * list checks each channel's address, or reports an error when the list is empty. Changing the
 * pulse count makes every channel refresh the addresses it occupies.
 */
using System;
using Csla;
using Csla.Rules;
using System.Linq;
using FenviDor.Model;
using Torvoto.Annotations;
using System.Collections.Generic;
using System.Reflection;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Models.HMI;
using FenviDor.Hmi;

namespace FenviDor.HMI
{
    /// <summary>
	/// 数据采样，非串占通道配置信息 (DataSampleChannelNonSerialInfo)
	/// </summary>
	[Serializable]
	public class DataSampleChannelNonSerialInfo : XmlModelBase<DataSampleChannelNonSerialInfo>, Locating.ILocationDescriptor, System.ComponentModel.INotifyPropertyChanged, FenviDor.Hmi.Configurations.DataSample.IDataSampleChannelNonSerialModel
	{
		/// <summary>
        /// 输入每管脉冲
        /// </summary>
        public static readonly PropertyInfo<Int32> EachPipeNumProperty = RegisterProperty<Int32>(p => p.EachPipeNum);
        /// <summary>
        /// 输入每管脉冲
        /// <value>每管脉冲数</value>
        /// </summary>
        public Int32 EachPipeNum
        {
        	get { return GetProperty<Int32>(EachPipeNumProperty); }
        	set { SetProperty<Int32>(EachPipeNumProperty, value); }
        }
        
        /// <summary>
        /// 非串占通道信息集合
        /// </summary>
        public static readonly PropertyInfo<DataSampleChannelNonSerialItemCollection> ChannelInfosProperty = RegisterProperty<DataSampleChannelNonSerialItemCollection>(d => d.ChannelInfos, RelationshipTypes.Child);
        /// <summary>
		/// 非串占通道信息集合
		/// <value>The properties.</value>
		/// </summary>
        public DataSampleChannelNonSerialItemCollection ChannelInfos
        {
        	get { return GetProperty<DataSampleChannelNonSerialItemCollection>(ChannelInfosProperty); }
        	private set { SetProperty<DataSampleChannelNonSerialItemCollection>(ChannelInfosProperty, value); }
        }

		/// <summary>
		/// 寄存器类型
		/// </summary>
        public static readonly PropertyInfo<FenviDor.Hmi.Address.AddressType> AddressTypeProperty = RegisterProperty<FenviDor.Hmi.Address.AddressType>(p => p.AddressType);
        /// <summary>
        /// 寄存器类型
        /// </summary>
        /// <value>The type of the address.</value>
        public FenviDor.Hmi.Address.AddressType AddressType
        {
        	get { return GetProperty<FenviDor.Hmi.Address.AddressType>(AddressTypeProperty); }
        	set { SetProperty<FenviDor.Hmi.Address.AddressType>(AddressTypeProperty, value); }
        }
        
		protected override void AddBusinessRules()
		{
			base.AddBusinessRules();
			// The rule is attached to ChannelInfos, so it runs whenever that property is checked,
			// including through CheckChannelInfosRule.
			BusinessRules.AddRule(
				new Csla.Rules.CommonRules.Lambda(ChannelInfosProperty, t => {
					var target = (DataSampleChannelNonSerialInfo) t.Target;
					var dataSampleInfo = target.Parent as DataSampleInfo;
					// When the parent is not a DataSampleInfo, or serial addressing is on, the
					// rule passes without checking anything.
					if (dataSampleInfo != null && !dataSampleInfo.PropertyInfo.UseSerialAddress) {
						if (target.ChannelInfos != null) {
							if (target.ChannelInfos.Any()) {
								foreach (var channelInfo in target.ChannelInfos) {
									// A non-empty list hands validation to each channel item, and
									// the empty case below is the only error this rule adds
									// itself.
									channelInfo.CheckAddressValidRule();
								}
							} else {
								var errorMessage = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIConfiguration.NewDataSampleView_ChannelValidation}");
								t.AddErrorResult(errorMessage);
							}
						}
					}
				}));
		}
		
        /// <summary>
        /// 检查通道
        /// </summary>
        public void CheckChannelInfosRule()
        {
            // Raising a change for ChannelInfos reruns its rule, so callers can revalidate after
            // the channels change without assigning a new list.
            this.PropertyHasChanged(ChannelInfosProperty);
        }

        protected override void PropertyHasChanged(Csla.Core.IPropertyInfo property)
        {
            base.PropertyHasChanged(property);
            // The base call runs first, so the property's rules and notifications are handled
            // before the channels recompute their occupied addresses.
            if (property == EachPipeNumProperty && this.ChannelInfos != null) {
                // ChannelInfos may be unset, since Child_Create always sets it but Child_Fetch
                // does only when the transfer object has a channel list.
                foreach (var channelInfo in this.ChannelInfos) {
                   channelInfo.RefreshAddressOccupied(); 
                }
            }
        }
		#region Factory Methods

		/// <summary>
		/// 私有静态创建方法
		/// </summary>
		private DataSampleChannelNonSerialInfo()
		{
		}

		/// <summary>
		/// 显示静态创建方法
		/// </summary>
		public static DataSampleChannelNonSerialInfo CreateAsChild()
		{
			return DataPortal.CreateChild<DataSampleChannelNonSerialInfo>();
		}

		protected override void Child_Create()
		{
			// Property checks are bypassed so the defaults are stored without running the channel
			// rule. A new object starts with 1 pulse per pipe, an empty channel list and word
			// registers.
			using(BypassPropertyChecks){
				EachPipeNum = 1;
				ChannelInfos = DataSampleChannelNonSerialItemCollection.CreateAsChild();
				AddressType = AddressType.Word;
			}
			base.Child_Create();
		}

		#region 子对象构造

		/// <summary>
		/// 显示静态创建方法
		/// </summary>
		public static DataSampleChannelNonSerialInfo FetchAsChild(DataSampleChannelNonSerialInfoDto dto)
		{
			return DataPortal.FetchChild<DataSampleChannelNonSerialInfo>(dto);
		}

		/// <summary>
		/// 隐藏静态创建方法
		/// </summary>		
		/// <param name="dto">XML实体传输对象</param>
		[Obfuscation, UsedImplicitly]
		private void Child_Fetch(DataSampleChannelNonSerialInfoDto dto)
		{
			if (dto == null) {
				throw new ArgumentNullException("dto");
			}
			// Transfer objects below version 1 are read as word registers whatever type they
			// store. Save always writes version 1, so data it saved keeps its own type. The passed
			// object itself is changed.
			if (dto.Version < 1) {
				dto.AddressType = AddressTypeDto.Word;
			}
			using(BypassPropertyChecks){
				EachPipeNum = dto.EachPipeNum;
				if (dto.ChannelInfos != null) {
				    ChannelInfos = DataSampleChannelNonSerialItemCollection.FetchAsChild(dto.ChannelInfos);
				}
			    AddressType = dto.AddressType.FromDto();
			}
		}

		#endregion
		
		#endregion
		
		#region DTO相关

        /// <summary>
		/// 保存到XML实体传输对象
		/// </summary>
		/// <param name="dto">XML实体传输对象</param>
		public void Save(DataSampleChannelNonSerialInfoDto dto)
		{
			if (dto == null) {
				throw new ArgumentNullException("dto");
			}
			dto.EachPipeNum = EachPipeNum;
			// An unset channel list leaves the transfer object's list untouched. A missing target
			// list is created with room for every channel, and an existing one gets the channels
			// appended after its current entries.
			if (ChannelInfos != null) {
				if (dto.ChannelInfos == null) {
				    dto.ChannelInfos = new List<DataSampleChannelNonSerialItemDto>(ChannelInfos.Count);
				}
				ChannelInfos.Save(dto.ChannelInfos);
			}
            dto.AddressType = AddressType.ToDto();
            dto.Version = 1;
		}

		#endregion

        #region 定位

        /// <summary>
        /// 获取本身的定位
        /// </summary>
        public string Location
        {
            get
            {
                // The location text is read from a resource and does not depend on any value of
                // this object.
                return global::FenviDor.Services.Fs.StringParser.Parse("${res:通道设置}");
            }
        }
        #endregion

        #region IDataSampleChannelNonSerialModel

        /// <summary>
        /// 非串占通道信息集合
        /// </summary>
		IEnumerable<IDataSampleChannelNonSerialItemModel> IDataSampleChannelNonSerialModel.ChannelInfos
		{
			// Exposes the same child list instance through the interface's item type.
			get { return this.ChannelInfos; }
		}

        #endregion
		
    }
}
