/*
 * Holds one non-serial data-sample channel item: a bound child address, a channel data type, a
 * per-read word count and the total words the item occupies. Edits to ChannelType, WordCount or
 * the child Address pass through PropertyHasChanged and OnChildChanged, which recompute the
 * occupied count from the type, the register width and the parent's EachPipeNum, and push it to
 * the address with SetWordCount. Some changes publish messages on Services.Fs.EventAggregator, but
 * only when the item sits in a collection under a DataSampleChannelNonSerialInfo under a
 * DataSampleInfo. A business rule limits the sum of OccupiedWordCount over all sibling items.
 * Child_Fetch and Save move the state to and from DataSampleChannelNonSerialItemDto.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Reference;
using FenviDor.Model;
using FenviDor.Models;
using FenviDor.Models.HMI;
using FenviDor.Models.Rules;
using FenviDor.Reference;

namespace FenviDor.HMI
{
    /// <summary>
    /// 数据采样_通道非串口条目信息
    /// </summary>
    [Serializable]
    public class DataSampleChannelNonSerialItemInfo : XmlModelBase<DataSampleChannelNonSerialItemInfo>,
        IDataSampleChannelNonSerialItemModel
    {
        /// <summary>
        /// Plain auto-property, not registered with CSLA, so setting it does not run rules, mark
        /// the object dirty or raise change notification.
        /// </summary>
        public int ChannelId { get; set; }

        /// <summary>
        /// Calls DataTypeCollection.Fetch with the PlcChmiTnbTcps case on every read.
        /// </summary>
        public DataTypeCollection DataTypeCollection => DataTypeCollection.Fetch(DataTypeCase.PlcChmiTnbTcps);

        /// <summary>
        /// Registered as a child relationship, so changes inside the AddressInfo reach this object
        /// as ChildChanged events, which OnChildChanged handles.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> AddressProperty =
           RegisterProperty<AddressInfo>(p => p.Address, relationship: RelationshipTypes.Child);

        /// <summary>
        /// 绑定地址
        /// </summary>
        public AddressInfo Address
        {
            get { return GetProperty(AddressProperty); }
            // Private, so the address is replaced only by Child_Create and Child_Fetch; other code
            // changes the existing instance.
            private set { SetProperty(AddressProperty, value); }
        }

        public static readonly PropertyInfo<DataType> ChannelTypeProperty = RegisterProperty<DataType>(c => c.ChannelType);

        /// <summary>
        /// 通道类型
        /// </summary>
        public DataType ChannelType
        {
            get { return GetProperty(ChannelTypeProperty); }
            set { SetProperty(ChannelTypeProperty, value); }
        }

        public static readonly PropertyInfo<int> WordCountProperty = RegisterProperty<int>(c => c.WordCount);

        /// <summary>
        /// 读取数量
        /// </summary>
        public int WordCount
        {
            get { return GetProperty(WordCountProperty); }
            set { SetProperty(WordCountProperty, value); }
        }

        public static readonly PropertyInfo<int> OccupiedWordCountProperty = RegisterProperty<int>(c => c.OccupiedWordCount);

        /// <summary>
        /// 占用通讯地址数量
        /// </summary>
        public int OccupiedWordCount
        {
            get { return GetProperty(OccupiedWordCountProperty); }
            set { SetProperty(OccupiedWordCountProperty, value); }
        }

        public static readonly PropertyInfo<string> CommentProperty = RegisterProperty<string>(c => c.Comment);

        /// <summary>
        /// 注释
        /// </summary>
        public string Comment
        {
            get { return GetProperty(CommentProperty); }
            set { SetProperty(CommentProperty, value); }
        }

        IWritableAddress IDataSampleChannelNonSerialItemModel.Address => Address;

        /// <summary>
        /// Holds no list until RefreshWordCountCollection first runs; the String branches of
        /// PropertyHasChanged and RefreshWordCount read it.
        /// </summary>
        public List<int> WordCountCollection { get; private set; }

        public void RefreshWordCountCollection()
        {
            // A new list is built on each call, and the notification at the end tells bound views
            // to pick up the new instance.
            WordCountCollection = new List<int>();
            if (Address.RegInfo != null &&
                Address.RegInfo.AddressWidth == Hmi.Device.Configuration.AddressWidthType.DWord)
            {
                // A DWord-width register allows only even counts, 2 to 64 (32 entries); any other
                // width or a null RegInfo allows 1 to 64.
                for (var m = 2; m <= 64; m += 2)
                {
                    WordCountCollection.Add(m);
                }
            }
            else
            {
                for (var m = 1; m <= 64; m++)
                {
                    WordCountCollection.Add(m);
                }
            }
            OnPropertyChanged(nameof(WordCountCollection));
        }

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);

            // Reacts only to changes in this item's own Address, and only while the address is in
            // effect, which IsPropertyEffective ties to non-serial addressing.
            if (e.ChildObject != null && e.ChildObject == Address && IsPropertyEffective(AddressProperty))
            {
                // Reruns the Address rules and marks the item changed, then rebuilds the allowed
                // word counts because the register width may have changed.
                PropertyHasChanged(AddressProperty);
                RefreshWordCountCollection();
                if (e.PropertyChangedArgs.PropertyName == AddressInfo.DataTypeProperty.Name
                    || e.PropertyChangedArgs.PropertyName == AddressInfo.RegisterIdProperty.Name
                    || e.PropertyChangedArgs.PropertyName == AddressInfo.DeviceIdProperty.Name)
                {
                    // Occupancy depends on data type, register and device, so only those three
                    // address properties trigger a recount.
                    RefreshAddressOccupied();
                }

                if (e.PropertyChangedArgs.PropertyName == AddressInfo.AbbreviationProperty.Name)
                {
                    // Walks up two levels, collection then DataSampleChannelNonSerialInfo, to
                    // reach the owning DataSampleInfo.
                    var itemCollection = Parent as DataSampleChannelNonSerialItemCollection;
                    var info = (itemCollection?.Parent as DataSampleChannelNonSerialInfo)?.Parent as DataSampleInfo;
                    if (info == null || info.PropertyInfo.UseSerialAddress) return;
                    // ChannelId is the 1-based position in the parent collection, so the first
                    // item reports 1.
                    var m = new DataSampleChannelAddressChangedMessage
                    {
                        DataSampleId = info.Id,
                        ChannelId = itemCollection.IndexOf(this) + 1,
                        ChannelAddress = Address.Abbreviation
                    };
                    Services.Fs.EventAggregator.Publish(m);
                }
            }
        }

        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            base.PropertyHasChanged(property);
            var itemCollection = Parent as DataSampleChannelNonSerialItemCollection;
            // Looked up before the branches but used only by the ChannelType branch.
            var info = (itemCollection?.Parent as DataSampleChannelNonSerialInfo)?.Parent as DataSampleInfo;
            if (property == ChannelTypeProperty)
            {
                // Runs before the parent check, so a detached item still copies its type to the
                // address; the message below needs an owning DataSampleInfo.
                Address.DataType = ChannelType;

                if (info == null) return;

                var m = new DataSampleDataTypeChangedMessage
                {
                    DataSampleId = info.Id,
                    ChannelId = itemCollection.IndexOf(this) + 1,
                    DataType = ChannelType,
                    ChannelAddress = Address.Abbreviation
                };
                Services.Fs.EventAggregator.Publish(m);
            }

            if (property == WordCountProperty)
            {
                // Only String channels let the user choose WordCount; RefreshWordCount fixes the
                // count for other types.
                if (ChannelType == DataType.String)
                {
                    var eachPipeNum = (Parent as DataSampleChannelNonSerialItemCollection)?.Parent as DataSampleChannelNonSerialInfo;
                    // Without a DataSampleChannelNonSerialInfo parent, one entry per pipe is
                    // assumed.
                    var pipeNum = eachPipeNum == null ? 1 : eachPipeNum.EachPipeNum;
                    if (WordCountCollection.All(t => t != WordCount))
                    {
                        // A value outside the allowed list is reset to the smallest allowed count.
                        // This set raises PropertyHasChanged again, and the nested call stops
                        // because the reset value is in the list built for the same register
                        // width.
                        WordCount = Address.RegInfo != null &&
                            Address.RegInfo.AddressWidth == Hmi.Device.Configuration.AddressWidthType.DWord
                            ? 2
                            : 1;
                    }
                    // Example: WordCount 8 with EachPipeNum 3 occupies 24 words.
                    OccupiedWordCount = WordCount * pipeNum;
                    Address.SetWordCount(OccupiedWordCount);
                }
            }
        }

        public void RefreshAddressOccupied()
        {
            // Address types other than Bit and Word are left unchanged.
            switch (Address.AddressType)
            {
                case AddressType.Bit:
                    RefreshBitCount();
                    break;
                case AddressType.Word:
                    RefreshWordCount();
                    break;
            }
        }

        void RefreshBitCount()
        {
            var eachPipeNum = (Parent as DataSampleChannelNonSerialItemCollection)?.Parent as DataSampleChannelNonSerialInfo;
            var pipeNum = eachPipeNum == null ? 1 : eachPipeNum.EachPipeNum;
            // A bit address reserves one bit per pipe entry; for example, EachPipeNum 4 gives
            // BitCount 4.
            Address.BitCount = pipeNum;
        }

        public void RefreshWordCount()
        {
            var eachPipeNum = (Parent as DataSampleChannelNonSerialItemCollection)?.Parent as DataSampleChannelNonSerialInfo;
            var pipeNum = eachPipeNum == null ? 1 : eachPipeNum.EachPipeNum;
            switch (ChannelType)
            {
                case DataType.Int16:
                case DataType.UInt16:
                case DataType.BCD16:
                    // A 16-bit value occupies two words per entry on a DWord-width register.
                    // Example: EachPipeNum 4 gives 8 on DWord width and 4 otherwise.
                    WordCount = 1;
                    OccupiedWordCount = Address.RegInfo != null &&
                                       Address.RegInfo.AddressWidth == Hmi.Device.Configuration.AddressWidthType.DWord
                                       ? 2 * pipeNum
                                       : 1 * pipeNum;
                    break;
                case DataType.Int32:
                case DataType.UInt32:
                case DataType.DWord:
                case DataType.BCD32:
                    // 32-bit types always use 2 words per entry, whatever the register width. For
                    // example, Int32 with EachPipeNum 3 gives OccupiedWordCount 6.
                    WordCount = 2;
                    OccupiedWordCount = 2 * pipeNum;
                    break;
                case DataType.Double:
                case DataType.Int64:
                case DataType.UInt64:
                    WordCount = 4;
                    OccupiedWordCount = 4 * pipeNum;
                    break;
                case DataType.String:
                    // Keeps a String length the user chose if it is still allowed. Otherwise it
                    // drops to 2 on DWord width or to 1. For example, 5 on a DWord register
                    // becomes 2.
                    if (WordCountCollection.All(t => t != WordCount))
                    {
                        WordCount = Address.RegInfo != null &&
                            Address.RegInfo.AddressWidth == Hmi.Device.Configuration.AddressWidthType.DWord
                            ? 2
                            : 1;
                    }
                    OccupiedWordCount = WordCount * pipeNum;
                    break;
            }
            // Runs for every type; a type not listed in the switch keeps its previous
            // OccupiedWordCount and still pushes it to the address.
            Address.SetWordCount(OccupiedWordCount);
        }

        /// <summary>
        /// 创建新实例
        /// </summary>
        /// <returns>新实例</returns>
        public static DataSampleChannelNonSerialItemInfo CreateAsChild(AddressType addressType = AddressType.Word)
        {
            // addressType is passed through the data portal to Child_Create and picks a word or
            // bit default address.
            return DataPortal.CreateChild<DataSampleChannelNonSerialItemInfo>(addressType);
        }

        /// <summary>
        /// Private 构造实例
        /// 使用DataPortal.Create来创建实例
        /// </summary>
        private DataSampleChannelNonSerialItemInfo()
        {
        }

        public void CheckRule()
        {
            // Reruns the OccupiedWordCount rules, such as the sibling sum limit; it also goes
            // through this class's PropertyHasChanged override.
            PropertyHasChanged(OccupiedWordCountProperty);
        }

        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            // Registers the bound address as a reference of type Address for the reference
            // tracking in the base class.
            referenceRelations.Add(new ReferenceRelationInfo(AddressProperty, ReferenceTypes.Address));
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            BusinessRules.AddRule(new AddressNotNullRule(AddressProperty));
            // Adds the sum limit below as a second rule.
            OccupiedWordCountRule();
        }

        private void OccupiedWordCountRule()
        {
            // Error when the OccupiedWordCount values of all items in the parent collection add up
            // to more than 65535.
            var rule = new Lambda(OccupiedWordCountProperty, t =>
            {
                var p = (DataSampleChannelNonSerialItemInfo)t.Target;
                var col = (DataSampleChannelNonSerialItemCollection)p.Parent;
                // The sum is nullable; without a parent collection it is null, the comparison is
                // false and no error is added.
                var sum = col?.Sum(q => q.OccupiedWordCount);
                const int maxValue = UInt16.MaxValue;
                if (sum > maxValue)
                {
                    // The error text comes from a localized resource key through the string
                    // parser.
                    t.AddErrorResult(Services.Fs.StringParser.Parse("${res:HMI_DataSample_OccupiedWordCount}"));
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// 创建一个新的子DataSampleChannelNonSerialItemInfo实例
        /// </summary>
        /// <returns>创建的实例</returns>
        protected new void Child_Create(AddressType addressType = AddressType.Word)
        {
            // Bypassing property checks keeps these assignments from running rules or the
            // PropertyHasChanged logic, so no messages are published and no parent lookup happens
            // during setup.
            using (BypassPropertyChecks)
            {
                Address = AddressInfo.FetchAsChild(addressType == AddressType.Word
                    ? AddressInfoDto.GetWordAddress()
                    : AddressInfoDto.GetBitAddress());
                // The data type selector on the address is hidden, because ChannelType drives the
                // address data type through PropertyHasChanged.
                Address.DataTypeIsVisible = false;
                // New items start at one word read and one word occupied; ChannelType keeps its
                // default value.
                WordCount = 1;
                OccupiedWordCount = 1;
            }
            base.Child_Create();
        }

        /// <summary>
        /// 从DTO接收的数据获取一个缓冲的子 DataSampleChannelNonSerialItemInfo实例
        /// </summary>
        /// <param name="itemInfoDto">从数据库接收的数据的</param>
        /// <returns>子 DataSampleChannelNonSerialItemInfo</returns>
        public static DataSampleChannelNonSerialItemInfo FetchAsChild(DataSampleChannelNonSerialItemDto itemInfoDto)
        {
            // The DTO is passed through the data portal to Child_Fetch.
            return DataPortal.FetchChild<DataSampleChannelNonSerialItemInfo>(itemInfoDto);
        }

        /// <summary>
        /// 创建一个子DataSampleChannelNonSerialItemInfo实例，通过从DTO获得的数据初始化它
        /// </summary>
        /// <param name="itemInfoDto">数据传输对象</param>
        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(DataSampleChannelNonSerialItemDto itemInfoDto)
        {
            if (itemInfoDto == null)
                throw new ArgumentNullException(nameof(itemInfoDto));

            // For DTOs with Version below 1, which Save never writes, a word address takes its
            // WordCount from the item's OccupiedWordCount.
            if (itemInfoDto.Version < 1 && itemInfoDto.Address.AddressType == AddressTypeDto.Word)
                itemInfoDto.Address.WordCount = itemInfoDto.OccupiedWordCount;

            using (BypassPropertyChecks)
            {
                // Loaded under bypass, so the stored WordCount is kept as is and is not checked
                // against WordCountCollection.
                Address = AddressInfo.FetchAsChild(itemInfoDto.Address);
                ChannelType = itemInfoDto.ChannelType.FromDto();
                WordCount = itemInfoDto.WordCount;
                OccupiedWordCount = itemInfoDto.OccupiedWordCount;
                Comment = itemInfoDto.Comment;
            }
        }

        /// <summary>
        /// 将实例保存成一个数据传输对象 (DTO)
        /// </summary>
        /// <param name="itemInfoDto">描述数据的数据传输对象.</param>
        public void Save(DataSampleChannelNonSerialItemDto itemInfoDto)
        {
            if (itemInfoDto == null)
                throw new ArgumentNullException(nameof(itemInfoDto));

            // With no Address, the DTO's Address is left as it was; otherwise a missing
            // AddressInfoDto is created before the address saves into it.
            if (Address != null)
            {
                if (itemInfoDto.Address == null)
                    itemInfoDto.Address = new AddressInfoDto();
                Address.Save(itemInfoDto.Address);
            }
            itemInfoDto.ChannelType = ChannelType.ToDto();
            itemInfoDto.WordCount = WordCount;
            itemInfoDto.OccupiedWordCount = OccupiedWordCount;
            itemInfoDto.Comment = Comment;
            // Marking the DTO as Version 1 stops Child_Fetch from copying the word count again on
            // the next load.
            itemInfoDto.Version = 1;
        }

        /// <summary>
        /// 描述选择模型开始的位置
        /// </summary>
        public string Location => Services.Fs.StringParser.Parse("${res:条目明细}");

        /// <summary>
        /// Reruns the Address rules, for example AddressNotNullRule, when a caller needs the
        /// address validated again.
        /// </summary>
        public void CheckAddressValidRule()
        {
            PropertyHasChanged(AddressProperty);
        }

        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == AddressProperty)
            {
                var parent = (Parent as DataSampleChannelNonSerialItemCollection)?.Parent as DataSampleChannelNonSerialInfo;
                var info = parent?.Parent as DataSampleInfo;

                // The address counts only for an item that reaches a DataSampleInfo whose settings
                // do not use serial addressing; a detached item reports it as not in effect.
                return info != null && !info.PropertyInfo.UseSerialAddress;
            }
            return base.IsPropertyEffective(property);
        }
    }
}
