/*
 * Holds the shared settings of a window-selector part and moves them to and from a
 * WindowSelectorCommonInfoDto, as a CSLA child business object. New instances come from
 * CreateAsChild, which runs Child_Create to build empty child collections and defaults; stored
 * ones come from FetchAsChild, which runs Child_Fetch to copy the DTO inside BypassPropertyChecks
 * and then hooks the paging address. Business rules keep TabItems sized to PageCount, moving
 * surplus tabs into BackupTabItems and taking them back when pages are added. Rules also require a
 * paging address while address paging is on, and push UseLabel down to every tab. Save copies the
 * state back into a caller-supplied DTO.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Csla;
using FenviDor.Model;
using FenviDor.Hmi.Components.Parts.WindowSelectorPart;
using FenviDor.Models.HMI;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.WindowSelectorPart
{
    /// <summary>
    /// Serializable so the object graph, including its child collections, can be serialized; after
    /// deserialization the PagingAddress hook is rebuilt in OnDeserialized.
    /// </summary>
    [Serializable]
    public class WindowSelectorCommonInfo : XmlModelBase<WindowSelectorCommonInfo>
    {
        #region Property

        /// <summary>
        /// Each PropertyInfo registers a managed property with CSLA; those marked
        /// RelationshipTypes.Child hold child objects whose edit state belongs to this object.
        /// </summary>
        public static readonly PropertyInfo<TabPosition> TabPositionProperty = RegisterProperty<TabPosition>(c => c.TabPosition);

        public static readonly PropertyInfo<bool> IsTabSizeFixedProperty = RegisterProperty<bool>(c => c.IsTabSizeFixed);

        public static readonly PropertyInfo<int> TabWidthProperty = RegisterProperty<int>(c => c.TabWidth);

        public static readonly PropertyInfo<int> TabHeightProperty = RegisterProperty<int>(c => c.TabHeight);

        public static readonly PropertyInfo<int> PageCountProperty = RegisterProperty<int>(c => c.PageCount);

        public static readonly PropertyInfo<bool> UseAddressPagingProperty = RegisterProperty<bool>(c => c.UseAddressPaging);

        public static readonly PropertyInfo<AddressInfo> PagingAddressProperty = RegisterProperty<AddressInfo>(c => c.PagingAddress, RelationshipTypes.Child);

        public static readonly PropertyInfo<bool> UseLabelProperty = RegisterProperty<bool>(c => c.UseLabel);

        public static readonly PropertyInfo<int> DisplayLanguageProperty = RegisterProperty<int>(c => c.DisplayLanguage);

        public static readonly PropertyInfo<LocalizedFontCollection> TabFontProperty = RegisterProperty<LocalizedFontCollection>(c => c.TabFont, RelationshipTypes.Child);

        /// <summary>
        /// Each layout setting comes as a pair: a localized collection (saved as a dictionary keyed
        /// by int) and a single NonLocalized value. Both are fetched and saved independently;
        /// nothing in this class chooses between them.
        /// </summary>
        public static readonly PropertyInfo<LocalizedTitleHorizontalAlignmentCollection> TitleHorizontalAlignmentProperty = RegisterProperty<LocalizedTitleHorizontalAlignmentCollection>(c => c.TitleHorizontalAlignment, RelationshipTypes.Child);
        public static readonly PropertyInfo<TitleHorizontalAlignment> TitleHorizontalAlignmentNonLocalizedProperty = RegisterProperty<TitleHorizontalAlignment>(c => c.TitleHorizontalAlignmentNonLocalized);

        public static readonly PropertyInfo<LocalizedTitleVerticalAlignmentCollection> TitleVerticalAlignmentProperty = RegisterProperty<LocalizedTitleVerticalAlignmentCollection>(c => c.TitleVerticalAlignment, RelationshipTypes.Child);
        public static readonly PropertyInfo<TitleVerticalAlignment> TitleVerticalAlignmentNonLocalizedProperty = RegisterProperty<TitleVerticalAlignment>(c => c.TitleVerticalAlignmentNonLocalized);

        public static readonly PropertyInfo<LocalizedMarginCollection> TopMarginProperty = RegisterProperty<LocalizedMarginCollection>(c => c.TopMargin, RelationshipTypes.Child);
        public static readonly PropertyInfo<int> TopMarginNonLocalizedProperty = RegisterProperty<int>(c => c.TopMarginNonLocalized);
        public static readonly PropertyInfo<LocalizedMarginCollection> LeftMarginProperty = RegisterProperty<LocalizedMarginCollection>(c => c.LeftMargin, RelationshipTypes.Child);
        public static readonly PropertyInfo<int> LeftMarginNonLocalizedProperty = RegisterProperty<int>(c => c.LeftMarginNonLocalized);
        public static readonly PropertyInfo<LocalizedMarginCollection> RightMarginProperty = RegisterProperty<LocalizedMarginCollection>(c => c.RightMargin, RelationshipTypes.Child);
        public static readonly PropertyInfo<int> RightMarginNonLocalizedProperty = RegisterProperty<int>(c => c.RightMarginNonLocalized);
        public static readonly PropertyInfo<LocalizedMarginCollection> BottomMarginProperty = RegisterProperty<LocalizedMarginCollection>(c => c.BottomMargin, RelationshipTypes.Child);
        public static readonly PropertyInfo<int> BottomMarginNonLocalizedProperty = RegisterProperty<int>(c => c.BottomMarginNonLocalized);
        public static readonly PropertyInfo<bool> UseLanguageSpecificLayoutProperty = RegisterProperty<bool>(c => c.UseLanguageSpecificLayout);

        /// <summary>
        /// The live tab list; its count is kept equal to PageCount by the PageCount rule in
        /// AddBusinessRules.
        /// </summary>
        public static readonly PropertyInfo<WindowSelectorTabItemCollection> TabItemsProperty = RegisterProperty<WindowSelectorTabItemCollection>(c => c.TabItems, RelationshipTypes.Child);


        /// <summary>
        /// FocusIndex is only stored and round-tripped; no rule here checks it against the tab
        /// count.
        /// </summary>
        public static readonly PropertyInfo<int> FocusIndexProperty =
            RegisterProperty<int>(c => c.FocusIndex);
         public static readonly PropertyInfo<bool> UseFocusIndexProperty =
            RegisterProperty<bool>(c => c.UseFocusIndex);

        /// <summary>
        /// Tabs dropped when PageCount shrinks are parked here so they can be restored later. Save
        /// never writes this collection, so after a fetch it starts empty.
        /// </summary>
        public static readonly PropertyInfo<BackupWindowSelectorTabItemCollection> BackupTabItemsProperty = RegisterProperty<BackupWindowSelectorTabItemCollection>(c => c.BackupTabItems, RelationshipTypes.Child);

        #endregion

        #region Business Methods

        /// <summary>
        /// Inclusive bounds for PageCount: 2 through 32 pass the range rule, while 1 or 33 produce
        /// an error and leave TabItems unchanged.
        /// </summary>
        private const int MinPageCount = 2;

        private const int MaxPageCount = 32;


        #endregion


        #region Constructor

        /// <summary>
        /// Private so that instances come only through the DataPortal factories below. A fetched
        /// instance goes through this constructor without Child_Create, so its child properties
        /// stay null unless the DTO supplies them.
        /// </summary>
        private WindowSelectorCommonInfo()
        {
        }

        #endregion

        #region Factory Methods


        /// <summary>
        /// Goes through DataPortal.CreateChild, which ends up in Child_Create.
        /// </summary>
        public static WindowSelectorCommonInfo CreateAsChild()
        {
            return DataPortal.CreateChild<WindowSelectorCommonInfo>();
        }



        /// <summary>
        /// Builds every child collection and the paging address before anything else touches them,
        /// so a new object never has null children.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                BackupTabItems = BackupWindowSelectorTabItemCollection.CreateAsChild();
                TabItems = WindowSelectorTabItemCollection.CreateAsChild();
                TitleHorizontalAlignment = LocalizedTitleHorizontalAlignmentCollection.CreateAsChild();
                TitleVerticalAlignment = LocalizedTitleVerticalAlignmentCollection.CreateAsChild();
                TopMargin = LocalizedMarginCollection.CreateAsChild();
                LeftMargin = LocalizedMarginCollection.CreateAsChild();
                BottomMargin = LocalizedMarginCollection.CreateAsChild();
                RightMargin = LocalizedMarginCollection.CreateAsChild();
                PagingAddress = AddressInfo.CreateAsChild();
                TabFont = LocalizedFontCollection.CreateAsChild();
                // The default of 2 matches MinPageCount. Because it is set under
                // BypassPropertyChecks, the PageCount rule does not run here, and TabItems is
                // still empty at this point.
                PageCount = 2;
                UseLabel = true;

                // Init must come after PagingAddress is assigned, or there would be no address to
                // hook.
                Init();
            }
            base.Child_Create();
        }

        /// <summary>
        /// Child_Fetch calls this before any DTO value is copied. On a freshly constructed object
        /// PagingAddress is still null here, so Init attaches nothing; the hook comes later in
        /// OnFetched.
        /// </summary>
        protected override void OnFetching()
        {
            base.OnFetching();
            // Backup tabs are not part of the DTO, so a fetched object needs its own empty backup
            // collection.
            if (BackupTabItems == null)
            {
                BackupTabItems = BackupWindowSelectorTabItemCollection.CreateAsChild();
            }

            Init();
        }

        /// <summary>
        /// Rebuilds the PagingAddress subscription once the object has been restored from a
        /// serialized stream.
        /// </summary>
        protected override void OnDeserialized(StreamingContext context)
        {
            base.OnDeserialized(context);
            Init();
        }

        /// <summary>
        /// Removing the handler before adding it means repeated Init calls on the same address
        /// leave a single subscription from Init.
        /// </summary>
        private void Init()
        {
            if (PagingAddress != null)
            {
                PagingAddress.PropertyChanged -= PagingAddress_PropertyChanged;
                PagingAddress.PropertyChanged += PagingAddress_PropertyChanged;
            }
        }


        /// <summary>
        /// A change inside the address object does not set PagingAddressProperty itself, so the
        /// rules for it are rerun by hand. That lets the "choose an address" rule react when the
        /// abbreviation is filled in or cleared.
        /// </summary>
        void PagingAddress_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(PagingAddressProperty);
        }

        private void PagingAddress_ChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(PagingAddressProperty);
        }

        /// <summary>
        /// Hooks the address that Child_Fetch has just loaded from the DTO.
        /// </summary>
        protected override void OnFetched()
        {
            base.OnFetched();
            PagingAddress.PropertyChanged += PagingAddress_PropertyChanged;
        }



        #endregion

        #region Property

        public TabPosition TabPosition
        {
            get { return GetProperty(TabPositionProperty); }
            set { SetProperty(TabPositionProperty, value); }
        }

        public bool IsTabSizeFixed
        {
            get { return GetProperty(IsTabSizeFixedProperty); }
            set { SetProperty(IsTabSizeFixedProperty, value); }
        }

        public int TabWidth
        {
            get { return GetProperty(TabWidthProperty); }
            set { SetProperty(TabWidthProperty, value); }
        }

        public int TabHeight
        {
            get { return GetProperty(TabHeightProperty); }
            set { SetProperty(TabHeightProperty, value); }
        }

        /// <summary>
        /// Setting this outside BypassPropertyChecks runs the range rule, which also adds or
        /// removes tabs so TabItems.Count follows the new value.
        /// </summary>
        public int PageCount
        {
            get { return GetProperty(PageCountProperty); }
            set { SetProperty(PageCountProperty, value); }
        }

        /// <summary>
        /// Changing this reruns the PagingAddress rule through the Dependency rule, so the address
        /// error appears or clears with the switch.
        /// </summary>
        public bool UseAddressPaging
        {
            get { return GetProperty(UseAddressPagingProperty); }
            set { SetProperty(UseAddressPagingProperty, value); }
        }

        /// <summary>
        /// Private setter: the address object is replaced only by Child_Create or Child_Fetch.
        /// Callers edit its contents, and those edits reach the rules through
        /// PagingAddress_PropertyChanged.
        /// </summary>
        public AddressInfo PagingAddress
        {
            get { return GetProperty(PagingAddressProperty); }
            private set { SetProperty(PagingAddressProperty, value); }
        }

        /// <summary>
        /// Changing this runs a rule that copies the value onto every tab in TabItems.
        /// </summary>
        public bool UseLabel
        {
            get { return GetProperty(UseLabelProperty); }
            set { SetProperty(UseLabelProperty, value); }
        }

        public int DisplayLanguage
        {
            get { return GetProperty(DisplayLanguageProperty); }
            set { SetProperty(DisplayLanguageProperty, value); }
        }

        public LocalizedFontCollection TabFont
        {
            get { return GetProperty(TabFontProperty); }
            private set { SetProperty(TabFontProperty, value); }
        }

        public LocalizedTitleHorizontalAlignmentCollection TitleHorizontalAlignment
        {
            get { return GetProperty(TitleHorizontalAlignmentProperty); }
            private set { SetProperty(TitleHorizontalAlignmentProperty, value); }
        }

        public TitleHorizontalAlignment TitleHorizontalAlignmentNonLocalized
        {
            get { return GetProperty(TitleHorizontalAlignmentNonLocalizedProperty); }
            set { SetProperty(TitleHorizontalAlignmentNonLocalizedProperty, value); }
        }

        public LocalizedTitleVerticalAlignmentCollection TitleVerticalAlignment
        {
            get { return GetProperty(TitleVerticalAlignmentProperty); }
            private set { SetProperty(TitleVerticalAlignmentProperty, value); }
        }

        public TitleVerticalAlignment TitleVerticalAlignmentNonLocalized
        {
            get { return GetProperty(TitleVerticalAlignmentNonLocalizedProperty); }
            set { SetProperty(TitleVerticalAlignmentNonLocalizedProperty, value); }
        }

        public LocalizedMarginCollection TopMargin
        {
            get { return GetProperty(TopMarginProperty); }
            private set { SetProperty(TopMarginProperty, value); }
        }

        public int TopMarginNonLocalized
        {
            get { return GetProperty(TopMarginNonLocalizedProperty); }
            set { SetProperty(TopMarginNonLocalizedProperty, value); }
        }

        public LocalizedMarginCollection LeftMargin
        {
            get { return GetProperty(LeftMarginProperty); }
            private set { SetProperty(LeftMarginProperty, value); }
        }

        public int LeftMarginNonLocalized
        {
            get { return GetProperty(LeftMarginNonLocalizedProperty); }
            set { SetProperty(LeftMarginNonLocalizedProperty, value); }
        }

        public LocalizedMarginCollection RightMargin
        {
            get { return GetProperty(RightMarginProperty); }
            private set { SetProperty(RightMarginProperty, value); }
        }

        public int RightMarginNonLocalized
        {
            get { return GetProperty(RightMarginNonLocalizedProperty); }
            set { SetProperty(RightMarginNonLocalizedProperty, value); }
        }

        public LocalizedMarginCollection BottomMargin
        {
            get { return GetProperty(BottomMarginProperty); }
            private set { SetProperty(BottomMarginProperty, value); }
        }

        public int BottomMarginNonLocalized
        {
            get { return GetProperty(BottomMarginNonLocalizedProperty); }
            set { SetProperty(BottomMarginNonLocalizedProperty, value); }
        }

        public bool UseLanguageSpecificLayout
        {
            get { return GetProperty(UseLanguageSpecificLayoutProperty); }
            set { SetProperty(UseLanguageSpecificLayoutProperty, value); }
        }

        public WindowSelectorTabItemCollection TabItems
        {
            get { return GetProperty(TabItemsProperty); }
            private set { SetProperty(TabItemsProperty, value); }
        }


        public int FocusIndex
        {
            get { return GetProperty(FocusIndexProperty); }
            set { SetProperty(FocusIndexProperty, value); }
        }

        public bool UseFocusIndex
        {
            get { return GetProperty(UseFocusIndexProperty); }
            set { SetProperty(UseFocusIndexProperty, value); }
        }

        public BackupWindowSelectorTabItemCollection BackupTabItems
        {
            get { return GetProperty(BackupTabItemsProperty); }
            private set { SetProperty(BackupTabItemsProperty, value); }
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Appends one tab at position TabItems.Count. A parked tab whose TabIndex equals that
        /// position is preferred and moved back out of the backup. Otherwise a new tab is created
        /// through AddNew. Example: with 2 tabs, a backup tab with TabIndex 2 is restored; if none
        /// has that index, a fresh tab is added.
        /// </summary>
        private void AddTabItem()
        {
            var tabItem = BackupTabItems.FirstOrDefault(x => x.TabIndex == TabItems.Count);
            if (tabItem != null)
            {
                BackupTabItems.Remove(tabItem);
                TabItems.Add(tabItem);
            }
            else
            {
                TabItems.AddNew();
            }
        }

        /// <summary>
        /// Moves the last tab into the backup and then drops it from the live list. The PageCount
        /// rule calls this only while TabItems.Count exceeds PageCount, which is at least 2, so the
        /// list is not empty when it runs.
        /// </summary>
        private void RemoveTabItem()
        {
            var lastTabItem = TabItems.LastOrDefault();
            if (lastTabItem != null)
            {
                BackupTabItems.Add(lastTabItem);
            }
            TabItems.RemoveAt(TabItems.Count - 1);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Registers the rules that tie the page count to the tab list, require an address for
        /// address paging, and propagate UseLabel.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();


            // Despite the variable name, this rule checks the PageCount range and also resizes
            // TabItems. An out-of-range value adds an error and leaves the tabs alone.
            var stringLengthRule = new Csla.Rules.CommonRules.Lambda(PageCountProperty, c =>
            {
                var target = (WindowSelectorCommonInfo)c.Target;
                if (target.PageCount > MaxPageCount || target.PageCount < MinPageCount)
                {
                    c.AddErrorResult(PageCountProperty, StringParser.Parse("${res:FenviDor.Components.Parts.WindowSelectorPart.WindowSelectorCommonInfo.PageCountOutOfRange}"));
                }
                else
                {
                    // addCount is the gap between PageCount and the current tab count; only one of
                    // the two loops runs. Example: 5 tabs and PageCount 3 gives addCount -2, so
                    // two RemoveTabItem calls park tabs 4 and 5. Raising PageCount to 5 again
                    // gives +2, and AddTabItem looks for backup tabs with TabIndex 3 and then 4.
                    var addCount = target.PageCount - target.TabItems.Count;
                    for (; addCount > 0; addCount--)
                    {
                        target.AddTabItem();
                    }
                    for (; addCount < 0; addCount++)
                    {
                        target.RemoveTabItem();
                    }
                }
            });
            BusinessRules.AddRule(stringLengthRule);

            // The same variable is reused for a second rule on PagingAddressProperty. It only
            // reports an error when address paging is on and the address abbreviation is null,
            // empty or whitespace.
            stringLengthRule = new Csla.Rules.CommonRules.Lambda(PagingAddressProperty, c =>
            {
                var target = (WindowSelectorCommonInfo)c.Target;
                if (target.UseAddressPaging && string.IsNullOrWhiteSpace(target.PagingAddress.Abbreviation))
                {
                    c.AddErrorResult(PagingAddressProperty, StringParser.Parse("${res:FenviDor.Components.Parts.WindowSelectorPart.WindowSelectorCommonInfo.PleaseChooseAnAddress}"));
                }
            });
            BusinessRules.AddRule(stringLengthRule);
            // Makes any change to UseAddressPaging also rerun the rules of PagingAddressProperty.
            BusinessRules.AddRule(new Csla.Rules.CommonRules.Dependency(UseAddressPagingProperty, PagingAddressProperty));

            // Pushes the part-wide UseLabel onto each current tab. Tabs added later through
            // AddTabItem are not touched by this rule until UseLabel is checked again.
            BusinessRules.AddRule(new Csla.Rules.CommonRules.Lambda(UseLabelProperty, c =>
            {
                var target = c.Target as WindowSelectorCommonInfo;
                foreach (var tabItem in target.TabItems)
                {
                    tabItem.UseLabel = target.UseLabel;
                }
            }));
        }


        #endregion


        #region Fetch

        /// <summary>
        /// Goes through DataPortal.FetchChild, which ends up in Child_Fetch with the same DTO.
        /// </summary>
        public static WindowSelectorCommonInfo FetchAsChild(WindowSelectorCommonInfoDto windowSelectorCommonInfoDto)
        {
            return DataPortal.FetchChild<WindowSelectorCommonInfo>(windowSelectorCommonInfoDto);
        }

        /// <summary>
        /// Copies the DTO into this object. A null DTO throws ArgumentNullException. OnFetching
        /// runs first and OnFetched runs last, around the copy.
        /// </summary>
        [Obfuscation]
        private void Child_Fetch(WindowSelectorCommonInfoDto windowSelectorCommonInfoDto)
        {
            if (windowSelectorCommonInfoDto == null)
            {
                throw new ArgumentNullException("windowSelectorCommonInfoDto");
            }
            OnFetching();
            // Under BypassPropertyChecks no rules run, so assigning PageCount does not resize
            // TabItems. The tab list is taken exactly as the DTO holds it.
            using (BypassPropertyChecks)
            {

                TabPosition = windowSelectorCommonInfoDto.TabPosition.FromDto();
                IsTabSizeFixed = windowSelectorCommonInfoDto.IsTabSizeFixed;
                TabWidth = windowSelectorCommonInfoDto.TabWidth;
                TabHeight = windowSelectorCommonInfoDto.TabHeight;
                PageCount = windowSelectorCommonInfoDto.PageCount;
                UseAddressPaging = windowSelectorCommonInfoDto.UseAddressPaging;
                // Each child object is fetched only when the DTO has it. Because this object was
                // not built by Child_Create, a null DTO entry leaves the matching property null,
                // which is why Save checks every child for null.
                if (windowSelectorCommonInfoDto.PagingAddress != null)
                {
                    PagingAddress = AddressInfo.FetchAsChild(windowSelectorCommonInfoDto.PagingAddress);
                }
                UseLabel = windowSelectorCommonInfoDto.UseLabel;
                DisplayLanguage = windowSelectorCommonInfoDto.DisplayLanguage;
                if (windowSelectorCommonInfoDto.TabFont != null)
                {
                    TabFont = LocalizedFontCollection.FetchAsChild(windowSelectorCommonInfoDto.TabFont);
                }
                if (windowSelectorCommonInfoDto.TitleHorizontalAlignment != null)
                {
                    TitleHorizontalAlignment = LocalizedTitleHorizontalAlignmentCollection.FetchAsChild(windowSelectorCommonInfoDto.TitleHorizontalAlignment);
                }
                TitleHorizontalAlignmentNonLocalized = windowSelectorCommonInfoDto.TitleHorizontalAlignmentNonLocalized.FromDto();
                if (windowSelectorCommonInfoDto.TitleVerticalAlignment != null)
                {
                    TitleVerticalAlignment = LocalizedTitleVerticalAlignmentCollection.FetchAsChild(windowSelectorCommonInfoDto.TitleVerticalAlignment);
                }
                TitleVerticalAlignmentNonLocalized = windowSelectorCommonInfoDto.TitleVerticalAlignmentNonLocalized.FromDto();
                if (windowSelectorCommonInfoDto.TopMargin != null)
                {
                    TopMargin = LocalizedMarginCollection.FetchAsChild(windowSelectorCommonInfoDto.TopMargin);
                }
                TopMarginNonLocalized = windowSelectorCommonInfoDto.TopMarginNonLocalized;
                if (windowSelectorCommonInfoDto.LeftMargin != null)
                {
                    LeftMargin = LocalizedMarginCollection.FetchAsChild(windowSelectorCommonInfoDto.LeftMargin);
                }
                LeftMarginNonLocalized = windowSelectorCommonInfoDto.LeftMarginNonLocalized;
                if (windowSelectorCommonInfoDto.RightMargin != null)
                {
                    RightMargin = LocalizedMarginCollection.FetchAsChild(windowSelectorCommonInfoDto.RightMargin);
                }
                RightMarginNonLocalized = windowSelectorCommonInfoDto.RightMarginNonLocalized;
                if (windowSelectorCommonInfoDto.BottomMargin != null)
                {
                    BottomMargin = LocalizedMarginCollection.FetchAsChild(windowSelectorCommonInfoDto.BottomMargin);
                }
                BottomMarginNonLocalized = windowSelectorCommonInfoDto.BottomMarginNonLocalized;
                UseLanguageSpecificLayout = windowSelectorCommonInfoDto.UseLanguageSpecificLayout;
                if (windowSelectorCommonInfoDto.TabItems != null)
                {
                    TabItems = WindowSelectorTabItemCollection.FetchAsChild(windowSelectorCommonInfoDto.TabItems);
                }
                FocusIndex = windowSelectorCommonInfoDto.FocusIndex;
                UseFocusIndex = windowSelectorCommonInfoDto.UseFocusIndex;
            }
            OnFetched();
        }

        #endregion

        #region Save

        /// <summary>
        /// Writes the current state into an existing DTO supplied by the caller; a null DTO throws
        /// ArgumentNullException. Child objects that are null here are skipped, leaving whatever
        /// the DTO already held for them.
        /// </summary>
        public void Save(WindowSelectorCommonInfoDto windowSelectorCommonInfoDto)
        {
            if (windowSelectorCommonInfoDto == null)
            {
                throw new ArgumentNullException("windowSelectorCommonInfoDto");
            }

            windowSelectorCommonInfoDto.TabPosition = TabPosition.ToDto();
            windowSelectorCommonInfoDto.IsTabSizeFixed = IsTabSizeFixed;
            windowSelectorCommonInfoDto.TabWidth = TabWidth;
            windowSelectorCommonInfoDto.TabHeight = TabHeight;
            windowSelectorCommonInfoDto.PageCount = PageCount;
            windowSelectorCommonInfoDto.UseAddressPaging = UseAddressPaging;
            // Each child follows the same pattern: if the DTO has no container yet, one is
            // created, and then the child writes itself into it. An existing container is handed
            // to the child's own Save as it is.
            if (PagingAddress != null)
            {
                if (windowSelectorCommonInfoDto.PagingAddress == null)
                {
                    windowSelectorCommonInfoDto.PagingAddress = new AddressInfoDto();
                }
                PagingAddress.Save(windowSelectorCommonInfoDto.PagingAddress);
            }
            windowSelectorCommonInfoDto.UseLabel = UseLabel;
            windowSelectorCommonInfoDto.DisplayLanguage = DisplayLanguage;
            if (TabFont != null)
            {
                if (windowSelectorCommonInfoDto.TabFont == null)
                {
                    // The new dictionary is sized with the child's current count as its initial
                    // capacity.
                    windowSelectorCommonInfoDto.TabFont = new Dictionary<int, FontInfoDto>(TabFont.Count);
                }
                TabFont.Save(windowSelectorCommonInfoDto.TabFont);
            }
            if (TitleHorizontalAlignment != null)
            {
                if (windowSelectorCommonInfoDto.TitleHorizontalAlignment == null)
                {
                    windowSelectorCommonInfoDto.TitleHorizontalAlignment = new Dictionary<int, TitleHorizontalAlignmentDto>(TitleHorizontalAlignment.Count);
                }
                TitleHorizontalAlignment.Save(windowSelectorCommonInfoDto.TitleHorizontalAlignment);
            }
            windowSelectorCommonInfoDto.TitleHorizontalAlignmentNonLocalized = TitleHorizontalAlignmentNonLocalized.ToDto();
            if (TitleVerticalAlignment != null)
            {
                if (windowSelectorCommonInfoDto.TitleVerticalAlignment == null)
                {
                    windowSelectorCommonInfoDto.TitleVerticalAlignment = new Dictionary<int, TitleVerticalAlignmentDto>(TitleVerticalAlignment.Count);
                }
                TitleVerticalAlignment.Save(windowSelectorCommonInfoDto.TitleVerticalAlignment);
            }
            windowSelectorCommonInfoDto.TitleVerticalAlignmentNonLocalized = TitleVerticalAlignmentNonLocalized.ToDto();
            if (TopMargin != null)
            {
                if (windowSelectorCommonInfoDto.TopMargin == null)
                {
                    windowSelectorCommonInfoDto.TopMargin = new Dictionary<int, int>(TopMargin.Count);
                }
                TopMargin.Save(windowSelectorCommonInfoDto.TopMargin);
            }
            windowSelectorCommonInfoDto.TopMarginNonLocalized = TopMarginNonLocalized;
            if (LeftMargin != null)
            {
                if (windowSelectorCommonInfoDto.LeftMargin == null)
                {
                    windowSelectorCommonInfoDto.LeftMargin = new Dictionary<int, int>(LeftMargin.Count);
                }
                LeftMargin.Save(windowSelectorCommonInfoDto.LeftMargin);
            }
            windowSelectorCommonInfoDto.LeftMarginNonLocalized = LeftMarginNonLocalized;
            if (RightMargin != null)
            {
                if (windowSelectorCommonInfoDto.RightMargin == null)
                {
                    windowSelectorCommonInfoDto.RightMargin = new Dictionary<int, int>(RightMargin.Count);
                }
                RightMargin.Save(windowSelectorCommonInfoDto.RightMargin);
            }
            windowSelectorCommonInfoDto.RightMarginNonLocalized = RightMarginNonLocalized;
            if (BottomMargin != null)
            {
                if (windowSelectorCommonInfoDto.BottomMargin == null)
                {
                    windowSelectorCommonInfoDto.BottomMargin = new Dictionary<int, int>(BottomMargin.Count);
                }
                BottomMargin.Save(windowSelectorCommonInfoDto.BottomMargin);
            }
            windowSelectorCommonInfoDto.BottomMarginNonLocalized = BottomMarginNonLocalized;
            windowSelectorCommonInfoDto.UseLanguageSpecificLayout = UseLanguageSpecificLayout;
            // Only the live TabItems are written. Tabs parked in BackupTabItems are not saved, so
            // they are gone after the next fetch.
            if (TabItems != null)
            {
                if (windowSelectorCommonInfoDto.TabItems == null)
                {
                    windowSelectorCommonInfoDto.TabItems = new List<WindowSelectorTabItemDto>(TabItems.Count);
                }
                TabItems.Save(windowSelectorCommonInfoDto.TabItems);
            }
            windowSelectorCommonInfoDto.FocusIndex = FocusIndex;
            windowSelectorCommonInfoDto.UseFocusIndex = UseFocusIndex;
        }


        #endregion



    }
}
