/*
 * Models a single channel of a data sample. It holds the address text and main address, the data
 * type, the word counts, a comment and a pipe number. Business rules check that the channel's
 * address range fits inside the sample's starting register and that all sibling channels together
 * occupy no more than 0xffff words. Both rules reach their context by walking up the parent chain,
 * from the channel collection to the setting info to DataSampleInfo. Changes to the type or the
 * address are published through EventAggregator so that other parts can react to them. Child_Fetch
 * and Save map the properties to and from a DTO, and Refresh replaces the address values as a
 * group.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Configurations.DataSample;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using FenviDor.HMI;

namespace FenviDor.GraphicsDesigner.Business.Components.Parts.SamplingChannel
{
    [Serializable]
    public class DataSampleChannelInfo : XmlModelBase<DataSampleChannelInfo>, ILocationDescriptor,
        INotifyPropertyChanged, IDataSampleChannelModel
    {
        /// <summary>
        /// Channel ids are renumbered by the owning collection whenever the list changes, so this
        /// value tracks the channel's position from 1 upward.
        /// </summary>
        public static readonly PropertyInfo<int> ChannelIdProperty =
            RegisterProperty<int>(c => c.ChannelId);

        public int ChannelId
        {
            get { return GetProperty(ChannelIdProperty); }
            set { SetProperty(ChannelIdProperty, value); }
        }

        public static readonly PropertyInfo<string> AddressProperty =
            RegisterProperty<string>(c => c.Address);

        public string Address
        {
            get { return GetProperty(AddressProperty); }
            set { SetProperty(AddressProperty, value); }
        }

        public static readonly PropertyInfo<uint> MainAddressProperty =
            RegisterProperty<uint>(c => c.MainAddress);

        public uint MainAddress
        {
            get { return GetProperty(MainAddressProperty); }
            set { SetProperty(MainAddressProperty, value); }
        }


        public static readonly PropertyInfo<DataType> ChannelTypeProperty =
            RegisterProperty<DataType>(c => c.ChannelType);

        public DataType ChannelType
        {
            get { return GetProperty(ChannelTypeProperty); }
            set { SetProperty(ChannelTypeProperty, value); }
        }

        public static readonly PropertyInfo<int> WordCountProperty =
            RegisterProperty<int>(c => c.WordCount);

        public int WordCount
        {
            get { return GetProperty(WordCountProperty); }
            set { SetProperty(WordCountProperty, value); }
        }

        public static readonly PropertyInfo<int> OccupiedWordCountProperty =
            RegisterProperty<int>(c => c.OccupiedWordCount);

        public int OccupiedWordCount
        {
            get { return GetProperty(OccupiedWordCountProperty); }
            set { SetProperty(OccupiedWordCountProperty, value); }
        }

        public static readonly PropertyInfo<string> CommentProperty =
            RegisterProperty<string>(c => c.Comment);

        public string Comment
        {
            get { return GetProperty(CommentProperty); }
            set { SetProperty(CommentProperty, value); }
        }

        /// <summary>
        /// A new collection is fetched on every read, not cached.
        /// </summary>
        public DataTypeCollection DataTypeCollection
        {
            get
            {
                return DataTypeCollection.Fetch(DataTypeCase.HMITagChannelDataSample);
            }
        }

        /// <summary>
        /// Only Child_Create and SetWordCountCollection assign this list, and it is not stored in
        /// the DTO. A fetched channel therefore holds null here until SetWordCountCollection is
        /// called.
        /// </summary>
        public List<int> WordCountCollection { get; private set; }

        /// <summary>
        /// Set only from the DTO in Child_Fetch and written back unchanged by Save.
        /// </summary>
        public int EachPipeNum { get; private set; }

        protected override void AddBusinessRules()
        {
            // In these Dependency rules, a change to OccupiedWordCount or MainAddress reruns the
            // Address rules, so the range check below stays current when either input changes.
            BusinessRules.AddRule(new Dependency(OccupiedWordCountProperty, AddressProperty));
            BusinessRules.AddRule(new Dependency(MainAddressProperty, AddressProperty));
            // Flags an error when the channel's end runs past the register. For example, with
            // MaxAddress 9999, MainAddress 9990 and a helper offset of 20 for the occupied words,
            // 10010 > 10000 raises the error, while an offset of 10 (10000) passes.
            var lambda = new Lambda(AddressProperty, t =>
            {
                var dataSampleChannelInfo = (DataSampleChannelInfo) t.Target;
                var pc = (DataSampleChannelInfoCollection) dataSampleChannelInfo.Parent;
                // A channel that is not in a collection has no register to check against, so it
                // gets no range error.
                if (pc != null)
                {
                    var info =
                        ((DataSampleInfo) ((DataSampleChannelSettingInfo) pc.Parent).Parent)
                            .PropertyInfo.StartingAddress
                            .Register;
                    // If the starting address has no register, no limit applies.
                    if (info != null)
                    {
                        uint maxAddress = info.MaxAddress;
                        uint nextAddressOffsetByOccupiedWordCount =
                            AddressHelper.GetNextAddressOffsetByOccupiedWordCount(info.MainAddressingMode,
                                (uint) dataSampleChannelInfo.OccupiedWordCount);
                        if (dataSampleChannelInfo.MainAddress + nextAddressOffsetByOccupiedWordCount >
                            maxAddress + 1)
                        {
                           t.AddErrorResult(DataSampleChannelModelChecker.ChannelAddressIllegal);
                        }
                    }
                }
            });
            BusinessRules.AddRule(lambda);
            OccupiedWordCountRule();
            base.AddBusinessRules();
        }

        private void OccupiedWordCountRule()
        {
            var lambda = new Lambda(OccupiedWordCountProperty, t =>
            {
                // The sum covers every channel in the parent collection, including this one.
                var lsCollection = (DataSampleChannelInfoCollection) ((DataSampleChannelInfo) t.Target).Parent;
                var num =
                    (lsCollection != null)
                        ? new int?(lsCollection.Sum(p => p.OccupiedWordCount))
                        : null;
                int maxWordCount = 0xffff;
                // The error appears only when the channel is in a collection and the total is
                // above 65535. For example, 1000 channels of 66 words each total 66000 and fail.
                if (num.GetValueOrDefault() > maxWordCount && (num != null))
                {
                    t.AddErrorResult(StringParser.Parse("${res:HMI_DataSample_OccupiedWordCount}"));
                }
            });
            BusinessRules.AddRule(lambda);
        }

        protected override void OnReferenced(IHmiProject projectContext)
        {
            // Becoming referenced or unreferenced can change the register context, so the address
            // rule is run again.
            BusinessRules.CheckRules(AddressProperty);
            base.OnReferenced(projectContext);
        }

        protected override void OnUnReferenced()
        {
            BusinessRules.CheckRules(AddressProperty);
            base.OnUnReferenced();
        }

        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            // The base call runs first, so rules and change notification finish before any message
            // goes out.
            base.PropertyHasChanged(property);
            if (property == ChannelTypeProperty)
            {
                // A channel not attached under a DataSampleInfo publishes nothing.
                var dataSampleInfo =
                    ((Parent as DataSampleChannelInfoCollection)?.Parent as DataSampleChannelSettingInfo)?.Parent as
                    DataSampleInfo;
                if (dataSampleInfo == null)
                    return;
                EventAggregator.Publish(new DataSampleDataTypeChangedMessage()
                {
                    DataSampleId = dataSampleInfo.Id,
                    ChannelId = ChannelId,
                    DataType = ChannelType,
                    ChannelAddress = Address
                });
            }

            if (property == AddressProperty)
            {
                var dataSampleInfo =
                    ((Parent as DataSampleChannelInfoCollection)?.Parent as DataSampleChannelSettingInfo)?.Parent as
                    DataSampleInfo;
                // Address messages are sent only when the sample uses serial addresses.
                if (dataSampleInfo == null || !dataSampleInfo.PropertyInfo.UseSerialAddress)
                    return;
                EventAggregator.Publish(new DataSampleChannelAddressChangedMessage()
                {
                    DataSampleId = dataSampleInfo.Id,
                    ChannelId = ChannelId,
                    ChannelAddress = Address
                });
            }
        }

        public void CheckRules()
        {
            BusinessRules.CheckRules();
        }

        private DataSampleChannelInfo()
        {
        }

        /// <summary>
        /// 创建数据采样中的通道
        /// </summary>
        /// <returns> 数据采样中的通道 </returns>
        public static DataSampleChannelInfo CreateAsChild()
        {
            return DataPortal.CreateChild<DataSampleChannelInfo>();
        }

        /// <summary>
        /// 在创建子对象的时候调用
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                // A new channel starts as Word, with word-count choices from 1 to 64. Checks are
                // bypassed here, so the WordCount reset inside SetWordCountCollection runs no
                // rules.
                ChannelType = DataType.Word;

                SetWordCountCollection(false);
            }

            base.Child_Create();
        }

        /// <summary>
        /// For a double word, the choices are the 32 even values from 2 to 64. Otherwise they are
        /// the 64 values from 1 to 64.
        /// </summary>
        public void SetWordCountCollection(bool isDword)
        {
            if (isDword)
            {
                WordCountCollection = new List<int>();
                for (int i = 2; i <= 64; i += 2)
                {
                    WordCountCollection.Add(i);
                }
            }
            else
            {
                WordCountCollection = new List<int>();
                for (int i = 1; i <= 64; i++)
                {
                    WordCountCollection.Add(i);
                }
            }

            // A WordCount that is no longer offered is reset to the smallest choice. For example,
            // 3 becomes 2 when switching to double word, and the initial 0 becomes 1.
            if (!WordCountCollection.Contains(WordCount))
            {
                WordCount = isDword ? 2 : 1;
            }

            // WordCountCollection is a plain property rather than a managed one, so the change is
            // raised by hand for bound views.
            OnPropertyChanged("WordCountCollection");
        }

        string ILocationDescriptor.Location
        {
            get { return ICSharpCode.Core.StringParser.Parse("${res:条目明细}"); }
        }

        /// <summary>
        /// 根据DTO加载数据
        /// </summary>
        /// <param name="dataSampleChannelInfoDto"> 需要加载的DTO </param>
        /// <returns> 传入的类型 </returns>
        public static DataSampleChannelInfo FetchAsChild(DataSampleChannelInfoDto dataSampleChannelInfoDto)
        {
            return DataPortal.FetchChild<DataSampleChannelInfo>(dataSampleChannelInfoDto);
        }

        [Obfuscation, UsedImplicitly]
        private void Child_Fetch(DataSampleChannelInfoDto dataSampleChannelInfoDto)
        {
            if (dataSampleChannelInfoDto == null)
                throw new ArgumentNullException("dataSampleChannelInfoDto");

            using (BypassPropertyChecks)
            {
                ChannelId = dataSampleChannelInfoDto.ChannelId;
                Address = dataSampleChannelInfoDto.Address;
                // The DTO stores its own type enumeration, which is converted with FromDto here
                // and with ToDto in Save.
                ChannelType = dataSampleChannelInfoDto.ChannelType.FromDto();
                WordCount = dataSampleChannelInfoDto.WordCount;
                OccupiedWordCount = dataSampleChannelInfoDto.OccupiedWordCount;
                Comment = dataSampleChannelInfoDto.Comment;
                EachPipeNum = dataSampleChannelInfoDto.EachPipeNum;
            }
        }

        /// <summary>
        /// 保存传入的DTO
        /// </summary>
        /// <param name="dataSampleChannelInfoDto"> 需要保存的DTO </param>
        public void Save(DataSampleChannelInfoDto dataSampleChannelInfoDto)
        {
            if (dataSampleChannelInfoDto == null)
                throw new ArgumentNullException("dataSampleChannelInfoDto");

            dataSampleChannelInfoDto.ChannelId = ChannelId;
            dataSampleChannelInfoDto.Address = Address;
            dataSampleChannelInfoDto.ChannelType = ChannelType.ToDto();
            dataSampleChannelInfoDto.WordCount = WordCount;
            dataSampleChannelInfoDto.OccupiedWordCount = OccupiedWordCount;
            dataSampleChannelInfoDto.Comment = Comment;
            dataSampleChannelInfoDto.EachPipeNum = EachPipeNum;
        }

        /// <summary>
        /// All three values are assigned with checks bypassed, so no rule sees a mix of old and new
        /// values.
        /// </summary>
        public void Refresh(uint mainAddress, string addressDesc, int occupiedWordCount)
        {
            using (BypassPropertyChecks)
            {
                MainAddress = mainAddress;
                Address = addressDesc;
                OccupiedWordCount = occupiedWordCount;
            }

            // Each PropertyHasChanged call then runs the rules and notifications for its property.
            // Calling it for Address can publish the serial-address message with the new Address.
            PropertyHasChanged(MainAddressProperty);
            PropertyHasChanged(OccupiedWordCountProperty);
            PropertyHasChanged(AddressProperty);
        }
    }
}
