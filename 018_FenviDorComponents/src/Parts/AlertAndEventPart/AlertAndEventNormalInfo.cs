using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Csla;
using Torvoto.Annotations;
using FenviDor.Model;
using FenviDor.Services.Fs;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.Components.Parts.Recipe.Normal;
using FenviDor.Hmi.Models.Components.Common.BrowserMode;
using FenviDor.Components.Common.BrowseMode;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Models.HMI;
using DateSeparator = FenviDor.Hmi.Components.Parts.HelpToolsPart.DateSeparator;

namespace FenviDor.Components.Parts.AlertAndEventPart
{
    /// <summary>
    /// 报警与事件显示的常规信息：显示类别、每个类别的列、标题与列表字体、状态文字与颜色、浏览模式。
    /// </summary>
    [Serializable]
    public class AlertAndEventNormalInfo : XmlModelBase<AlertAndEventNormalInfo>, IAlertAndEventNormalModel
    {
        #region 定义属性

        public static readonly PropertyInfo<AlarmCategory> AlarmCategoryProperty = RegisterProperty<AlarmCategory>(c => c.AlarmCategory);
        public AlarmCategory AlarmCategory
        {
            get { return GetProperty(AlarmCategoryProperty); }
            set { SetProperty(AlarmCategoryProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseScrollBarProperty = RegisterProperty<bool>(c => c.UseScrollBar);
        public bool UseScrollBar
        {
            get { return GetProperty(UseScrollBarProperty); }
            set { SetProperty(UseScrollBarProperty, value); }
        }

        public static readonly PropertyInfo<int> ScrollBarWidthProperty = RegisterProperty<int>(c => c.ScrollBarWidth);
        public int ScrollBarWidth
        {
            get { return GetProperty(ScrollBarWidthProperty); }
            set { SetProperty(ScrollBarWidthProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseTouchGestureProperty = RegisterProperty<bool>(c => c.UseTouchGesture);
        public bool UseTouchGesture
        {
            get { return GetProperty(UseTouchGestureProperty); }
            set { SetProperty(UseTouchGestureProperty, value); }
        }

        public static readonly PropertyInfo<bool> MarqueeShowTitleProperty = RegisterProperty<bool>(c => c.MarqueeShowTitle);
        public bool MarqueeShowTitle
        {
            get { return GetProperty(MarqueeShowTitleProperty); }
            set { SetProperty(MarqueeShowTitleProperty, value); }
        }

        public static readonly PropertyInfo<bool> HistoryShowTitleProperty = RegisterProperty<bool>(c => c.HistoryShowTitle);
        public bool HistoryShowTitle
        {
            get { return GetProperty(HistoryShowTitleProperty); }
            set { SetProperty(HistoryShowTitleProperty, value); }
        }

        public static readonly PropertyInfo<bool> LatestShowTitleProperty = RegisterProperty<bool>(c => c.LatestShowTitle);
        public bool LatestShowTitle
        {
            get { return GetProperty(LatestShowTitleProperty); }
            set { SetProperty(LatestShowTitleProperty, value); }
        }

        public static readonly PropertyInfo<bool> StatisticsShowTitleProperty = RegisterProperty<bool>(c => c.StatisticsShowTitle);
        public bool StatisticsShowTitle
        {
            get { return GetProperty(StatisticsShowTitleProperty); }
            set { SetProperty(StatisticsShowTitleProperty, value); }
        }

        public static readonly PropertyInfo<SortKeys> SortKeyProperty = RegisterProperty<SortKeys>(c => c.SortKey);
        public SortKeys SortKey
        {
            get { return GetProperty(SortKeyProperty); }
            set { SetProperty(SortKeyProperty, value); }
        }

        public static readonly PropertyInfo<SortDirection> SortDirectionProperty = RegisterProperty<SortDirection>(c => c.SortDirection);
        public SortDirection SortDirection
        {
            get { return GetProperty(SortDirectionProperty); }
            set { SetProperty(SortDirectionProperty, value); }
        }

        public static readonly PropertyInfo<bool> DynamicAdjustColumnWidthProperty = RegisterProperty<bool>(c => c.DynamicAdjustColumnWidth);
        public bool DynamicAdjustColumnWidth
        {
            get { return GetProperty(DynamicAdjustColumnWidthProperty); }
            set { SetProperty(DynamicAdjustColumnWidthProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseLabelProperty = RegisterProperty<bool>(c => c.UseLabel);
        public bool UseLabel
        {
            get { return GetProperty(UseLabelProperty); }
            set { SetProperty(UseLabelProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsListFontSameAsTitleProperty = RegisterProperty<bool>(c => c.IsListFontSameAsTitle);
        public bool IsListFontSameAsTitle
        {
            get { return GetProperty(IsListFontSameAsTitleProperty); }
            set { SetProperty(IsListFontSameAsTitleProperty, value); }
        }

        public static readonly PropertyInfo<int> DisplayGroupBeginProperty = RegisterProperty<int>(c => c.DisplayGroupBegin);
        public int DisplayGroupBegin
        {
            get { return GetProperty(DisplayGroupBeginProperty); }
            set { SetProperty(DisplayGroupBeginProperty, value); }
        }

        public static readonly PropertyInfo<int> DisplayGroupEndProperty = RegisterProperty<int>(c => c.DisplayGroupEnd);
        public int DisplayGroupEnd
        {
            get { return GetProperty(DisplayGroupEndProperty); }
            set { SetProperty(DisplayGroupEndProperty, value); }
        }

        public static readonly PropertyInfo<int> DisplayLanguageProperty = RegisterProperty<int>(c => c.DisplayLanguage);
        public int DisplayLanguage
        {
            get { return GetProperty(DisplayLanguageProperty); }
            set { SetProperty(DisplayLanguageProperty, value); }
        }

        public static readonly PropertyInfo<ConfirmMethods> ConfirmMethodProperty = RegisterProperty<ConfirmMethods>(c => c.ConfirmMethod);
        public ConfirmMethods ConfirmMethod
        {
            get { return GetProperty(ConfirmMethodProperty); }
            set { SetProperty(ConfirmMethodProperty, value); }
        }

        public static readonly PropertyInfo<string> HighlightColorProperty = RegisterProperty<string>(c => c.HighlightColor);
        public string HighlightColor
        {
            get { return GetProperty(HighlightColorProperty); }
            set { SetProperty(HighlightColorProperty, value); }
        }

        public static readonly PropertyInfo<ContentOverflowActions> ContentOverflowActionProperty = RegisterProperty<ContentOverflowActions>(c => c.ContentOverflowAction);
        public ContentOverflowActions ContentOverflowAction
        {
            get { return GetProperty(ContentOverflowActionProperty); }
            set { SetProperty(ContentOverflowActionProperty, value); }
        }

        public static readonly PropertyInfo<int> ContentOverflowScrollStepProperty = RegisterProperty<int>(c => c.ContentOverflowScrollStep);
        public int ContentOverflowScrollStep
        {
            get { return GetProperty(ContentOverflowScrollStepProperty); }
            set { SetProperty(ContentOverflowScrollStepProperty, value); }
        }

        public static readonly PropertyInfo<int> ContentOverflowScrollSpeedProperty = RegisterProperty<int>(c => c.ContentOverflowScrollSpeed);
        public int ContentOverflowScrollSpeed
        {
            get { return GetProperty(ContentOverflowScrollSpeedProperty); }
            set { SetProperty(ContentOverflowScrollSpeedProperty, value); }
        }

        public static readonly PropertyInfo<DateFormat> DateFormatProperty = RegisterProperty<DateFormat>(c => c.DateFormat);
        public DateFormat DateFormat
        {
            get { return GetProperty(DateFormatProperty); }
            set { SetProperty(DateFormatProperty, value); }
        }

        public static readonly PropertyInfo<DateSeparator> DateSeparatorProperty = RegisterProperty<DateSeparator>(c => c.DateSeparator);
        public DateSeparator DateSeparator
        {
            get { return GetProperty(DateSeparatorProperty); }
            set { SetProperty(DateSeparatorProperty, value); }
        }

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

        public static readonly PropertyInfo<int> RowSpacingProperty = RegisterProperty<int>(c => c.RowSpacing);
        public int RowSpacing
        {
            get { return GetProperty(RowSpacingProperty); }
            set { SetProperty(RowSpacingProperty, value); }
        }

        public static readonly PropertyInfo<int> ColumnSpacingProperty = RegisterProperty<int>(c => c.ColumnSpacing);
        public int ColumnSpacing
        {
            get { return GetProperty(ColumnSpacingProperty); }
            set { SetProperty(ColumnSpacingProperty, value); }
        }

        public static readonly PropertyInfo<Guid> AlarmStateTriggerTextIdProperty = RegisterProperty<Guid>(c => c.AlarmStateTriggerTextId);
        public Guid AlarmStateTriggerTextId
        {
            get { return GetProperty(AlarmStateTriggerTextIdProperty); }
            set { SetProperty(AlarmStateTriggerTextIdProperty, value); }
        }

        public static readonly PropertyInfo<string> AlarmStateTriggerColorProperty = RegisterProperty<string>(c => c.AlarmStateTriggerColor);
        public string AlarmStateTriggerColor
        {
            get { return GetProperty(AlarmStateTriggerColorProperty); }
            set { SetProperty(AlarmStateTriggerColorProperty, value); }
        }

        public static readonly PropertyInfo<Guid> AlarmToConfirmTextIdProperty = RegisterProperty<Guid>(c => c.AlarmToConfirmTextId);
        public Guid AlarmToConfirmTextId
        {
            get { return GetProperty(AlarmToConfirmTextIdProperty); }
            set { SetProperty(AlarmToConfirmTextIdProperty, value); }
        }

        public static readonly PropertyInfo<string> AlarmToConfirmColorProperty = RegisterProperty<string>(c => c.AlarmToConfirmColor);
        public string AlarmToConfirmColor
        {
            get { return GetProperty(AlarmToConfirmColorProperty); }
            set { SetProperty(AlarmToConfirmColorProperty, value); }
        }

        public static readonly PropertyInfo<Guid> AlarmStateConfirmTextIdProperty = RegisterProperty<Guid>(c => c.AlarmStateConfirmTextId);
        public Guid AlarmStateConfirmTextId
        {
            get { return GetProperty(AlarmStateConfirmTextIdProperty); }
            set { SetProperty(AlarmStateConfirmTextIdProperty, value); }
        }

        public static readonly PropertyInfo<string> AlarmStateConfirmColorProperty = RegisterProperty<string>(c => c.AlarmStateConfirmColor);
        public string AlarmStateConfirmColor
        {
            get { return GetProperty(AlarmStateConfirmColorProperty); }
            set { SetProperty(AlarmStateConfirmColorProperty, value); }
        }

        public static readonly PropertyInfo<Guid> AlarmStateResumeTextIdProperty = RegisterProperty<Guid>(c => c.AlarmStateResumeTextId);
        public Guid AlarmStateResumeTextId
        {
            get { return GetProperty(AlarmStateResumeTextIdProperty); }
            set { SetProperty(AlarmStateResumeTextIdProperty, value); }
        }

        public static readonly PropertyInfo<string> AlarmStateResumeColorProperty = RegisterProperty<string>(c => c.AlarmStateResumeColor);
        public string AlarmStateResumeColor
        {
            get { return GetProperty(AlarmStateResumeColorProperty); }
            set { SetProperty(AlarmStateResumeColorProperty, value); }
        }

        public static readonly PropertyInfo<int> MarqueeMoveStepProperty = RegisterProperty<int>(c => c.MarqueeMoveStep);
        public int MarqueeMoveStep
        {
            get { return GetProperty(MarqueeMoveStepProperty); }
            set { SetProperty(MarqueeMoveStepProperty, value); }
        }

        public static readonly PropertyInfo<int> MarqueeMoveSpeedProperty = RegisterProperty<int>(c => c.MarqueeMoveSpeed);
        public int MarqueeMoveSpeed
        {
            get { return GetProperty(MarqueeMoveSpeedProperty); }
            set { SetProperty(MarqueeMoveSpeedProperty, value); }
        }

        public static readonly PropertyInfo<MarqueeMode> MarqueeModeProperty = RegisterProperty<MarqueeMode>(c => c.MarqueeMode);
        public MarqueeMode MarqueeMode
        {
            get { return GetProperty(MarqueeModeProperty); }
            set { SetProperty(MarqueeModeProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseBrowserRegProperty = RegisterProperty<bool>(c => c.UseBrowserReg);
        public bool UseBrowserReg
        {
            get { return GetProperty(UseBrowserRegProperty); }
            set { SetProperty(UseBrowserRegProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsBlinkProperty = RegisterProperty<bool>(c => c.IsBlink);
        public bool IsBlink
        {
            get { return GetProperty(IsBlinkProperty); }
            set { SetProperty(IsBlinkProperty, value); }
        }

        public static readonly PropertyInfo<int> BlinkCycleProperty = RegisterProperty<int>(c => c.BlinkCycle);
        public int BlinkCycle
        {
            get { return GetProperty(BlinkCycleProperty); }
            set { SetProperty(BlinkCycleProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsLanguageIndependentProperty = RegisterProperty<bool>(c => c.IsLanguageIndependent);
        public bool IsLanguageIndependent
        {
            get { return GetProperty(IsLanguageIndependentProperty); }
            set { SetProperty(IsLanguageIndependentProperty, value); }
        }

        public static readonly PropertyInfo<StatisticsSortType> StatisticsSortTypeProperty = RegisterProperty<StatisticsSortType>(c => c.StatisticsSortType);
        public StatisticsSortType StatisticsSortType
        {
            get { return GetProperty(StatisticsSortTypeProperty); }
            set { SetProperty(StatisticsSortTypeProperty, value); }
        }

        public static readonly PropertyInfo<SortDirection> StatisticsSortDirectionProperty = RegisterProperty<SortDirection>(c => c.StatisticsSortDirection);
        public SortDirection StatisticsSortDirection
        {
            get { return GetProperty(StatisticsSortDirectionProperty); }
            set { SetProperty(StatisticsSortDirectionProperty, value); }
        }

        public static readonly PropertyInfo<BrowseModeData> BrowseModeProperty = RegisterProperty<BrowseModeData>(c => c.BrowseMode);
        public BrowseModeData BrowseMode
        {
            get { return GetProperty(BrowseModeProperty); }
            set { SetProperty(BrowseModeProperty, value); }
        }

        public static readonly PropertyInfo<LocalizedFontCollection> TitleFontProperty = RegisterProperty<LocalizedFontCollection>(c => c.TitleFont, RelationshipTypes.Child);
        public LocalizedFontCollection TitleFont
        {
            get { return GetProperty(TitleFontProperty); }
            private set { SetProperty(TitleFontProperty, value); }
        }

        public static readonly PropertyInfo<LocalizedFontCollection> ListFontProperty = RegisterProperty<LocalizedFontCollection>(c => c.ListFont, RelationshipTypes.Child);
        public LocalizedFontCollection ListFont
        {
            get { return GetProperty(ListFontProperty); }
            private set { SetProperty(ListFontProperty, value); }
        }

        public static readonly PropertyInfo<LocalizedTitleDescriptionCollection> AlarmStateTriggerTextProperty = RegisterProperty<LocalizedTitleDescriptionCollection>(c => c.AlarmStateTriggerText, RelationshipTypes.Child);
        public LocalizedTitleDescriptionCollection AlarmStateTriggerText
        {
            get { return GetProperty(AlarmStateTriggerTextProperty); }
            private set { SetProperty(AlarmStateTriggerTextProperty, value); }
        }

        public static readonly PropertyInfo<LocalizedTitleDescriptionCollection> AlarmToConfirmTextProperty = RegisterProperty<LocalizedTitleDescriptionCollection>(c => c.AlarmToConfirmText, RelationshipTypes.Child);
        public LocalizedTitleDescriptionCollection AlarmToConfirmText
        {
            get { return GetProperty(AlarmToConfirmTextProperty); }
            private set { SetProperty(AlarmToConfirmTextProperty, value); }
        }

        public static readonly PropertyInfo<LocalizedTitleDescriptionCollection> AlarmStateConfirmTextProperty = RegisterProperty<LocalizedTitleDescriptionCollection>(c => c.AlarmStateConfirmText, RelationshipTypes.Child);
        public LocalizedTitleDescriptionCollection AlarmStateConfirmText
        {
            get { return GetProperty(AlarmStateConfirmTextProperty); }
            private set { SetProperty(AlarmStateConfirmTextProperty, value); }
        }

        public static readonly PropertyInfo<LocalizedTitleDescriptionCollection> AlarmStateResumeTextProperty = RegisterProperty<LocalizedTitleDescriptionCollection>(c => c.AlarmStateResumeText, RelationshipTypes.Child);
        public LocalizedTitleDescriptionCollection AlarmStateResumeText
        {
            get { return GetProperty(AlarmStateResumeTextProperty); }
            private set { SetProperty(AlarmStateResumeTextProperty, value); }
        }

        public static readonly PropertyInfo<AlertAndEventItemCollection> MarqueeEventItemsProperty = RegisterProperty<AlertAndEventItemCollection>(c => c.MarqueeEventItems, RelationshipTypes.Child);
        public AlertAndEventItemCollection MarqueeEventItems
        {
            get { return GetProperty(MarqueeEventItemsProperty); }
            private set { SetProperty(MarqueeEventItemsProperty, value); }
        }

        public static readonly PropertyInfo<AlertAndEventItemCollection> HistoryEventItemsProperty = RegisterProperty<AlertAndEventItemCollection>(c => c.HistoryEventItems, RelationshipTypes.Child);
        public AlertAndEventItemCollection HistoryEventItems
        {
            get { return GetProperty(HistoryEventItemsProperty); }
            private set { SetProperty(HistoryEventItemsProperty, value); }
        }

        public static readonly PropertyInfo<AlertAndEventItemCollection> HistoryWithStatisticsEventItemsProperty = RegisterProperty<AlertAndEventItemCollection>(c => c.HistoryWithStatisticsEventItems, RelationshipTypes.Child);
        public AlertAndEventItemCollection HistoryWithStatisticsEventItems
        {
            get { return GetProperty(HistoryWithStatisticsEventItemsProperty); }
            private set { SetProperty(HistoryWithStatisticsEventItemsProperty, value); }
        }

        public static readonly PropertyInfo<AlertAndEventItemCollection> LatestEventItemsProperty = RegisterProperty<AlertAndEventItemCollection>(c => c.LatestEventItems, RelationshipTypes.Child);
        public AlertAndEventItemCollection LatestEventItems
        {
            get { return GetProperty(LatestEventItemsProperty); }
            private set { SetProperty(LatestEventItemsProperty, value); }
        }

        public static readonly PropertyInfo<AlertAndEventItemCollection> StatisticsEventItemsProperty = RegisterProperty<AlertAndEventItemCollection>(c => c.StatisticsEventItems, RelationshipTypes.Child);
        public AlertAndEventItemCollection StatisticsEventItems
        {
            get { return GetProperty(StatisticsEventItemsProperty); }
            private set { SetProperty(StatisticsEventItemsProperty, value); }
        }

        public static readonly PropertyInfo<AddressInfo> BrowserAddressProperty = RegisterProperty<AddressInfo>(c => c.BrowserAddress, RelationshipTypes.Child);
        public AddressInfo BrowserAddress
        {
            get { return GetProperty(BrowserAddressProperty); }
            private set { SetProperty(BrowserAddressProperty, value); }
        }

        public static readonly PropertyInfo<AddressInfo> StatisticsSortTypeAddressProperty = RegisterProperty<AddressInfo>(c => c.StatisticsSortTypeAddress, RelationshipTypes.Child);
        public AddressInfo StatisticsSortTypeAddress
        {
            get { return GetProperty(StatisticsSortTypeAddressProperty); }
            private set { SetProperty(StatisticsSortTypeAddressProperty, value); }
        }
        #endregion

        #region 当前类别

        /// <summary>
        /// 当前报警类别所用的列。
        /// </summary>
        public AlertAndEventItemCollection CurrentEventItems
        {
            get
            {
                switch (AlarmCategory)
                {
                    case AlarmCategory.Marquee:
                        return MarqueeEventItems;
                    case AlarmCategory.History:
                        return HistoryEventItems;
                    case AlarmCategory.Latest:
                        return LatestEventItems;
                    case AlarmCategory.Statistics:
                        return StatisticsEventItems;
                    case AlarmCategory.HistoryWithStatistics:
                        return HistoryWithStatisticsEventItems;
                    default:
                        throw new NotSupportedException();
                }
            }
        }

        /// <summary>
        /// 当前类别的列恢复为默认的列与顺序，保留已设置的标题。
        /// </summary>
        public void CurrentEventItemsSetDefault()
        {
            var items = AlertAndEventItemCollection.CreateAsChild(AlarmCategory);
            items.MergeFrom(CurrentEventItems);
            switch (AlarmCategory)
            {
                case AlarmCategory.Marquee:
                    MarqueeEventItems = items;
                    break;
                case AlarmCategory.History:
                    HistoryEventItems = items;
                    break;
                case AlarmCategory.Latest:
                    LatestEventItems = items;
                    break;
                case AlarmCategory.Statistics:
                    StatisticsEventItems = items;
                    break;
                case AlarmCategory.HistoryWithStatistics:
                    HistoryWithStatisticsEventItems = items;
                    break;
            }
        }

        /// <summary>
        /// 为每一列补上缺少的语言标题，取该列第一种语言的标题。
        /// </summary>
        public void SetDefaultTitleDescriptions(IEnumerable<int> languageIds)
        {
            var ids = languageIds.ToArray();
            foreach (var items in new[] { MarqueeEventItems, HistoryEventItems, HistoryWithStatisticsEventItems, LatestEventItems, StatisticsEventItems })
            {
                if (items == null) continue;
                foreach (var item in items.Where(x => x.TitleDescription != null))
                {
                    var text = item.TitleDescription.Count > 0 ? item.TitleDescription[0].Value ?? string.Empty : string.Empty;
                    foreach (var id in ids.Where(id => !item.TitleDescription.ContainsKey(id)))
                        item.TitleDescription.Add(id, text);
                }
            }
        }

        #endregion

        #region Implementation of IAlertAndEventNormalModel

        List<IAlertAndEventItemModel> IAlertAndEventNormalModel.MarqueeEventItems
        {
            get { return new List<IAlertAndEventItemModel>(MarqueeEventItems); }
        }

        List<IAlertAndEventItemModel> IAlertAndEventNormalModel.HistoryEventItems
        {
            get { return new List<IAlertAndEventItemModel>(HistoryEventItems); }
        }

        List<IAlertAndEventItemModel> IAlertAndEventNormalModel.LatestEventItems
        {
            get { return new List<IAlertAndEventItemModel>(LatestEventItems); }
        }

        List<IAlertAndEventItemModel> IAlertAndEventNormalModel.StatisticsEventItems
        {
            get { return new List<IAlertAndEventItemModel>(StatisticsEventItems); }
        }

        IWritableAddress IAlertAndEventNormalModel.BrowserAddress
        {
            get { return BrowserAddress; }
        }

        IWritableAddress IAlertAndEventNormalModel.StatisticsSortTypeAddress
        {
            get { return StatisticsSortTypeAddress; }
        }

        IBrowseMode IAlertAndEventNormalModel.BrowseMode
        {
            get { return BrowseMode; }
        }

        #endregion

        private AlertAndEventNormalInfo()
        {
        }

        public static AlertAndEventNormalInfo CreateAsChild()
        {
            return DataPortal.CreateChild<AlertAndEventNormalInfo>();
        }

        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                AlarmCategory = AlarmCategory.History;
                DisplayLanguage = 1;
                UseLabel = true;
                HistoryShowTitle = true;
                LatestShowTitle = true;
                StatisticsShowTitle = true;
                BlinkCycle = 1;
                RowSpacing = 5;
                ColumnSpacing = 5;
                AlarmToConfirmColor = "#FF00FF00";
                StatisticsSortType = StatisticsSortType.SerialNo;
                StatisticsSortDirection = SortDirection.Descending;

                TitleFont = LocalizedFontCollection.CreateAsChild();
                ListFont = LocalizedFontCollection.CreateAsChild();
                AlarmStateTriggerText = LocalizedTitleDescriptionCollection.CreateAsChild();
                AlarmToConfirmText = LocalizedTitleDescriptionCollection.CreateAsChild();
                AlarmToConfirmText.Add(1, StringParser.Parse("${res:HMI_Parts_AlertAndEventToConfirmText}"));
                AlarmStateConfirmText = LocalizedTitleDescriptionCollection.CreateAsChild();
                AlarmStateResumeText = LocalizedTitleDescriptionCollection.CreateAsChild();

                MarqueeEventItems = AlertAndEventItemCollection.CreateAsChild(AlarmCategory.Marquee);
                HistoryEventItems = AlertAndEventItemCollection.CreateAsChild(AlarmCategory.History);
                HistoryWithStatisticsEventItems = AlertAndEventItemCollection.CreateAsChild(AlarmCategory.HistoryWithStatistics);
                LatestEventItems = AlertAndEventItemCollection.CreateAsChild(AlarmCategory.Latest);
                StatisticsEventItems = AlertAndEventItemCollection.CreateAsChild(AlarmCategory.Statistics);

                BrowserAddress = AddressInfo.FetchAsChild(AddressInfoDto.GetWordAddress());
                StatisticsSortTypeAddress = AddressInfo.FetchAsChild(AddressInfoDto.GetWordAddress());
                BrowseMode = new BrowseModeData(BrowseModeDto.Default());
            }

            base.Child_Create();
        }

        public static AlertAndEventNormalInfo FetchAsChild(AlertAndEventNormalInfoDto alertAndEventNormalInfoDto)
        {
            return DataPortal.FetchChild<AlertAndEventNormalInfo>(alertAndEventNormalInfoDto);
        }

        /// <summary>
        /// 旧版本的记录先逐级升级（改写传入的记录），再读入。
        /// </summary>
        [UsedImplicitly]
        [Obfuscation]
        private void Child_Fetch(AlertAndEventNormalInfoDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("alertAndEventNormalInfoDto");
            }

            if (dto.Version < 1)
            {
                dto.UseBrowserReg = false;
                dto.BrowserAddress = new AddressInfoDto { AddressType = AddressTypeDto.Word };
                dto.AlarmToConfirmText = new Dictionary<int, string> { { 1, StringParser.Parse("${res:HMI_Parts_AlertAndEventToConfirmText}") } };
                dto.AlarmToConfirmColor = "#FF00FF00";
            }
            if (dto.Version < 2)
            {
                dto.IsBlink = false;
                dto.BlinkCycle = 1;
            }
            if (dto.Version < 3)
                dto.IsLanguageIndependent = false;
            if (dto.Version < 4)
            {
                dto.StatisticsShowTitle = true;
                dto.StatisticsEventItems = new List<AlertAndEventItemDto>();
                dto.StatisticsSortType = StatisticsSortTypeDto.SerialNo;
                dto.StatisticsSortDirection = SortDirectionDto.Descending;
                dto.StatisticsSortTypeAddress = AddressInfoDto.GetWordAddress();
            }
            if (dto.Version < 5)
            {
                dto.BrowseMode = new BrowseModeDto
                {
                    UseScrollBar = dto.UseScrollBar,
                    ScrollBarWidth = dto.ScrollBarWidth,
                    UseSlidingScreen = dto.UseTouchGesture,
                    UsePageReg = dto.UseBrowserReg,
                };
                if (dto.BrowseMode.UsePageReg)
                    dto.BrowseMode.PageAddress = dto.BrowserAddress.ToNewAddress();
            }

            using (BypassPropertyChecks)
            {
                AlarmCategory = dto.AlarmCategory.FromDto();
                UseScrollBar = dto.UseScrollBar;
                ScrollBarWidth = dto.ScrollBarWidth;
                UseTouchGesture = dto.UseTouchGesture;
                MarqueeShowTitle = dto.MarqueeShowTitle;
                HistoryShowTitle = dto.HistoryShowTitle;
                LatestShowTitle = dto.LatestShowTitle;
                StatisticsShowTitle = dto.StatisticsShowTitle;
                SortKey = dto.SortKey.FromDto();
                SortDirection = dto.SortDirection.FromDto();
                DynamicAdjustColumnWidth = dto.DynamicAdjustColumnWidth;
                UseLabel = dto.UseLabel;
                IsListFontSameAsTitle = dto.IsListFontSameAsTitle;
                DisplayGroupBegin = dto.DisplayGroupBegin;
                DisplayGroupEnd = dto.DisplayGroupEnd;
                DisplayLanguage = dto.DisplayLanguage;
                ConfirmMethod = dto.ConfirmMethod.FromDto();
                HighlightColor = dto.HighlightColor;
                ContentOverflowAction = dto.ContentOverflowAction.FromDto();
                ContentOverflowScrollStep = dto.ContentOverflowScrollStep;
                ContentOverflowScrollSpeed = dto.ContentOverflowScrollSpeed;
                DateFormat = dto.DateFormat.FromDto();
                DateSeparator = dto.DateSeparator.FromDto();
                TimeFormat = dto.TimeFormat.FromDto();
                DisplayFourDigitYear = dto.DisplayFourDigitYear;
                RowSpacing = dto.RowSpacing;
                ColumnSpacing = dto.ColumnSpacing;
                AlarmStateTriggerTextId = dto.AlarmStateTriggerTextId;
                AlarmStateTriggerColor = dto.AlarmStateTriggerColor;
                AlarmToConfirmTextId = dto.AlarmToConfirmTextId;
                AlarmToConfirmColor = dto.AlarmToConfirmColor;
                AlarmStateConfirmTextId = dto.AlarmStateConfirmTextId;
                AlarmStateConfirmColor = dto.AlarmStateConfirmColor;
                AlarmStateResumeTextId = dto.AlarmStateResumeTextId;
                AlarmStateResumeColor = dto.AlarmStateResumeColor;
                MarqueeMoveStep = dto.MarqueeMoveStep;
                MarqueeMoveSpeed = dto.MarqueeMoveSpeed;
                MarqueeMode = dto.MarqueeMode.FromDto();
                UseBrowserReg = dto.UseBrowserReg;
                IsBlink = dto.IsBlink;
                BlinkCycle = dto.BlinkCycle;
                IsLanguageIndependent = dto.IsLanguageIndependent;
                StatisticsSortType = dto.StatisticsSortType.FromDto();
                StatisticsSortDirection = dto.StatisticsSortDirection.FromDto();
                TitleFont = dto.TitleFont != null ? LocalizedFontCollection.FetchAsChild(dto.TitleFont) : LocalizedFontCollection.CreateAsChild();
                ListFont = dto.ListFont != null ? LocalizedFontCollection.FetchAsChild(dto.ListFont) : LocalizedFontCollection.CreateAsChild();
                AlarmStateTriggerText = FetchText(dto.AlarmStateTriggerText);
                AlarmToConfirmText = FetchText(dto.AlarmToConfirmText);
                AlarmStateConfirmText = FetchText(dto.AlarmStateConfirmText);
                AlarmStateResumeText = FetchText(dto.AlarmStateResumeText);

                MarqueeEventItems = FetchItems(dto.MarqueeEventItems, AlarmCategory.Marquee, dto.Version);
                HistoryEventItems = FetchItems(dto.HistoryEventItems, AlarmCategory.History, dto.Version);
                HistoryWithStatisticsEventItems = FetchItems(dto.HistoryWithStatisticsEventItems, AlarmCategory.HistoryWithStatistics, dto.Version);
                LatestEventItems = FetchItems(dto.LatestEventItems, AlarmCategory.Latest, dto.Version);
                StatisticsEventItems = FetchItems(dto.StatisticsEventItems, AlarmCategory.Statistics, dto.Version);

                BrowserAddress = AddressInfo.FetchAsChild(dto.BrowserAddress ?? AddressInfoDto.GetWordAddress());
                StatisticsSortTypeAddress = AddressInfo.FetchAsChild(dto.StatisticsSortTypeAddress ?? AddressInfoDto.GetWordAddress());
                BrowseMode = new BrowseModeData(dto.BrowseMode);
            }
        }

        private static LocalizedTitleDescriptionCollection FetchText(Dictionary<int, string> texts)
        {
            return texts != null ? LocalizedTitleDescriptionCollection.FetchAsChild(texts) : LocalizedTitleDescriptionCollection.CreateAsChild();
        }

        /// <summary>
        /// 记录中没有的列表取该类别的默认列；版本6以前的列表在最前面补一个隐藏的行号列。
        /// </summary>
        private static AlertAndEventItemCollection FetchItems(List<AlertAndEventItemDto> dtos, AlarmCategory category, int version)
        {
            if (dtos == null)
                return AlertAndEventItemCollection.CreateAsChild(category);
            var items = AlertAndEventItemCollection.FetchAsChild(dtos);
            if (version < 6)
            {
                var rowNo = AlertAndEventItem.CreateAsChild();
                rowNo.IsVisible = false;
                rowNo.AlertAndEventType = AlertAndEventTypes.RowNo;
                rowNo.TitleDescription.Add(1, StringParser.Parse("${res:FenviDor.GraphicsDesigner.Presentation.Shapes.AlertAndEventTypes.RowNo}"));
                items.Insert(0, rowNo);
            }
            return items;
        }

        public void Save(AlertAndEventNormalInfoDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("alertAndEventNormalInfoDto");
            }

            dto.AlarmCategory = AlarmCategory.ToDto();
            dto.UseScrollBar = UseScrollBar;
            dto.ScrollBarWidth = ScrollBarWidth;
            dto.UseTouchGesture = UseTouchGesture;
            dto.MarqueeShowTitle = MarqueeShowTitle;
            dto.HistoryShowTitle = HistoryShowTitle;
            dto.LatestShowTitle = LatestShowTitle;
            dto.StatisticsShowTitle = StatisticsShowTitle;
            dto.SortKey = SortKey.ToDto();
            dto.SortDirection = SortDirection.ToDto();
            dto.DynamicAdjustColumnWidth = DynamicAdjustColumnWidth;
            dto.UseLabel = UseLabel;
            dto.IsListFontSameAsTitle = IsListFontSameAsTitle;
            dto.DisplayGroupBegin = DisplayGroupBegin;
            dto.DisplayGroupEnd = DisplayGroupEnd;
            dto.DisplayLanguage = DisplayLanguage;
            dto.ConfirmMethod = ConfirmMethod.ToDto();
            dto.HighlightColor = HighlightColor;
            dto.ContentOverflowAction = ContentOverflowAction.ToDto();
            dto.ContentOverflowScrollStep = ContentOverflowScrollStep;
            dto.ContentOverflowScrollSpeed = ContentOverflowScrollSpeed;
            dto.DateFormat = DateFormat.ToDto();
            dto.DateSeparator = DateSeparator.ToDto();
            dto.TimeFormat = TimeFormat.ToDto();
            dto.DisplayFourDigitYear = DisplayFourDigitYear;
            dto.RowSpacing = RowSpacing;
            dto.ColumnSpacing = ColumnSpacing;
            dto.AlarmStateTriggerTextId = AlarmStateTriggerTextId;
            dto.AlarmStateTriggerColor = AlarmStateTriggerColor;
            dto.AlarmToConfirmTextId = AlarmToConfirmTextId;
            dto.AlarmToConfirmColor = AlarmToConfirmColor;
            dto.AlarmStateConfirmTextId = AlarmStateConfirmTextId;
            dto.AlarmStateConfirmColor = AlarmStateConfirmColor;
            dto.AlarmStateResumeTextId = AlarmStateResumeTextId;
            dto.AlarmStateResumeColor = AlarmStateResumeColor;
            dto.MarqueeMoveStep = MarqueeMoveStep;
            dto.MarqueeMoveSpeed = MarqueeMoveSpeed;
            dto.MarqueeMode = MarqueeMode.ToDto();
            dto.UseBrowserReg = UseBrowserReg;
            dto.IsBlink = IsBlink;
            dto.BlinkCycle = BlinkCycle;
            dto.IsLanguageIndependent = IsLanguageIndependent;
            dto.StatisticsSortType = StatisticsSortType.ToDto();
            dto.StatisticsSortDirection = StatisticsSortDirection.ToDto();
            dto.TitleFont = new Dictionary<int, FontInfoDto>();
            TitleFont.Save(dto.TitleFont);
            dto.ListFont = new Dictionary<int, FontInfoDto>();
            ListFont.Save(dto.ListFont);
            dto.AlarmStateTriggerText = SaveText(AlarmStateTriggerText);
            dto.AlarmToConfirmText = SaveText(AlarmToConfirmText);
            dto.AlarmStateConfirmText = SaveText(AlarmStateConfirmText);
            dto.AlarmStateResumeText = SaveText(AlarmStateResumeText);

            dto.MarqueeEventItems = SaveItems(MarqueeEventItems);
            dto.HistoryEventItems = SaveItems(HistoryEventItems);
            dto.HistoryWithStatisticsEventItems = SaveItems(HistoryWithStatisticsEventItems);
            dto.LatestEventItems = SaveItems(LatestEventItems);
            dto.StatisticsEventItems = SaveItems(StatisticsEventItems);

            dto.BrowserAddress = new AddressInfoDto();
            BrowserAddress.Save(dto.BrowserAddress);
            dto.StatisticsSortTypeAddress = new AddressInfoDto();
            StatisticsSortTypeAddress.Save(dto.StatisticsSortTypeAddress);
            if (BrowseMode != null)
                dto.BrowseMode = BrowseMode.SaveTo();

            // 与 Child_Fetch 的最后一个升级步骤一致。
            dto.Version = 6;
        }

        private static Dictionary<int, string> SaveText(LocalizedTitleDescriptionCollection texts)
        {
            var result = new Dictionary<int, string>();
            texts.Save(result);
            return result;
        }

        private static List<AlertAndEventItemDto> SaveItems(AlertAndEventItemCollection items)
        {
            var result = new List<AlertAndEventItemDto>();
            items.Save(result);
            return result;
        }
    }
}
