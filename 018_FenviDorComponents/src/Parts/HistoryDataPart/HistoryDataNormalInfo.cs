/*
 * Holds the settings of a history data table part as a CSLA child business object: the data sample
 * it reads, the pause address, fonts, date and time formats, the column collection and the browse
 * mode. Child_Fetch loads it from a HistoryDataNormalInfoDto, first upgrading older DTOs in place
 * one version step at a time, and Save writes it back stamped as version 9. While the object
 * lives, PropertyHasChanged and OnChildChanged keep derived values in step. The hidden-column
 * address's word count follows the number of enabled columns, and turning on full Unicode clears
 * the GB high/low exchange flag. Business rules check the data source, the column digits and
 * channel count, and the pause address; the first two report errors only once the object is
 * referenced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Csla.Security;
using Torvoto.Annotations;
using Torvoto.Core;
using FenviDor.Components.Common.BrowseMode;
using FenviDor.Components.Parts.HistoryDataPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Components.Parts.Recipe.Normal;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Components.Common.BrowserMode;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Reference;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.HistoryDataPart
{
    /// <summary>
    /// <para>@description 历史数据——HistoryDataInfo的隔离层数据载体</para>
    /// </summary>
    [Serializable]
    public class HistoryDataNormalInfo:XmlModelBase<HistoryDataNormalInfo>, IHistoryDataNormalModel
    {
        #region PropertyInfo

        /// <summary>
        /// 数据采样名
        /// </summary>
        public static readonly PropertyInfo<Guid> DataSourceIdProperty = RegisterProperty<Guid>(c => c.DataSourceId);

        /// <summary>
        /// 是否使用滚动条
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseScrollBarProperty = RegisterProperty<bool>(c => c.IsUseScrollBar);

        /// <summary>
        /// 滚动条宽度
        /// </summary>
        public static readonly PropertyInfo<int> ScrollBarWidthProperty = RegisterProperty<int>(c => c.ScrollBarWidth);

        /// <summary>
        /// 是否使用区间显示
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseDelimitScreenProperty = RegisterProperty<bool>(c => c.IsUseDelimitScreen);

        /// <summary>
        /// 暂停查询采集地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> PauseAddressProperty =
            RegisterProperty<AddressInfo>(c => c.PauseAddress,RelationshipTypes.Child);

        /// <summary>
        /// 当前表格显示内容是否实时刷新
        /// </summary>
        public static readonly PropertyInfo<bool> IsRefreshProperty = RegisterProperty<bool>(c => c.IsRefresh, RelationshipTypes.Child);

        /// <summary>
        /// 当前显示的语言
        /// </summary>
        public static readonly PropertyInfo<int> DisplayLanguageProperty = RegisterProperty<int>(c => c.DisplayLanguage);

        /// <summary>
        /// 是否使用标题
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseDisplayTitleProperty = RegisterProperty<bool>(c => c.IsUseDisplayTitle);

        /// <summary>
        /// 是否使用标签
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseLableProperty = RegisterProperty<bool>(c => c.IsUseLable);

        /// <summary>
        /// 是否适应字体
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseFontFitProperty = RegisterProperty<bool>(c => c.IsUseFontFit);

        /// <summary>
        /// 标题字体集合
        /// </summary>
        public static readonly PropertyInfo<LocalizedFontCollection> TitleFontCollectionProperty = RegisterProperty<LocalizedFontCollection>(c => c.TitleFontCollection);

        /// <summary>
        /// 表格字体集合
        /// </summary>
        public static readonly PropertyInfo<LocalizedFontCollection> TableFontCollectionProperty = RegisterProperty<LocalizedFontCollection>(c => c.TableFontCollection);

        /// <summary>
        /// 历史数据排序顺序
        /// </summary>
        public static readonly PropertyInfo<HistoryDataSortOrder> HistoryDataSortOrderProperty = RegisterProperty<HistoryDataSortOrder>(c => c.HistoryDataSortOrder);

        /// <summary>
        /// 历史数据显示表格属性集合
        /// </summary>
        public static readonly PropertyInfo<HistoryDataTableCollection> TableCollectionProperty = RegisterProperty<HistoryDataTableCollection>(c => c.HistoryDataTableCollection);

        /// <summary>
        /// 日期显示方式
        /// </summary>
        public static readonly PropertyInfo<HistoryDataDateFormat> HistoryDataDateFormatProperty = RegisterProperty<HistoryDataDateFormat>(c => c.HistoryDataDateFormat);

        /// <summary>
        /// 日期时间分隔符
        /// </summary>
        public static readonly PropertyInfo<HistoryDataDateTimeSplit> HistoryDataDateTimeSplitProperty = RegisterProperty<HistoryDataDateTimeSplit>(c => c.HistoryDataDateTimeSplit);

        /// <summary>
        /// 时间显示方式
        /// </summary>
        public static readonly PropertyInfo<HistoryDataTimeFormat> HistoryDataTimeFormatProperty = RegisterProperty<HistoryDataTimeFormat>(c => c.HistoryDataTimeFormat);

        /// <summary>
        /// 是否显示四位数的年份
        /// </summary>
        public static readonly PropertyInfo<bool> DisplayFourDigitYearProperty = RegisterProperty<bool>(c => c.DisplayFourDigitYear);

        /// <summary>
        /// 行间距
        /// </summary>
        public static readonly PropertyInfo<int> RowSpaceProperty = RegisterProperty<int>(c => c.RowSpace);

        /// <summary>
        /// 列间距
        /// </summary>
        public static readonly PropertyInfo<int> ColumnSpaceProperty = RegisterProperty<int>(c => c.ColumnSpace);

        /// <summary>
        /// 是否为完整Unicode字符
        /// </summary>
        public static readonly PropertyInfo<bool> IsUnicodeProperty = RegisterProperty<bool>(c => c.IsUnicode);

        /// <summary>
        /// 是否实时高低位转换
        /// </summary>
        public static readonly PropertyInfo<bool> IsHighLowChangeProperty = RegisterProperty<bool>(c => c.IsHighLowChange);
        
        /// <summary>
        /// 是否使用指定浏览地址
        /// </summary>
        public static readonly PropertyInfo<bool> UseBrowserRegProperty = RegisterProperty<bool>(c => c.UseBrowserReg);
        
        /// <summary>
        /// 指定浏览地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> BrowserAddressProperty = RegisterProperty<AddressInfo>(c => c.BrowserAddress, RelationshipTypes.Child);

        /// <summary>
        /// 是否使用隐藏列地址
        /// </summary>
        public static readonly PropertyInfo<bool> UseHiddenRegProperty = RegisterProperty<bool>(c => c.UseHiddenReg);
        
        /// <summary>
        /// 指定浏览地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> ColumnHiddenAddressProperty = RegisterProperty<AddressInfo>(c => c.ColumnHiddenAddress, RelationshipTypes.Child);

        /// <summary>
        /// 自动恢复时间
        /// </summary>
        public static readonly PropertyInfo<int> AutoRecoverTimeProperty = RegisterProperty<int>(c => c.AutoRecoverTime);

        /// <summary>
        /// 使用间距
        /// </summary>
        public static readonly PropertyInfo<bool> UseCommonWidthProperty = RegisterProperty<bool>(c => c.UseCommonWidth);

        /// <summary>
        /// 国标是否高低位互换
        /// </summary>
        public static readonly PropertyInfo<bool> IsGbExchangedHighAndLowBitProperty = RegisterProperty<bool>(c => c.IsGbExchangedHighAndLowBit);
        
       /// <summary>
        /// 翻页
        /// </summary>
        public static readonly PropertyInfo<BrowseModeData> BrowseModeProperty = RegisterProperty<BrowseModeData>(c => c.BrowseMode);

        #endregion

        #region ConstructInfo

        /// <summary>
        /// Private, so instances come only through the data portal: CreateAsChild leads to
        /// Child_Create for defaults, and FetchAsChild leads to Child_Fetch to load a DTO.
        /// </summary>
        private HistoryDataNormalInfo()
        {
        }

        #region 是否使用显示的使用基地址有效项占的字数

        /// <summary>
        /// Sets the word count of BrowseMode's hidden-column address to the number of enabled
        /// columns divided by 16, rounded up. It is called when DataSourceId changes, when the
        /// hidden address itself changes and when a column's IsUse flips, so the address tracks the
        /// enabled columns.
        /// </summary>
        public void ShiftHistoryAddressWordCount()
        {
            // Does nothing when there is no open project, no hidden address, the hidden-column
            // register is turned off or there is no column collection; OccupiedWord then keeps its
            // previous value.
            if (HmiServices.ProjectService.CurrentProject == null ||BrowseMode.HiddenAddress == null || !BrowseMode.UseHiddenReg || HistoryDataTableCollection == null)
            {
                return;
            }
            // 取得当前显示地址项
            int useCount = HistoryDataTableCollection.Count(p => p.IsUse);
            // Ceiling division: 16 enabled columns give 1 word, 17 give 17 / 16 + 1 = 2, 32 give 2
            // and no enabled columns give 0.
            BrowseMode.HiddenAddress.OccupiedWord = useCount % 16 == 0 ? useCount / 16 : useCount / 16 + 1;
        }

        #endregion

        /// <summary>
        /// 创建一个HistoryDataNormalInfo的子节点实例
        /// </summary>
        /// <returns>HistoryDataNormalInfo子节点</returns>
        public static HistoryDataNormalInfo CreateAsChild()
        {
            // Goes through the data portal, which calls the overridden Child_Create below to fill
            // in the defaults.
            return DataPortal.CreateChild<HistoryDataNormalInfo>();
        }

        /// <summary>
        /// @description ：属性发生变化时处理
        /// </summary>
        /// <param name="propertyInfo">属性名称</param>
        protected override void PropertyHasChanged(IPropertyInfo propertyInfo)
        {
            // A new data source recomputes the hidden address word count, subject to the guards in
            // ShiftHistoryAddressWordCount.
            if (propertyInfo == DataSourceIdProperty)
            {
                ShiftHistoryAddressWordCount();
            }
            // Full Unicode and the GB high/low exchange are kept exclusive. Turning Unicode on
            // clears the exchange flag, while turning it off leaves the flag false until it is set
            // again.
            if(propertyInfo == IsUnicodeProperty)
            {
                // 如果使用完整Unicode，那么高低位交换无效
                if (IsUnicode)
                {
                    // This assignment goes through SetProperty, so it re-enters this method for
                    // IsGbExchangedHighAndLowBitProperty, which matches neither branch.
                    IsGbExchangedHighAndLowBit = false;
                }
            }
            // The base call comes last, so the rule checks and change notification for this
            // property run after the adjustments above.
            base.PropertyHasChanged(propertyInfo);
        }

        /// <summary>
        /// @description ：子节点属性发生变化时处理
        /// </summary>
        /// <param name="e">事件参数</param>
        protected override void OnChildChanged(Csla.Core.ChildChangedEventArgs e)
        {
            // Ignores events without a child object or without property-change arguments, such as
            // column additions or removals in the collection; those only reach the base call.
            if (e.ChildObject != null && e.PropertyChangedArgs != null)
            {
                // Any property change on the hidden-column address recomputes its word count, so a
                // value edited there is replaced by the derived one whenever the guards pass.
                if (e.ChildObject == BrowseMode?.HiddenAddress)
                {
                    ShiftHistoryAddressWordCount();
                }
                
                if (e.ChildObject == PauseAddress)
                {
                    // An empty property name means all properties changed, so it is treated like
                    // an abbreviation change.
                    if (e.PropertyChangedArgs.PropertyName == AddressInfo.AbbreviationProperty.Name ||
                        e.PropertyChangedArgs.PropertyName == string.Empty)
                    {
                        // Re-raising the change for PauseAddressProperty re-runs the
                        // empty-abbreviation rule, which is attached to this property and not to
                        // the child.
                        PropertyHasChanged(PauseAddressProperty);
                    }
                }
                if (e.ChildObject is HistoryDataTableInfo)
                {
                    // A flip of a column's IsUse changes the enabled-column count, so the word
                    // count is recomputed; other column edits leave it alone.
                    if (e.PropertyChangedArgs.PropertyName == HistoryDataTableInfo.IsUseProperty.Name)
                    {
                        ShiftHistoryAddressWordCount();
                    }
                }
            }
          
           
            // Passes every event on so it keeps travelling up the object graph, including the ones
            // handled above.
            base.OnChildChanged(e);
        }

        /// <summary>
        /// 初始化引用关系
        /// </summary>
        /// <param name="referenceRelations">引用关系列表</param>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            // Base relations are added first; the entries below say which properties hold
            // references and which ones depend on display flags.
            base.InitializeReferenceRelations(referenceRelations);

            // DataSourceId points at a data sample and PauseAddress at a device address.
            referenceRelations.Add(new ReferenceRelationInfo(DataSourceIdProperty, ReferenceTypes.DataSample));
            referenceRelations.Add(new ReferenceRelationInfo(PauseAddressProperty, ReferenceTypes.Address));


            // 使用标题的时候，标题字体集合需要有效
            referenceRelations.Add(new ReferenceRelationInfo(TitleFontCollectionProperty, IsUseDisplayTitleProperty));
            // 表格字体集合是否有效取决于是否使用标题和是否适应字体
            referenceRelations.Add(
                new ReferenceRelationInfo(TableFontCollectionProperty,
                    new[]
                    {
                        IsUseDisplayTitleProperty,
                        IsUseFontFitProperty,
                    }));
        }

        /// <summary>
        /// Reports whether a property's value currently applies. Both reference properties always
        /// count, the two font collections follow the display flags, and anything else goes to the
        /// base.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == DataSourceIdProperty)
            {
                return true;
            }
            if (property == PauseAddressProperty)
            {
                return true;
            }
            if(property == TableFontCollectionProperty)
            {
                // Equivalent to not (title on and font fit on). With both on, the table font is
                // ignored; in the other three combinations it applies.
                return (IsUseDisplayTitle && !IsUseFontFit) || (!IsUseDisplayTitle);
            }
            if (property == TitleFontCollectionProperty)
            {
                // The title font only matters while the title is shown, matching the relation
                // registered above.
                return IsUseDisplayTitle;
            }

            return base.IsPropertyEffective(property);
        }

        /// <summary>
        /// @description :依据历史数据创建一个隔离层数据载体的子节点
        /// </summary>
        /// <param name="historyDataNormalInfoDto">历史数据_LibHistoryDataNormalInfoDto:历史数据传输载体</param>
        /// <returns>HistoryDataNormalInfo:HistoryDataNormalInfo隔离层数据载体</returns>
        public static HistoryDataNormalInfo FetchAsChild(HistoryDataNormalInfoDto historyDataNormalInfoDto)
        {
            // Loads a child through the data portal, which calls Child_Fetch with this DTO; that
            // method may change the DTO while upgrading it.
            return DataPortal.FetchChild<HistoryDataNormalInfo>(historyDataNormalInfoDto);
        }

        /// <summary>
        /// 读取节点
        /// </summary>
        /// <param name="historyDataNormalInfoDto">历史数据_LibHistoryDataNormalInfoDto:历史数据传输载体</param>
        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(HistoryDataNormalInfoDto historyDataNormalInfoDto)
        {
            // Each version check below upgrades the DTO in place, in ascending order, before any
            // value is copied. Later steps rely on earlier ones: the version 4 word count is
            // written into ColumnHiddenAddress before the version 8 step folds that address into
            // BrowseMode.
            if (historyDataNormalInfoDto == null)
            {
                // A null DTO fails before any upgrade is applied.
                throw new ArgumentNullException("historyDataNormalInfoDto");
            }

            // 兼容历史版本
            if (historyDataNormalInfoDto.Version < 1)
            {
                // DTOs below version 1 had no browse register, so it is turned off and given a
                // default word address.
                historyDataNormalInfoDto.UseBrowserReg = false;
                historyDataNormalInfoDto.BrowserAddress = AddressInfoDto.GetWordAddress();
            }
            if (historyDataNormalInfoDto.Version < 2)
            {
                // Below version 2 there was no hidden-column register; it gets the same defaults
                // as the browse register.
                historyDataNormalInfoDto.UseHiddenReg = false;
                historyDataNormalInfoDto.ColumnHiddenAddress = AddressInfoDto.GetWordAddress();
            }
            if (historyDataNormalInfoDto.Version < 3)
            {
                // Version 3 added live refresh and the auto-recover time, which start off and at
                // 15, the same values Child_Create uses.
                historyDataNormalInfoDto.IsRefresh = false;
                historyDataNormalInfoDto.AutoRecoverTime = 15;
            }
            if(historyDataNormalInfoDto.Version <4)
            {
                // Version 4 recomputes the hidden-column address's word count; with no open
                // project or the register off, the stored count is kept.
                FsServiceContainer serviceContainer = HmiServices.ProjectService.CurrentProject?.Services;
                // 使用翻转
                if (historyDataNormalInfoDto.UseHiddenReg && serviceContainer != null)
                {
                    var registerAddress = historyDataNormalInfoDto.ColumnHiddenAddress ;
                    if (registerAddress != null)
                    {
                        IWritableAddress address;
                        // A plain address is wrapped in a temporary AddressInfo, and a label
                        // address is resolved through the project's label service, so the register
                        // width can be looked up either way.
                        if (!registerAddress.IsLabelAddress)
                        {
                            var addressInfo = AddressInfo.FetchAsChild(registerAddress);
                            address = addressInfo;
                        }
                        else
                        {
                            
                            // First needs a label whose Id equals AddressLabelId; if none matches,
                            // it throws.
                            address = serviceContainer.AddressLabelService.Labels.First(
                                   t => t.Id == registerAddress.AddressLabelId).Address;
                        }

                        // The divisor is 16 for a word-width register and 32 for any other width.
                        int occupiedWidth = AddressHelper.GetRegister(address, serviceContainer.DeviceService).AddressWidth == AddressWidthType.Word ? 16 : 32; 

                        // 历史版本中可能会存在浏览地址不是16bit的 要计算实际占用的字数
                        int wordCount = historyDataNormalInfoDto.HistoryDataTableCollection.Count % occupiedWidth == 0
                            ? historyDataNormalInfoDto.HistoryDataTableCollection.Count / occupiedWidth
                            : historyDataNormalInfoDto.HistoryDataTableCollection.Count / occupiedWidth + 1;
                        // Ceiling of all columns, enabled or not, over the divisor. For example,
                        // 20 columns give 2 for a word register and 20 / 32 + 1 = 1 otherwise. The
                        // result goes back into the DTO's address.
                        registerAddress.WordCount = wordCount;
                    }
                }
            }
            if(historyDataNormalInfoDto.Version <5)
            {
                // Version 5 added the common-width option, which is off for older data.
                historyDataNormalInfoDto.UseCommonWidth = false;
            }
            if(historyDataNormalInfoDto.Version <6 )
            {
                // Version 6 added EachPipeNum. It is copied from the data sample, or set to 1 when
                // there is no open project or the sample is not found.
                if (HmiServices.ProjectService.CurrentProject != null)
                {
                    // DataSourceId is read from the DTO, because the assignment below has not
                    // run yet.
                    var findModel = HmiServices.ProjectService.CurrentProject.Services.DataSampleService
                        .GetDataSampleInfoByDataSampleId(historyDataNormalInfoDto.DataSourceId);
                    if (findModel != null)
                    {
                        // UseSerialAddress picks whether the serial channel configuration or the
                        // non-serial block supplies the value.
                        historyDataNormalInfoDto.EachPipeNum =
                            findModel.PropertyInfo.UseSerialAddress
                                ? findModel.ChannelConfigInfo.EachPipeNum
                                : findModel.NonSerialInfo.EachPipeNum;
                    }
                    else
                    {
                        historyDataNormalInfoDto.EachPipeNum = 1;
                    }
                }
                else
                {
                    historyDataNormalInfoDto.EachPipeNum = 1;
                }
            }

            if (historyDataNormalInfoDto.Version < 7)
            {
                // Version 7 added the GB high/low exchange flag, which is off for older data.
                historyDataNormalInfoDto.IsGbExchangedHighAndLowBit = false;
            }
            if (historyDataNormalInfoDto.Version < 8)
            {
              // Version 8 moved the scroll bar, delimit-screen, browse and hidden-column settings
              // into one BrowseMode DTO, built from the DTO's separate fields; the steps above
              // have already filled those fields in for older data.
              historyDataNormalInfoDto.BrowseMode = FenviDor.Hmi.Models.Components.Parts.HistoryDataPart.BrowseModeDtoExtension.GetBrowseModeData(
                  historyDataNormalInfoDto.IsUseScrollBar, historyDataNormalInfoDto.ScrollBarWidth,historyDataNormalInfoDto.IsUseDelimitScreen,
                  historyDataNormalInfoDto.UseBrowserReg,historyDataNormalInfoDto.BrowserAddress,
                  historyDataNormalInfoDto.UseHiddenReg,historyDataNormalInfoDto.ColumnHiddenAddress,false);
            }
            // EachPipeNum is a plain auto-property, not a registered CSLA property, so it is set
            // outside the bypass block and takes no part in rules or CSLA change tracking.
            EachPipeNum = historyDataNormalInfoDto.EachPipeNum;
            // Inside this block SetProperty skips authorization and rule checks and does not call
            // PropertyHasChanged, so loaded values are kept as stored. For example, IsUnicode true
            // does not clear IsGbExchangedHighAndLowBit here.
            using (BypassPropertyChecks)
            {
                DataSourceId = historyDataNormalInfoDto.DataSourceId;

                // A stored pause address is loaded as a child; without one, a new bit address is
                // created, as in Child_Create.
                if (historyDataNormalInfoDto.PauseAddress != null)
                {
                    PauseAddress = AddressInfo.FetchAsChild(historyDataNormalInfoDto.PauseAddress);
                }
                else
                {
                    PauseAddress = AddressInfo.CreateAsChild();
                    PauseAddress.AddressType = AddressType.Bit;
                }
                
                
                DisplayLanguage = historyDataNormalInfoDto.DisplayLanguage;
                IsUseDisplayTitle = historyDataNormalInfoDto.IsUseDisplayTitle;
                IsUseLable = historyDataNormalInfoDto.IsUseLable;
                IsUseFontFit = historyDataNormalInfoDto.IsUseFontFit;
                // The font collections stay null when the DTO has none, and Save then writes
                // nothing for them.
                if (historyDataNormalInfoDto.TitleFontCollection != null)
                {
                    TitleFontCollection = LocalizedFontCollection.FetchAsChild(historyDataNormalInfoDto.TitleFontCollection);
                }
                if (historyDataNormalInfoDto.TableFontCollection != null)
                {
                    TableFontCollection = LocalizedFontCollection.FetchAsChild(historyDataNormalInfoDto.TableFontCollection);
                }
                // FromDto maps the DTO enums onto the model enums here and for the date and time
                // formats below; Save uses ToDto for the reverse.
                HistoryDataSortOrder = historyDataNormalInfoDto.HistoryDataSortOrder.FromDto();
                if (historyDataNormalInfoDto.HistoryDataTableCollection != null)
                {
                    // The column collection is loaded only when present, so it can be null after a
                    // fetch; ShiftHistoryAddressWordCount checks for that.
                    HistoryDataTableCollection = HistoryDataTableCollection.FetchAsChild(historyDataNormalInfoDto.HistoryDataTableCollection);

                    // 旧版本补充一个不启用的行号列
                    if (historyDataNormalInfoDto.Version < 9)
                    {
                        // Before version 9 there was no row-number column, so one is created and
                        // placed first, with a localized caption from the resource string and blue
                        // default and font colors.
                        HistoryDataTableInfo rowHead = HistoryDataTableInfo.CreateAsChild(HistoryDataTableTypes.RowNo);
                        rowHead.DefaultChannelString = FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.Components.Parts.HistoryDataPart.NormalView.RowNo}");
                        rowHead.DefaultColor = rowHead.FontColor = "#0000FF";

                        rowHead.TitleDescribeCollection = LocalizedTitleDescriptionCollection.CreateAsChild();
                        // The title description gets a single entry, keyed 1, that holds the same
                        // caption.
                        rowHead.TitleDescribeCollection.Add(LocalizedTitleDescriptionItem.FetchAsChild(new KeyValuePair<int, string>(1, rowHead.DefaultChannelString)));

                        // Disabled, so the enabled-column count, and with it the hidden address
                        // word count, is unchanged by the upgrade.
                        rowHead.IsUse = false;

                        HistoryDataTableCollection.Insert(0, rowHead);
                    }
                }
                HistoryDataDateFormat = historyDataNormalInfoDto.HistoryDataDateFormat.FromDto();
                HistoryDataDateTimeSplit = historyDataNormalInfoDto.HistoryDataDateTimeSplit.FromDto();
                HistoryDataTimeFormat = historyDataNormalInfoDto.HistoryDataTimeFormat.FromDto();
                DisplayFourDigitYear = historyDataNormalInfoDto.DisplayFourDigitYear;
                RowSpace = historyDataNormalInfoDto.RowSpace;
                ColumnSpace = historyDataNormalInfoDto.ColumnSpace;
                IsUnicode = historyDataNormalInfoDto.IsUnicode;
                IsHighLowChange = historyDataNormalInfoDto.IsHighLowChange;
                IsRefresh = historyDataNormalInfoDto.IsRefresh;
                AutoRecoverTime = historyDataNormalInfoDto.AutoRecoverTime;
                UseCommonWidth = historyDataNormalInfoDto.UseCommonWidth;
                IsGbExchangedHighAndLowBit = historyDataNormalInfoDto.IsGbExchangedHighAndLowBit;
                // Built from the DTO's browse mode; for DTOs below version 8 the step above has
                // already filled it in.
                BrowseMode = new BrowseModeData(historyDataNormalInfoDto.BrowseMode);
            }

            // Called only after every value, including the upgraded column collection, has been
            // assigned.
            OnFetched();
        }

        #endregion

        #region SaveInfo
        
        /// <summary>
        /// 将隔离层数据载体历史数据转化成 历史数据传输载体HistoryDataNormalInfoDto
        /// </summary>
        /// <param name="historyDataNormalInfoDto">历史数据传输载体HistoryDataNormalInfoDto</param>
        public void Save(HistoryDataNormalInfoDto historyDataNormalInfoDto)
        {
             // Copies the settings into the caller's DTO, reusing child DTOs already present and
             // creating them only when they are missing.
             if (historyDataNormalInfoDto == null)
            {
                throw new ArgumentNullException("historyDataNormalInfoDto");
            }
            // Stamped as version 9, the newest version Child_Fetch handles, so reloading this DTO
            // runs none of the upgrade steps.
            historyDataNormalInfoDto.Version = 9;
            historyDataNormalInfoDto.DataSourceId = DataSourceId;
            // A null child value leaves the DTO's matching field untouched rather than clearing
            // it; the font, column and browse-mode blocks below follow the same rule.
            if (PauseAddress != null)
            {
                if (historyDataNormalInfoDto.PauseAddress == null)
                {
                    historyDataNormalInfoDto.PauseAddress = new AddressInfoDto();
                }
                PauseAddress.Save(historyDataNormalInfoDto.PauseAddress);
            }
            historyDataNormalInfoDto.DisplayLanguage = DisplayLanguage;
            historyDataNormalInfoDto.IsUseDisplayTitle = IsUseDisplayTitle;
            historyDataNormalInfoDto.IsUseLable = IsUseLable;
            historyDataNormalInfoDto.IsUseFontFit = IsUseFontFit;
            if (TitleFontCollection != null)
            {
                if (historyDataNormalInfoDto.TitleFontCollection == null)
                {
                    // The new dictionary is sized to the collection's count, and
                    // LocalizedFontCollection.Save then fills it.
                    historyDataNormalInfoDto.TitleFontCollection = new Dictionary<int, FontInfoDto>(TitleFontCollection.Count);
                }
                TitleFontCollection.Save(historyDataNormalInfoDto.TitleFontCollection);
            }
            if (TableFontCollection != null)
            {
                if (historyDataNormalInfoDto.TableFontCollection == null)
                {
                    historyDataNormalInfoDto.TableFontCollection = new Dictionary<int, FontInfoDto>(TableFontCollection.Count);
                }
                TableFontCollection.Save(historyDataNormalInfoDto.TableFontCollection);
            }
            historyDataNormalInfoDto.HistoryDataSortOrder = HistoryDataSortOrder.ToDto();
            if (HistoryDataTableCollection != null)
            {
                if (historyDataNormalInfoDto.HistoryDataTableCollection == null)
                {
                    historyDataNormalInfoDto.HistoryDataTableCollection = new List<HistoryDataTableInfoDto>(HistoryDataTableCollection.Count);
                }
                // Columns are written through the collection's own Save, including any row-number
                // column added during an upgrade.
                HistoryDataTableCollection.Save(historyDataNormalInfoDto.HistoryDataTableCollection);
            }
            historyDataNormalInfoDto.HistoryDataDateFormat = HistoryDataDateFormat.ToDto();
            historyDataNormalInfoDto.HistoryDataDateTimeSplit = HistoryDataDateTimeSplit.ToDto();
            historyDataNormalInfoDto.HistoryDataTimeFormat = HistoryDataTimeFormat.ToDto();
            historyDataNormalInfoDto.DisplayFourDigitYear = DisplayFourDigitYear;
            historyDataNormalInfoDto.RowSpace = RowSpace;
            historyDataNormalInfoDto.ColumnSpace = ColumnSpace;
            historyDataNormalInfoDto.IsUnicode = IsUnicode;
            historyDataNormalInfoDto.IsHighLowChange = IsHighLowChange;
            historyDataNormalInfoDto.IsRefresh = IsRefresh;
            historyDataNormalInfoDto.AutoRecoverTime = AutoRecoverTime;
            historyDataNormalInfoDto.UseCommonWidth = UseCommonWidth;
            // EachPipeNum, which Child_Fetch took from the DTO or derived from the data sample for
            // older versions, is written back here.
            historyDataNormalInfoDto.EachPipeNum = EachPipeNum;
            historyDataNormalInfoDto.IsGbExchangedHighAndLowBit = IsGbExchangedHighAndLowBit;
            if (BrowseMode != null)
            {
                if (historyDataNormalInfoDto.BrowseMode == null)
                {
                    historyDataNormalInfoDto.BrowseMode = new BrowseModeDto();
                }
                // BrowseMode.SaveTo supplies the stored browse-mode DTO.
                historyDataNormalInfoDto.BrowseMode = BrowseMode.SaveTo();
            }
        }

        #endregion

        #region SecurityInfo

        #region 数据成员

        /// <summary>
        /// 数据采样名
        /// </summary>
        public Guid DataSourceId
        {
            get { return GetProperty(DataSourceIdProperty); }
            // Setting this runs the DataSourceId rule and the PropertyHasChanged handling that
            // recomputes the hidden address word count.
            set { SetProperty(DataSourceIdProperty,value); }
        }

        /// <summary>
        /// 是否使用滚动条
        /// </summary>
        public bool IsUseScrollBar
        {
            get { return GetProperty(IsUseScrollBarProperty); }
            set { SetProperty(IsUseScrollBarProperty,value); }
        }

        /// <summary>
        /// 滚动条宽度
        /// </summary>
        public int ScrollBarWidth
        {
            get { return GetProperty(ScrollBarWidthProperty); }
            set { SetProperty(ScrollBarWidthProperty,value); }
        }

        /// <summary>
        /// 是否使用区间显示
        /// </summary>
        public bool IsUseDelimitScreen
        {
            get { return GetProperty(IsUseDelimitScreenProperty); }
            set { SetProperty(IsUseDelimitScreenProperty,value); }
        }

        /// <summary>
        /// 暂停查询采集地址
        /// </summary>
        public AddressInfo PauseAddress
        {
            get { return GetProperty(PauseAddressProperty); }
            // Private setter: the pause address object is replaced only while creating or loading.
            // Callers edit it in place, and those edits arrive through OnChildChanged.
            private set { SetProperty(PauseAddressProperty, value); }
        }

        /// <summary>
        /// 当前表格显示内容是否实时刷新
        /// </summary>
        public bool IsRefresh
        {
            get { return GetProperty(IsRefreshProperty); }
            set { SetProperty(IsRefreshProperty,value); }
        }

        /// <summary>
        /// 当前显示的语言
        /// </summary>
        public int DisplayLanguage
        {
            get { return GetProperty(DisplayLanguageProperty); }
            set { SetProperty(DisplayLanguageProperty,value); }
        }

        /// <summary>
        /// 是否使用标题
        /// </summary>
        public bool IsUseDisplayTitle
        {
            get { return GetProperty(IsUseDisplayTitleProperty); }
            set { SetProperty(IsUseDisplayTitleProperty,value); }
        }

        /// <summary>
        /// 是否使用标签
        /// </summary>
        public bool IsUseLable
        {
            get { return GetProperty(IsUseLableProperty); }
            set { SetProperty(IsUseLableProperty,value); }
        }

        /// <summary>
        /// 是否适应字体
        /// </summary>
        public bool IsUseFontFit
        {
            get { return GetProperty(IsUseFontFitProperty); }
            set { SetProperty(IsUseFontFitProperty,value); }
        }

        /// <summary>
        /// 标题字体集合
        /// </summary>
        public LocalizedFontCollection TitleFontCollection
        {
            get { return GetProperty(TitleFontCollectionProperty); }
            set { SetProperty(TitleFontCollectionProperty,value); }
        }

        /// <summary>
        /// 表格字体集合
        /// </summary>
        public LocalizedFontCollection TableFontCollection
        {
            get { return GetProperty(TableFontCollectionProperty); }
            set { SetProperty(TableFontCollectionProperty,value); }
        }

        /// <summary>
        /// 历史数据排序顺序
        /// </summary>
        public HistoryDataSortOrder HistoryDataSortOrder
        {
            get { return GetProperty(HistoryDataSortOrderProperty); }
            set { SetProperty(HistoryDataSortOrderProperty,value); }
        }

        /// <summary>
        /// 历史数据显示表格属性集合
        /// </summary>
        public HistoryDataTableCollection HistoryDataTableCollection
        {
            get { return GetProperty(TableCollectionProperty); }
            // Backed by TableCollectionProperty, whose rule checks the channel columns against the
            // data sample.
            set { SetProperty(TableCollectionProperty,value); }
        }

        /// <summary>
        /// 日期显示方式
        /// </summary>
        public HistoryDataDateFormat HistoryDataDateFormat
        {
            get { return GetProperty(HistoryDataDateFormatProperty); }
            set { SetProperty(HistoryDataDateFormatProperty,value); }
        }

        /// <summary>
        /// 日期时间分隔符
        /// </summary>
        public HistoryDataDateTimeSplit HistoryDataDateTimeSplit
        {
            get { return GetProperty(HistoryDataDateTimeSplitProperty); }
            set { SetProperty(HistoryDataDateTimeSplitProperty,value); }
        }

        /// <summary>
        /// 时间显示方式
        /// </summary>
        public HistoryDataTimeFormat HistoryDataTimeFormat
        {
            get { return GetProperty(HistoryDataTimeFormatProperty); }
            set { SetProperty(HistoryDataTimeFormatProperty,value); }
        }

        /// <summary>
        /// 是否显示四位数的年份
        /// </summary>
        public bool DisplayFourDigitYear
        {
            get { return GetProperty(DisplayFourDigitYearProperty); }
            set { SetProperty(DisplayFourDigitYearProperty,value); }
        }

        /// <summary>
        /// 行间距
        /// </summary>
        public int RowSpace
        {
            get { return GetProperty(RowSpaceProperty); }
            set { SetProperty(RowSpaceProperty,value); }
        }

        /// <summary>
        /// 列间距
        /// </summary>
        public int ColumnSpace
        {
            get { return GetProperty(ColumnSpaceProperty); }
            set { SetProperty(ColumnSpaceProperty,value); }
        }

        /// <summary>
        /// 是否为完整Unicode字符
        /// </summary>
        public bool IsUnicode
        {
            get { return GetProperty(IsUnicodeProperty); }
            // Turning this on through the setter clears IsGbExchangedHighAndLowBit in
            // PropertyHasChanged.
            set { SetProperty(IsUnicodeProperty,value); }
        }

        /// <summary>
        /// 是否实时高低位转换
        /// </summary>
        public bool IsHighLowChange
        {
            get { return GetProperty(IsHighLowChangeProperty); }
            set { SetProperty(IsHighLowChangeProperty,value); }
        }
        /// <summary>
        /// 是否使用翻页寄存器
        /// </summary>
        public bool UseBrowserReg
        {
            get { return GetProperty(UseBrowserRegProperty); }
            set { SetProperty(UseBrowserRegProperty, value);}
        }
        /// <summary>
        /// 指定浏览地址(翻页地址)
        /// </summary>
         [CanBeNull]
        public AddressInfo BrowserAddress
        {
            get { return GetProperty(BrowserAddressProperty); }
            // Marked CanBeNull. The browse address that Child_Fetch reads from the DTO is carried
            // by BrowseMode, not by this property.
            private set { SetProperty(BrowserAddressProperty, value);}
        }
        
         /// <summary>
         /// 是否使用翻转寄存器
         /// </summary>
         public bool UseHiddenReg
         {
             get { return GetProperty(UseHiddenRegProperty); }
             set { SetProperty(UseHiddenRegProperty, value); }
         }
        /// <summary>
         /// 指定浏览地址(翻转地址)
         /// </summary>
          [CanBeNull]
         public AddressInfo ColumnHiddenAddress
         {
             get { return GetProperty(ColumnHiddenAddressProperty); }
             // As with BrowserAddress, the hidden-column address loaded from the DTO is carried by
             // BrowseMode, and ShiftHistoryAddressWordCount works on BrowseMode.HiddenAddress.
             private set { SetProperty(ColumnHiddenAddressProperty, value); }
         }

        /// <summary>
        /// 自动恢复时间
        /// </summary>
        public int AutoRecoverTime
        {
            get { return GetProperty(AutoRecoverTimeProperty); }
            set { SetProperty(AutoRecoverTimeProperty,value); }
        }
        
        /// <summary>
        /// 使用间距
        /// </summary>
        public bool UseCommonWidth
        {
            get { return GetProperty(UseCommonWidthProperty); }
            set { SetProperty(UseCommonWidthProperty,value); }
        }

        /// <summary>
        /// 国标是否高低位互换
        /// </summary>
        public bool IsGbExchangedHighAndLowBit
        {
            get { return GetProperty(IsGbExchangedHighAndLowBitProperty); }
            // Forced to false whenever IsUnicode is set to true through its setter.
            set { SetProperty(IsGbExchangedHighAndLowBitProperty,value); }
        }
        /// <summary>
        /// 翻页数据
        /// </summary>
        public BrowseModeData BrowseMode
        {
            get { return GetProperty(BrowseModeProperty); }
            // Holds the hidden-column address and its flag, which ShiftHistoryAddressWordCount and
            // OnChildChanged read.
            set { SetProperty(BrowseModeProperty,value); }
        }
        /// <summary>
        /// 每包项数
        /// </summary>
        public int EachPipeNum { get; set; }

        #endregion

        #region TransDatas
        /// <summary>
        /// The explicit interface members hand out the addresses as IWritableAddress;
        /// BrowserAddress and ColumnHiddenAddress may be null.
        /// </summary>
        IWritableAddress IHistoryDataNormalModel.PauseAddress { get { return PauseAddress; } }
        IWritableAddress IHistoryDataNormalModel.BrowserAddress { get { return BrowserAddress; } }
        IWritableAddress IHistoryDataNormalModel.ColumnHiddenAddress { get { return ColumnHiddenAddress; } }
      

        /// <summary>
        /// Exposes the column collection as IHistoryDataTableModel items; it may be null when a
        /// fetched DTO had no columns.
        /// </summary>
        IEnumerable<IHistoryDataTableModel> IHistoryDataNormalModel.HistoryDataTableCollection { get { return HistoryDataTableCollection; } }
        IBrowseMode IHistoryDataNormalModel.BrowseMode { get { return BrowseMode; } }

        #endregion
        #region CreateInfo

        /// <summary>
        /// Defaults for a new part. The column collection starts empty, so unlike an upgraded DTO
        /// it has no row-number column, and EachPipeNum stays 0.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                IsRefresh = false;
                AutoRecoverTime = 15;
                UseCommonWidth = false;
                IsUseDelimitScreen = true;
                // A new pause address is typed as a bit address, as in Child_Fetch when the DTO
                // has none.
                PauseAddress = AddressInfo.CreateAsChild();
                PauseAddress.AddressType = AddressType.Bit;
                DisplayLanguage = 1;

                IsUseDisplayTitle = true;
                IsUseLable = true;
                IsUseFontFit = true;
                HistoryDataSortOrder = HistoryDataSortOrder.Ascending;
                HistoryDataDateFormat = HistoryDataDateFormat.Year_Month_Date;
                RowSpace = 5;
                ColumnSpace = 10;
                HistoryDataTableCollection = HistoryDataTableCollection.CreateAsChild();

                TitleFontCollection = LocalizedFontCollection.CreateAsChild();
                TableFontCollection = LocalizedFontCollection.CreateAsChild();
                // BrowseMode starts from BrowseModeDto.Default, the same DTO type that Child_Fetch
                // loads.
                BrowseMode = new BrowseModeData(BrowseModeDto.Default());
            }
            // Called after the defaults are set, so the base works on a fully initialized object.
            base.Child_Create();

        }

        #endregion

        #endregion

        #region ModelBase

        protected override void OnReferenced(IHmiProject projectContext)
        {
            base.OnReferenced(projectContext);

            // The DataSourceId rule returns early while the object is not referenced, so it is
            // re-run here to bring out an empty or missing data source error.
            BusinessRules.CheckRules(DataSourceIdProperty);
        }

        protected override void OnUnReferenced()
        {
            base.OnUnReferenced();

            // Re-running the rule after un-referencing clears that error again.
            BusinessRules.CheckRules(DataSourceIdProperty);
        }

         #endregion

        #region BusinessRule

        /// <summary>
        /// Adds three rules: one on DataSourceId, one on the column collection and one on the pause
        /// address.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // Reports nothing until the object is referenced. After that, an empty Guid is an
            // error, and when there is a project context the data sample must also exist.
            BusinessRules.AddRule(new Lambda(DataSourceIdProperty, t =>
            {
                var info = t.Target as HistoryDataNormalInfo;
                if (info == null)
                {
                    throw new ArgumentNullException("info");
                }

                if (!info.IsReferenced)
                {
                    return;
                }
                if (info.DataSourceId == Guid.Empty)
                {
                    t.AddErrorResult(StringParser.Parse("${res:请选择一个数据来源！}"));
                    return;
                }
                // Without a project context, only the empty-Guid check applies.
                if (info.ProjectContext != null)
                {
                    if (!info.ProjectContext.Services.DataSampleService.Exists(info.DataSourceId))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:引用的数据采样不存在}"));
                        return;
                    }
                }
            }));
            // The column rule is also skipped until the object is referenced. It reads the current
            // project through HmiServices, not through the object's ProjectContext.
            BusinessRules.AddRule(new Lambda(TableCollectionProperty, t =>
            {
                var info = t.Target as HistoryDataNormalInfo;
                if (info == null)
                {
                    throw new ArgumentNullException("info");
                }

                if (!info.IsReferenced)
                {
                    return;
                }
                if (HmiServices.ProjectService.CurrentProject != null)
                {
                    // Only channel columns are checked; other column types, such as the row-number
                    // column, are skipped.
                    foreach (var historyDataTable in
                        from p in info.HistoryDataTableCollection
                        where p.HistoryDataTableType == HistoryDataTableTypes.Channel
                        select p)
                    {
                        if (historyDataTable.DataType != DataType.Bool)
                        {
                            // Integer plus decimal digits must fit the data type's maximum figure
                            // count. If GetTypeMaxFigures returned 10, then 6 integer and 5
                            // decimal digits would give 11 and an error. Each failing column adds
                            // its own error result.
                            if ((historyDataTable.Integer + historyDataTable.Decimal) >
                                historyDataTable.DataType.GetTypeMaxFigures())
                            {
                                t.AddErrorResult(StringParser.Parse(HistoryDataNormalChecker.ChannelFigureError()));
                            }
                        }
                    }
                    

                    // The number of channel columns must equal the data sample's channel count. If
                    // the data sample is not found, this check is skipped.
                    var findModel = HmiServices.ProjectService.CurrentProject.Services.DataSampleService.GetDataSampleInfoByDataSampleId(info.DataSourceId);
                    if (findModel != null)
                    {
                        // UseSerialAddress chooses between the serial channel configuration and
                        // the non-serial one as the source of the expected count.
                        if (findModel.PropertyInfo.UseSerialAddress)
                        {
                            if (findModel.ChannelConfigInfo.ChannelInfos.Count() !=
                                info.HistoryDataTableCollection.Count(
                                    p =>
                                    p.HistoryDataTableType.ToDto() ==
                                    HistoryDataTableTypesDto.Channel))
                            {
                                t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartScaleView.ChannelValueNotExist}"));
                            }
                        }
                        else
                        {
                            if (findModel.NonSerialInfo.ChannelInfos.Count() !=
                                info.HistoryDataTableCollection.Count(
                                    p =>
                                    p.HistoryDataTableType.ToDto() ==
                                    HistoryDataTableTypesDto.Channel))
                            {
                                t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartScaleView.ChannelValueNotExist}"));
                            }
                        }
                    }
                }
            }));
            // Applies whether or not the object is referenced; OnChildChanged re-raises
            // PauseAddressProperty when the abbreviation changes, so this rule follows edits made
            // to the child.
            BusinessRules.AddRule(new Lambda(PauseAddressProperty, t =>
            {
                // This assumes PauseAddress is set. Child_Create always creates it, and
                // Child_Fetch creates one when the DTO has none.
                if (string.IsNullOrEmpty(((HistoryDataNormalInfo)t.Target).PauseAddress.Abbreviation))
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartNormalView.AddressNull}"));
                }
            }));
        }

        public void TableCollectionCheckRule()
        {
            // Lets callers re-run the column rule on demand, since it depends on the data sample's
            // channel configuration, which lives outside this object.
            BusinessRules.CheckRules(TableCollectionProperty);
        }

        #endregion
        /// <summary>
        /// 载入数据采用名
        /// </summary>
        /// <param name="preDataSourceId"></param>
        public void LoadDataSourceIdProperty(Guid preDataSourceId)
        {
            // Goes through SetProperty, so it behaves like the DataSourceId setter: the rule runs
            // and PropertyHasChanged recomputes the hidden address word count.
            SetProperty(DataSourceIdProperty,preDataSourceId);
        }
    }
}
