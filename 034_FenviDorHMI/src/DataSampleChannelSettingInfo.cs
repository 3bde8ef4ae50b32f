/*
 * Holds the channel settings of a data sample: a per-pipe entry count and a child collection of
 * channel infos. Child_Create gives defaults of 1 and an empty collection. Child_Fetch and Save
 * copy both values to and from DataSampleChannelSettingInfoDto. A rule on ChannelInfos needs at
 * least one channel when the owning DataSampleInfo uses serial addressing.
 */
using System;
using FenviDor.GraphicsDesigner.Business.Components.Parts.SamplingChannel;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Reference;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Reference;
using ICSharpCode.Core;

namespace FenviDor.HMI
{
    /// <summary>
    /// 数据采样_通道设置信息
    /// 绑定的地址信息
    /// </summary>
    public class DataSampleChannelSettingInfo : XmlModelBase<DataSampleChannelSettingInfo>,
        ILocationDescriptor, IDataSampleChannelSettingModel
    {
        /// <summary>
        /// Defaults to 1 in Child_Create; Save and Child_Fetch copy it as is, with no range check.
        /// </summary>
        public static readonly PropertyInfo<int> EachPipeNumProperty =
            RegisterProperty<int>(p => p.EachPipeNum);

        /// <summary>
        /// 每管道条数
        /// </summary>
        public int EachPipeNum
        {
            get { return GetProperty(EachPipeNumProperty); }
            set { SetProperty(EachPipeNumProperty, value); }
        }

        /// <summary>
        /// A child relationship, so the collection's edit state and validity belong to this object.
        /// </summary>
        public static readonly PropertyInfo<DataSampleChannelInfoCollection> ChannelInfosProperty =
           RegisterProperty<DataSampleChannelInfoCollection>(d => d.ChannelInfos, relationship: RelationshipTypes.Child);

        public DataSampleChannelInfoCollection ChannelInfos
        {
            get { return GetProperty(ChannelInfosProperty); }
            // Private, so the collection is replaced only by Child_Create and Child_Fetch.
            private set { SetProperty(ChannelInfosProperty, value); }
        }

        /// <summary>
        /// Private 构造实例
        /// 使用DataPortal.Create来创建实例
        /// </summary>
        private DataSampleChannelSettingInfo()
        {
        }

        /// <summary>
        /// 创建新实例
        /// </summary>
        /// <returns>新实例</returns>
        public static DataSampleChannelSettingInfo CreateAsChild()
        {
            // Runs Child_Create through the data portal, so the result has the default values.
            return DataPortal.CreateChild<DataSampleChannelSettingInfo>();
        }

        public void CheckChannelInfosRule()
        {
            // Only reruns the ChannelInfos rules, with no change notification, for example after
            // the parent's serial address setting changes.
            BusinessRules.CheckRules(ChannelInfosProperty);
        }

        #region 数据访问

        /// <summary>
        /// 创建一个新的子DataSampleChannelSettingInfo实例
        /// </summary>
        /// <returns>创建的实例</returns>
        protected override void Child_Create()
        {
            // Bypass keeps these default assignments from running rules while the object has no
            // parent yet.
            using (BypassPropertyChecks)
            {
                EachPipeNum = 1;
                ChannelInfos = DataSampleChannelInfoCollection.CreateAsChild();
            }
            // Called after the defaults are set.
            base.Child_Create();
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            var rule = new Lambda(ChannelInfosProperty, t =>
            {
                var p = (DataSampleChannelSettingInfo)t.Target;
                // The direct cast expects the parent to be a DataSampleInfo or null; a parent of
                // another type would throw here.
                var info = (DataSampleInfo)p.Parent;
                // Fails only when serial addressing is on and the collection exists but is empty;
                // a null collection or non-serial addressing passes.
                if (info != null && info.PropertyInfo.UseSerialAddress && p.ChannelInfos != null && !p.ChannelInfos.Any())
                {
                    // The error text is read from a localized resource key.
                    var msg = StringParser.Parse("${res:FenviDor.HMIConfiguration.NewDataSampleView_ChannelValidation}");
                    t.AddErrorResult(msg);
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Location text for this settings object, read from a localized resource key.
        /// </summary>
        string ILocationDescriptor.Location => StringParser.Parse("${res:通道设置}");

        /// <summary>
        /// Exposes the concrete collection through the interface as a read-only sequence of channel
        /// models.
        /// </summary>
        IEnumerable<IDataSampleChannelModel> IDataSampleChannelSettingModel.ChannelInfos => ChannelInfos;

        /// <summary>
        /// 从DTO接收的数据获取一个缓冲的子 DataSampleChannelSettingInfo实例
        /// </summary>
        /// <param name="dataSampleChannelSettingInfoDto">从数据库接收的数据的</param>
        /// <returns>子 DataSampleChannelSettingInfo</returns>
        public static DataSampleChannelSettingInfo FetchAsChild(DataSampleChannelSettingInfoDto dataSampleChannelSettingInfoDto)
        {
            // The DTO is passed through the data portal to Child_Fetch.
            return DataPortal.FetchChild<DataSampleChannelSettingInfo>(dataSampleChannelSettingInfoDto);
        }

        /// <summary>
        /// 创建一个子DataSampleChannelSettingInfo实例，通过从DTO获得的数据初始化它
        /// </summary>
        /// <param name="dataSampleChannelSettingInfoDto">数据传输对象</param>
        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(DataSampleChannelSettingInfoDto dataSampleChannelSettingInfoDto)
        {
            if (dataSampleChannelSettingInfoDto == null)
                throw new ArgumentNullException(nameof(dataSampleChannelSettingInfoDto));

            using (BypassPropertyChecks)
            {
                EachPipeNum = dataSampleChannelSettingInfoDto.EachPipeNum;
                // With no list in the DTO, ChannelInfos stays unset; Save then skips it.
                if (dataSampleChannelSettingInfoDto.ChannelInfos != null)
                {
                    ChannelInfos =
                        DataSampleChannelInfoCollection.FetchAsChild(dataSampleChannelSettingInfoDto.ChannelInfos);
                }
            }
        }

        /// <summary>
        /// 将实例保存成一个数据传输对象 (DTO)
        /// </summary>
        /// <param name="dataSampleChannelSettingInfoDto">描述数据的数据传输对象.</param>
        public void Save(DataSampleChannelSettingInfoDto dataSampleChannelSettingInfoDto)
        {
            if (dataSampleChannelSettingInfoDto == null)
                throw new ArgumentNullException(nameof(dataSampleChannelSettingInfoDto));

            dataSampleChannelSettingInfoDto.EachPipeNum = EachPipeNum;
            if (ChannelInfos != null)
            {
                // A missing DTO list is created with capacity for the current channel count before
                // the collection saves into it.
                if (dataSampleChannelSettingInfoDto.ChannelInfos == null)
                    dataSampleChannelSettingInfoDto.ChannelInfos =
                        new List<DataSampleChannelInfoDto>(ChannelInfos.Count);
                ChannelInfos.Save(dataSampleChannelSettingInfoDto.ChannelInfos);
            }
        }

        #endregion
    }
}
