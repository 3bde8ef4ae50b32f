/*
 * Holds the settings of one channel in a data block as a CSLA business object: the address that
 * holds the sample count, the start address of the samples, the data type, how points and lines
 * are drawn, and the minimum and maximum bounds. A new item gets its defaults in Child_Create. A
 * stored item is filled from a DTO by Child_Fetch and written back by Save. While IsAutoAddress is
 * on, ShiftStartAddress derives StartAddress from SamplesCount; it runs after a fetch and whenever
 * DataType, IsAutoAddress, SamplesCount or the sample-count abbreviation changes. Validation rules
 * cover the addresses, the comment length and the order of the bounds, and they run again after a
 * fetch, after deserialization and after reference changes.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;

using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Number;
using FenviDor.Hmi.Reference;

using FenviDor.Model;
using FenviDor.Reference;
using ICSharpCode.Core;
using Reversible;

namespace FenviDor.Components.Parts.DataBlockPart
{
    /// <summary>
    ///     数据块通道配置项.
    /// </summary>
    [Serializable]
    public class DataBlockChannelItemInfo : XmlModelBase<DataBlockChannelItemInfo>, IDataBlockChannelItemModel
    {
        /// <summary>
        ///     IsAutoAddress 属性.
        /// </summary>
        public static readonly PropertyInfo<bool> IsAutoAddressProperty =
            RegisterProperty<bool>(c => c.IsAutoAddress);

        /// <summary>
        ///     ChannelNumber 属性.
        /// </summary>
        public static readonly PropertyInfo<int> ChannelNumberProperty =
            RegisterProperty<int>(c => c.ChannelNumber);

        /// <summary>
        ///     SamplesCount 属性.
        /// </summary>
        public static readonly PropertyInfo<Models.HMI.AddressInfo> SamplesCountProperty =
            RegisterProperty<Models.HMI.AddressInfo>(c => c.SamplesCount, RelationshipTypes.Child);

        /// <summary>
        ///     StartAddress 属性.
        /// </summary>
        public static readonly PropertyInfo<Models.HMI.AddressInfo> StartAddressProperty =
            RegisterProperty<Models.HMI.AddressInfo>(c => c.StartAddress);

        /// <summary>
        ///     DataType 属性.
        /// </summary>
        public static readonly PropertyInfo<DataType> DataTypeProperty =
            RegisterProperty<DataType>(c => c.DataType);

        /// <summary>
        ///     Comment 属性.
        /// </summary>
        public static readonly PropertyInfo<string> CommentProperty =
            RegisterProperty<string>(c => c.Comment);

        /// <summary>
        ///     IsUseDotMark 属性.
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseDotMarkProperty =
            RegisterProperty<bool>(c => c.IsUseDotMark);

        /// <summary>
        ///     DotColor 属性.
        /// </summary>
        public static readonly PropertyInfo<string> DotColorProperty =
            RegisterProperty<string>(c => c.DotColor);

        /// <summary>
        ///     DotSize 属性.
        /// </summary>
        public static readonly PropertyInfo<double> DotSizeProperty =
            RegisterProperty<double>(c => c.DotSize);

        /// <summary>
        ///     DotType 属性.
        /// </summary>
        public static readonly PropertyInfo<PointType> DotTypeProperty =
            RegisterProperty<PointType>(c => c.DotType);

        /// <summary>
        ///     IsUseLine 属性.
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseLineProperty =
            RegisterProperty<bool>(c => c.IsUseLine);

        /// <summary>
        ///     LineColor 属性.
        /// </summary>
        public static readonly PropertyInfo<string> LineColorProperty =
            RegisterProperty<string>(c => c.LineColor);

        /// <summary>
        ///     LineWidth 属性.
        /// </summary>
        public static readonly PropertyInfo<double> LineWidthProperty =
            RegisterProperty<double>(c => c.LineWidth);

        /// <summary>
        ///     LineDashStyle 属性.
        /// </summary>
        public static readonly PropertyInfo<DashStyleType> LineDashStyleProperty =
            RegisterProperty<DashStyleType>(c => c.LineDashStyle);

        /// <summary>
        ///     IsUseXProjection 属性.
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseXProjectionProperty =
            RegisterProperty<bool>(c => c.IsUseXProjection);

        /// <summary>
        ///     Minimum 属性.
        /// </summary>
        public static readonly PropertyInfo<Models.HMI.NumberInfo> MinimumProperty =
            RegisterProperty<Models.HMI.NumberInfo>(c => c.Minimum, RelationshipTypes.Child);

        /// <summary>
        ///     Maximum 属性.
        /// </summary>
        public static readonly PropertyInfo<Models.HMI.NumberInfo> MaximumProperty =
            RegisterProperty<Models.HMI.NumberInfo>(c => c.Maximum, RelationshipTypes.Child);

        /// <summary>
        /// 地址是否自动累加.
        /// </summary>
        public bool IsAutoAddress
        {
            // When this is true, ShiftStartAddress overwrites StartAddress using SamplesCount.
            // When it is false, ShiftStartAddress returns at once and StartAddress keeps whatever
            // was set on it.
            get { return GetProperty(IsAutoAddressProperty); }
            set { SetProperty(IsAutoAddressProperty, value); }
        }

        /// <summary>
        /// 通道Id.
        /// </summary>
        public int ChannelNumber
        {
            // AddNewCore in the collection sets this from the list count for new items;
            // Child_Fetch restores the stored value for loaded items.
            get { return GetProperty(ChannelNumberProperty); }
            set { SetProperty(ChannelNumberProperty, value); }
        }

        /// <summary>
        /// 采样点个数。
        /// </summary>
        public Models.HMI.AddressInfo SamplesCount
        {
            get { return GetProperty(SamplesCountProperty); }
            // This setter is private, so the object is replaced only in Child_Create and
            // Child_Fetch. Edits from outside change the AddressInfo itself, and OnChildChanged
            // reacts to changes of its Abbreviation.
            private set { SetProperty(SamplesCountProperty, value); }
        }

        /// <summary>
        /// 起始地址。
        /// </summary>
        public Models.HMI.AddressInfo StartAddress
        {
            get { return GetProperty(StartAddressProperty); }
            // The setter is public, but while IsAutoAddress is on, ShiftStartAddress replaces the
            // value on the next change of DataType, IsAutoAddress, SamplesCount or the
            // sample-count abbreviation.
            set { SetProperty(StartAddressProperty, value); }
        }

        /// <summary>
        /// 对应地址的数据类型。
        /// </summary>
        public DataType DataType
        {
            get { return GetProperty(DataTypeProperty); }
            // A normal set goes through PropertyHasChanged, which copies the type into both
            // addresses and both bound variables and then shifts the start address. Child_Fetch
            // sets it under BypassPropertyChecks, so that cascade does not run during a load.
            set { SetProperty(DataTypeProperty, value); }
        }

        /// <summary>
        /// 备注。
        /// </summary>
        public string Comment
        {
            get { return GetProperty(CommentProperty); }
            // AddCommentRules limits the comment to 128 characters. The rule reads Length, so it
            // expects the comment to hold a string.
            set { SetProperty(CommentProperty, value); }
        }

        /// <summary>
        /// 是否使用点标记。
        /// </summary>
        public bool IsUseDotMark
        {
            get { return GetProperty(IsUseDotMarkProperty); }
            set { SetProperty(IsUseDotMarkProperty, value); }
        }

        /// <summary>
        /// 点颜色。
        /// </summary>
        public string DotColor
        {
            get { return GetProperty(DotColorProperty); }
            set { SetProperty(DotColorProperty, value); }
        }

        /// <summary>
        /// 点大小。
        /// </summary>
        public double DotSize
        {
            // Child_Create sets 10 for this value and 1 for LineWidth; no rule limits either size.
            get { return GetProperty(DotSizeProperty); }
            set { SetProperty(DotSizeProperty, value); }
        }

        /// <summary>
        /// 点类型。
        /// </summary>
        public PointType DotType
        {
            get { return GetProperty(DotTypeProperty); }
            set { SetProperty(DotTypeProperty, value); }
        }

        /// <summary>
        /// 是否使用线。
        /// </summary>
        public bool IsUseLine
        {
            get { return GetProperty(IsUseLineProperty); }
            set { SetProperty(IsUseLineProperty, value); }
        }

        /// <summary>
        /// 线颜色。
        /// </summary>
        public string LineColor
        {
            get { return GetProperty(LineColorProperty); }
            set { SetProperty(LineColorProperty, value); }
        }

        /// <summary>
        /// 线宽度。
        /// </summary>
        public double LineWidth
        {
            get { return GetProperty(LineWidthProperty); }
            set { SetProperty(LineWidthProperty, value); }
        }

        /// <summary>
        /// 线虚线样式。
        /// </summary>
        public DashStyleType LineDashStyle
        {
            get { return GetProperty(LineDashStyleProperty); }
            set { SetProperty(LineDashStyleProperty, value); }
        }

        /// <summary>
        /// 是否显示X轴投影。
        /// </summary>
        public bool IsUseXProjection
        {
            get { return GetProperty(IsUseXProjectionProperty); }
            set { SetProperty(IsUseXProjectionProperty, value); }
        }

        /// <summary>
        /// 最小值.
        /// </summary>
        public Models.HMI.NumberInfo Minimum
        {
            get { return GetProperty(MinimumProperty); }
            // Minimum and Maximum are replaced only in Child_Create and Child_Fetch. Edits to
            // their contents arrive through OnChildChanged, which runs both bound rules again.
            private set { SetProperty(MinimumProperty, value); }
        }

        /// <summary>
        /// 最大值.
        /// </summary>
        public Models.HMI.NumberInfo Maximum
        {
            get { return GetProperty(MaximumProperty); }
            private set { SetProperty(MaximumProperty, value); }
        }

        #region IDataBlockChannelItemModel 成员

        /// <summary>
        /// The explicit interface members return the same child objects under their interface
        /// types, so a caller typed on IDataBlockChannelItemModel works on the live addresses and
        /// bounds.
        /// </summary>
        IWritableAddress IDataBlockChannelItemModel.SamplesCount
        {
            get { return SamplesCount; }
        }

        IWritableAddress IDataBlockChannelItemModel.StartAddress
        {
            get { return StartAddress; }
        }

        INumberModel IDataBlockChannelItemModel.Minimum
        {
            get { return Minimum; }
        }

        INumberModel IDataBlockChannelItemModel.Maximum
        {
            get { return Maximum; }
        }

        #endregion

        #region 创建

        /// <summary>
        ///  关联数据生成.
        /// </summary>
        protected override void Child_Create()
        {
            // Inside BypassPropertyChecks the setters do not raise PropertyHasChanged or run
            // rules. Assigning the defaults therefore does not start ShiftStartAddress or the
            // DataType cascade while StartAddress, Minimum and Maximum are still null.
            using (BypassPropertyChecks)
            {
                IsAutoAddress = true;
                SamplesCount = Models.HMI.AddressInfo.CreateAsChild();
                // The word count and data type of both addresses are hidden because their data
                // type comes from this item's DataType, which PropertyHasChanged and
                // ShiftStartAddress push into them.
                SamplesCount.WordCountIsVisible = false;
                SamplesCount.DataTypeIsVisible = false;
                StartAddress = Models.HMI.AddressInfo.CreateAsChild();
                StartAddress.WordCountIsVisible = false;
                StartAddress.DataTypeIsVisible = false;

                // The drawing defaults are blue dots of size 10 and a blue line of width 1.
                // Drawing the line is switched on; IsUseDotMark keeps its default.
                DotColor = "Blue";
                DotSize = 10;
                IsUseLine = true;
                LineColor = "Blue";
                LineWidth = 1;

                // Both bounds start as constants, 0 and 100, which pass the rule that the minimum
                // must be below the maximum. Their variable form hides its data type because it
                // follows DataType.
                Minimum = Models.HMI.NumberInfo.CreateAsChild();
                Minimum.Type = NumberType.Constant;
                Minimum.Variable.DataTypeIsVisible = false;
                Minimum.Constant = 0;
                Maximum = Models.HMI.NumberInfo.CreateAsChild();
                Maximum.Type = NumberType.Constant;
                Maximum.Constant = 100;
                Maximum.Variable.DataTypeIsVisible = false;
            }
            // DataType keeps its default here, and no start-address shift happens at creation, so
            // StartAddress stays as freshly created until a later change runs ShiftStartAddress.
            base.Child_Create();
        }

        #endregion

        #region 事件处理

        /// <summary>
        /// 数据加载完成事件处理。
        /// </summary>
        protected override void OnFetched()
        {
            base.OnFetched();
            // Child_Fetch loaded all values under BypassPropertyChecks, so none of the work in
            // PropertyHasChanged ran. The start address is recomputed first (only in auto mode),
            // and then every rule runs against the final values.
            ShiftStartAddress();
            BusinessRules.CheckRules();
        }

        /// <summary>
        /// 反序列化事件回调
        /// </summary>
        /// <param name="context"></param>
        protected override void OnDeserialized(StreamingContext context)
        {
            base.OnDeserialized(context);
            // The rules run again against the field values restored by deserialization.
            BusinessRules.CheckRules();
        }

        /// <summary>
        /// 子对象属性变化事件处理。
        /// </summary>
        /// <param name="e"></param>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            // Notifications that carry no child object or no property-change arguments are
            // ignored; only property changes of the children are handled.
            if (e.ChildObject == null || e.PropertyChangedArgs == null) return;

            // Abbreviation is the value the StartAddress rule tests, so a change to it is routed
            // to StartAddressProperty.
            if (e.ChildObject == StartAddress &&
                e.PropertyChangedArgs != null &&
                e.PropertyChangedArgs.PropertyName ==
                Models.HMI.AddressInfo.AbbreviationProperty.Name)
            {
                CheckRulesAndNotifyChanged(StartAddressProperty);
            }

            if (e.ChildObject == SamplesCount &&
                e.PropertyChangedArgs != null &&
                e.PropertyChangedArgs.PropertyName ==
                Models.HMI.AddressInfo.AbbreviationProperty.Name)
            {
                // A new sample-count abbreviation can move the derived start address. SamplesCount
                // is handled first, then ShiftStartAddress recomputes StartAddress (only in auto
                // mode), and StartAddress is handled last so its rule sees the new address.
                CheckRulesAndNotifyChanged(SamplesCountProperty);
                ShiftStartAddress();
                CheckRulesAndNotifyChanged(StartAddressProperty);
            }

            // Any property change on either bound is routed to both properties because each
            // bound's rule compares Minimum with Maximum. If only one side were handled, fixing
            // one bound could leave the other bound's error in place.
            if (e.ChildObject == Maximum || e.ChildObject == Minimum)
            {
                CheckRulesAndNotifyChanged(MinimumProperty);
                CheckRulesAndNotifyChanged(MaximumProperty);
            }
        }

        /// <summary>
        /// 重定位起始地址。
        /// </summary>
        private void ShiftStartAddress()
        {
            if (!IsAutoAddress) return;
            // GetNextAddress supplies a new AddressInfo that replaces StartAddress; the code below
            // then overwrites its MainAddress, DataType and DeviceId. This assignment goes through
            // PropertyHasChanged, which has no branch for StartAddressProperty, so the method does
            // not call itself again.
            StartAddress = SamplesCount.GetNextAddress(1);
            int channelCount = 1;
            // This is the word count of one sample-count value for this item's DataType at the
            // register's address width. It is 0 when RegInfo is null.
            int samplesCountWordCount = SamplesCount.RegInfo == null
                                            ? 0
                                            : Models.HMI.AddressInfo.GetWordCount(
                                                SamplesCount.RegInfo.AddressWidth,
                                                DataType);

            // The divisor follows the register's main addressing mode: 1 for Bit and Byte, 2 for
            // Word, 4 for DWord and 8 for QWord. Any other mode keeps the initial value of 1.
            if (SamplesCount.RegInfo != null)
            {
                switch (SamplesCount.RegInfo.MainAddressingMode)
                {
                    case AddressingModeType.Bit:
                        break;
                    case AddressingModeType.Byte:
                        channelCount = 1;
                        break;
                    case AddressingModeType.Word:
                        channelCount = 2;
                        break;
                    case AddressingModeType.DWord:
                        channelCount = 4;
                        break;
                    case AddressingModeType.QWord:
                        channelCount = 8;
                        break;
                }
            }

            // When the register gives no word count, SamplesCount.WordCount is used instead, and 1
            // when that is also 0, so the offset is never computed from a zero size.
            var wordCount = samplesCountWordCount == 0
                                ? SamplesCount.WordCount == 0 ? 1 : SamplesCount.WordCount
                                : samplesCountWordCount;

            // The offset is wordCount*2 divided by the divisor, in integer arithmetic. For a
            // sample count at 100: a Word register with a word count of 2 gives (2*2)/2 = 2, so
            // the start is 102. A Byte register with the same count gives 4, so the start is 104.
            // No register info and WordCount 0 gives wordCount 1, divisor 1 and offset 2, so the
            // start is 102.
            StartAddress.MainAddress = SamplesCount.MainAddress +
                                       Convert.ToUInt32((wordCount*2)/channelCount);
            StartAddress.DataType = DataType;
            // The start address is placed on the same device as the sample-count address.
            StartAddress.DeviceId = SamplesCount.DeviceId;
            // This is called last, after the main address, data type and device of the start
            // address are in place.
            StartAddress.GetRegAbbreviation(0);
        }

        /// <summary>
        /// 属性变化事件处理。
        /// </summary>
        /// <param name="property"></param>
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            // A new DataType is pushed into both addresses and both bound variables so they agree
            // with the channel. The start address is then recomputed because its offset depends on
            // the word count of the type.
            if (property == DataTypeProperty)
            {
                SamplesCount.DataType = DataType;
                StartAddress.DataType = DataType;
                Minimum.Variable.DataType = DataType;
                Maximum.Variable.DataType = DataType;
                ShiftStartAddress();
            }
            // Turning auto address on, or replacing SamplesCount, recomputes the start address and
            // checks its rules so any error reflects the new address. Turning auto address off
            // leaves the current start address in place as the manual value.
            if (property == IsAutoAddressProperty || property == SamplesCountProperty)
            {
                if (IsAutoAddress)
                {
                    ShiftStartAddress();
                    BusinessRules.CheckRules(StartAddressProperty);
                }
            }
            base.PropertyHasChanged(property);
        }

        #endregion

        #region 验证规则

        /// <summary>
        ///     添加属性校验规则.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            AddSamplesCountRules();
            // A Dependency rule reruns the rules of the second property whenever the first one
            // changes. Here IsAutoAddress reruns StartAddress, Maximum reruns Minimum and Minimum
            // reruns Maximum, because each bound's rule reads the other bound.
            BusinessRules.AddRule(new Dependency(IsAutoAddressProperty, StartAddressProperty));
            AddStartAddressRules();
            BusinessRules.AddRule(new Dependency(MaximumProperty, MinimumProperty));
            AddMinimumRules();
            BusinessRules.AddRule(new Dependency(MinimumProperty, MaximumProperty));
            AddMaximumRules();
            AddCommentRules();
        }

        /// <summary>
        /// 添加采样点个数绑定规则。
        /// </summary>
        private void AddSamplesCountRules()
        {
            var rule =
                new Lambda(SamplesCountProperty,
                    t =>
                    {
                        var target = (DataBlockChannelItemInfo)t.Target;
                        if (target.SamplesCount != null)
                        {
                            // An empty abbreviation is an error and stops the check, so the limit
                            // test below runs only for an address that has an abbreviation. A null
                            // SamplesCount passes.
                            if (string.IsNullOrEmpty(target.SamplesCount.Abbreviation))
                            {
                                t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.DataBlockPart.DataBlockChannelView.AddressNull}"));
                                return;
                            }
                            // This limit applies only in auto mode. ushort.MaxValue - 1 is 65534,
                            // so a MainAddress of 65534 passes and 65535 fails.
                            if (target.IsAutoAddress &&
                                target.SamplesCount.MainAddress > ushort.MaxValue - 1)
                            {
                                t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.DataBlockPart.DataBlockChannelView.SampleCountAddressLimit}"));
                            }
                        }
                    });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// 添加开始地址绑定规则。
        /// </summary>
        private void AddStartAddressRules()
        {
            var rule =
                new Lambda(StartAddressProperty,
                    t =>
                    {
                        var target = (DataBlockChannelItemInfo)t.Target;
                        // A null StartAddress passes; only an existing address with an empty
                        // abbreviation fails. Auto-derived addresses are checked in the same way.
                        if (target.StartAddress != null &&
                            string.IsNullOrEmpty(target.StartAddress.Abbreviation))
                        {
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.DataBlockPart.DataBlockChannelView.AddressNull}"));
                        }
                    });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// 添加备注绑定规则。
        /// </summary>
        private void AddCommentRules()
        {
            var rule = new Lambda(CommentProperty,
                t =>
                {
                    // More than 128 characters is an error; exactly 128 passes.
                    if (((DataBlockChannelItemInfo)t.Target).Comment.Length > 128)
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.DataBlockPart.DataBlockChannelView.NoteCountLess128}"));
                    }
                });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// 添加最小值绑定规则。
        /// </summary>
        private void AddMinimumRules()
        {
            var rule = new Lambda(MinimumProperty,
                t =>
                {
                    var target = (DataBlockChannelItemInfo)t.Target;
                    // The bounds are compared only when both are constants, so the rule passes if
                    // either one is bound to a variable. Minimum 0 with maximum 100 passes, while
                    // 100 with 100 fails because equal bounds count as an error.
                    if (target.Maximum != null
                        && target.Minimum.Type == NumberType.Constant
                        && target.Maximum.Type == NumberType.Constant
                        && target.Minimum.Constant >= target.Maximum.Constant)
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.DataBlockPart.DataBlockChannelView.Min_Max}"));
                    }
                });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// 添加最大值绑定规则。
        /// </summary>
        private void AddMaximumRules()
        {
            var rule = new Lambda(MaximumProperty,
                t =>
                {
                    var target = (DataBlockChannelItemInfo)t.Target;
                    // This is the same test as the Minimum rule, attached to MaximumProperty so
                    // that the error shows on both bounds.
                    if (target.Maximum != null
                        && target.Minimum.Type == NumberType.Constant
                        && target.Maximum.Type == NumberType.Constant
                        && target.Minimum.Constant >= target.Maximum.Constant)
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.DataBlockPart.DataBlockChannelView.Min_Max}"));
                    }
                });
            BusinessRules.AddRule(rule);
        }


        #endregion

        #region 引用关系管理

        /// <summary>
        ///     初始化引用关系(覆盖了所有引用关系，必须重写加上父类所有引用关系).
        /// </summary>
        /// <param name="referenceRelations">引用关系集合适配器</param>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations) {
            // The base relations come first; then both addresses are added as Address references,
            // the sample-count address and the derived start address each on its own property.
            base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(SamplesCountProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(StartAddressProperty, ReferenceTypes.Address));
        }

        /// <summary>
        ///     重写引用时处理.
        /// </summary>
        /// <param name="projectContext">关联上下文实例</param>
        protected override void OnReferenced(FenviDor.Hmi.Project.IHmiProject projectContext)
        {
            base.OnReferenced(projectContext);
            // After the base has handled the project reference, every rule runs again;
            // OnUnReferenced does the same after the reference is removed.
            BusinessRules.CheckRules();
        }

        /// <summary>
        ///     重写反引用时处理.
        /// </summary>
        protected override void OnUnReferenced()
        {
            base.OnUnReferenced();
            BusinessRules.CheckRules();
        }

        #endregion

        #region 数据访问埠

        /// <summary>
        /// 加载数据块通道项。
        /// </summary>
        /// <param name="dataBlockChannelItemInfoDto">数据块通道项数据传输对象。</param>
        /// <returns></returns>
        public static DataBlockChannelItemInfo FetchAsChild(DataBlockChannelItemInfoDto dataBlockChannelItemInfoDto)
        {
            // DataPortal.FetchChild creates the object and calls the private Child_Fetch with this
            // DTO.
            return DataPortal.FetchChild<DataBlockChannelItemInfo>(dataBlockChannelItemInfoDto);
        }

        /// <summary>
        /// 加载给定数据至数据块通道项对象。
        /// </summary>
        /// <param name="dataBlockChannelItemInfoDto"></param>
        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(DataBlockChannelItemInfoDto dataBlockChannelItemInfoDto)
        {
            // A null DTO throws. A null nested DTO (SamplesCount, StartAddress, Minimum or
            // Maximum) only leaves that property unassigned.
            if (dataBlockChannelItemInfoDto == null) throw new ArgumentNullException("dataBlockChannelItemInfoDto");
            // Values are loaded under BypassPropertyChecks, so no rules and no PropertyHasChanged
            // run for each property. OnFetched at the end does the start-address shift and the
            // rule check once.
            using (BypassPropertyChecks)
            {
                IsAutoAddress = dataBlockChannelItemInfoDto.IsAutoAddress;
                ChannelNumber = dataBlockChannelItemInfoDto.ChannelNumber;
                if (dataBlockChannelItemInfoDto.SamplesCount != null)
                {
                    SamplesCount = Models.HMI.AddressInfo.FetchAsChild(dataBlockChannelItemInfoDto.SamplesCount);
                }
                if (dataBlockChannelItemInfoDto.StartAddress != null)
                {
                    StartAddress = Models.HMI.AddressInfo.FetchAsChild(dataBlockChannelItemInfoDto.StartAddress);
                }
                // DataType, DotType and LineDashStyle are converted from their DTO form with
                // FromDto; Save converts them back with ToDto.
                DataType = dataBlockChannelItemInfoDto.DataType.FromDto();
                Comment = dataBlockChannelItemInfoDto.Comment;
                IsUseDotMark = dataBlockChannelItemInfoDto.IsUseDotMark;
                DotColor = dataBlockChannelItemInfoDto.DotColor;
                DotSize = dataBlockChannelItemInfoDto.DotSize;
                DotType = dataBlockChannelItemInfoDto.DotType.FromDto();
                IsUseLine = dataBlockChannelItemInfoDto.IsUseLine;
                LineColor = dataBlockChannelItemInfoDto.LineColor;
                LineWidth = dataBlockChannelItemInfoDto.LineWidth;
                LineDashStyle = dataBlockChannelItemInfoDto.LineDashStyle.FromDto();
                IsUseXProjection = dataBlockChannelItemInfoDto.IsUseXProjection;
                if (dataBlockChannelItemInfoDto.Minimum != null)
                {
                    Minimum = Models.HMI.NumberInfo.FetchAsChild(dataBlockChannelItemInfoDto.Minimum);
                }
                if (dataBlockChannelItemInfoDto.Maximum != null)
                {
                    Maximum = Models.HMI.NumberInfo.FetchAsChild(dataBlockChannelItemInfoDto.Maximum);
                }
            }
            OnFetched();
        }

        /// <summary>
        /// 保存数据块通道项。
        /// </summary>
        /// <param name="dataBlockChannelItemInfoDto"></param>
        public void Save(DataBlockChannelItemInfoDto dataBlockChannelItemInfoDto)
        {
            // Save writes into the DTO the caller passes in and throws when it is null.
            if (dataBlockChannelItemInfoDto == null) throw new ArgumentNullException("dataBlockChannelItemInfoDto");
            dataBlockChannelItemInfoDto.IsAutoAddress = IsAutoAddress;
            dataBlockChannelItemInfoDto.ChannelNumber = ChannelNumber;
            if (SamplesCount != null)
            {
                // A nested DTO is created only when it is missing, so an existing nested object is
                // reused and overwritten. When the child property itself is null, the nested value
                // in the DTO is left as it was.
                if(dataBlockChannelItemInfoDto.SamplesCount == null)
                {
                    dataBlockChannelItemInfoDto.SamplesCount = new Models.HMI.AddressInfoDto();
                }
                SamplesCount.Save(dataBlockChannelItemInfoDto.SamplesCount);
            }
            if (StartAddress != null)
            {
                if (dataBlockChannelItemInfoDto.StartAddress == null)
                {
                    dataBlockChannelItemInfoDto.StartAddress = new Models.HMI.AddressInfoDto();
                }
                StartAddress.Save(dataBlockChannelItemInfoDto.StartAddress);
            }
            dataBlockChannelItemInfoDto.DataType = DataType.ToDto();
            dataBlockChannelItemInfoDto.Comment = Comment;
            dataBlockChannelItemInfoDto.IsUseDotMark = IsUseDotMark;
            dataBlockChannelItemInfoDto.DotColor = DotColor;
            dataBlockChannelItemInfoDto.DotSize = DotSize;
            dataBlockChannelItemInfoDto.DotType = DotType.ToDto();
            dataBlockChannelItemInfoDto.IsUseLine = IsUseLine;
            dataBlockChannelItemInfoDto.LineColor = LineColor;
            dataBlockChannelItemInfoDto.LineWidth = LineWidth;
            dataBlockChannelItemInfoDto.LineDashStyle = LineDashStyle.ToDto();
            dataBlockChannelItemInfoDto.IsUseXProjection = IsUseXProjection;
            if (Minimum != null)
            {
                if (dataBlockChannelItemInfoDto.Minimum == null)
                {
                    dataBlockChannelItemInfoDto.Minimum = new Models.HMI.NumberInfoDto();
                }
                Minimum.Save(dataBlockChannelItemInfoDto.Minimum);
            }
            if (Maximum != null)
            {
                if (dataBlockChannelItemInfoDto.Maximum == null)
                {
                    dataBlockChannelItemInfoDto.Maximum = new Models.HMI.NumberInfoDto();
                }
                Maximum.Save(dataBlockChannelItemInfoDto.Maximum);
            }
        }
        #endregion
    }
}
