/*
 * Holds the display settings and column lists of an alert-and-event part, and converts them to and
 * from an AlertAndEventNormalInfoDto. Load builds a model and calls LoadCore, which first upgrades
 * the DTO in place through cumulative version steps and then copies its fields into the model.
 * Save writes the model back into a caller-supplied DTO and stamps it as version 6, so reloading
 * it skips every upgrade step. AlarmCategory is the shared selector: ShowCurrentTitle,
 * GetCurrentEventItems and the two status checks all use it to pick one show-title flag or one
 * item list. ShowCurrentTitle can also add an entry to TitleFont.
 */
namespace FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart
{
  using System;
  using System.Collections.Generic;
  using System.Linq;

  using Torvoto.Annotations;
  using FenviDor.Services.Fs;
  using FenviDor.Hmi.Components.Parts.AlertAndEventPart;
  using FenviDor.Components.Parts.AlertAndEventPart;
  using FenviDor.GraphicsDesigner.Presentation.Shapes;
  using FenviDor.Models.HMI;
  using FenviDor.Hmi.Address;
  using FenviDor.Hmi.Components.Parts.Recipe.Normal;
  using FenviDor.Hmi.Models.Address;
  
  using FenviDor.Hmi.Models.Components.Common.BrowserMode;
  using FenviDor.Components.Common.BrowseMode;
  using DateSeparator = FenviDor.Hmi.Components.Parts.HelpToolsPart.DateSeparator;

  

  /// <summary>
  /// Every property carries the new modifier, so where ModelBaseModel declares a member with the
  /// same name, code holding a ModelBaseModel reference reaches that member and not the one
  /// declared here.
  /// </summary>
  [Serializable]
  public class AlertAndEventNormalModel : ModelBaseModel, IAlertAndEventNormalModel
  {
    #region Properties

    /// <summary>
    /// Picks which item list and which show-title flag the methods below act on; History and
    /// HistoryWithStatistics share HistoryShowTitle but keep separate item lists.
    /// </summary>
    public new AlarmCategory AlarmCategory { get; set; }

    public new bool UseScrollBar { get; set; }

    public new int ScrollBarWidth { get; set; }

    public new bool UseTouchGesture { get; set; }

    public new bool MarqueeShowTitle { get; set; }

    public new bool HistoryShowTitle { get; set; }

    public new bool LatestShowTitle { get; set; }

    public new SortKeys SortKey { get; set; }

    public new SortDirection SortDirection { get; set; }

    public new bool DynamicAdjustColumnWidth { get; set; }

    public new bool UseLabel { get; set; }

    public new bool IsListFontSameAsTitle { get; set; }

    public new int DisplayGroupBegin { get; set; }

    public new int DisplayGroupEnd { get; set; }

    /// <summary>
    /// Keyed by the same integer language number as DisplayLanguage, because ShowCurrentTitle adds
    /// its default font under that key. LoadCore replaces it only when the DTO has a title font
    /// map, so for a fresh model it stays null otherwise.
    /// </summary>
    public new Dictionary<int, FontModel> TitleFont { get; set; }

    public new Dictionary<int, FontModel> ListFont { get; set; }

    public new int DisplayLanguage { get; set; }

    public new ConfirmMethods ConfirmMethod { get; set; }

    public new string HighlightColor { get; set; }

    public new ContentOverflowActions ContentOverflowAction { get; set; }

    public new int ContentOverflowScrollStep { get; set; }

    public new int ContentOverflowScrollSpeed { get; set; }

    public new DateFormat DateFormat { get; set; }

    public new DateSeparator DateSeparator { get; set; }

    public new TimeFormat TimeFormat { get; set; }

    public new bool DisplayFourDigitYear { get; set; }

    public new int RowSpacing { get; set; }

    public new int ColumnSpacing { get; set; }

    /// <summary>
    /// LoadCore and Save assign these text dictionaries directly, so after a load or save the model
    /// and the DTO hold the same dictionary instance, and an edit through one is seen through the
    /// other. Upgraded DTOs use key 1 for their default text.
    /// </summary>
    public new Dictionary<int, string> AlarmStateTriggerText { get; set; }

    public new Guid AlarmStateTriggerTextId { get; set; }

    public new string AlarmStateTriggerColor { get; set; }

    public new Dictionary<int, string> AlarmStateConfirmText { get; set; }

    public new Guid AlarmToConfirmTextId { get; set; }

    public new Dictionary<int, string> AlarmToConfirmText { get; set; }

    public new string AlarmToConfirmColor { get; set; }

    public new Guid AlarmStateConfirmTextId { get; set; }

    public new string AlarmStateConfirmColor { get; set; }

    public new Dictionary<int, string> AlarmStateResumeText { get; set; }

    public new Guid AlarmStateResumeTextId { get; set; }

    public new string AlarmStateResumeColor { get; set; }

    public new int MarqueeMoveStep { get; set; }

    public new int MarqueeMoveSpeed { get; set; }

    public new MarqueeMode MarqueeMode { get; set; }

    /// <summary>
    /// Each category has its own column list. When an older DTO is loaded, each non-null list gets
    /// a hidden RowNo item inserted at index 0.
    /// </summary>
    public new List<AlertAndEventItemModel> MarqueeEventItems { get; set; }

    public new List<AlertAndEventItemModel> HistoryEventItems { get; set; }
    public new List<AlertAndEventItemModel> HistoryWithStatisticsEventItems { get; set; }

    public new List<AlertAndEventItemModel> LatestEventItems { get; set; }

    public List<AlertAndEventItemModel> LastEventItems { get; set; }

    public new bool UseBrowserReg { get; set; }

    public new AddressModel BrowserAddress { get; set; }

    public new bool IsBlink { get; set; }

    public new int BlinkCycle { get; set; }

    public new bool IsLanguageIndependent { get; set; }

    public new SortDirection StatisticsSortDirection { get; set; }

    public new StatisticsSortType StatisticsSortType { get; set; }

    public new AddressModel StatisticsSortTypeAddress { get; set; }

    public new List<AlertAndEventItemModel> StatisticsEventItems { get; set; }

    public new bool StatisticsShowTitle { get; set; }

    /// <summary>
    /// Built in LoadCore from the DTO's browse-mode data. For DTOs older than version 5, that data
    /// is first assembled from the separate scroll-bar, touch-gesture and browser-register fields.
    /// </summary>
    public new BrowseModeData BrowseMode { get; set; }
    #endregion Properties

    #region IAlertAndEventNormalModel
    /// <summary>
    /// Each read builds a new List over the model's items. Adding or removing through the interface
    /// does not change the model's list, although the item objects are shared. If the backing list
    /// is null, the List constructor throws ArgumentNullException.
    /// </summary>
    List<IAlertAndEventItemModel> IAlertAndEventNormalModel.MarqueeEventItems { get { return new List<IAlertAndEventItemModel>(this.MarqueeEventItems); } } 
    List<IAlertAndEventItemModel> IAlertAndEventNormalModel.HistoryEventItems { get { return new List<IAlertAndEventItemModel>(this.HistoryEventItems); } } 
    List<IAlertAndEventItemModel> IAlertAndEventNormalModel.LatestEventItems { get { return new List<IAlertAndEventItemModel>(this.LatestEventItems); } }

    /// <summary>
    /// Returns the model's own AddressModel instance, not a copy, so writes through the interface
    /// change this model's address.
    /// </summary>
    IWritableAddress IAlertAndEventNormalModel.BrowserAddress { get { return this.BrowserAddress; } }
    IWritableAddress IAlertAndEventNormalModel.StatisticsSortTypeAddress { get { return this.StatisticsSortTypeAddress; } }
    List<IAlertAndEventItemModel> IAlertAndEventNormalModel.StatisticsEventItems { get { return new List<IAlertAndEventItemModel>(this.StatisticsEventItems); } }

    IBrowseMode IAlertAndEventNormalModel.BrowseMode { get { return this.BrowseMode; } }

    
    #endregion

    #region Methods

    /// <summary>
    /// Returns the show-title flag that belongs to the current AlarmCategory. It requires TitleFont
    /// to be non-null. For example, with Latest selected, LatestShowTitle true, an empty TitleFont
    /// and DisplayLanguage 2, it adds {2: FontModel.Default()} and returns true. An unhandled
    /// category throws NotSupportedException.
    /// </summary>
    public bool ShowCurrentTitle()
    {
        switch (AlarmCategory)
        {
            case AlarmCategory.Marquee:
                // Adds a default font only when a title will be shown and no font exists, so a
                // visible title always has at least one font. A non-empty map is never touched,
                // even if it has no entry for DisplayLanguage.
                if (TitleFont.Count == 0 && MarqueeShowTitle)
                    TitleFont.Add(DisplayLanguage, FontModel.Default());
                return MarqueeShowTitle;
            case AlarmCategory.History:
            // Both history categories fall through to the same flag.
            case AlarmCategory.HistoryWithStatistics:
                if (TitleFont.Count == 0 && HistoryShowTitle)
                    TitleFont.Add(DisplayLanguage, FontModel.Default());
                return HistoryShowTitle;
            case AlarmCategory.Latest:
                if (TitleFont.Count == 0 && LatestShowTitle)
                    TitleFont.Add(DisplayLanguage, FontModel.Default());
                return LatestShowTitle;
            case AlarmCategory.Statistics:
                if (TitleFont.Count == 0 && StatisticsShowTitle)
                    TitleFont.Add(DisplayLanguage, FontModel.Default());
                return StatisticsShowTitle;
            default:
                throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Returns the model's own list instance for the current category, so callers that add, remove
    /// or reorder items change the model directly. Any category without a case throws
    /// NotSupportedException.
    /// </summary>
    [NotNull]
    public List<AlertAndEventItemModel> GetCurrentEventItems()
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

    /// <summary>
    /// The only entry point shown for building a model from a DTO. It rejects null, then hands off
    /// to LoadCore. Note that the DTO passed in may be modified by the version upgrade.
    /// </summary>
    [NotNull]
    public static AlertAndEventNormalModel Load([NotNull] AlertAndEventNormalInfoDto alertAndEventNormalInfoDto)
    {
      if (alertAndEventNormalInfoDto == null) throw new ArgumentNullException("alertAndEventNormalInfoDto");

      var model = new AlertAndEventNormalModel();
      model.LoadCore(alertAndEventNormalInfoDto);
      return model;
    }

    /// <summary>
    /// Works in two phases. First, each version check writes defaults into the DTO itself. The
    /// checks are cumulative, so a version-3 DTO runs the &lt;4 and &lt;5 steps here and the &lt;6
    /// list insertions later, and a version-0 DTO runs every step. Second, it copies the upgraded
    /// DTO into the model. Because phase one mutates the argument, the caller's DTO is changed
    /// after loading.
    /// </summary>
    private void LoadCore(AlertAndEventNormalInfoDto alertAndEventNormalInfoDto)
    {
      // Version-0 data had no browser register or to-confirm text and color, so fixed defaults are
      // written here. The text goes under language key 1 and comes from a resource lookup.
      if (alertAndEventNormalInfoDto.Version < 1)
      {
        alertAndEventNormalInfoDto.UseBrowserReg = false;
        alertAndEventNormalInfoDto.BrowserAddress = new AddressInfoDto
          { AddressType = AddressTypeDto.Word };
        alertAndEventNormalInfoDto.AlarmToConfirmText = new Dictionary<int, string>
          {
                            {
                                1,
                                StringParser.Parse("${res:HMI_Parts_AlertAndEventToConfirmText}")
                                }
            
              };
        alertAndEventNormalInfoDto.AlarmToConfirmColor = "#FF00FF00";

        // Must run inside this block, because only version-0 history lists lack the confirm and
        // restore columns it appends. It reads HistoryEventItems, so that list must be non-null
        // here.
        SyncOldVersion(alertAndEventNormalInfoDto);
      }
      // Blinking defaults to off with a cycle of 1.
      if (alertAndEventNormalInfoDto.Version < 2)
      {
        alertAndEventNormalInfoDto.IsBlink = false;
        alertAndEventNormalInfoDto.BlinkCycle = 1;
      }
      if (alertAndEventNormalInfoDto.Version < 3)
        alertAndEventNormalInfoDto.IsLanguageIndependent = false;
      // Before version 4 there were no statistics settings, so this adds a visible title, an empty
      // item list, serial-number descending sort, and a fresh word address for the sort type.
      if (alertAndEventNormalInfoDto.Version < 4)
      {
        alertAndEventNormalInfoDto.StatisticsShowTitle = true;
        alertAndEventNormalInfoDto.StatisticsEventItems = new List<AlertAndEventItemDto>();
        alertAndEventNormalInfoDto.StatisticsSortType = StatisticsSortTypeDto.SerialNo;
        alertAndEventNormalInfoDto.StatisticsSortDirection = SortDirectionDto.Descending;
        alertAndEventNormalInfoDto.StatisticsSortTypeAddress = AddressInfoDto.GetWordAddress();
      }
      // Version 5 merged the separate scroll and browse fields into one BrowseModeDto. Because
      // this runs after the version-0 block, a version-0 DTO gets UsePageReg false, since
      // UseBrowserReg was just set to false.
      if (alertAndEventNormalInfoDto.Version < 5)
      {
        alertAndEventNormalInfoDto.BrowseMode = new BrowseModeDto
        {
          UseScrollBar = alertAndEventNormalInfoDto.UseScrollBar,
          ScrollBarWidth = alertAndEventNormalInfoDto.ScrollBarWidth,
          UseSlidingScreen = alertAndEventNormalInfoDto.UseTouchGesture,
          UsePageReg = alertAndEventNormalInfoDto.UseBrowserReg,
        };
        // A page address is converted from the old browser address only when the page register is
        // in use; otherwise PageAddress keeps the BrowseModeDto default.
        if (alertAndEventNormalInfoDto.BrowseMode.UsePageReg)
          alertAndEventNormalInfoDto.BrowseMode.PageAddress = alertAndEventNormalInfoDto.BrowserAddress.ToNewAddress();
      }

      // The enum-typed settings go through FromDto conversions, while plain values are copied as
      // they are.
      this.AlarmCategory = alertAndEventNormalInfoDto.AlarmCategory.FromDto();
      this.MarqueeShowTitle = alertAndEventNormalInfoDto.MarqueeShowTitle;
      this.HistoryShowTitle = alertAndEventNormalInfoDto.HistoryShowTitle;
      this.LatestShowTitle = alertAndEventNormalInfoDto.LatestShowTitle;
      this.SortKey = alertAndEventNormalInfoDto.SortKey.FromDto();
      this.SortDirection = alertAndEventNormalInfoDto.SortDirection.FromDto();
      this.DynamicAdjustColumnWidth = alertAndEventNormalInfoDto.DynamicAdjustColumnWidth;
      this.UseLabel = alertAndEventNormalInfoDto.UseLabel;
      this.IsListFontSameAsTitle = alertAndEventNormalInfoDto.IsListFontSameAsTitle;
      this.DisplayGroupBegin = alertAndEventNormalInfoDto.DisplayGroupBegin;
      this.DisplayGroupEnd = alertAndEventNormalInfoDto.DisplayGroupEnd;
      // Builds a new dictionary with a FontModel loaded per language. If the DTO has no map, the
      // model's existing TitleFont, or ListFont below, is left unchanged.
      if (alertAndEventNormalInfoDto.TitleFont != null)
        this.TitleFont = alertAndEventNormalInfoDto.TitleFont.ToDictionary(t => t.Key, t => FontModel.Load(t.Value));
      if (alertAndEventNormalInfoDto.ListFont != null)
        this.ListFont = alertAndEventNormalInfoDto.ListFont.ToDictionary(t => t.Key, t => FontModel.Load(t.Value));
      this.DisplayLanguage = alertAndEventNormalInfoDto.DisplayLanguage;
      this.ConfirmMethod = alertAndEventNormalInfoDto.ConfirmMethod.FromDto();
      this.HighlightColor = alertAndEventNormalInfoDto.HighlightColor;
      this.ContentOverflowAction = alertAndEventNormalInfoDto.ContentOverflowAction.FromDto();
      this.ContentOverflowScrollStep = alertAndEventNormalInfoDto.ContentOverflowScrollStep;
      this.ContentOverflowScrollSpeed = alertAndEventNormalInfoDto.ContentOverflowScrollSpeed;
      this.DateFormat = alertAndEventNormalInfoDto.DateFormat.FromDto();
      this.DateSeparator = alertAndEventNormalInfoDto.DateSeparator.FromDto();
      this.TimeFormat = alertAndEventNormalInfoDto.TimeFormat.FromDto();
      this.DisplayFourDigitYear = alertAndEventNormalInfoDto.DisplayFourDigitYear;
      this.RowSpacing = alertAndEventNormalInfoDto.RowSpacing;
      this.ColumnSpacing = alertAndEventNormalInfoDto.ColumnSpacing;
      this.AlarmStateTriggerText = alertAndEventNormalInfoDto.AlarmStateTriggerText;
      this.AlarmStateTriggerTextId = alertAndEventNormalInfoDto.AlarmStateTriggerTextId;
      this.AlarmStateTriggerColor = alertAndEventNormalInfoDto.AlarmStateTriggerColor;
      this.AlarmStateConfirmText = alertAndEventNormalInfoDto.AlarmStateConfirmText;
      this.AlarmStateConfirmTextId = alertAndEventNormalInfoDto.AlarmStateConfirmTextId;
      this.AlarmStateConfirmColor = alertAndEventNormalInfoDto.AlarmStateConfirmColor;
      this.AlarmToConfirmText = alertAndEventNormalInfoDto.AlarmToConfirmText;
      this.AlarmToConfirmTextId = alertAndEventNormalInfoDto.AlarmToConfirmTextId;
      this.AlarmToConfirmColor = alertAndEventNormalInfoDto.AlarmToConfirmColor;
      this.AlarmStateResumeText = alertAndEventNormalInfoDto.AlarmStateResumeText;
      this.AlarmStateResumeTextId = alertAndEventNormalInfoDto.AlarmStateResumeTextId;
      this.AlarmStateResumeColor = alertAndEventNormalInfoDto.AlarmStateResumeColor;
      this.MarqueeMoveStep = alertAndEventNormalInfoDto.MarqueeMoveStep;
      this.MarqueeMoveSpeed = alertAndEventNormalInfoDto.MarqueeMoveSpeed;
      this.MarqueeMode = alertAndEventNormalInfoDto.MarqueeMode.FromDto();
      // The list is created only when the DTO has one, so a null DTO list leaves the property
      // null. Save stamps version 6, so a model saved and then reloaded does not get the RowNo
      // item inserted a second time.
      if (alertAndEventNormalInfoDto.MarqueeEventItems != null)
      {
        MarqueeEventItems = alertAndEventNormalInfoDto.MarqueeEventItems.Select(AlertAndEventItemModel.Load).ToList();
        if (alertAndEventNormalInfoDto.Version < 6)
        {
          // Builds a hidden RowNo item with a title under language key 1 and inserts it at index
          // 0, making it the first column. Because IsVisible is false, the visible column order
          // stays the same until a user turns it on.
          var dto = AlertAndEventItemModel.Load(new AlertAndEventItemDto
                                                    {
                                                      AlertAndEventType = AlertAndEventTypesDto.RowNo,
                                                      TitleDescription =
                                                        new Dictionary<Int32, String>
                                                            {
                                                              {
                                                                1, StringParser.Parse(
                                                                  "${res:FenviDor.GraphicsDesigner.Presentation.Shapes.AlertAndEventTypes.RowNo}")
                                                                }
                                                            },
                                                      IsVisible = false
                                                    });
          MarqueeEventItems.Insert(0, dto);
        }
      }
      // Same upgrade as the marquee list: load each item, and for data older than version 6 put a
      // hidden RowNo item first. For a version-0 history list of 4 items, SyncOldVersion grows it
      // to 9 and this step makes it 10, with RowNo at index 0.
      if (alertAndEventNormalInfoDto.HistoryEventItems != null)
      {
        HistoryEventItems = alertAndEventNormalInfoDto.HistoryEventItems.Select(AlertAndEventItemModel.Load).ToList();
        if (alertAndEventNormalInfoDto.Version < 6)
        {
          var dto = AlertAndEventItemModel.Load(new AlertAndEventItemDto
                                                    {
                                                      AlertAndEventType = AlertAndEventTypesDto.RowNo,
                                                      TitleDescription =
                                                        new Dictionary<Int32, String>
                                                            {
                                                              {
                                                                1, StringParser.Parse(
                                                                  "${res:FenviDor.GraphicsDesigner.Presentation.Shapes.AlertAndEventTypes.RowNo}")
                                                                }
                                                            },
                                                      IsVisible = false
                                                    });
          HistoryEventItems.Insert(0, dto);
        }
      }
      // The HistoryWithStatistics list follows the same load and RowNo insertion as the other
      // lists.
      if (alertAndEventNormalInfoDto.HistoryWithStatisticsEventItems != null)
      {
        HistoryWithStatisticsEventItems =
          alertAndEventNormalInfoDto.HistoryWithStatisticsEventItems.Select(AlertAndEventItemModel.Load).ToList();
        if (alertAndEventNormalInfoDto.Version < 6)
        {
          var dto = AlertAndEventItemModel.Load(new AlertAndEventItemDto
                                                    {
                                                      AlertAndEventType = AlertAndEventTypesDto.RowNo,
                                                      TitleDescription =
                                                        new Dictionary<Int32, String>
                                                            {
                                                              {
                                                                1, StringParser.Parse(
                                                                  "${res:FenviDor.GraphicsDesigner.Presentation.Shapes.AlertAndEventTypes.RowNo}")
                                                                }
                                                            },
                                                      IsVisible = false
                                                    });
          HistoryWithStatisticsEventItems.Insert(0, dto);
        }
      }
      // The Latest list follows the same load and RowNo insertion.
      if (alertAndEventNormalInfoDto.LatestEventItems != null)
      {
        LatestEventItems = alertAndEventNormalInfoDto.LatestEventItems.Select(AlertAndEventItemModel.Load).ToList();
        if (alertAndEventNormalInfoDto.Version < 6)
        {
          var dto = AlertAndEventItemModel.Load(new AlertAndEventItemDto
                                                    {
                                                      AlertAndEventType = AlertAndEventTypesDto.RowNo,
                                                      TitleDescription =
                                                        new Dictionary<Int32, String>
                                                            {
                                                              {
                                                                1, StringParser.Parse(
                                                                  "${res:FenviDor.GraphicsDesigner.Presentation.Shapes.AlertAndEventTypes.RowNo}")
                                                                }
                                                            },
                                                      IsVisible = false
                                                    });
          LatestEventItems.Insert(0, dto);
        }
      }
      IsBlink = alertAndEventNormalInfoDto.IsBlink;
      BlinkCycle = alertAndEventNormalInfoDto.BlinkCycle;
      IsLanguageIndependent = alertAndEventNormalInfoDto.IsLanguageIndependent;

      StatisticsSortType = alertAndEventNormalInfoDto.StatisticsSortType.FromDto();
      StatisticsSortDirection = alertAndEventNormalInfoDto.StatisticsSortDirection.FromDto();
      // A missing statistics sort address falls back to a new word address, so
      // StatisticsSortTypeAddress is never null after loading.
      StatisticsSortTypeAddress = AddressModel.Load(alertAndEventNormalInfoDto.StatisticsSortTypeAddress ?? AddressInfoDto.GetWordAddress());
      if (alertAndEventNormalInfoDto.StatisticsEventItems != null)
      {
        StatisticsEventItems = alertAndEventNormalInfoDto.StatisticsEventItems.Select(AlertAndEventItemModel.Load).ToList();
        // The statistics list, which a pre-version-4 DTO received as an empty list above, also
        // gets the hidden RowNo item. In that case the list ends up holding only that item.
        if (alertAndEventNormalInfoDto.Version < 6)
        {
          var dto = AlertAndEventItemModel.Load(new AlertAndEventItemDto
          {
            AlertAndEventType = AlertAndEventTypesDto.RowNo,
            TitleDescription =
              new Dictionary<Int32, String>
                            {
                              {
                                1, StringParser.Parse(
                                  "${res:FenviDor.GraphicsDesigner.Presentation.Shapes.AlertAndEventTypes.RowNo}")
                                }
                            },
            IsVisible = false
          });
          StatisticsEventItems.Insert(0, dto);
        }
      }
      StatisticsShowTitle = alertAndEventNormalInfoDto.StatisticsShowTitle;

      // Always replaced with data built from the DTO's BrowseMode, which for pre-version-5 input
      // was built in the upgrade step above.
      BrowseMode = new BrowseModeData(alertAndEventNormalInfoDto.BrowseMode);
    }

    /// <summary>
    /// Upgrades a version-0 history column list in place. It retypes only the first ConfirmMethod
    /// item to ConfirmationType, then appends five hidden columns in a fixed order: ConfirmStatus,
    /// RestoreDate, RestoreTime, ConfirmDate, ConfirmTime. Each new column gets a
    /// resource-looked-up title under language key 1.
    /// </summary>
    private void SyncOldVersion(AlertAndEventNormalInfoDto alertAndEventNormalInfoDto)
    {
      var historyConfirmMethod = alertAndEventNormalInfoDto.HistoryEventItems.FirstOrDefault(t => t.AlertAndEventType == AlertAndEventTypesDto.ConfirmMethod);
      if (historyConfirmMethod != null)
        historyConfirmMethod.AlertAndEventType = AlertAndEventTypesDto.ConfirmationType;
      var confirmStatusItem = new AlertAndEventItemDto { IsVisible = false, AlertAndEventType = AlertAndEventTypesDto.ConfirmStatus };
      // Creates the title map only if the new item does not already have one, so the Add below has
      // a dictionary to write into.
      if (confirmStatusItem.TitleDescription == null)
        confirmStatusItem.TitleDescription = new Dictionary<int, string>();
      confirmStatusItem.TitleDescription.Add(1, StringParser.Parse("${res:AlertAndEventType.ConfirmStatus}"));
      alertAndEventNormalInfoDto.HistoryEventItems.Add(confirmStatusItem);
      var restoreDateItem = new AlertAndEventItemDto { IsVisible = false, AlertAndEventType = AlertAndEventTypesDto.RestoreDate };
      if (restoreDateItem.TitleDescription == null)
        restoreDateItem.TitleDescription = new Dictionary<int, string>();
      restoreDateItem.TitleDescription.Add(1, StringParser.Parse("${res:AlertAndEventType.RestoreDate}"));
      alertAndEventNormalInfoDto.HistoryEventItems.Add(restoreDateItem);
      var restoreTimeItem = new AlertAndEventItemDto { IsVisible = false, AlertAndEventType = AlertAndEventTypesDto.RestoreTime };
      if (restoreTimeItem.TitleDescription == null)
        restoreTimeItem.TitleDescription = new Dictionary<int, string>();
      restoreTimeItem.TitleDescription.Add(1, StringParser.Parse("${res:AlertAndEventType.RestoreTime}"));
      alertAndEventNormalInfoDto.HistoryEventItems.Add(restoreTimeItem);
      var confirmDateItem = new AlertAndEventItemDto { IsVisible = false, AlertAndEventType = AlertAndEventTypesDto.ConfirmDate };
      if (confirmDateItem.TitleDescription == null)
        confirmDateItem.TitleDescription = new Dictionary<int, string>();
      confirmDateItem.TitleDescription.Add(1, StringParser.Parse("${res:AlertAndEventType.ConfirmDate}"));
      alertAndEventNormalInfoDto.HistoryEventItems.Add(confirmDateItem);
      var confirmTimeItem = new AlertAndEventItemDto { IsVisible = false, AlertAndEventType = AlertAndEventTypesDto.ConfirmTime };
      if (confirmTimeItem.TitleDescription == null)
        confirmTimeItem.TitleDescription = new Dictionary<int, string>();
      confirmTimeItem.TitleDescription.Add(1, StringParser.Parse("${res:AlertAndEventType.ConfirmTime}"));
      alertAndEventNormalInfoDto.HistoryEventItems.Add(confirmTimeItem);
    }


    /// <summary>
    /// Overwrites the DTO's fields from the model. Any DTO field that this method does not assign
    /// keeps its previous value, so pass a DTO whose other contents are acceptable to keep. Null is
    /// rejected before anything is written.
    /// </summary>
    public void Save([NotNull] AlertAndEventNormalInfoDto alertAndEventNormalInfoDto)
    {
      if (alertAndEventNormalInfoDto == null) throw new ArgumentNullException("alertAndEventNormalInfoDto");

      alertAndEventNormalInfoDto.AlarmCategory = AlarmCategory.ToDto();
      alertAndEventNormalInfoDto.MarqueeShowTitle = MarqueeShowTitle;
      alertAndEventNormalInfoDto.HistoryShowTitle = HistoryShowTitle;
      alertAndEventNormalInfoDto.LatestShowTitle = LatestShowTitle;
      alertAndEventNormalInfoDto.SortKey = SortKey.ToDto();
      alertAndEventNormalInfoDto.SortDirection = SortDirection.ToDto();
      alertAndEventNormalInfoDto.DynamicAdjustColumnWidth = DynamicAdjustColumnWidth;
      alertAndEventNormalInfoDto.UseLabel = UseLabel;
      alertAndEventNormalInfoDto.IsListFontSameAsTitle = IsListFontSameAsTitle;
      alertAndEventNormalInfoDto.DisplayGroupBegin = DisplayGroupBegin;
      alertAndEventNormalInfoDto.DisplayGroupEnd = DisplayGroupEnd;
      // A null font map or item list in the model leaves the DTO's existing value unchanged
      // instead of clearing it.
      if (TitleFont != null)
        alertAndEventNormalInfoDto.TitleFont = TitleFont.ToDictionary(t => t.Key, t => t.Value.Save());
      if (ListFont != null)
        alertAndEventNormalInfoDto.ListFont = ListFont.ToDictionary(t => t.Key, t => t.Value.Save());
      alertAndEventNormalInfoDto.DisplayLanguage = DisplayLanguage;
      alertAndEventNormalInfoDto.ConfirmMethod = ConfirmMethod.ToDto();
      alertAndEventNormalInfoDto.HighlightColor = HighlightColor;
      alertAndEventNormalInfoDto.ContentOverflowAction = ContentOverflowAction.ToDto();
      alertAndEventNormalInfoDto.ContentOverflowScrollStep = ContentOverflowScrollStep;
      alertAndEventNormalInfoDto.ContentOverflowScrollSpeed = ContentOverflowScrollSpeed;
      alertAndEventNormalInfoDto.DateFormat = DateFormat.ToDto();
      alertAndEventNormalInfoDto.DateSeparator = DateSeparator.ToDto();
      alertAndEventNormalInfoDto.TimeFormat = TimeFormat.ToDto();
      alertAndEventNormalInfoDto.DisplayFourDigitYear = DisplayFourDigitYear;
      alertAndEventNormalInfoDto.RowSpacing = RowSpacing;
      alertAndEventNormalInfoDto.ColumnSpacing = ColumnSpacing;
      alertAndEventNormalInfoDto.AlarmStateTriggerText = AlarmStateTriggerText;
      alertAndEventNormalInfoDto.AlarmStateTriggerTextId = AlarmStateTriggerTextId;
      alertAndEventNormalInfoDto.AlarmStateTriggerColor = AlarmStateTriggerColor;
      alertAndEventNormalInfoDto.AlarmStateConfirmText = AlarmStateConfirmText;
      alertAndEventNormalInfoDto.AlarmStateConfirmTextId = AlarmStateConfirmTextId;
      alertAndEventNormalInfoDto.AlarmStateConfirmColor = AlarmStateConfirmColor;
      alertAndEventNormalInfoDto.AlarmToConfirmText = AlarmToConfirmText;
      alertAndEventNormalInfoDto.AlarmToConfirmTextId = AlarmToConfirmTextId;
      alertAndEventNormalInfoDto.AlarmToConfirmColor = AlarmToConfirmColor;
      alertAndEventNormalInfoDto.AlarmStateResumeText = AlarmStateResumeText;
      alertAndEventNormalInfoDto.AlarmStateResumeTextId = AlarmStateResumeTextId;
      alertAndEventNormalInfoDto.AlarmStateResumeColor = AlarmStateResumeColor;
      alertAndEventNormalInfoDto.MarqueeMoveStep = MarqueeMoveStep;
      alertAndEventNormalInfoDto.MarqueeMoveSpeed = MarqueeMoveSpeed;
      alertAndEventNormalInfoDto.MarqueeMode = MarqueeMode.ToDto();
      // Each item list is saved as a new list of item DTOs, so the DTO does not share list
      // instances with the model. The inserted RowNo items are saved along with the rest.
      if (MarqueeEventItems != null)
        alertAndEventNormalInfoDto.MarqueeEventItems = MarqueeEventItems.Select(t => t.Save()).ToList();
      if (HistoryEventItems != null)
        alertAndEventNormalInfoDto.HistoryEventItems = HistoryEventItems.Select(t => t.Save()).ToList();
      if (HistoryWithStatisticsEventItems != null)
        alertAndEventNormalInfoDto.HistoryWithStatisticsEventItems = HistoryWithStatisticsEventItems.Select(t => t.Save()).ToList();
      if (LatestEventItems != null)
        alertAndEventNormalInfoDto.LatestEventItems = LatestEventItems.Select(t => t.Save()).ToList();
      alertAndEventNormalInfoDto.IsBlink = IsBlink;
      alertAndEventNormalInfoDto.BlinkCycle = BlinkCycle;
      alertAndEventNormalInfoDto.IsLanguageIndependent = IsLanguageIndependent;

      alertAndEventNormalInfoDto.StatisticsSortType = StatisticsSortType.ToDto();
      alertAndEventNormalInfoDto.StatisticsSortDirection = StatisticsSortDirection.ToDto();
      // The model address writes into the DTO's existing address object, and one is created first
      // if missing. If the model has no address, the DTO gets a fresh word address, so the saved
      // DTO always has one.
      if (StatisticsSortTypeAddress != null)
      {
        if (alertAndEventNormalInfoDto.StatisticsSortTypeAddress == null)
          alertAndEventNormalInfoDto.StatisticsSortTypeAddress = AddressInfoDto.GetWordAddress();
        StatisticsSortTypeAddress.Save(alertAndEventNormalInfoDto.StatisticsSortTypeAddress);
      }
      else
        alertAndEventNormalInfoDto.StatisticsSortTypeAddress = AddressInfoDto.GetWordAddress();
      if (StatisticsEventItems != null)
        alertAndEventNormalInfoDto.StatisticsEventItems = StatisticsEventItems.Select(t => t.Save()).ToList();
      alertAndEventNormalInfoDto.StatisticsShowTitle = StatisticsShowTitle;

      // When the model has browse-mode data, the DTO's BrowseMode ends up as the object returned
      // by SaveTo. Without it, the DTO keeps whatever BrowseMode it already had.
      if (BrowseMode != null)
      {
        if (alertAndEventNormalInfoDto.BrowseMode == null)
          alertAndEventNormalInfoDto.BrowseMode = new BrowseModeDto();
        alertAndEventNormalInfoDto.BrowseMode = BrowseMode.SaveTo();
      }
      // Set last, so the saved DTO claims the current format only after all fields are written.
      // This makes the next LoadCore skip every upgrade step.
      alertAndEventNormalInfoDto.Version = 6;
    }

    /// <summary>
    /// True only when the current category's list has a TriggerStatus item and the first such item
    /// is visible. A missing item gives false. An unsupported category throws from
    /// GetCurrentEventItems.
    /// </summary>
    public bool IsTriggertatusEnabled()
    {
      var item = GetCurrentEventItems().FirstOrDefault(x => x.AlertAndEventType == AlertAndEventTypes.TriggerStatus);
      return item != null && item.IsVisible;
    }

    /// <summary>
    /// Same check for the ConfirmStatus column. After a version-0 upgrade, that column is appended
    /// hidden to the history list, so this returns false for History until the column is made
    /// visible.
    /// </summary>
    public bool IsConfirmStatusEnabled()
    {
      var item = GetCurrentEventItems().FirstOrDefault(x => x.AlertAndEventType == AlertAndEventTypes.ConfirmStatus);
      return item != null && item.IsVisible;
    }
    #endregion
  }
}
