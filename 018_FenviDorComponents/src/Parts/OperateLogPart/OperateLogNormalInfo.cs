/*
 * Holds the general display settings of an operate-log table part as a CSLA child business object
 * that is persisted through OperateLogNormalInfoDto. A new instance comes from CreateAsChild,
 * whose data portal call runs Child_Create to fill defaults; a stored one comes from FetchAsChild,
 * which runs Child_Fetch. Child_Fetch first upgrades the DTO in place according to its Version and
 * then copies its fields under BypassPropertyChecks. Save writes the current values back into a
 * caller-supplied DTO and stamps Version 6, so a saved-then-fetched DTO skips every upgrade step.
 * Font collections, table columns and browse mode are created, fetched and saved through their own
 * factory and Save methods.
 */
using System;
using System.Reflection;
using FenviDor.Model;
using Csla;
using Csla.Core;
using System.Collections.Generic;
using Torvoto.Annotations;
using System.Windows;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Components.Parts.Recipe.Normal;
using FenviDor.Hmi.Models.Components.Common.BrowserMode;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using FenviDor.Services.Fs;
using FenviDor.Components.Common.BrowseMode;

namespace FenviDor.Components.Parts.OperateLogPart
{
    /// <summary>
    /// 操作日志普通信息
    /// </summary>
    [Serializable]
    public class OperateLogNormalInfo : XmlModelBase<OperateLogNormalInfo>, IOperateLogNormalModel
    {
        #region 定义属性

        /// <summary>
        /// Each property is registered once as a static CSLA PropertyInfo, and its accessors go
        /// through GetProperty and SetProperty so that CSLA tracks the value. Child_Fetch does not
        /// copy this value from the DTO; for a DTO below Version 2 it reaches the object only
        /// inside the BrowseMode built from it.
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseScrollBarProperty = RegisterProperty<bool>(c => c.IsUseScrollBar);
        /// <summary>
        ///     是否显示滚动条
        /// </summary>
        public bool IsUseScrollBar
        {
            get { return GetProperty(IsUseScrollBarProperty); }
            set { SetProperty(IsUseScrollBarProperty, value); }
        }

        /// <summary>
        /// Like IsUseScrollBar, this value is neither fetched nor saved directly; a DTO below
        /// Version 2 passes it into BrowseMode.ScrollBarWidth.
        /// </summary>
        public static readonly PropertyInfo<int> ScrollBarWidthProperty = RegisterProperty<int>(c => c.ScrollBarWidth);
        /// <summary>
        ///     滚动条宽度
        /// </summary>
        public int ScrollBarWidth
        {
            get { return GetProperty(ScrollBarWidthProperty); }
            set { SetProperty(ScrollBarWidthProperty, value); }
        }

        /// <summary>
        /// A DTO below Version 2 passes this value into BrowseMode.UseSlidingScreen; Child_Fetch
        /// and Save do not copy the property itself.
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseDelimitScreenProperty = RegisterProperty<bool>(c => c.IsUseDelimitScreen);
        /// <summary>
        ///     是否使用分屏
        /// </summary>
        public bool IsUseDelimitScreen
        {
            get { return GetProperty(IsUseDelimitScreenProperty); }
            set { SetProperty(IsUseDelimitScreenProperty, value); }
        }

        /// <summary>
        /// Child_Create sets this to 1, and the same number is the only key used in the title
        /// dictionaries of the columns added during migration.
        /// </summary>
        public static readonly PropertyInfo<int> DisplayLanguageProperty = RegisterProperty<int>(c => c.DisplayLanguage);
        /// <summary>
        ///     得到或设置使用的语言.
        /// </summary>
        public int DisplayLanguage
        {
            get { return GetProperty(DisplayLanguageProperty); }
            set { SetProperty(DisplayLanguageProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsUseDisplayTitleProperty = RegisterProperty<bool>(c => c.IsUseDisplayTitle);
        /// <summary>
        ///     是否显示标题
        /// </summary>
        public bool IsUseDisplayTitle
        {
            get { return GetProperty(IsUseDisplayTitleProperty); }
            set { SetProperty(IsUseDisplayTitleProperty, value); }
        }

        /// <summary>
        /// When true, IsPropertyEffective reports TableCollection as not effective, and the
        /// reference relation registered in InitializeReferenceRelations links the two properties.
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseLableProperty = RegisterProperty<bool>(c => c.IsUseLable);
        /// <summary>
        ///     是否显示列名
        /// </summary>
        public bool IsUseLable
        {
            get { return GetProperty(IsUseLableProperty); }
            set { SetProperty(IsUseLableProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsUseFontFitProperty = RegisterProperty<bool>(c => c.IsUseFontFit);
        /// <summary>
        ///     得到或设置是否使用自动排列.
        /// </summary>
        public bool IsUseFontFit
        {
            get { return GetProperty(IsUseFontFitProperty); }
            set { SetProperty(IsUseFontFitProperty, value); }
        }

        /// <summary>
        /// Child_Create creates an empty collection; Child_Fetch replaces it only when the DTO
        /// holds a font dictionary, so a DTO with none keeps whatever the instance already holds.
        /// </summary>
        public static readonly PropertyInfo<LocalizedFontCollection> TableFontCollectionProperty = RegisterProperty<LocalizedFontCollection>(c => c.TableFontCollection);
        /// <summary>
        ///     表格区字体
        /// </summary>
        public LocalizedFontCollection TableFontCollection
        {
            get { return GetProperty(TableFontCollectionProperty); }
            set { SetProperty(TableFontCollectionProperty, value); }
        }

        public static readonly PropertyInfo<LocalizedFontCollection> TitleFontCollectionProperty = RegisterProperty<LocalizedFontCollection>(c => c.TitleFontCollection);
        /// <summary>
        ///     标题区字体
        /// </summary>
        public LocalizedFontCollection TitleFontCollection
        {
            get { return GetProperty(TitleFontCollectionProperty); }
            set { SetProperty(TitleFontCollectionProperty, value); }
        }

        /// <summary>
        /// Child_Create sets this to Descending; Child_Fetch and Save convert it through FromDto
        /// and ToDto.
        /// </summary>
        public static readonly PropertyInfo<SortOrder> SortOrderProperty = RegisterProperty<SortOrder>(c => c.SortOrder);
        /// <summary>
        ///     记录排列顺序
        /// </summary>
        public SortOrder SortOrder
        {
            get { return GetProperty(SortOrderProperty); }
            set { SetProperty(SortOrderProperty, value); }
        }

        public static readonly PropertyInfo<bool> DynamicAdjustColumnWidthProperty = RegisterProperty<bool>(c => c.DynamicAdjustColumnWidth);
        /// <summary>
        /// 动态调整列宽
        /// </summary>
        public bool DynamicAdjustColumnWidth
        {
            get { return GetProperty(DynamicAdjustColumnWidthProperty); }
            set { SetProperty(DynamicAdjustColumnWidthProperty, value); }
        }

        /// <summary>
        /// The column list of the log table. Migration in Child_Fetch inserts and appends column
        /// entries to the DTO list before this collection is fetched from it.
        /// </summary>
        public static readonly PropertyInfo<OperateLogTableCollection> TableCollectionProperty = RegisterProperty<OperateLogTableCollection>(c => c.TableCollection);
        /// <summary>
        ///     表格集合
        /// </summary>
        public OperateLogTableCollection TableCollection
        {
            get { return GetProperty(TableCollectionProperty); }
            set { SetProperty(TableCollectionProperty, value); }
        }

        /// <summary>
        /// Along with DateTimeSplit, TimeFormat and DisplayFourDigitYear, this setting is converted
        /// between model and DTO enums with FromDto and ToDto in Child_Fetch and Save.
        /// </summary>
        public static readonly PropertyInfo<DateFormat> DateFormatProperty = RegisterProperty<DateFormat>(c => c.DateFormat);
        public DateFormat DateFormat
        {
            get { return GetProperty(DateFormatProperty); }
            set { SetProperty(DateFormatProperty, value); }
        }

        public static readonly PropertyInfo<DateTimeSplit> DateTimeSplitProperty = RegisterProperty<DateTimeSplit>(c => c.DateTimeSplit);
        public DateTimeSplit DateTimeSplit
        {
            get { return GetProperty(DateTimeSplitProperty); }
            set { SetProperty(DateTimeSplitProperty, value); }
        }

        /// <summary>
        /// Child_Create sets this to Hour_Min_Second; DateFormat and DateTimeSplit get no explicit
        /// default there.
        /// </summary>
        public static readonly PropertyInfo<TimeFormat> TimeFormatProperty = RegisterProperty<TimeFormat>(c => c.TimeFormat);
        public TimeFormat TimeFormat
        {
            get { return GetProperty(TimeFormatProperty); }
            set { SetProperty(TimeFormatProperty, value); }
        }

        public static readonly PropertyInfo<bool> DisplayFourDigitYearProperty = RegisterProperty<bool>(c => c.DisplayFourDigitYear);
        public bool DisplayFourDigitYear
        {
            get { return GetProperty(DisplayFourDigitYearProperty); }
            set { SetProperty(DisplayFourDigitYearProperty, value); }
        }

        /// <summary>
        /// Child_Create sets this to 5, and ColumnSpace gets the same default.
        /// </summary>
        public static readonly PropertyInfo<int> RowSpaceProperty = RegisterProperty<int>(c => c.RowSpace);
        public int RowSpace
        {
            get { return GetProperty(RowSpaceProperty); }
            set { SetProperty(RowSpaceProperty, value); }
        }

        public static readonly PropertyInfo<int> ColumnSpaceProperty = RegisterProperty<int>(c => c.ColumnSpace);
        public int ColumnSpace
        {
            get { return GetProperty(ColumnSpaceProperty); }
            set { SetProperty(ColumnSpaceProperty, value); }
        }

        /// <summary>
        /// A DTO below Version 1 has this forced to false during migration; otherwise it only feeds
        /// BrowseMode.UsePageReg when a DTO below Version 2 is upgraded.
        /// </summary>
        public static readonly PropertyInfo<bool> UseBrowserRegProperty = RegisterProperty<bool>(c => c.UseBrowserReg);
        public bool UseBrowserReg
        {
            get { return GetProperty(UseBrowserRegProperty); }
            set { SetProperty(UseBrowserRegProperty, value); }
        }

        /// <summary>
        /// Registered with RelationshipTypes.Child, so CSLA treats the AddressInfo as a child
        /// object of this instance rather than as a plain value.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> BrowserAddressProperty = RegisterProperty<AddressInfo>(c => c.BrowserAddress, RelationshipTypes.Child);
        public AddressInfo BrowserAddress
        {
            get { return GetProperty(BrowserAddressProperty); }
            private set { SetProperty(BrowserAddressProperty, value); }
        }

        /// <summary>
        /// Child_Create and Child_Fetch both build this by wrapping a BrowseModeDto in a new
        /// BrowseModeData, and Save replaces the DTO's browse mode with SaveTo.
        /// </summary>
        public static readonly PropertyInfo<BrowseModeData> BrowseModeProperty = RegisterProperty<BrowseModeData>(c => c.BrowseMode);
        /// <summary>
        ///     浏览模式. 取代 <see cref="BrowserAddress"/>
        /// </summary>
        public BrowseModeData BrowseMode
        {
            get { return GetProperty(BrowseModeProperty); }
            set { SetProperty(BrowseModeProperty, value); }
        }

        #endregion

        #region Implementation of IOperateLogNormalModel

        /// <summary>
        /// The explicit interface members expose the concrete properties under interface types, so
        /// callers of IOperateLogNormalModel see read-only views rather than the CSLA types.
        /// </summary>
        IWritableAddress IOperateLogNormalModel.BrowserAddress
        {
            get { return BrowserAddress; }
        }

        IEnumerable<IOperateLogTableModel> IOperateLogNormalModel.TableCollection
        {
            get { return TableCollection; }
        }

        IBrowseMode IOperateLogNormalModel.BrowseMode
        {
            get { return BrowseMode; }
        }

        #endregion

        /// <summary>
        /// Private so that instances come only from the data portal factory methods below.
        /// </summary>
        private OperateLogNormalInfo()
        {
        }

        /// <summary>
        /// DataPortal.CreateChild runs Child_Create on the new object, so the defaults are set
        /// before the caller receives it.
        /// </summary>
        public static OperateLogNormalInfo CreateAsChild()
        {
            return DataPortal.CreateChild<OperateLogNormalInfo>();
        }

        /// <summary>
        /// Every assignment sits inside BypassPropertyChecks so that CSLA property checks are
        /// skipped while the defaults are filled in.
        /// </summary>
        protected override void Child_Create()
        {
            //默认属性

            using (BypassPropertyChecks)
            {
                DisplayLanguage = 1;
                IsUseDisplayTitle = true;
                IsUseLable = true;
                IsUseFontFit = true;

                //记录的先后顺序等
                SortOrder = SortOrder.Descending;
                //默认时间格式设置
                TimeFormat = TimeFormat.Hour_Min_Second;
                //上下行距默认5像素
                RowSpace = 5;
                //左右列距默认为5像素
                ColumnSpace = 5;

                // Child collections are created through their own CreateAsChild so they are set up
                // as CSLA children of this object.
                TableCollection = OperateLogTableCollection.CreateAsChild();

                TableFontCollection = LocalizedFontCollection.CreateAsChild();
                TitleFontCollection = LocalizedFontCollection.CreateAsChild();

                // Starts from BrowseModeDto.Default wrapped in BrowseModeData, the same wrapping
                // Child_Fetch uses for a stored browse mode.
                BrowseMode = new BrowseModeData(BrowseModeDto.Default());
            }

            // Called after the defaults block, so the base implementation runs on populated
            // properties.
            base.Child_Create();
        }

        /// <summary>
        /// Adds a relation from TableCollection to IsUseLable to the base list; it matches the rule
        /// in IsPropertyEffective that makes the table columns depend on IsUseLable.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            referenceRelations.Add(
                new ReferenceRelationInfo(
                    TableCollectionProperty,
                    IsUseLableProperty));
        }

        /// <summary>
        /// TableCollection counts as effective only when IsUseLable is false; every other property
        /// falls through to the base rule.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == TableCollectionProperty)
            {
                return !IsUseLable;
            }

            return base.IsPropertyEffective(property);
        }

        /// <summary>
        /// DataPortal.FetchChild passes the DTO to the private Child_Fetch below.
        /// </summary>
        public static OperateLogNormalInfo FetchAsChild(OperateLogNormalInfoDto operateLogNormalInfoDto)
        {
            return DataPortal.FetchChild<OperateLogNormalInfo>(operateLogNormalInfoDto);
        }

        [UsedImplicitly]
        [Obfuscation]
        private void Child_Fetch(OperateLogNormalInfoDto operateLogNormalInfoDto)
        {
            // The null check comes first because the migration blocks that follow read and write
            // the DTO directly.
            if (operateLogNormalInfoDto == null)
            {
                throw new ArgumentNullException("operateLogNormalInfoDto");
            }

            // The migration blocks run in order and write into the caller's DTO, so one block can
            // rely on an earlier one. Example: a Version 0 DTO gets UseBrowserReg false here, then
            // the Version 2 block copies that into UsePageReg, and the address conversion below
            // does not run.
            if (operateLogNormalInfoDto.Version < 1) {
                operateLogNormalInfoDto.UseBrowserReg = false;
                operateLogNormalInfoDto.BrowserAddress = new AddressInfoDto { AddressType = AddressTypeDto.Bit };
            }

            // Builds a browse mode from the scroll bar, split screen and browser register fields.
            // The page address is converted only when UsePageReg is true.
            if (operateLogNormalInfoDto.Version < 2) {
                operateLogNormalInfoDto.BrowseMode = new BrowseModeDto {
                    UseScrollBar = operateLogNormalInfoDto.IsUseScrollBar,
                    ScrollBarWidth = operateLogNormalInfoDto.ScrollBarWidth,
                    UseSlidingScreen = operateLogNormalInfoDto.IsUseDelimitScreen,
                    UsePageReg = operateLogNormalInfoDto.UseBrowserReg
                };
                if(operateLogNormalInfoDto.BrowseMode.UsePageReg) {
                    operateLogNormalInfoDto.BrowseMode.PageAddress = operateLogNormalInfoDto.BrowserAddress.ToNewAddress();
                }
            }

            // Inserts at index 0, so the row-number column comes before any existing column, and
            // it starts with IsUse false.
            if(operateLogNormalInfoDto.Version < 3) {
                operateLogNormalInfoDto.TableCollection.Insert(0,new OperateLogTableInfoDto
                {
                    IsUse = false,
                    OperateLogType = OperateLogTypesDto.RowNo,
                    TitleDescribeCollection =
                        new Dictionary<int, string>() { { 1, StringParser.Parse("${res:FenviDor.Components.Parts.HistoryDataPart.NormalView.RowNo}") } }
                });
            }

            // No block tests Version below 4, so a Version 3 DTO runs only this block and the
            // Version 6 block. Each of the five appended columns starts with IsUse false and a
            // title stored under key 1.
            if(operateLogNormalInfoDto.Version < 5) {
                operateLogNormalInfoDto.TableCollection.Add(new OperateLogTableInfoDto
                {
                    IsUse = false,
                    OperateLogType = OperateLogTypesDto.WindowNo,
                    TitleDescribeCollection = new Dictionary<int, string>() { { 1, StringParser.Parse("${res:FenviDor.Components.Parts.OperateLogPart.OperateLogNormalView_WindowNo}") } }
                });
                operateLogNormalInfoDto.TableCollection.Add(new OperateLogTableInfoDto
                {
                    IsUse = false,
                    OperateLogType = OperateLogTypesDto.Action,
                    TitleDescribeCollection = new Dictionary<int, string>() { { 1, StringParser.Parse("${res:FenviDor.Components.Parts.OperateLogPart.OperateLogNormalView_Action}") } }
                });
                operateLogNormalInfoDto.TableCollection.Add(new OperateLogTableInfoDto
                {
                    IsUse = false,
                    OperateLogType = OperateLogTypesDto.Information,
                    TitleDescribeCollection = new Dictionary<int, string>() { { 1, StringParser.Parse("${res:FenviDor.Components.Parts.OperateLogPart.OperateLogNormalView_Information}") } }
                });
                operateLogNormalInfoDto.TableCollection.Add(new OperateLogTableInfoDto
                {
                    IsUse = false,
                    OperateLogType = OperateLogTypesDto.ControlName,
                    TitleDescribeCollection = new Dictionary<int, string>() { { 1, StringParser.Parse("${res:FenviDor.Components.Parts.OperateLogPart.OperateLogNormalView_ContorlName}") } }
                });
                operateLogNormalInfoDto.TableCollection.Add(new OperateLogTableInfoDto
                {
                    IsUse = false,
                    OperateLogType = OperateLogTypesDto.Address,
                    TitleDescribeCollection = new Dictionary<int, string>() { { 1, StringParser.Parse("${res:FenviDor.Components.Parts.OperateLogPart.OperateLogNormalView_Address}") } }
                });
            }
            // A DTO saved by Save carries Version 6 and skips this block. Example: a Version 2 DTO
            // runs the Version 3, 5 and 6 blocks and ends up with seven more column entries than
            // it started with.
            if(operateLogNormalInfoDto.Version < 6) {
                operateLogNormalInfoDto.TableCollection.Add(new OperateLogTableInfoDto
                {
                    IsUse = false,
                    OperateLogType = OperateLogTypesDto.WindowName,
                    TitleDescribeCollection = new Dictionary<int, string>() { { 1, StringParser.Parse("${res:FenviDor.Components.Parts.OperateLogPart.OperateLogNormalView_WindowName}") } }
                });
            }

            // The copy runs under BypassPropertyChecks, as in Child_Create. Scroll bar, split
            // screen and browser register values are not copied to their own properties here.
            using (BypassPropertyChecks)
            {
                DisplayLanguage = operateLogNormalInfoDto.DisplayLanguage;

                IsUseDisplayTitle = operateLogNormalInfoDto.IsUseDisplayTitle;
                IsUseLable = operateLogNormalInfoDto.IsUseLable;

                IsUseFontFit = operateLogNormalInfoDto.IsUseFontFit;

                if (operateLogNormalInfoDto.TableFontCollection != null)
                {
                    // A font collection is fetched only when the DTO has one; otherwise the
                    // property keeps its current value.
                    TableFontCollection = LocalizedFontCollection.FetchAsChild(operateLogNormalInfoDto.TableFontCollection);
                }

                if (operateLogNormalInfoDto.TitleFontCollection != null)
                {
                    TitleFontCollection = LocalizedFontCollection.FetchAsChild(operateLogNormalInfoDto.TitleFontCollection);
                }

                //记录的排列顺序
                SortOrder = operateLogNormalInfoDto.SortOrder.FromDto();

                //调整列宽
                DynamicAdjustColumnWidth = operateLogNormalInfoDto.DynamicAdjustColumnWidth;

                //表格集合信息
                if (operateLogNormalInfoDto.TableCollection != null)
                {
                    // When the DTO list is null, TableCollection is left as it was.
                    TableCollection = OperateLogTableCollection.FetchAsChild(operateLogNormalInfoDto.TableCollection);
                }

                //日期格式，时间格式设置

                DateFormat = operateLogNormalInfoDto.DateFormat.FromDto();
                // Each enum is mapped through the FromDto extension that matches its DTO enum.
                DateTimeSplit = operateLogNormalInfoDto.DateTimeSplit.FromDto();
                TimeFormat = operateLogNormalInfoDto.TimeFormat.FromDto();
                DisplayFourDigitYear = operateLogNormalInfoDto.DisplayFourDigitYear;

                //行距和列距
                RowSpace = operateLogNormalInfoDto.RowSpace;
                // RowSpace and ColumnSpace are copied as they are, with no range check.
                ColumnSpace = operateLogNormalInfoDto.ColumnSpace;

                //浏览模式
                BrowseMode = new BrowseModeData(operateLogNormalInfoDto.BrowseMode);
            }
        }

        /// <summary>
        /// Writes every persisted setting into the supplied DTO. Nested collections are saved into
        /// the DTO's existing containers, and a container is created only when the DTO lacks one.
        /// </summary>
        public void Save(OperateLogNormalInfoDto operateLogNormalInfoDto)
        {
            // Null is rejected because each following line writes into the DTO.
            if (operateLogNormalInfoDto == null)
            {
                throw new ArgumentNullException("operateLogNormalInfoDto");
            }

            operateLogNormalInfoDto.DisplayLanguage = DisplayLanguage;

            operateLogNormalInfoDto.IsUseDisplayTitle = IsUseDisplayTitle;
            operateLogNormalInfoDto.IsUseLable = IsUseLable;

            operateLogNormalInfoDto.IsUseFontFit = IsUseFontFit;

            // A null local collection leaves the DTO's font field untouched. Otherwise a missing
            // dictionary is created with the collection's Count as capacity, and the collection's
            // Save fills it.
            if (TableFontCollection != null)
            {
                if (operateLogNormalInfoDto.TableFontCollection == null)
                {
                    operateLogNormalInfoDto.TableFontCollection = new Dictionary<int, FontInfoDto>(TableFontCollection.Count);
                }

                TableFontCollection.Save(operateLogNormalInfoDto.TableFontCollection);
            }

            // Same pattern as the table fonts, applied to the title fonts.
            if (TitleFontCollection != null)
            {
                if (operateLogNormalInfoDto.TitleFontCollection == null)
                {
                    operateLogNormalInfoDto.TitleFontCollection = new Dictionary<int, FontInfoDto>(TitleFontCollection.Count);
                }

                TitleFontCollection.Save(operateLogNormalInfoDto.TitleFontCollection);
            }

            //排列顺序
            operateLogNormalInfoDto.SortOrder = SortOrder.ToDto();

            operateLogNormalInfoDto.DynamicAdjustColumnWidth = DynamicAdjustColumnWidth;

            // A missing DTO list is created with TableCollection.Count as capacity before
            // TableCollection.Save fills it; a null TableCollection leaves the DTO list as it was.
            if (TableCollection != null)
            {
                if (operateLogNormalInfoDto.TableCollection == null)
                {
                    operateLogNormalInfoDto.TableCollection = new List<OperateLogTableInfoDto>(TableCollection.Count);
                }

                TableCollection.Save(operateLogNormalInfoDto.TableCollection);
            }


            // These are the reverse of the FromDto mappings in Child_Fetch.
            operateLogNormalInfoDto.DateFormat = DateFormat.ToDto();
            operateLogNormalInfoDto.DateTimeSplit = DateTimeSplit.ToDto();
            operateLogNormalInfoDto.TimeFormat = TimeFormat.ToDto();
            operateLogNormalInfoDto.DisplayFourDigitYear = DisplayFourDigitYear;

            //行距和列距
            operateLogNormalInfoDto.RowSpace = RowSpace;
            operateLogNormalInfoDto.ColumnSpace = ColumnSpace;

            //浏览模式
            if (BrowseMode != null) {
                if (operateLogNormalInfoDto.BrowseMode == null) {
                    operateLogNormalInfoDto.BrowseMode = new BrowseModeDto();
                }
                operateLogNormalInfoDto.BrowseMode = BrowseMode.SaveTo();
            }
            // Stamping Version 6 makes every migration check in Child_Fetch false, from below 1 to
            // below 6, so a saved DTO is fetched without upgrades.
            operateLogNormalInfoDto.Version = 6;
        }
    }
}
