/*
 * Serializable contracts describe a window selector component. WindowSelectorInfoDto wraps a
 * common-info object that holds the tab layout, paging and focus settings, and that object holds
 * the list of tab items, each pointing at a target window by Guid. Several layout values come in
 * two forms: a single non-localized value and an int-keyed dictionary in the block marked
 * localized. Every member uses EmitDefaultValue=false, so zero, false, null and empty-Guid values
 * are omitted on write and come back as the same defaults on read.
 */
namespace FenviDor.Components.Parts.WindowSelectorPart
{
    /// <summary>
    /// 切替コンポーネント画面一覧
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name="BackupWindowSelectorTabItemCollection", Namespace="http://schemas.torvoto.com/fs/model/1")]
    public class BackupWindowSelectorTabItemCollectionDto
    {
        /// <summary>
        /// The backup collection declares no data members, so an instance serializes as an element
        /// with no content.
        /// </summary>
        public BackupWindowSelectorTabItemCollectionDto()
        {
        }
    }
    
    /// <summary>
    /// 画面 設定情報
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name="WindowSelectorCommonInfo", Namespace="http://schemas.torvoto.com/fs/model/1")]
    public class WindowSelectorCommonInfoDto
    {
        
        /// <summary>
        /// タブ位置
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="TabPosition", EmitDefaultValue=false)]
        public TabPositionDto TabPosition
        {
            // The zero member of the tab position enum is not written, so a missing element and
            // the zero value read back the same.
            get;
            set;
        }
        
        /// <summary>
        /// タブサイズを固定
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="IsTabSizeFixed", EmitDefaultValue=false)]
        public bool IsTabSizeFixed
        {
            get;
            set;
        }
        
        /// <summary>
        /// タブ幅
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="TabWidth", EmitDefaultValue=false)]
        public int TabWidth
        {
            // TabWidth and TabHeight are plain ints with no range check, and they are stored
            // whether or not IsTabSizeFixed is true. A 0 by 0 tab writes neither element.
            get;
            set;
        }
        
        /// <summary>
        /// タブ高さ
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="TabHeight", EmitDefaultValue=false)]
        public int TabHeight
        {
            get;
            set;
        }
        
        /// <summary>
        /// ページ数
        /// </summary>
        /// <remarks>
        /// タブスイッチコンポーネントで表示するページ数
        /// </remarks>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="PageCount", EmitDefaultValue=false)]
        public int PageCount
        {
            // Nothing in this type keeps PageCount in step with the number of entries in TabItems.
            // For example, a PageCount of 3 can be stored next to a list of 5 items and will
            // round-trip unchanged.
            get;
            set;
        }
        
        /// <summary>
        /// アドレスページング
        /// </summary>
        /// <remarks>
        /// ページをめくるアドレスを使用する
        /// </remarks>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="UseAddressPaging", EmitDefaultValue=false)]
        public bool UseAddressPaging
        {
            get;
            set;
        }
        
        /// <summary>
        /// ページングアドレス
        /// </summary>
        /// <remarks>
        /// ページをめくるアドレス用のアドレス
        /// </remarks>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="PagingAddress", EmitDefaultValue=false)]
        public FenviDor.Models.HMI.AddressInfoDto PagingAddress
        {
            // PagingAddress is stored even while UseAddressPaging is false, because the flag and
            // the address are independent members.
            get;
            set;
        }
        
        /// <summary>
        /// ラベルを使用
        /// </summary>
        /// <remarks>
        /// ラベル機能を使用する
        /// </remarks>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="UseLabel", EmitDefaultValue=false)]
        public bool UseLabel
        {
            get;
            set;
        }
        
        /// <summary>
        /// 表章言語
        /// </summary>
        /// <remarks>
        /// コンポーネントを表章する言語
        /// </remarks>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="DisplayLanguage", EmitDefaultValue=false)]
        public int DisplayLanguage
        {
            // A DisplayLanguage of 0 is not written, so a stored 0 and a missing element are the
            // same on read.
            get;
            set;
        }
        
        /// <summary>
        /// タブヘッダー文字横方向位置(非言語連動)
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="TitleHorizontalAlignmentNonLocalized", EmitDefaultValue=false)]
        public TitleHorizontalAlignmentDto TitleHorizontalAlignmentNonLocalized
        {
            // Each NonLocalized alignment or margin member holds one value, while the member of
            // the same base name in the localized block holds one value per int key. Both sets are
            // serialized separately, so updating one leaves the other as it was.
            get;
            set;
        }
        
        /// <summary>
        /// タブヘッダー文字縦方向位置(非言語連動)
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="TitleVerticalAlignmentNonLocalized", EmitDefaultValue=false)]
        public TitleVerticalAlignmentDto TitleVerticalAlignmentNonLocalized
        {
            get;
            set;
        }
        
        /// <summary>
        /// 上マージン(非言語連動)
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="TopMarginNonLocalized", EmitDefaultValue=false)]
        public int TopMarginNonLocalized
        {
            // Margins are ints with no sign check, so negative margins pass through serialization
            // unchanged; a margin of 0 is omitted.
            get;
            set;
        }
        
        /// <summary>
        /// 左マージン(非言語連動)
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="LeftMarginNonLocalized", EmitDefaultValue=false)]
        public int LeftMarginNonLocalized
        {
            get;
            set;
        }
        
        /// <summary>
        /// 右マージン(非言語連動)
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="RightMarginNonLocalized", EmitDefaultValue=false)]
        public int RightMarginNonLocalized
        {
            get;
            set;
        }
        
        /// <summary>
        /// 下マージン(非言語連動)
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="BottomMarginNonLocalized", EmitDefaultValue=false)]
        public int BottomMarginNonLocalized
        {
            get;
            set;
        }
        
        /// <summary>
        /// 言語ごとにレイアウトを切り替える
        /// </summary>
        /// <remarks>
        /// タブヘッダーの位置の表示を言語毎に切り替えるかを選択する
        /// </remarks>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="UseLanguageSpecificLayout", EmitDefaultValue=false)]
        public bool UseLanguageSpecificLayout
        {
            get;
            set;
        }

		/// <summary>
		/// 切替コンポーネント項目一覧
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="TabItems", EmitDefaultValue=false)]
		public global::System.Collections.Generic.List<WindowSelectorTabItemDto> TabItems
		{
			// A null TabItems is omitted, and an empty list writes an empty element. List order is
			// kept, and each item also carries its own TabIndex, which nothing here checks against
			// the item's position.
			get;
			set;
		}
        
        /// <summary>
        /// フォーカスインデックス
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="FocusIndex", EmitDefaultValue=false)]
        public int FocusIndex
        {
            // A FocusIndex of 0 is omitted and is indistinguishable from one never assigned.
            // Whether the index applies is stored separately in UseFocusIndex.
            get;
            set;
        }
        
        /// <summary>
        /// フォーカスインデックスを使用
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="UseFocusIndex", EmitDefaultValue=false)]
        public bool UseFocusIndex
        {
            get;
            set;
        }
        
        // Localized Properties ->

        /// <summary>
        /// タブヘッダー文字フォント
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="TabFont", EmitDefaultValue=false)]
        public global::System.Collections.Generic.Dictionary<int, FenviDor.Models.HMI.FontInfoDto> TabFont
        {
            // Each dictionary serializes as a list of key/value entries; a null dictionary is
            // omitted, while an empty one writes an empty element. Reading a key that is absent
            // through the indexer throws KeyNotFoundException, so TryGetValue avoids that.
            get;
            set;
        }
        
        /// <summary>
        /// タブヘッダー文字横方向位置
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="TitleHorizontalAlignment", EmitDefaultValue=false)]
        public global::System.Collections.Generic.Dictionary<int, TitleHorizontalAlignmentDto> TitleHorizontalAlignment
        {
            // The localized dictionaries are keyed independently. TitleHorizontalAlignment may
            // hold keys 0 and 1 while TitleVerticalAlignment holds only 0, and nothing here keeps
            // their key sets equal.
            get;
            set;
        }
        
        /// <summary>
        /// タブヘッダー文字縦方向位置
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="TitleVerticalAlignment", EmitDefaultValue=false)]
        public global::System.Collections.Generic.Dictionary<int, TitleVerticalAlignmentDto> TitleVerticalAlignment
        {
            get;
            set;
        }
        
        /// <summary>
        /// 上マージン
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="TopMargin", EmitDefaultValue=false)]
        public global::System.Collections.Generic.Dictionary<int, int> TopMargin
        {
            // Each of the four margin dictionaries maps an int key to a margin on its own. If
            // TopMargin holds key 1, LeftMargin is not required to hold key 1 as well.
            get;
            set;
        }
        
        /// <summary>
        /// 左マージン
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="LeftMargin", EmitDefaultValue=false)]
        public global::System.Collections.Generic.Dictionary<int, int> LeftMargin
        {
            get;
            set;
        }
        
        /// <summary>
        /// 右マージン
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="RightMargin", EmitDefaultValue=false)]
        public global::System.Collections.Generic.Dictionary<int, int> RightMargin
        {
            get;
            set;
        }
        
        /// <summary>
        /// 下マージン
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="BottomMargin", EmitDefaultValue=false)]
        public global::System.Collections.Generic.Dictionary<int, int> BottomMargin
        {
            get;
            set;
        }
        // Localized Properties <-
        
        public WindowSelectorCommonInfoDto()
        {
        }
    }
    
    /// <summary>
    /// 切替コンポーネント情報
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name="WindowSelectorInfo", Namespace="http://schemas.torvoto.com/fs/model/1")]
    public class WindowSelectorInfoDto : ComponentBaseDto
    {

		/// <summary>
		/// 画面切替標準情報
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="CommonInfo", EmitDefaultValue=false)]
		public WindowSelectorCommonInfoDto CommonInfo
		{
			// After the base type's members, the members are written as CommonInfo,
			// ControlSettingsProperty, DisplaySettings, GraphProperty.
			get;
			set;
		}
        /// <summary>
        /// 図形プロパティ
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="GraphProperty", EmitDefaultValue=false)]
        public FenviDor.Components.Parts.SwitchPart.GraphPropertyInfoDto GraphProperty
        {
            get;
            set;
        }
        /// <summary>
        /// 表示設定プロパティ
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="ControlSettingsProperty", EmitDefaultValue=false)]
        public ControlSettingsPropertyInfoDto ControlSettingsProperty
        {
            get;
            set;
        }

        /// <summary>
        /// 画面表示設定情報
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="DisplaySettings", EmitDefaultValue=false)]
        public DisplaySettingsWithConditionInfoDto DisplaySettings
        {
            get;
            set;
        }

        /// <summary>
        /// DataContractSerializer does not run this constructor on read, so any initializer added
        /// here would not apply to deserialized objects.
        /// </summary>
        public WindowSelectorInfoDto()
        {
        }
    }
    
    /// <summary>
    /// 画面一覧
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name="WindowSelectorTabItemCollection", Namespace="http://schemas.torvoto.com/fs/model/1")]
    public class WindowSelectorTabItemCollectionDto
    {
        /// <summary>
        /// Like the backup collection, this type has no data members and writes an element with no
        /// content.
        /// </summary>
        public WindowSelectorTabItemCollectionDto()
        {
        }
    }
    
    /// <summary>
    /// 切替コンポーネント項目
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name="WindowSelectorTabItem", Namespace="http://schemas.torvoto.com/fs/model/1")]
    public class WindowSelectorTabItemDto
    {
        
        /// <summary>
        /// タブインデックス
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="TabIndex", EmitDefaultValue=false)]
        public int TabIndex
        {
            // A tab with index 0 writes no TabIndex element and reads back as 0.
            get;
            set;
        }
        
        /// <summary>
        /// コンポーネントId
        /// </summary>
        /// <remarks>
        /// 切替対象の画面のId
        /// </remarks>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="WindowId", EmitDefaultValue=false)]
        public System.Guid WindowId
        {
            // Guid.Empty is the default, so an item whose WindowId was never assigned writes no
            // WindowId element. TabTitleId below behaves the same way.
            get;
            set;
        }
        
        /// <summary>
        /// タブタイトルId
        /// </summary>
        /// <remarks>
        /// タブに表示するタブタイトルの項目のId
        /// </remarks>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="TabTitleId", EmitDefaultValue=false)]
        public System.Guid TabTitleId
        {
            get;
            set;
        }
        
        /// <summary>
        /// ラベルを用意する
        /// </summary>
        /// <remarks>
        /// 切替対象の画面側にラベルを用意する
        /// </remarks>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="UseLabel", EmitDefaultValue=false)]
        public bool UseLabel
        {
            // This per-item UseLabel is a separate member from UseLabel on the common info. Both
            // are stored, and neither replaces the other in the data.
            get;
            set;
        }
        // Localized Properties ->

        /// <summary>
        /// タブヘッダー文字
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="TabTitle", EmitDefaultValue=false)]
        public global::System.Collections.Generic.Dictionary<int, string> TabTitle
        {
            // TabTitle maps an int key to header text. EmitDefaultValue applies to the member as a
            // whole, not to its entries, so an entry with a null string is still written, as a nil
            // value inside the dictionary.
            get;
            set;
        }
        // Localized Properties <-
        
        public WindowSelectorTabItemDto()
        {
        }
    }
}
