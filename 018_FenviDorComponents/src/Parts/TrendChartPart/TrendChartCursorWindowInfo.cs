/*
 * Holds the settings of a trend chart's cursor window as a CSLA child business object: cursor
 * visibility and data-area addresses, colours, title, font, row and table-drawing options, and a
 * list of cursor terms with per-language titles. An instance starts in one of two ways.
 * CreateAsChild runs Child_Create, which fills in defaults. FetchAsChild runs Child_Fetch, which
 * copies a TrendChartCursorWindowDto and rebuilds any missing parts. Save writes the state back
 * into a DTO. When the object is referenced into a project, Init ties both address children to the
 * local device and re-runs the parent's rules on their changes. IsPropertyEffective switches the
 * font collections on or off from the title and font-fit flags.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules;
using ICSharpCode.Core;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Reference;
using FenviDor.Hmi.Services;
using FenviDor.HMI;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;

namespace FenviDor.Components.Parts.TrendChartPart
{
    /// <summary>
    ///  窗口信息
    /// </summary>
    [Serializable]
    public class TrendChartCursorWindowInfo : XmlModelBase<TrendChartCursorWindowInfo>, ITrendChartCursorWindowModel
    {
        #region Ctor
        public TrendChartCursorWindowInfo()
        {
        }
        #endregion

        #region Property
        /// <summary>
        /// Each PropertyInfo field registers a managed CSLA property, and the public accessor reads
        /// and writes through it. Inside a BypassPropertyChecks block these setters store values
        /// without running rules.
        /// </summary>
        public static readonly PropertyInfo<bool> UseCursorProperty = RegisterProperty<bool>(c => c.IsUseCursor);

        /// <summary>
        ///  使用窗口信息
        /// </summary>
        public bool IsUseCursor
        {
            get { return GetProperty(UseCursorProperty); }
            set { SetProperty(UseCursorProperty, value); }
        }

        /// <summary>
        /// Registered as a child relationship, so the address object is treated as part of this
        /// object's state. Init later subscribes to its PropertyChanged event.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> CursorVisibilityAddressProperty =
            RegisterProperty<AddressInfo>(c => c.CursorVisibility, relationship: RelationshipTypes.Child);

        public AddressInfo CursorVisibility
        {
            get { return GetProperty(CursorVisibilityAddressProperty); }
            set { SetProperty(CursorVisibilityAddressProperty, value); }
        }

        /// <summary>
        /// Stored as a colour name string. Child_Create sets "Red", and Child_Fetch copies the DTO
        /// value without validating it.
        /// </summary>
        public static readonly PropertyInfo<string> CursorColorProperty =
            RegisterProperty<string>(c => c.CursorColor);

        public string CursorColor
        {
            get { return GetProperty(CursorColorProperty); }
            set
            {
                SetProperty(CursorColorProperty, value);
            }
        }
        /// <summary>
        /// Word address, also a child. Both Child_Create and Child_Fetch's fallback set RegCount to
        /// 7 on it.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> CursorDataAreaAddressProperty =
RegisterProperty<AddressInfo>(c => c.CursorDataArea, relationship: RelationshipTypes.Child);

        public AddressInfo CursorDataArea
        {
            get { return GetProperty(CursorDataAreaAddressProperty); }
            set { SetProperty(CursorDataAreaAddressProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseWindowInfoProperty = RegisterProperty<bool>(c => c.UseWindowInfo);

        public bool UseWindowInfo
        {
            get { return GetProperty(UseWindowInfoProperty); }
            set { SetProperty(UseWindowInfoProperty, value); }
        }

        /// <summary>
        /// Converted to and from its DTO form with FromDto and ToDto in Child_Fetch and Save.
        /// </summary>
        public static readonly PropertyInfo<CursorMoveType> CursorMoveTypeProperty =
           RegisterProperty<CursorMoveType>(c => c.CursorMoveType);

        public CursorMoveType CursorMoveType
        {
            get { return GetProperty(CursorMoveTypeProperty); }
            set { SetProperty(CursorMoveTypeProperty, value); }
        }

        /// <summary>
        /// Read by IsPropertyEffective: it alone decides whether TitleFontCollection is effective,
        /// and together with IsUseFontFit it decides whether TableFontCollection is.
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseDisplayTitleProperty = RegisterProperty<bool>(c => c.IsUseDisplayTitle);

        public bool IsUseDisplayTitle
        {
            get { return GetProperty(IsUseDisplayTitleProperty); }
            set { SetProperty(IsUseDisplayTitleProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsLanguageIndependentProperty = RegisterProperty<bool>(c => c.IsLanguageIndependent);

        public bool IsLanguageIndependent
        {
            get { return GetProperty(IsLanguageIndependentProperty); }
            set { SetProperty(IsLanguageIndependentProperty, value); }
        }

        /// <summary>
        /// Plain integer. The defaults set 1, and Child_Fetch copies whatever the DTO holds.
        /// </summary>
        public static readonly PropertyInfo<int> DisplayLanguageProperty = RegisterProperty<int>(c => c.DisplayLanguage);

        public int DisplayLanguage
        {
            get { return GetProperty(DisplayLanguageProperty); }
            set { SetProperty(DisplayLanguageProperty, value); }
        }

        /// <summary>
        /// When IsUseDisplayTitle is also true, a true value here makes TableFontCollection
        /// ineffective.
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseFontFitProperty = RegisterProperty<bool>(c => c.IsUseFontFit);

        public bool IsUseFontFit
        {
            get { return GetProperty(IsUseFontFitProperty); }
            set { SetProperty(IsUseFontFitProperty, value); }
        }

        /// <summary>
        ///  标题字体
        /// </summary>
        public static readonly PropertyInfo<LocalizedFontCollection> TitleFontCollectionProperty = RegisterProperty<LocalizedFontCollection>(c => c.TitleFontCollection);
        public LocalizedFontCollection TitleFontCollection
        {
            get { return GetProperty(TitleFontCollectionProperty); }
            set { SetProperty(TitleFontCollectionProperty, value); }
        }

        /// <summary>
        ///  表格字体
        /// </summary>
        public static readonly PropertyInfo<LocalizedFontCollection> TableFontCollectionProperty = RegisterProperty<LocalizedFontCollection>(c => c.TableFontCollection);
        public LocalizedFontCollection TableFontCollection
        {
            get { return GetProperty(TableFontCollectionProperty); }
            set { SetProperty(TableFontCollectionProperty, value); }
        }

        /// <summary>
        /// Ordered list of terms. The default list has six entries, in the order of the data item
        /// names built in Child_Create.
        /// </summary>
        public static readonly PropertyInfo<ObservableCollection<TrendChartCursorTermInfo>> TrendChartCursorTermProperty = RegisterProperty<ObservableCollection<TrendChartCursorTermInfo>>(c => c.TrendChartCursorTerm);

        public ObservableCollection<TrendChartCursorTermInfo> TrendChartCursorTerm
        {
            get { return GetProperty(TrendChartCursorTermProperty); }
            set { SetProperty(TrendChartCursorTermProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsUseLableProperty = RegisterProperty<bool>(c => c.IsUseLable);

        public bool IsUseLable
        {
            get { return GetProperty(IsUseLableProperty); }
            set { SetProperty(IsUseLableProperty, value); }
        }

        /// <summary>
        ///  行间距
        /// </summary>
        public static readonly PropertyInfo<int> RowSpaceProperty = RegisterProperty<int>(c => c.RowSpace);
        public int RowSpace
        {
            get { return GetProperty(RowSpaceProperty); }
            set { SetProperty(RowSpaceProperty, value); }
        }
        /// <summary>
        /// Copied straight to and from the DTO. Child_Create defaults it to false.
        /// </summary>
        public static readonly PropertyInfo<bool> UseCommonWidthProperty = RegisterProperty<bool>(c => c.UseCommonWidth);
        public bool UseCommonWidth
        {
            get { return GetProperty(UseCommonWidthProperty); }
            set
            {
                SetProperty(UseCommonWidthProperty, value);
            }
        }
        /// <summary>
        /// Maps language serial numbers to the first-line text. Built from the configured languages
        /// when absent.
        /// </summary>
        public static readonly PropertyInfo<LocalizedTitleDescriptionCollection> FirstLineDisplayProperty =
           RegisterProperty<LocalizedTitleDescriptionCollection>(c => c.FirstLineDisplay, relationship: RelationshipTypes.Child);

        public LocalizedTitleDescriptionCollection FirstLineDisplay
        {
            get { return GetProperty(FirstLineDisplayProperty); }
            set { SetProperty(FirstLineDisplayProperty, value); }
        }

        /// <summary>
        ///  表格绘制
        /// </summary>
        public static readonly PropertyInfo<TableDrawingInfo> TableDrawingProperty = RegisterProperty<TableDrawingInfo>(c => c.TableDrawing, relationship: RelationshipTypes.Child);
        /// <summary>
        /// The setter is private, so only Child_Create and Child_Fetch replace the table drawing
        /// object. Other code edits its members instead.
        /// </summary>
        public TableDrawingInfo TableDrawing
        {
            get { return GetProperty(TableDrawingProperty); }
            private set { SetProperty(TableDrawingProperty, value); }
        }
        #endregion

        #region  ITrendChartCursorWindowModel implementation
        /// <summary>
        /// Explicit interface members expose the two AddressInfo children as IWritableAddress
        /// without a copy.
        /// </summary>
        IWritableAddress ITrendChartCursorWindowModel.CursorVisibility { get { return CursorVisibility; } }
        IWritableAddress ITrendChartCursorWindowModel.CursorDataArea { get { return CursorDataArea; } }

        /// <summary>
        /// Builds a new DTO list on every read, so changes to the returned list do not reach this
        /// object.
        /// </summary>
        List<TrendChartCursorTermDto> ITrendChartCursorWindowModel.TrendChartCursorTerm
        {
            get { return GetTrendChartCursorTermDtos(TrendChartCursorTerm); }
        }

        #endregion

        #region AsChild
        /// <summary>
        /// Goes through the CSLA data portal, which ends up calling Child_Create on the new
        /// instance.
        /// </summary>
        public static TrendChartCursorWindowInfo CreateAsChild()
        {
            return DataPortal.CreateChild<TrendChartCursorWindowInfo>();
        }

        /// <summary>
        /// The six data item names come from resource strings resolved when the object is
        /// constructed. The instance fields are initialised before any constructor or portal method
        /// runs, so they are available here.
        /// </summary>
        protected override void Child_Create()
        {
            // This order must match indices 0 to 5 set below, because indexTemp walks the list in
            // parallel with TrendChartCursorTerm.
            var dataItemNames = new List<String>();
            dataItemNames.Add(curveColor);
            dataItemNames.Add(curveName);
            dataItemNames.Add(miniValue);
            dataItemNames.Add(maxValue);
            dataItemNames.Add(currentValue);
            dataItemNames.Add(unit);

            // Defaults are loaded inside BypassPropertyChecks, so no rules run while the object is
            // half built.
            using (BypassPropertyChecks)
            {
                IsUseCursor = false;
                // The visibility address is a bit address; the data area below is a word address
                // with a register count of 7.
                CursorVisibility = AddressInfo.CreateAsChild();
                CursorVisibility.AddressType = AddressType.Bit;
                CursorColor = "Red";
                CursorDataArea = AddressInfo.CreateAsChild();
                CursorDataArea.AddressType = AddressType.Word;
                CursorDataArea.RegCount = 7;
                UseWindowInfo = false;
                CursorMoveType = CursorMoveType.Both;
                IsUseDisplayTitle = true;
                IsLanguageIndependent = false;
                DisplayLanguage = 1;
                IsUseFontFit = true;
                IsUseLable = true;
                RowSpace = 5;
                //表格绘制
                UseCommonWidth = false;//控制宽度一致    
                // Table colours are #AARRGGBB strings.
                TableDrawing = TableDrawingInfo.CreateAsChild();
                TableDrawing.TableBackgroundColor = "#FFFFFFFF";
                TableDrawing.TitleBackgroundColor = "#FFC0C0C0";
                TableDrawing.OutlineBorderColor = "#FF000000";
                TableDrawing.SplitlineColor = "#FF808080";
                #region 加载字体
                TitleFontCollection = LocalizedFontCollection.CreateAsChild();
                TableFontCollection = LocalizedFontCollection.CreateAsChild();
                #endregion

                // Creates six empty terms, then names each one and gives it an empty localized
                // title collection before the language loop fills it.
                TrendChartCursorTerm = new ObservableCollection<TrendChartCursorTermInfo>();
                for (var i = 0; i < 6; i++)
                {
                    var cursorTerm = TrendChartCursorTermInfo.CreateAsChild();
                    TrendChartCursorTerm.Add(cursorTerm);
                }
                TrendChartCursorTerm[0].DataItemName = curveColor;
                TrendChartCursorTerm[0].LocalizedLanguageList = LocalizedTitleDescriptionCollection.CreateAsChild();
                TrendChartCursorTerm[1].DataItemName = curveName;
                TrendChartCursorTerm[1].LocalizedLanguageList = LocalizedTitleDescriptionCollection.CreateAsChild();
                TrendChartCursorTerm[2].DataItemName = miniValue;
                TrendChartCursorTerm[2].LocalizedLanguageList = LocalizedTitleDescriptionCollection.CreateAsChild();
                TrendChartCursorTerm[3].DataItemName = maxValue;
                TrendChartCursorTerm[3].LocalizedLanguageList = LocalizedTitleDescriptionCollection.CreateAsChild();
                TrendChartCursorTerm[4].DataItemName = currentValue;
                TrendChartCursorTerm[4].LocalizedLanguageList = LocalizedTitleDescriptionCollection.CreateAsChild();
                TrendChartCursorTerm[5].DataItemName = unit;
                TrendChartCursorTerm[5].LocalizedLanguageList = LocalizedTitleDescriptionCollection.CreateAsChild();
                // Needs a current project with a language configuration service. Without one this
                // line throws before the titles are filled.
                var languageConfigurationService = HmiServices.ProjectService.CurrentProject.Services.LanguageConfigurationService;
                var indexTemp = 0;
                // Every configured language gets the same resource text for a term. For example,
                // with languages of serial numbers 1 and 2, term 0 ends with {1: curveColor, 2:
                // curveColor} and term 5 with {1: unit, 2: unit}.
                foreach (var str in dataItemNames)
                {
                    foreach (var item in languageConfigurationService.Configurations)
                    {
                        var info = item as LanguageInfo;
                        // Items that are not LanguageInfo are skipped. A serial number already
                        // present is not added twice, so duplicates in the configuration keep
                        // their first entry.
                        if (null != info && !TrendChartCursorTerm[indexTemp].LocalizedLanguageList.ContainsKey(info.SN))
                        {
                            TrendChartCursorTerm[indexTemp].LocalizedLanguageList.Add(info.SN, str);
                        }
                    }
                    indexTemp++;
                }
                //第一行显示语言
                FirstLineDisplay = LocalizedTitleDescriptionCollection.CreateAsChild();
                // The first-line display gets the real-time clock resource text under every
                // configured language serial number, with the same duplicate rule.
                foreach (var item in languageConfigurationService.Configurations)
                {
                    var info = item as LanguageInfo;
                    if (null != info && !FirstLineDisplay.ContainsKey(info.SN))
                    {
                        FirstLineDisplay.Add(info.SN, realtimeclock);
                    }
                }
            }
            // The base call runs after all defaults are set, outside the bypass block.
            base.Child_Create();
        }
        #endregion

        #region AsChildFetch
        /// <summary>
        /// Passes the DTO through the CSLA data portal to Child_Fetch.
        /// </summary>
        public static TrendChartCursorWindowInfo FetchAsChild(TrendChartCursorWindowDto trendChartScaleInfoDto)
        {
            return DataPortal.FetchChild<TrendChartCursorWindowInfo>(trendChartScaleInfoDto);
        }

        /// <summary>
        /// Copies every DTO field into managed properties under BypassPropertyChecks. It replaces
        /// missing nested parts with the same defaults Child_Create uses, and writes empty
        /// collections into the caller's DTO where they were null, so the DTO passed in is
        /// modified.
        /// </summary>
        [UsedImplicitly, Obfuscation]
        private void Child_Fetch(TrendChartCursorWindowDto trendChartChannelInfoDto)
        {
            using (BypassPropertyChecks)
            {
                IsUseCursor = trendChartChannelInfoDto.IsUseCursor;
                // When the transfer object has no visibility address, a default bit address is
                // created.
                if (trendChartChannelInfoDto.CursorVisibility != null)
                {
                    CursorVisibility = AddressInfo.FetchAsChild(trendChartChannelInfoDto.CursorVisibility);
                }
                else
                {
                    CursorVisibility = AddressInfo.CreateAsChild();
                    CursorVisibility.AddressType = AddressType.Bit;
                }
                CursorColor = trendChartChannelInfoDto.CursorColor;

                // A missing data area gets a new word address with RegCount 7, matching
                // Child_Create.
                if (trendChartChannelInfoDto.CursorDataArea != null)
                {
                    CursorDataArea = AddressInfo.FetchAsChild(trendChartChannelInfoDto.CursorDataArea);
                }
                else
                {
                    CursorDataArea = AddressInfo.CreateAsChild();
                    CursorDataArea.AddressType = AddressType.Word;
                    CursorDataArea.RegCount = 7;
                }

                UseWindowInfo = trendChartChannelInfoDto.UseWindowInfo;

                // Enum values are mapped through the FromDto extension rather than cast.
                CursorMoveType = trendChartChannelInfoDto.CursorMoveType.FromDto();

                IsUseDisplayTitle = trendChartChannelInfoDto.IsUseDisplayTitle;

                IsLanguageIndependent = trendChartChannelInfoDto.IsLanguageIndependent;

                DisplayLanguage = trendChartChannelInfoDto.DisplayLanguage;

                IsUseFontFit = trendChartChannelInfoDto.IsUseFontFit;

                IsUseLable = trendChartChannelInfoDto.IsUseLable;

                // On a new instance the term list is not yet set, so an empty collection is
                // created before DTO terms are appended in DTO order.
                if (TrendChartCursorTerm == null)
                {
                    TrendChartCursorTerm = new ObservableCollection<TrendChartCursorTermInfo>();
                }
                // Gives the DTO an empty list so the loop below runs without a null test. No terms
                // are added in that case.
                if (trendChartChannelInfoDto.TrendChartCursorTerm == null)
                {
                    trendChartChannelInfoDto.TrendChartCursorTerm = new List<TrendChartCursorTermDto>();
                }
                foreach (var trendChartCursorTerm in trendChartChannelInfoDto.TrendChartCursorTerm)
                {
                    var cursorInfo = TrendChartCursorTermInfo.FetchAsChild(trendChartCursorTerm);
                    TrendChartCursorTerm.Add(cursorInfo);
                }
                // No terms after loading means the DTO carried none. The display flags, row
                // spacing, table drawing, fonts and six default terms are then rebuilt exactly as
                // in Child_Create. Steps after this block still read fonts, RowSpace,
                // UseCommonWidth, FirstLineDisplay and TableDrawing from the DTO.
                if (TrendChartCursorTerm.Count < 1)
                {
                    DisplayLanguage = 1;
                    IsUseDisplayTitle = true;
                    IsUseLable = true;
                    IsUseFontFit = true;
                    RowSpace = 5;

                    //表格绘制
                    TableDrawing = TableDrawingInfo.CreateAsChild();
                    TableDrawing.TableBackgroundColor = "#FFFFFFFF";
                    TableDrawing.TitleBackgroundColor = "#FFC0C0C0";
                    TableDrawing.OutlineBorderColor = "#FF000000";
                    TableDrawing.SplitlineColor = "#FF808080";
                    #region 加载字体
                    TitleFontCollection = LocalizedFontCollection.CreateAsChild();
                    TableFontCollection = LocalizedFontCollection.CreateAsChild();

                    #endregion

                    // Replaces the collection with a fresh one rather than adding to the empty
                    // one.
                    TrendChartCursorTerm = new ObservableCollection<TrendChartCursorTermInfo>();
                    for (var i = 0; i < 6; i++)
                    {
                        var cursorTerm = TrendChartCursorTermInfo.CreateAsChild();
                        TrendChartCursorTerm.Add(cursorTerm);
                    }
                    TrendChartCursorTerm[0].DataItemName = curveColor;
                    TrendChartCursorTerm[0].LocalizedLanguageList = LocalizedTitleDescriptionCollection.CreateAsChild();
                    TrendChartCursorTerm[1].DataItemName = curveName;
                    TrendChartCursorTerm[1].LocalizedLanguageList = LocalizedTitleDescriptionCollection.CreateAsChild();
                    TrendChartCursorTerm[2].DataItemName = miniValue;
                    TrendChartCursorTerm[2].LocalizedLanguageList = LocalizedTitleDescriptionCollection.CreateAsChild();
                    TrendChartCursorTerm[3].DataItemName = maxValue;
                    TrendChartCursorTerm[3].LocalizedLanguageList = LocalizedTitleDescriptionCollection.CreateAsChild();
                    TrendChartCursorTerm[4].DataItemName = currentValue;
                    TrendChartCursorTerm[4].LocalizedLanguageList = LocalizedTitleDescriptionCollection.CreateAsChild();
                    TrendChartCursorTerm[5].DataItemName = unit;
                    TrendChartCursorTerm[5].LocalizedLanguageList = LocalizedTitleDescriptionCollection.CreateAsChild();
                    // Same lookup as in Child_Create: it needs a current project with a language
                    // configuration service.
                    var languageConfigurationService = HmiServices.ProjectService.CurrentProject.Services.LanguageConfigurationService;
                    var indexTemp = 0;
                    // Same order as the indices above; each name is written under every configured
                    // language serial number.
                    var dataItemNames = new List<String>();
                    dataItemNames.Add(curveColor);
                    dataItemNames.Add(curveName);
                    dataItemNames.Add(miniValue);
                    dataItemNames.Add(maxValue);
                    dataItemNames.Add(currentValue);
                    dataItemNames.Add(unit);
                    foreach (var str in dataItemNames)
                    {
                        foreach (var item in languageConfigurationService.Configurations)
                        {
                            var info = item as LanguageInfo;
                            if (null != info && !TrendChartCursorTerm[indexTemp].LocalizedLanguageList.ContainsKey(info.SN))
                            {
                                TrendChartCursorTerm[indexTemp].LocalizedLanguageList.Add(info.SN, str);
                            }
                        }
                        indexTemp++;
                    }
                }


                #region 字体集合

                // A missing title font map becomes an empty dictionary on the DTO, so the fetch
                // below always runs, on an empty map if need be.
                if (trendChartChannelInfoDto.TitleFontCollection == null)
                {
                    trendChartChannelInfoDto.TitleFontCollection = new Dictionary<int, FontInfoDto>();
                }
                if (trendChartChannelInfoDto.TitleFontCollection != null)
                {
                    TitleFontCollection =
                        LocalizedFontCollection.FetchAsChild(trendChartChannelInfoDto.TitleFontCollection);
                }
                // Fallback in case the fetch returns no collection.
                if (TitleFontCollection == null)
                {
                    TitleFontCollection = LocalizedFontCollection.CreateAsChild();
                }

                // Same handling as the title fonts: an empty map is written to the DTO and then
                // fetched.
                if (trendChartChannelInfoDto.TableFontCollection == null)
                {
                    trendChartChannelInfoDto.TableFontCollection = new Dictionary<int, FontInfoDto>();
                }
                if (trendChartChannelInfoDto.TableFontCollection != null)
                {
                    TableFontCollection =
                        LocalizedFontCollection.FetchAsChild(trendChartChannelInfoDto.TableFontCollection);
                }
                if (TableFontCollection == null)
                {
                    TableFontCollection = LocalizedFontCollection.CreateAsChild();
                }

                #endregion
                // RowSpace is taken from the DTO here, after the block that can rebuild defaults.
                RowSpace = trendChartChannelInfoDto.RowSpace;

                //表格绘制
                UseCommonWidth = trendChartChannelInfoDto.UseCommonWidth;

                // When the DTO has no first-line map, it receives an empty dictionary and
                // FirstLineDisplay is left as it was, so the next check can build it.
                if (trendChartChannelInfoDto.FirstLineDisplay != null)
                {
                    FirstLineDisplay = LocalizedTitleDescriptionCollection.FetchAsChild(trendChartChannelInfoDto.FirstLineDisplay);
                }
                else
                {
                    trendChartChannelInfoDto.FirstLineDisplay = new Dictionary<int, string>();
                }
                // Fills the first-line display with the real-time clock text under each configured
                // language serial number, skipping repeated serial numbers.
                if (FirstLineDisplay == null)
                {
                    var languageConfigurationService = HmiServices.ProjectService.CurrentProject.Services.LanguageConfigurationService;
                    FirstLineDisplay = LocalizedTitleDescriptionCollection.CreateAsChild();
                    foreach (var item in languageConfigurationService.Configurations)
                    {
                        var info = item as LanguageInfo;
                        if (null != info && !FirstLineDisplay.ContainsKey(info.SN))
                        {
                            FirstLineDisplay.Add(info.SN, realtimeclock);
                        }
                    }
                }
                // TableDrawing is fetched only when the DTO has it. Otherwise it keeps whatever
                // the reset block set, or stays unset when terms were present.
                if (trendChartChannelInfoDto.TableDrawing != null)
                {
                    TableDrawing = TableDrawingInfo.FetchAsChild(trendChartChannelInfoDto.TableDrawing);
                }
            }
        }

        /// <summary>
        /// Writes this object into a caller-supplied DTO. Nested DTOs are created only when the DTO
        /// field is null, so existing nested objects are reused and filled in place. A null child
        /// here leaves the matching DTO field untouched.
        /// </summary>
        public void Save(TrendChartCursorWindowDto trendChartChannelInfoDto)
        {
            trendChartChannelInfoDto.IsUseCursor = IsUseCursor;

            // The address DTO is created on demand, then AddressInfo.Save fills it.
            if (CursorVisibility != null)
            {
                if (trendChartChannelInfoDto.CursorVisibility == null)
                {
                    trendChartChannelInfoDto.CursorVisibility = new AddressInfoDto();
                }
                CursorVisibility.Save(trendChartChannelInfoDto.CursorVisibility);
            }
            trendChartChannelInfoDto.CursorColor = CursorColor;

            if (CursorDataArea != null)
            {
                if (trendChartChannelInfoDto.CursorDataArea == null)
                {
                    trendChartChannelInfoDto.CursorDataArea = new AddressInfoDto();
                }
                CursorDataArea.Save(trendChartChannelInfoDto.CursorDataArea);
            }

            trendChartChannelInfoDto.UseWindowInfo = UseWindowInfo;

            // Enum values are mapped back with the ToDto extension, the counterpart of FromDto in
            // Child_Fetch.
            trendChartChannelInfoDto.CursorMoveType = CursorMoveType.ToDto();

            trendChartChannelInfoDto.IsUseDisplayTitle = IsUseDisplayTitle;

            trendChartChannelInfoDto.IsLanguageIndependent = IsLanguageIndependent;

            trendChartChannelInfoDto.DisplayLanguage = DisplayLanguage;

            trendChartChannelInfoDto.IsUseFontFit = IsUseFontFit;

            trendChartChannelInfoDto.IsUseLable = IsUseLable;
            // Terms are added after any entries the DTO list already holds, each saved into a new
            // TrendChartCursorTermDto in collection order.
            if (trendChartChannelInfoDto.TrendChartCursorTerm == null)
            {
                trendChartChannelInfoDto.TrendChartCursorTerm = new List<TrendChartCursorTermDto>();
            }
            if (TrendChartCursorTerm.Count > 0)
            {
                foreach (var cursorInfo in TrendChartCursorTerm)
                {
                    var cursorDto = new TrendChartCursorTermDto();
                    cursorInfo.Save(cursorDto);
                    trendChartChannelInfoDto.TrendChartCursorTerm.Add(cursorDto);
                }

            }

            // New dictionaries are sized to the collection's count before the collection saves its
            // entries into them.
            if (TitleFontCollection != null)
            {
                if (trendChartChannelInfoDto.TitleFontCollection == null)
                {
                    trendChartChannelInfoDto.TitleFontCollection = new Dictionary<int, FontInfoDto>(TitleFontCollection.Count);
                }
                TitleFontCollection.Save(trendChartChannelInfoDto.TitleFontCollection);
            }

            if (TableFontCollection != null)
            {
                if (trendChartChannelInfoDto.TableFontCollection == null)
                {
                    trendChartChannelInfoDto.TableFontCollection = new Dictionary<int, FontInfoDto>(TableFontCollection.Count);
                }
                TableFontCollection.Save(trendChartChannelInfoDto.TableFontCollection);
            }
            trendChartChannelInfoDto.RowSpace = RowSpace;

            //表格绘制
            trendChartChannelInfoDto.UseCommonWidth = UseCommonWidth;

            // Same on-demand pattern for the first-line map, sized to its count.
            if (FirstLineDisplay != null)
            {
                if (trendChartChannelInfoDto.FirstLineDisplay == null)
                {
                    trendChartChannelInfoDto.FirstLineDisplay = new Dictionary<int, string>(FirstLineDisplay.Count);
                }
                FirstLineDisplay.Save(trendChartChannelInfoDto.FirstLineDisplay);
            }
            // TableDrawing is saved only when set, for example when a fetched DTO had none and
            // terms were present.
            if (TableDrawing != null)
            {
                if (trendChartChannelInfoDto.TableDrawing == null)
                {
                    trendChartChannelInfoDto.TableDrawing = new TableDrawingInfoDto();
                }
                TableDrawing.Save(trendChartChannelInfoDto.TableDrawing);
            }
        }
        /// <summary>
        /// Converts each term by saving it into a new DTO, keeping order. An empty collection gives
        /// an empty list.
        /// </summary>
        private List<TrendChartCursorTermDto> GetTrendChartCursorTermDtos(ObservableCollection<TrendChartCursorTermInfo> trendChartCursorTermInfos)
        {
            var trendChartCursorTermDtos = new List<TrendChartCursorTermDto>();
            foreach (var item in trendChartCursorTermInfos)
            {
                var dto = new TrendChartCursorTermDto();
                item.Save(dto);
                trendChartCursorTermDtos.Add(dto);
            }
            return trendChartCursorTermDtos;
        }
        #endregion

        #region Dependent Property
        /// <summary>
        /// Resource texts are resolved through StringParser once per instance, when it is
        /// constructed, so they reflect the resources in effect at that moment.
        /// </summary>
        private readonly String curveColor = StringParser.Parse("${res:FenviDor.Cursor.Curve.color}");
        private readonly String curveName = StringParser.Parse("${res:FenviDor.Cursor.Curve.Name}");
        private readonly String miniValue = StringParser.Parse("${res:FenviDor.Cursor.minimum.value}");
        private readonly String maxValue = StringParser.Parse("${res:FenviDor.Cursor.Maximum.value}");
        private readonly String currentValue = StringParser.Parse("${res:FenviDor.Cursor.Current.value}");
        private readonly String unit = StringParser.Parse("${res:FenviDor.Cursor.unit}");
        private readonly String realtimeclock = StringParser.Parse("${res:FenviDor.Cursor.Channel.cursor.Real.time.clock}");
        #endregion

        #region OnReferenced And UnReferenced

        /// <summary>
        /// The base runs first, then Init wires up the address children.
        /// </summary>
        protected override void OnReferenced(IHmiProject projectContext)
        {
            base.OnReferenced(projectContext);
            Init();
        }
        protected override void OnUnReferenced()
        {
            base.OnUnReferenced();
        }

        /// <summary>
        /// Requires both CursorVisibility and CursorDataArea to be non-null. Child_Create and
        /// Child_Fetch both guarantee that.
        /// </summary>
        private void Init()
        {
            // Each handler re-runs rules for the parent property when anything inside the address
            // changes, so validation of this object follows edits made to the address itself.
            CursorVisibility.PropertyChanged += CursorVisibility_PropertyChanged;
            CursorDataArea.PropertyChanged += CursorDataArea_PropertyChanged;

            // Device settings are applied without rule checks or change notifications.
            using (BypassPropertyChecks)
            {
                // Both addresses are bound to the local device resolved from the IoC container.
                // The data area hides its data type choice.
                var localDevice = IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                CursorVisibility.LocalDeviceInfo = localDevice;
                CursorDataArea.DataTypeIsVisible = false;
                CursorDataArea.LocalDeviceInfo = localDevice;
                // Selects the register named "LW" as the data area's register when the local
                // device has one. Otherwise the register choice is left as it is.
                var firstOrDefault = localDevice.Registers.FirstOrDefault(t => t.Name == "LW");
                if (firstOrDefault != null)
                {
                    CursorDataArea.SpecifiedRegisterId = firstOrDefault.Id;
                }
            }
        }

        /// <summary>
        /// Maps any property change on the visibility address to a rule check and notification for
        /// CursorVisibilityAddressProperty.
        /// </summary>
        private void CursorVisibility_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(CursorVisibilityAddressProperty);
        }

        /// <summary>
        /// Maps any property change on the data-area address to a rule check and notification for
        /// CursorDataAreaAddressProperty.
        /// </summary>
        private void CursorDataArea_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(CursorDataAreaAddressProperty);
        }

        protected override void PropertyHasChanged(IPropertyInfo propertyInfo)
        {
            base.PropertyHasChanged(propertyInfo);
        }

        /// <summary>
        /// Records which flags each font collection depends on. These are the same flags
        /// IsPropertyEffective tests: IsUseDisplayTitle for the title fonts, and IsUseDisplayTitle
        /// with IsUseFontFit for the table fonts.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(TitleFontCollectionProperty, IsUseDisplayTitleProperty, null));
            referenceRelations.Add(new ReferenceRelationInfo(TableFontCollectionProperty, new[] { IsUseDisplayTitleProperty, IsUseFontFitProperty }, null));
        }
        /// <summary>
        /// The table fonts are effective unless the title is shown and font fit is on. For example,
        /// title true and fit true gives false, title true and fit false gives true, and title
        /// false gives true whatever the fit flag is.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == TableFontCollectionProperty)
            {
                return (IsUseDisplayTitle && !IsUseFontFit) || !IsUseDisplayTitle;
            }
            // The title fonts count only while the title is displayed. All other properties fall
            // back to the base rule.
            if (property == TitleFontCollectionProperty)
            {
                return IsUseDisplayTitle;
            }
            return base.IsPropertyEffective(property);
        }
        /// <summary>
        /// Forwards child change events to the base without extra handling.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
        }
        #endregion
    }
}
