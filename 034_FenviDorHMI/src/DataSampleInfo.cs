/*
 * Holds one data-sample configuration as a CSLA child object with three children: the serial
 * channel settings, the sample properties (which include the CSV header formats) and the
 * non-serial channel list. It is built with CreateAsChild or loaded from a DataSampleInfoDto with
 * FetchAsChild, and it is written back with Save, which stamps the DTO with Version 1. While
 * loading, Child_Fetch matches the CSV header format list to whichever channel list
 * UseSerialAddress selects. It adds missing entries, corrects their type and digit widths using
 * GetMaxMinLength, and drops orphans. When a project references this object, OnFetch refreshes the
 * serial channels' addresses.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Csla;
using Torvoto.Annotations;
using System.Reflection;
using Csla.Core;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Project;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Models;

namespace FenviDor.HMI
{
    #region DataSampleInfo

    /// <summary>
    /// Root of one sample definition. The three children are registered with
    /// RelationshipTypes.Child, so property changes inside them arrive at OnChildChanged here.
    /// SeqId is a plain field outside the registered properties, and neither Child_Fetch nor Save
    /// touches it.
    /// </summary>
    [Serializable]
    public class DataSampleInfo : XmlModelBase<DataSampleInfo>, ILocationDescriptor, INotifyPropertyChanged, IDataSampleModel
    {
        #region Properties

        /// <summary>
        /// Backing field for SeqId. No rule runs on it and nothing in this class sets it, so its
        /// value comes only from callers.
        /// </summary>
        private int _seqId;  // 序号属性
        /// <summary>
        /// 序号属性
        /// </summary>
        public int SeqId
        {
            get { return _seqId; }
            set
            {
                _seqId = value;
                // The change notification is raised by hand because this property does not go
                // through SetProperty.
                OnPropertyChanged("SeqId");
            }
        }

        /// <summary>
        /// Child_Create gives this a new Guid, Child_Fetch copies it from the DTO and Save writes
        /// it back, so the identifier stays the same across a save and a load.
        /// </summary>
        public static readonly Csla.PropertyInfo<Guid> IdProperty = RegisterProperty<Guid>(d => d.Id);
        /// <summary>
        /// 数据采集数据标识
        /// </summary>
        public Guid Id
        {
            get
            {
                return GetProperty(IdProperty);
            }
            set
            {
                SetProperty(IdProperty, value);
            }
        }

        /// <summary>
        /// The setter is private, so only Child_Create and Child_Fetch replace this child; changes
        /// made inside it bubble up to OnChildChanged.
        /// </summary>
        public static readonly Csla.PropertyInfo<DataSampleChannelSettingInfo> ChannelConfigInfoProperty = RegisterProperty<DataSampleChannelSettingInfo>(d => d.ChannelConfigInfo, RelationshipTypes.Child);
        /// <summary>
        /// 通道配置信息
        /// </summary>
        public DataSampleChannelSettingInfo ChannelConfigInfo
        {
            get { return GetProperty(ChannelConfigInfoProperty); }
            private set { SetProperty(ChannelConfigInfoProperty, value); }
        }

        /// <summary>
        /// Carries the UseSerialAddress flag that decides which channel list is active, plus the
        /// CSV header format collection that Child_Fetch reconciles.
        /// </summary>
        public static readonly Csla.PropertyInfo<DataSamplePropertyInfo> PropertyInfoProperty = RegisterProperty<DataSamplePropertyInfo>(d => d.PropertyInfo, RelationshipTypes.Child);
        /// <summary>
        /// 属性配置信息
        /// </summary>
        public DataSamplePropertyInfo PropertyInfo
        {
            get { return GetProperty(PropertyInfoProperty); }
            private set { SetProperty(PropertyInfoProperty, value); }
        }

        /// <summary>
        /// Channel list in use when UseSerialAddress is false. Child_Fetch renumbers its channel
        /// ids from 0 before it matches header formats to them.
        /// </summary>
        public static readonly Csla.PropertyInfo<DataSampleChannelNonSerialInfo> NonSerialInfoProperty = RegisterProperty<DataSampleChannelNonSerialInfo>(d => d.NonSerialInfo, RelationshipTypes.Child);
        /// <summary>
        /// 非起始地址采集数据信息
        /// </summary>
        public DataSampleChannelNonSerialInfo NonSerialInfo
        {
            get { return GetProperty(NonSerialInfoProperty); }
            private set { SetProperty(NonSerialInfoProperty, value); }
        }

        #endregion

        #region 实例化

        /// <summary>
        /// Private, so instances come only through the data-portal factory methods below.
        /// </summary>
        private DataSampleInfo()
        {

        }

        /// <summary>
        /// Goes through the data portal, which ends up in Child_Create below.
        /// </summary>
        public static DataSampleInfo CreateAsChild()
        {
            return DataPortal.CreateChild<DataSampleInfo>();
        }

        protected override void Child_Create()
        {
            // Property checks are bypassed so that assigning the first values does not fire rules
            // while the object is only half built.
            using (BypassPropertyChecks)
            {
                Id = Guid.NewGuid();
                //业务属性设置
                ChannelConfigInfo = DataSampleChannelSettingInfo.CreateAsChild();
                // After creation all three children are set. OnFetch and OnChildChanged
                // dereference them without null checks.
                PropertyInfo = DataSamplePropertyInfo.CreateAsChild();
                NonSerialInfo = DataSampleChannelNonSerialInfo.CreateAsChild();
            }

            // Runs after the children are assigned, so whatever the base does on creation finds
            // them in place.
            base.Child_Create();
        }

        #endregion

        #region 子对象变更事件

        /// <summary>
        /// 子对象变更事件
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // The base handling runs first, before the revalidation below.
            base.OnChildChanged(e);
            //是否使用连续地址发生变化，则重新校验通道信息
            if (e.ChildObject != null && e.ChildObject == PropertyInfo && e.PropertyChangedArgs.PropertyName == DataSamplePropertyInfo.UseSerialAddressProperty.Name)
            {
                // Switching UseSerialAddress changes which channel list is in use, so both lists
                // are checked again. Other property changes on PropertyInfo, and any change in the
                // other two children, skip this.
                this.ChannelConfigInfo.CheckChannelInfosRule();
                this.NonSerialInfo.CheckChannelInfosRule();
            }

        }

        #endregion

        #region ILocationDescriptor

        string ILocationDescriptor.Location
        {
            // The location text comes from a resource lookup through the string parser, not from
            // this object's data.
            get { return ICSharpCode.Core.StringParser.Parse("${res:条目明细}"); }
        }

        #endregion

        #region Interface IDataSampleModel
        /// <summary>
        /// These explicit implementations hand out the same child instances typed as their
        /// interfaces, without adding public members.
        /// </summary>
        IDataSampleChannelSettingModel IDataSampleModel.ChannelConfigInfo
        {
            get { return ChannelConfigInfo; }
        }

        IDataSamplePropertyModel IDataSampleModel.PropertyInfo
        {
            get { return PropertyInfo; }
        }

        IDataSampleChannelNonSerialModel IDataSampleModel.NonSerialInfo
        {
            get { return NonSerialInfo; }
        }
        #endregion

        #region 数据加载

        /// <summary>
        /// 加载
        /// </summary>
        public static DataSampleInfo FetchAsChild(DataSampleInfoDto dataSampleInfoDto)
        {
            // The data portal dispatches this call to the private Child_Fetch below, passing the
            // DTO along.
            return DataPortal.FetchChild<DataSampleInfo>(dataSampleInfoDto);
        }

        /// <summary>
        /// Fills this object from the DTO. When the DTO had no CSV header format block, it then
        /// rebuilds the header format list to match the active channel list. A null DTO throws
        /// ArgumentNullException, and a child whose DTO part is null is left unassigned.
        /// </summary>
        [UsedImplicitly]
        [Obfuscation]
        private void Child_Fetch(DataSampleInfoDto dataSampleInfoDto)
        {
            if (dataSampleInfoDto == null)
            {
                throw new ArgumentNullException("dataSampleInfoDto");
            }
            // A DTO with Version below 1 gets a fresh non-serial block with EachPipeNum 1 and no
            // channels, replacing whatever it held. This changes the caller's DTO in place. Save
            // always writes Version 1, so DTOs written by Save skip this step.
            if (dataSampleInfoDto.Version < 1)
                dataSampleInfoDto.NonSerialInfo = new DataSampleChannelNonSerialInfoDto() { EachPipeNum = 1, ChannelInfos = new List<DataSampleChannelNonSerialItemDto>() };
            using (BypassPropertyChecks)
            {
                // Each child below is fetched only when its DTO part exists; a missing part leaves
                // that property as it was.
                Id = dataSampleInfoDto.Id;
                if (dataSampleInfoDto.ChannelConfigInfo != null)
                {
                    this.ChannelConfigInfo = DataSampleChannelSettingInfo.FetchAsChild(dataSampleInfoDto.ChannelConfigInfo);
                }
                if (dataSampleInfoDto.PropertyInfo != null)
                {
                    PropertyInfo = DataSamplePropertyInfo.FetchAsChild(dataSampleInfoDto.PropertyInfo);
                }
                if (dataSampleInfoDto.NonSerialInfo != null)
                {
                    this.NonSerialInfo = DataSampleChannelNonSerialInfo.FetchAsChild(dataSampleInfoDto.NonSerialInfo);
                }

                // Reconciliation runs only when the DTO carried no CSV header format collection.
                // The checks below then test the header collection on the fetched PropertyInfo
                // child. The serial branch matches entries to ChannelConfigInfo, and the else
                // branch matches them to NonSerialInfo.
                if (dataSampleInfoDto.PropertyInfo.CSVVHeaderFormatInfos == null)
                {
                    // The fetched UseSerialAddress flag picks the branch; only the channel list it
                    // selects is used to reconcile the headers.
                    if (this.PropertyInfo.UseSerialAddress)
                    {
                        if (this.ChannelConfigInfo != null)
                        {
                            // With no serial channels, the header formats are replaced by a fresh
                            // collection in the else branch further down.
                            if (this.ChannelConfigInfo.ChannelInfos != null && this.ChannelConfigInfo.ChannelInfos.Count > 0)
                            {
                                // The header collection and its inner list must both exist.
                                // Otherwise neither pass runs and the header data stays exactly as
                                // fetched.
                                if (this.PropertyInfo != null && PropertyInfo.CSVVHeaderFormatInfos != null && PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos != null)
                                {
                                    // First pass: for each serial channel, find its header entry
                                    // by ChannelId. Add an entry if none exists; otherwise correct
                                    // the existing entry's type and digit widths.
                                    for (int i = 0; i < this.ChannelConfigInfo.ChannelInfos.Count; i++)
                                    {
                                        // FindIndex searches a ToList copy, but the index is used
                                        // on the live collection. This holds because nothing is
                                        // added or removed between the lookup and its use in the
                                        // else branch.
                                        var headerFormatInfo = this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos.ToList().FindIndex(x => x.ChannelId == this.ChannelConfigInfo.ChannelInfos[i].ChannelId);
                                        if (headerFormatInfo == -1)
                                        {
                                            // The new entry gets its own Guid. A non-empty Id also
                                            // makes it eligible for the orphan clean-up pass
                                            // later.
                                            CSVHeaderFormatInfo temp = CSVHeaderFormatInfo.CreateAsChild();
                                            temp.Id = Guid.NewGuid();
                                            temp.ChannelId = this.ChannelConfigInfo.ChannelInfos[i].ChannelId;

                                            // 生成新的 CH 列名
                                            List<CSVHeaderFormatInfo> chC = this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos.Where(x => { return x.ColumnName.Contains("CH") && new System.Text.RegularExpressions.Regex(@"^CH(\d+)").Matches(x.ColumnName.ToString()).Count > 0; }).ToList();
                                            // chC holds existing columns whose name starts with CH
                                            // followed by digits. In each name, every "CH" is
                                            // removed and the rest is parsed as a decimal, and the
                                            // values that parse are collected. Example: columns
                                            // CH1, CH3, CH2a and Temp give chC = CH1, CH3, CH2a.
                                            // "2a" fails to parse, so number = 1, 3, the maximum
                                            // is 3 and the new name is CH4.
                                            List<decimal> number = new List<decimal>();
                                            // Here this serves only as TryParse's out target. It
                                            // is overwritten by number.Max() before it is used to
                                            // build the name.
                                            decimal maxNumber = decimal.Zero;
                                            // This is the fallback name when no existing column
                                            // starts with CH and digits, or when none of those
                                            // names parses.
                                            string newPNumber = "CH0";

                                            if (chC.Count > 0)
                                            {
                                                try
                                                {
                                                    foreach (CSVHeaderFormatInfo hfi in chC)
                                                    {
                                                        string temNumber = hfi.ColumnName.ToString().Replace("CH", "");
                                                        if (decimal.TryParse(temNumber, out maxNumber))
                                                        {
                                                            number.Add(Convert.ToDecimal(temNumber));
                                                        }
                                                    }
                                                    //获取最大的序号设值
                                                    if (number.Count > 0)
                                                    {
                                                        maxNumber = number.Max();
                                                        newPNumber = string.Format("CH{0}", maxNumber + 1);
                                                    }
                                                }
                                                catch
                                                {
                                                    // If anything in the numbering throws, the name
                                                    // becomes CH followed by the current local time in
                                                    // yyyyMMddHHmmssfff form.
                                                    newPNumber = "CH" + System.DateTime.Now.ToString("yyyyMMddHHmmssfff");
                                                }

                                            }

                                            temp.ColumnName = newPNumber;

                                            // A new column defaults to four integer digits and no
                                            // decimals. Its type is the channel type's enum name,
                                            // such as Int16, which is the string form all the
                                            // comparisons below use.
                                            temp.IntergerPlace = 4;
                                            temp.DecimalPlace = 0;
                                            temp.DataType = this.ChannelConfigInfo.ChannelInfos[i].ChannelType.ToString();
                                            // Bool and Bit columns hold a single digit, so they
                                            // get width 1 and no decimals.
                                            if (temp.DataType == DataType.Bool.ToString() || temp.DataType == DataType.Bit.ToString())
                                            {
                                                temp.IntergerPlace = 1;
                                                temp.DecimalPlace = 0;
                                            }
                                            // The entry is appended to the live collection, so
                                            // later channels in this loop count it when they
                                            // choose their own CH number. Example: with only CH1
                                            // present, two new channels get CH2 and then CH3.
                                            this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos.Add(
                                                temp
                                            );
                                        }
                                        else
                                        {

                                            // For an existing entry, the DataType string is
                                            // overwritten with the channel's current type, so a
                                            // changed channel type carries over into the header.
                                            if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType != this.ChannelConfigInfo.ChannelInfos[i].ChannelType.ToString())
                                            {
                                                this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType = this.ChannelConfigInfo.ChannelInfos[i].ChannelType.ToString();
                                            }
                                            // Bool and Bit are then forced to one integer digit
                                            // and zero decimals, the same as new entries.
                                            if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType == DataType.Bool.ToString() || this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType == DataType.Bit.ToString())
                                            {
                                                this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].IntergerPlace = 1;
                                                this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DecimalPlace = 0;
                                            }
                                            // Empty types and the two date and time format strings
                                            // skip the width checks. The inner test also skips
                                            // Bool and Bit, whose widths were fixed just above.
                                            if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType != "" && this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType != "yyyy/mm/dd" && this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType != "hh:mm:ss")
                                            {
                                                if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType != DataType.Bool.ToString() && this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType != DataType.Bit.ToString())
                                                {
                                                    // Maps the type name back to the enum, starting from
                                                    // Bit. A name that matches no branch is therefore
                                                    // checked against Bit's limits, which are all 0. For
                                                    // example, IntergerPlace 3 then exceeds 0 and
                                                    // becomes 4, and DecimalPlace 2 becomes 0.
                                                    DataType lfy = DataType.Bit;
                                                    if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType == DataType.Int16.ToString())
                                                    {
                                                        lfy = DataType.Int16;
                                                    }
                                                    else if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType == DataType.UInt16.ToString())
                                                    {
                                                        lfy = DataType.UInt16;
                                                    }
                                                    else if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType == DataType.Int32.ToString())
                                                    {
                                                        lfy = DataType.Int32;
                                                    }
                                                    else if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType == DataType.UInt32.ToString())
                                                    {
                                                        lfy = DataType.UInt32;
                                                    }
                                                    else if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType == DataType.BCD16.ToString())
                                                    {
                                                        lfy = DataType.BCD16;
                                                    }
                                                    else if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType == DataType.BCD32.ToString())
                                                    {
                                                        lfy = DataType.BCD32;
                                                    }
                                                    else if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType == DataType.Float.ToString())
                                                    {
                                                        lfy = DataType.Float;
                                                    }
                                                    else if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType == DataType.Double.ToString())
                                                    {
                                                        lfy = DataType.Double;
                                                    }
                                                    else if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType == DataType.Bool.ToString())
                                                    {
                                                        lfy = DataType.Bool;
                                                    }
                                                    else if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType == DataType.Hex16.ToString())
                                                    {
                                                        lfy = DataType.Hex16;
                                                    }
                                                    else if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType == DataType.Hex32.ToString())
                                                    {
                                                        lfy = DataType.Hex32;
                                                    }
                                                    else if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType == DataType.Binary16.ToString())
                                                    {
                                                        lfy = DataType.Binary16;
                                                    }
                                                    else if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType == DataType.Binary32.ToString())
                                                    {
                                                        lfy = DataType.Binary32;
                                                    }
                                                    else if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType == DataType.Int64.ToString())
                                                    {
                                                        lfy = DataType.Int64;
                                                    }
                                                    else if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType == DataType.UInt64.ToString())
                                                    {
                                                        lfy = DataType.UInt64;
                                                    }
                                                    else if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType == DataType.Bit.ToString())
                                                    {
                                                        lfy = DataType.Bit;
                                                    }

                                                    // The integer limits depend on the current decimal
                                                    // count, and the decimal limits then use the integer
                                                    // count as possibly corrected, so the order of these
                                                    // checks matters. Example for Int16 with
                                                    // DecimalPlace 2: minInt is 0 and maxInt is 3, so
                                                    // IntergerPlace 5 becomes 4. Then minDec is 0 and
                                                    // maxDec is 5 - 4 = 1, so DecimalPlace 2 becomes 0.
                                                    int minInt = GetMaxMinLength(MinMaxLength.MinInt, lfy, this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DecimalPlace);
                                                    int maxInt = GetMaxMinLength(MinMaxLength.MaxInt, lfy, this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DecimalPlace);
                                                    // An integer width outside the range, whether too
                                                    // low or too high, falls back to 4 rather than being
                                                    // clamped to the limit.
                                                    if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].IntergerPlace < minInt)
                                                    {
                                                        this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].IntergerPlace = 4;
                                                    }
                                                    if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].IntergerPlace > maxInt)
                                                    {
                                                        this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].IntergerPlace = 4;
                                                    }
                                                    int minDec = GetMaxMinLength(MinMaxLength.MinDec, lfy, this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].IntergerPlace);
                                                    int maxDec = GetMaxMinLength(MinMaxLength.MaxDec, lfy, this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].IntergerPlace);
                                                    // A decimal width outside the range falls back to 0.
                                                    if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DecimalPlace < minDec)
                                                    {
                                                        this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DecimalPlace = 0;
                                                    }
                                                    if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DecimalPlace > maxDec)
                                                    {
                                                        this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DecimalPlace = 0;
                                                    }
                                                }

                                            }

                                        }

                                    }


                                    // Second pass: collect header entries whose ChannelId matches
                                    // no serial channel. Entries with an empty Id are never
                                    // collected, so they stay even without a channel. Collecting
                                    // first keeps the indexed loop from running over a collection
                                    // that is shrinking.
                                    List<CSVHeaderFormatInfo> nochildrenDel = new List<CSVHeaderFormatInfo>();

                                    for (int i = 0; i < this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos.Count; i++)
                                    {
                                        if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[i].Id != Guid.Empty)
                                        {
                                            var headerFormatInfoData = this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[i];
                                            if (this.ChannelConfigInfo.ChannelInfos.ToList().FindIndex(x => x.ChannelId == headerFormatInfoData.ChannelId) == -1)
                                            {
                                                nochildrenDel.Add(headerFormatInfoData);
                                            }
                                        }
                                    }

                                    // Each removal looks the entry up again by ChannelId and
                                    // removes the first entry with that id. Indexes taken from the
                                    // live collection therefore stay valid as it shrinks.
                                    for (int i = 0; i < nochildrenDel.Count; i++)
                                    {
                                        var headerFormatInfoData = nochildrenDel[i];
                                        var index = this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos.ToList().FindIndex(x => x.ChannelId == headerFormatInfoData.ChannelId);
                                        if (index != -1)
                                        {
                                            this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos.RemoveAt(index);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // An empty or missing serial channel list replaces the header
                                // formats with a fresh collection.
                                this.PropertyInfo.CSVVHeaderFormatInfos = CustomizeHeaderInfo.CreateAsChild();
                            }
                        }
                    }

                    else
                    {
                        // Non-serial mode runs the same add, correct and clean-up steps against
                        // NonSerialInfo. It differs in two ways: channel ids are renumbered first,
                        // and the Memory address type forces the Bit type.
                        if (NonSerialInfo != null)
                        {
                            if (this.NonSerialInfo.ChannelInfos != null && this.NonSerialInfo.ChannelInfos.Count > 0)
                            {

                                for (int i = 0; i < this.NonSerialInfo.ChannelInfos.Count; i++)   //  非连续地址的 channelId 一般都处理成从0开始   
                                {
                                    // Renumbering writes 0, 1, 2 and so on, so header entries are
                                    // matched to channels by list position. With three channels
                                    // the ids become 0, 1 and 2, and a header entry with ChannelId
                                    // 3 is later removed as an orphan unless its Id is empty.
                                    NonSerialInfo.ChannelInfos[i].ChannelId = i;
                                }
                                if (this.PropertyInfo != null && PropertyInfo.CSVVHeaderFormatInfos != null && PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos != null)
                                {
                                    for (int i = 0; i < this.NonSerialInfo.ChannelInfos.Count; i++)
                                    {
                                        var headerFormatInfo = this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos.ToList().FindIndex(x => x.ChannelId == this.NonSerialInfo.ChannelInfos[i].ChannelId);
                                        if (headerFormatInfo == -1)
                                        {
                                            CSVHeaderFormatInfo temp = CSVHeaderFormatInfo.CreateAsChild();
                                            temp.Id = Guid.NewGuid();
                                            temp.ChannelId = this.NonSerialInfo.ChannelInfos[i].ChannelId;

                                            // 生成新的 CH 列名
                                            List<CSVHeaderFormatInfo> chC = this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos.Where(x => { return x.ColumnName.Contains("CH") && new System.Text.RegularExpressions.Regex(@"^CH(\d+)").Matches(x.ColumnName.ToString()).Count > 0; }).ToList();
                                            // This uses the same CH numbering as the serial
                                            // branch: the highest number that parses after CH,
                                            // plus one, or CH0 when there is none.
                                            List<decimal> number = new List<decimal>();
                                            decimal maxNumber = decimal.Zero;
                                            string newPNumber = "CH0";

                                            if (chC.Count > 0)
                                            {
                                                try
                                                {
                                                    foreach (CSVHeaderFormatInfo hfi in chC)
                                                    {
                                                        string temNumber = hfi.ColumnName.ToString().Replace("CH", "");
                                                        if (decimal.TryParse(temNumber, out maxNumber))
                                                        {
                                                            number.Add(Convert.ToDecimal(temNumber));
                                                        }
                                                    }
                                                    //获取最大的序号设值
                                                    if (number.Count > 0)
                                                    {
                                                        maxNumber = number.Max();
                                                        newPNumber = string.Format("CH{0}", maxNumber + 1);
                                                    }
                                                }
                                                catch
                                                {
                                                    newPNumber = "CH" + System.DateTime.Now.ToString("yyyyMMddHHmmssfff");
                                                }

                                            }

                                            temp.ColumnName = newPNumber;
                                            temp.IntergerPlace = 4;
                                            temp.DecimalPlace = 0;
                                            // The channel's type name comes first. The Memory
                                            // check below can override it before the Bool/Bit
                                            // width rule reads it.
                                            temp.DataType = this.NonSerialInfo.ChannelInfos[i].ChannelType.ToString();
                                            // The Memory address type replaces the channel's own
                                            // type with Bit, and the next check then gives the
                                            // column width 1 and no decimals.
                                            if (this.NonSerialInfo.AddressType == AddressType.Memory)
                                            {   //线圈量1长度1
                                                temp.DataType = DataType.Bit.ToString();
                                            }
                                            if (temp.DataType == DataType.Bool.ToString() || temp.DataType == DataType.Bit.ToString())
                                            {
                                                temp.IntergerPlace = 1;
                                                temp.DecimalPlace = 0;
                                            }
                                            this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos.Add(
                                                temp
                                            );
                                        }
                                        else
                                        {

                                            // The channel type is copied first and the Memory
                                            // override is applied after it. Under Memory, the
                                            // entry therefore always ends up as Bit, whatever type
                                            // the channel has.
                                            if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType != this.NonSerialInfo.ChannelInfos[i].ChannelType.ToString())
                                            {
                                                this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType = this.NonSerialInfo.ChannelInfos[i].ChannelType.ToString();
                                            }
                                            if (this.NonSerialInfo.AddressType == AddressType.Memory)
                                            {   //线圈量1长度1
                                                this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType = DataType.Bit.ToString();
                                            }
                                            if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType == DataType.Bool.ToString() || this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType == DataType.Bit.ToString())
                                            {
                                                this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].IntergerPlace = 1;
                                                this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DecimalPlace = 0;
                                            }
                                            // From here the width checks are the same as in the
                                            // serial branch, including the Bit fallback for type
                                            // names the chain below does not match.
                                            if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType != "" && this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType != "yyyy/mm/dd" && this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType != "hh:mm:ss")
                                            {
                                                if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType != DataType.Bool.ToString() && this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType != DataType.Bit.ToString())
                                                {
                                                    DataType lfy = DataType.Bit;
                                                    if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType == DataType.Int16.ToString())
                                                    {
                                                        lfy = DataType.Int16;
                                                    }
                                                    else if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType == DataType.UInt16.ToString())
                                                    {
                                                        lfy = DataType.UInt16;
                                                    }
                                                    else if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType == DataType.Int32.ToString())
                                                    {
                                                        lfy = DataType.Int32;
                                                    }
                                                    else if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType == DataType.UInt32.ToString())
                                                    {
                                                        lfy = DataType.UInt32;
                                                    }
                                                    else if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType == DataType.BCD16.ToString())
                                                    {
                                                        lfy = DataType.BCD16;
                                                    }
                                                    else if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType == DataType.BCD32.ToString())
                                                    {
                                                        lfy = DataType.BCD32;
                                                    }
                                                    else if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType == DataType.Float.ToString())
                                                    {
                                                        lfy = DataType.Float;
                                                    }
                                                    else if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType == DataType.Double.ToString())
                                                    {
                                                        lfy = DataType.Double;
                                                    }
                                                    else if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType == DataType.Bool.ToString())
                                                    {
                                                        lfy = DataType.Bool;
                                                    }
                                                    else if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType == DataType.Hex16.ToString())
                                                    {
                                                        lfy = DataType.Hex16;
                                                    }
                                                    else if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType == DataType.Hex32.ToString())
                                                    {
                                                        lfy = DataType.Hex32;
                                                    }
                                                    else if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType == DataType.Binary16.ToString())
                                                    {
                                                        lfy = DataType.Binary16;
                                                    }
                                                    else if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType == DataType.Binary32.ToString())
                                                    {
                                                        lfy = DataType.Binary32;
                                                    }
                                                    else if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType == DataType.Int64.ToString())
                                                    {
                                                        lfy = DataType.Int64;
                                                    }
                                                    else if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType == DataType.UInt64.ToString())
                                                    {
                                                        lfy = DataType.UInt64;
                                                    }
                                                    else if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DataType == DataType.Bit.ToString())
                                                    {
                                                        lfy = DataType.Bit;
                                                    }

                                                    int minInt = GetMaxMinLength(MinMaxLength.MinInt, lfy, this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DecimalPlace);
                                                    int maxInt = GetMaxMinLength(MinMaxLength.MaxInt, lfy, this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DecimalPlace);
                                                    if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].IntergerPlace < minInt)
                                                    {
                                                        this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].IntergerPlace = 4;
                                                    }
                                                    if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].IntergerPlace > maxInt)
                                                    {
                                                        this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].IntergerPlace = 4;
                                                    }
                                                    int minDec = GetMaxMinLength(MinMaxLength.MinDec, lfy, this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].IntergerPlace);
                                                    int maxDec = GetMaxMinLength(MinMaxLength.MaxDec, lfy, this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].IntergerPlace);
                                                    if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DecimalPlace < minDec)
                                                    {
                                                        this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DecimalPlace = 0;
                                                    }
                                                    if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DecimalPlace > maxDec)
                                                    {
                                                        this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[headerFormatInfo].DecimalPlace = 0;
                                                    }
                                                }

                                            }

                                        }

                                    }


                                    // This orphan clean-up compares entries against the renumbered
                                    // non-serial ids, so any entry with a ChannelId at or above
                                    // the channel count is removed unless its Id is empty.
                                    List<CSVHeaderFormatInfo> nochildrenDel = new List<CSVHeaderFormatInfo>();

                                    for (int i = 0; i < this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos.Count; i++)
                                    {
                                        if (this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[i].Id != Guid.Empty)
                                        {
                                            var headerFormatInfoData = this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[i];
                                            if (this.NonSerialInfo.ChannelInfos.ToList().FindIndex(x => x.ChannelId == headerFormatInfoData.ChannelId) == -1)
                                            {
                                                nochildrenDel.Add(headerFormatInfoData);
                                            }
                                        }
                                    }

                                    for (int i = 0; i < nochildrenDel.Count; i++)
                                    {
                                        var headerFormatInfoData = nochildrenDel[i];
                                        var index = this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos.ToList().FindIndex(x => x.ChannelId == headerFormatInfoData.ChannelId);
                                        if (index != -1)
                                        {
                                            this.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos.RemoveAt(index);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // With no non-serial channels, the header formats are replaced by
                                // a fresh collection.
                                this.PropertyInfo.CSVVHeaderFormatInfos = CustomizeHeaderInfo.CreateAsChild();
                            }
                        }
                    }

                }

            }
        }

        #endregion

        /// <summary>
        /// 绑定工程
        /// </summary>
        /// <param name="projectContext">工程上下文</param>
        protected override void OnReferenced(IHmiProject projectContext)
        {
            base.OnReferenced(projectContext);
            // OnFetch runs after the base binding each time a project references this object, so
            // the serial address data is refreshed on every binding.
            OnFetch();
        }

        #region 数据存储

        /// <summary>
        /// 存储
        /// </summary>
        public void Save(DataSampleInfoDto dataSampleInfoDto)
        {
            // Copies this object into the caller's DTO. A null DTO throws. For each non-null
            // child, a missing DTO part is created first so the child's Save has a target to write
            // into. A null child leaves its DTO part untouched.
            if (dataSampleInfoDto == null)
            {
                throw new ArgumentNullException("dataSampleInfoDto");
            }
            // The identifier is written back so that a later Child_Fetch restores the same Id.
            dataSampleInfoDto.Id = Id;

            if (ChannelConfigInfo != null)
            {
                if (dataSampleInfoDto.ChannelConfigInfo == null)
                    dataSampleInfoDto.ChannelConfigInfo = new DataSampleChannelSettingInfoDto();
                ChannelConfigInfo.Save(dataSampleInfoDto.ChannelConfigInfo);
            }
            if (PropertyInfo != null)
            {
                if (dataSampleInfoDto.PropertyInfo == null)
                    dataSampleInfoDto.PropertyInfo = new DataSamplePropertyInfoDto();
                PropertyInfo.Save(dataSampleInfoDto.PropertyInfo);
            }
            if (NonSerialInfo != null)
            {
                if (dataSampleInfoDto.NonSerialInfo == null)
                    dataSampleInfoDto.NonSerialInfo = new DataSampleChannelNonSerialInfoDto();
                NonSerialInfo.Save(dataSampleInfoDto.NonSerialInfo);
            }
            // Version 1 tells Child_Fetch on the next load to keep the DTO's non-serial block
            // instead of replacing it.
            dataSampleInfoDto.Version = 1;
        }
        #endregion

        #region 右键刷新  解析/刷新

        /// <summary>
        /// 解析
        /// </summary>
        private void OnFetch()
        {
            // Only serial mode is refreshed; non-serial channels keep the values they were loaded
            // with.
            if (!PropertyInfo.UseSerialAddress)
                return;

            // Word counts are recomputed from each channel's type, except for Bool channels, which
            // keep their stored WordCount.
            foreach (var mictureinstrumentChannelInfo in ChannelConfigInfo.ChannelInfos)
            {
                //线圈量数量固定为1
                if (mictureinstrumentChannelInfo.ChannelType != DataType.Bool)
                    mictureinstrumentChannelInfo.WordCount = mictureinstrumentChannelInfo.ChannelType.GetWordCount();
            }

            // dataTypes and wordCounts line up index by index with ChannelInfos.
            // GetRegAbbreviation takes them together with EachPipeNum and the constant 100, and it
            // fills addresses and channelBitLens as extra outputs.
            var dataTypes = ChannelConfigInfo.ChannelInfos.Select(c => c.ChannelType).ToList();
            var wordCounts = ChannelConfigInfo.ChannelInfos.Select(c => c.WordCount).ToList();
            var addresses = new List<int>();
            var channelBitLens = new List<uint>();
            var strregAbbreviation = PropertyInfo.StartingAddress.GetRegAbbreviation(dataTypes, wordCounts, ChannelConfigInfo.EachPipeNum, 100, addresses, channelBitLens);


            var channelCount = ChannelConfigInfo.ChannelInfos.Count;
            // A null, empty or short result, or output lists shorter than the channel count, abort
            // the refresh and leave every channel unchanged. This guard is what keeps the lookups
            // below within the lists for channel ids from 1 up to the channel count.
            if (strregAbbreviation == null || channelBitLens.Count < channelCount || addresses.Count < channelCount || !strregAbbreviation.Any() || strregAbbreviation.Count < channelCount)
                return;

            foreach (var info in ChannelConfigInfo.ChannelInfos)
            {
                // Results are indexed by ChannelId - 1, so serial channel ids must lie between 1
                // and the result count. A channel with id 1 reads slot 0, and a channel with id 3
                // reads slot 2.
                var index = info.ChannelId - 1;
                // Refresh receives the bit length, register abbreviation and address computed for
                // that channel's slot.
                info.Refresh(channelBitLens[index], strregAbbreviation[index], addresses[index]);
            }
        }
        #endregion

        #region
        /// <summary>
        /// 根据地址 类型 小数点位数获取 整数位或小数位大小限制
        /// </summary>
        private int GetMaxMinLength(MinMaxLength parameter, DataType type, int sub)
        {
            // Returns a digit-count limit for a type, given the other width in sub. MaxInt and
            // MaxDec give the type's total digits minus sub; for example, Int32 with sub 3 gives
            // 7. For most types, MinInt and MinDec give 1 when sub is 0 and 0 otherwise, so at
            // least one digit is required in total. When sub exceeds the total, the maximum is
            // negative and any width counts as too large.
            int _return = 0;
            // Total digits per type: BCD16 and Hex16 4, BCD32 and Hex32 8, Int16 and UInt16 5,
            // Int32, UInt32 and Float 10, Int64, UInt64 and Double 19, Binary16 16 and Binary32
            // 32.
            switch (type)
            {
                case DataType.BCD16:
                    if (parameter == MinMaxLength.MinInt)
                    {
                        _return = sub == 0 ? 1 : 0;
                    }
                    if (parameter == MinMaxLength.MaxInt)
                    {
                        _return = 4 - sub;
                    }
                    if (parameter == MinMaxLength.MinDec)
                    {
                        _return = sub == 0 ? 1 : 0;
                    }
                    if (parameter == MinMaxLength.MaxDec)
                    {
                        _return = 4 - sub;
                    }
                    break;
                case DataType.BCD32:
                    if (parameter == MinMaxLength.MinInt)
                    {
                        _return = sub == 0 ? 1 : 0;
                    }
                    if (parameter == MinMaxLength.MaxInt)
                    {
                        _return = 8 - sub;
                    }
                    if (parameter == MinMaxLength.MinDec)
                    {
                        _return = sub == 0 ? 1 : 0;
                    }
                    if (parameter == MinMaxLength.MaxDec)
                    {
                        _return = 8 - sub;
                    }
                    break;
                case DataType.Int16:
                    if (parameter == MinMaxLength.MinInt)
                    {
                        _return = sub == 0 ? 1 : 0;
                    }
                    if (parameter == MinMaxLength.MaxInt)
                    {
                        _return = 5 - sub;
                    }
                    if (parameter == MinMaxLength.MinDec)
                    {
                        _return = sub == 0 ? 1 : 0;
                    }
                    if (parameter == MinMaxLength.MaxDec)
                    {
                        _return = 5 - sub;
                    }
                    break;
                case DataType.Int32:
                    if (parameter == MinMaxLength.MinInt)
                    {
                        _return = sub == 0 ? 1 : 0;
                    }
                    if (parameter == MinMaxLength.MaxInt)
                    {
                        _return = 10 - sub;
                    }
                    if (parameter == MinMaxLength.MinDec)
                    {
                        _return = sub == 0 ? 1 : 0;
                    }
                    if (parameter == MinMaxLength.MaxDec)
                    {
                        _return = 10 - sub;
                    }
                    break;
                case DataType.UInt16:
                    if (parameter == MinMaxLength.MinInt)
                    {
                        _return = sub == 0 ? 1 : 0;
                    }
                    if (parameter == MinMaxLength.MaxInt)
                    {
                        _return = 5 - sub;
                    }
                    if (parameter == MinMaxLength.MinDec)
                    {
                        _return = sub == 0 ? 1 : 0;
                    }
                    if (parameter == MinMaxLength.MaxDec)
                    {
                        _return = 5 - sub;
                    }
                    break;
                case DataType.UInt32:
                    if (parameter == MinMaxLength.MinInt)
                    {
                        _return = sub == 0 ? 1 : 0;
                    }
                    if (parameter == MinMaxLength.MaxInt)
                    {
                        _return = 10 - sub;
                    }
                    if (parameter == MinMaxLength.MinDec)
                    {
                        _return = sub == 0 ? 1 : 0;
                    }
                    if (parameter == MinMaxLength.MaxDec)
                    {
                        _return = 10 - sub;
                    }
                    break;
                // Float differs from the integer types: MinInt is 1 even when decimals are
                // present, so at least one integer digit is always required.
                case DataType.Float:
                    if (parameter == MinMaxLength.MinInt)
                    {
                        _return = 1;
                    }
                    if (parameter == MinMaxLength.MaxInt)
                    {
                        _return = 10 - sub;
                    }
                    if (parameter == MinMaxLength.MinDec)
                    {
                        _return = sub == 0 ? 1 : 0;
                    }
                    if (parameter == MinMaxLength.MaxDec)
                    {
                        _return = 10 - sub;
                    }
                    break;
                // Double requires one integer digit and never requires decimals, whatever sub is.
                case DataType.Double:
                    if (parameter == MinMaxLength.MinInt)
                    {
                        _return = 1;
                    }
                    if (parameter == MinMaxLength.MaxInt)
                    {
                        _return = 19 - sub;
                    }
                    if (parameter == MinMaxLength.MinDec)
                    {
                        _return = 0;
                    }
                    if (parameter == MinMaxLength.MaxDec)
                    {
                        _return = 19 - sub;
                    }
                    break;
                case DataType.Hex16:
                    if (parameter == MinMaxLength.MinInt)
                    {
                        _return = sub == 0 ? 1 : 0;
                    }
                    if (parameter == MinMaxLength.MaxInt)
                    {
                        _return = 4 - sub;
                    }
                    if (parameter == MinMaxLength.MinDec)
                    {
                        _return = sub == 0 ? 1 : 0;
                    }
                    if (parameter == MinMaxLength.MaxDec)
                    {
                        _return = 4 - sub;
                    }
                    break;
                case DataType.Hex32:
                    if (parameter == MinMaxLength.MinInt)
                    {
                        _return = sub == 0 ? 1 : 0;
                    }
                    if (parameter == MinMaxLength.MaxInt)
                    {
                        _return = 8 - sub;
                    }
                    if (parameter == MinMaxLength.MinDec)
                    {
                        _return = sub == 0 ? 1 : 0;
                    }
                    if (parameter == MinMaxLength.MaxDec)
                    {
                        _return = 8 - sub;
                    }
                    break;
                case DataType.Binary16:
                    if (parameter == MinMaxLength.MinInt)
                    {
                        _return = sub == 0 ? 1 : 0;
                    }
                    if (parameter == MinMaxLength.MaxInt)
                    {
                        _return = 16 - sub;
                    }
                    if (parameter == MinMaxLength.MinDec)
                    {
                        _return = sub == 0 ? 1 : 0;
                    }
                    if (parameter == MinMaxLength.MaxDec)
                    {
                        _return = 16 - sub;
                    }
                    break;
                case DataType.Binary32:
                    if (parameter == MinMaxLength.MinInt)
                    {
                        _return = sub == 0 ? 1 : 0;
                    }
                    if (parameter == MinMaxLength.MaxInt)
                    {
                        _return = 32 - sub;
                    }
                    if (parameter == MinMaxLength.MinDec)
                    {
                        _return = sub == 0 ? 1 : 0;
                    }
                    if (parameter == MinMaxLength.MaxDec)
                    {
                        _return = 32 - sub;
                    }
                    break;
                case DataType.Int64:
                    if (parameter == MinMaxLength.MinInt)
                    {
                        _return = sub == 0 ? 1 : 0;
                    }
                    if (parameter == MinMaxLength.MaxInt)
                    {
                        _return = 19 - sub;
                    }
                    if (parameter == MinMaxLength.MinDec)
                    {
                        _return = sub == 0 ? 1 : 0;
                    }
                    if (parameter == MinMaxLength.MaxDec)
                    {
                        _return = 19 - sub;
                    }
                    break;
                case DataType.UInt64:
                    if (parameter == MinMaxLength.MinInt)
                    {
                        _return = sub == 0 ? 1 : 0;
                    }
                    if (parameter == MinMaxLength.MaxInt)
                    {
                        _return = 19 - sub;
                    }
                    if (parameter == MinMaxLength.MinDec)
                    {
                        _return = sub == 0 ? 1 : 0;
                    }
                    if (parameter == MinMaxLength.MaxDec)
                    {
                        _return = 19 - sub;
                    }
                    break;
                // Bit has a fixed width, so every limit is 0. Types with no case, such as Bool,
                // also return 0 for every query.
                case DataType.Bit:
                    _return = 0;
                    break;

            }
            return _return;
        }

        /// <summary>
        /// 整数位/小数位限制类别
        /// </summary>
        public enum MinMaxLength
        {
            /// <summary>
            /// Selects which limit GetMaxMinLength returns: minimum or maximum integer digits, or
            /// minimum or maximum decimal digits.
            /// </summary>
            MinInt, MaxInt, MinDec, MaxDec
        }
        #endregion
    }
    #endregion
}
