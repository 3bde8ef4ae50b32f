/*
 * Holds the shared tab settings of a window selector and converts them to and from
 * WindowSelectorCommonInfoDto. Load creates an instance and fills it through LoadCore. Save writes
 * the current values back into a DTO that the caller supplies, so the two methods form a round
 * trip. Most values are plain copies. Enums pass through FromDto and ToDto, and nested addresses,
 * fonts and tab items go through their own Load and Save methods. The four margin dictionaries and
 * the horizontal alignment dictionary are assigned by reference in both directions, so after a
 * load or a save the model and the DTO share those dictionary instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Components.Parts.WindowSelectorPart;
using FenviDor.Hmi.Components.Parts.WindowSelectorPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Models.HMI;
using FenviDor.Hmi.Models;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.Parts.WindowSelectorPart
{
    /// <summary>
    /// ウィンドウセレクタコンポーネントの共通動作設定データです。
    /// </summary>
    [Serializable]
    public class WindowSelectorCommonModel : ModelBaseModel
    {
        /// <summary>
        /// タブの表示位置を取得または設定します。
        /// </summary>
        public TabPosition TabPosition { get; set; }

        /// <summary>
        /// タブのサイズを固定するかを表す真偽値を取得または設定します。
        /// </summary>
        public bool IsTabSizeFixed { get; set; }

        /// <summary>
        /// タブの幅[ドット]を取得または設定します。
        /// </summary>
        public int TabWidth { get; set; }

        /// <summary>
        /// タブの高さ[ドット]を取得または設定します。
        /// </summary>
        public int TabHeight { get; set; }

        /// <summary>
        /// タブ数を取得または設定します。
        /// </summary>
        public int PageCount { get; set; }

        /// <summary>
        /// アドレスによるタブ切替を使用するかを表す真偽値を取得または設定します。
        /// </summary>
        public bool UseAddressPaging { get; set; }

        /// <summary>
        /// タブ切替に使用するアドレスを取得または設定します。
        /// </summary>
        public AddressModel PagingAddress { get; set; }

        /// <summary>
        /// ラベルを使用するかを表す真偽値を取得または設定します。
        /// </summary>
        public bool UseLabel { get; set; }

        /// <summary>
        /// 表示言語コードを取得または設定します。
        /// </summary>
        public int DisplayLanguage { get; set; }

        /// <summary>
        /// 各タブの見出しフォントを、言語コードをキーにした辞書形式で取得または設定します。
        /// </summary>
        public Dictionary<int, FontModel> TabFont { get; set; }

        /// <summary>
        /// 各タブの見出しの横方向配置を、言語コードをキーにした辞書形式で取得または設定します。
        /// </summary>
        public Dictionary<int, TitleHorizontalAlignmentDto> TitleHorizontalAlignment { get; set; }

        /// <summary>
        /// タブの見出しの横方向配置を、言語に依存しないで取得または設定します。
        /// </summary>
        public TitleHorizontalAlignment TitleHorizontalAlignmentNonLocalized { get; set; }

        /// <summary>
        /// 各タブの見出しの縦方向配置を、言語コードをキーにした辞書形式で取得または設定します。
        /// </summary>
        public Dictionary<int, TitleVerticalAlignment> TitleVerticalAlignment { get; set; }

        /// <summary>
        /// タブの見出しの縦方向配置を、言語に依存しないで取得または設定します。
        /// </summary>
        public TitleVerticalAlignment TitleVerticalAlignmentNonLocalized { get; set; }

        /// <summary>
        /// 選択タブの上部余白を、言語コードをキーにした辞書形式で取得または設定します。
        /// </summary>
        public Dictionary<int, int> TopMargin { get; set; }

        /// <summary>
        /// 選択タブの上部余白を、言語に依存しないで取得または設定します。
        /// </summary>
        public int TopMarginNonLocalized { get; set; }

        /// <summary>
        /// 選択タブの左部余白を、言語コードをキーにした辞書形式で取得または設定します。
        /// </summary>
        public Dictionary<int, int> LeftMargin { get; set; }

        /// <summary>
        /// 選択タブの左部余白を、言語に依存しないで取得または設定します。
        /// </summary>
        public int LeftMarginNonLocalized { get; set; }

        /// <summary>
        /// 選択タブの右部余白を、言語コードをキーにした辞書形式で取得または設定します。
        /// </summary>
        public Dictionary<int, int> RightMargin { get; set; }

        /// <summary>
        /// 選択タブの右部余白を、言語に依存しないで取得または設定します。
        /// </summary>
        public int RightMarginNonLocalized { get; set; }

        /// <summary>
        /// 選択タブの下部余白を、言語コードをキーにした辞書形式で取得または設定します。
        /// </summary>
        public Dictionary<int, int> BottomMargin { get; set; }

        /// <summary>
        /// 選択タブの下部余白を、言語に依存しないで取得または設定します。
        /// </summary>
        public int BottomMarginNonLocalized { get; set; }

        /// <summary>
        /// 言語ごとにレイアウトを分けるかを表す真偽値を取得または設定します。
        /// </summary>
        public bool UseLanguageSpecificLayout { get; set; }

        /// <summary>
        /// ウィンドウセレクタタブ項目の一覧を取得または設定します。
        /// </summary>
        public List<WindowSelectorTabItemModel> TabItems { get; set; }

        /// <summary>
        /// ウィンドウセレクタの選択タブを移動するタブ番号を取得または設定します。
        /// </summary>
        public int FocusIndex { get; set; }

        /// <summary>
        /// ウィンドウセレクタの選択タブを移動する機能を使用するかを表す真偽値を取得または設定します。
        /// </summary>
        public bool UseFocusIndex { get; set; }

        /// <summary>
        /// ウィンドウセレクタタブ項目の一覧のバックアップを取得または設定します。
        /// </summary>
        public List<WindowSelectorTabItemModel> BackupTabItems { get; set; }

        /// <summary>
        /// 指定したDTOクラスをもとに<see cref="WindowSelectorCommonModel"/>クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="windowSelectorCommonInfoDto">対象DTOクラスです。</param>
        /// <returns>生成されたモデルです。</returns>
        [NotNull]
        public static WindowSelectorCommonModel Load(WindowSelectorCommonInfoDto windowSelectorCommonInfoDto)
        {
            // The null check runs before the instance is created, so a null DTO never yields a
            // half-filled model.
            if (windowSelectorCommonInfoDto == null)
                throw new ArgumentNullException("windowSelectorCommonInfoDto");

            WindowSelectorCommonModel windowSelectorCommonModel = new WindowSelectorCommonModel();
            // LoadCore runs on a new instance. Any property it skips for a null DTO member keeps
            // its default: null for references, zero or false for values.
            windowSelectorCommonModel.LoadCore(windowSelectorCommonInfoDto);
            return windowSelectorCommonModel;
        }

        /// <summary>
        /// Copies each DTO member into the matching property. Some members are guarded so that a
        /// null in the DTO leaves the property null instead of reaching a nested Load.
        /// </summary>
        private void LoadCore(WindowSelectorCommonInfoDto windowSelectorCommonInfoDto)
        {
            TabPosition = windowSelectorCommonInfoDto.TabPosition.FromDto();
            IsTabSizeFixed = windowSelectorCommonInfoDto.IsTabSizeFixed;
            TabWidth = windowSelectorCommonInfoDto.TabWidth;
            TabHeight = windowSelectorCommonInfoDto.TabHeight;
            PageCount = windowSelectorCommonInfoDto.PageCount;
            UseAddressPaging = windowSelectorCommonInfoDto.UseAddressPaging;
            // PagingAddress is loaded only when the DTO has one. Otherwise it stays null, even
            // when UseAddressPaging is true, because that flag is copied without any check.
            if (windowSelectorCommonInfoDto.PagingAddress != null)
                PagingAddress = AddressModel.Load(windowSelectorCommonInfoDto.PagingAddress);
            UseLabel = windowSelectorCommonInfoDto.UseLabel;
            DisplayLanguage = windowSelectorCommonInfoDto.DisplayLanguage;
            // Each font entry is converted with FontModel.Load under the same language key. The
            // result is a new dictionary owned by the model.
            if (windowSelectorCommonInfoDto.TabFont != null)
                TabFont = windowSelectorCommonInfoDto.TabFont.ToDictionary(t => t.Key, t => FontModel.Load(t.Value));
            // This is assigned by reference, so the model and the DTO hold the same dictionary of
            // DTO-typed alignments, and a change through one shows in the other.
            TitleHorizontalAlignment = windowSelectorCommonInfoDto.TitleHorizontalAlignment;
            TitleHorizontalAlignmentNonLocalized = windowSelectorCommonInfoDto.TitleHorizontalAlignmentNonLocalized.FromDto();
            // On a fresh instance from Load this property is always null, so a new dictionary is
            // created and the loop fills it. The DTO's TitleVerticalAlignment has no null guard
            // here, unlike TabFont and TabItems, so it must be present.
            if (TitleVerticalAlignment == null)
                TitleVerticalAlignment = new Dictionary<int, TitleVerticalAlignment>();
            // The keys come from a dictionary and the target starts empty, so Add never meets a
            // duplicate key. Each value is converted from its DTO form.
            foreach (KeyValuePair<int, TitleVerticalAlignmentDto> eachVerticalAlignment in windowSelectorCommonInfoDto.TitleVerticalAlignment)
                TitleVerticalAlignment.Add(eachVerticalAlignment.Key, eachVerticalAlignment.Value.FromDto());
            TitleVerticalAlignmentNonLocalized = windowSelectorCommonInfoDto.TitleVerticalAlignmentNonLocalized.FromDto();
            // The four per-language margin dictionaries are shared with the DTO, not copied. The
            // NonLocalized margins are plain integers.
            TopMargin = windowSelectorCommonInfoDto.TopMargin;
            TopMarginNonLocalized = windowSelectorCommonInfoDto.TopMarginNonLocalized;
            LeftMargin = windowSelectorCommonInfoDto.LeftMargin;
            LeftMarginNonLocalized = windowSelectorCommonInfoDto.LeftMarginNonLocalized;
            RightMargin = windowSelectorCommonInfoDto.RightMargin;
            RightMarginNonLocalized = windowSelectorCommonInfoDto.RightMarginNonLocalized;
            BottomMargin = windowSelectorCommonInfoDto.BottomMargin;
            BottomMarginNonLocalized = windowSelectorCommonInfoDto.BottomMarginNonLocalized;
            UseLanguageSpecificLayout = windowSelectorCommonInfoDto.UseLanguageSpecificLayout;
            // Tab items are converted one by one with WindowSelectorTabItemModel.Load into a new
            // list. A null DTO list leaves TabItems null.
            if (windowSelectorCommonInfoDto.TabItems != null)
                TabItems = windowSelectorCommonInfoDto.TabItems.Select(WindowSelectorTabItemModel.Load).ToList();
            FocusIndex = windowSelectorCommonInfoDto.FocusIndex;
            UseFocusIndex = windowSelectorCommonInfoDto.UseFocusIndex;
        }

        /// <summary>
        /// 現在のインスタンスを指定したDTOに保存します。
        /// </summary>
        /// <param name="windowSelectorCommonInfoDto">対象DTOクラスです。</param>
        public void Save(WindowSelectorCommonInfoDto windowSelectorCommonInfoDto)
        {
            if (windowSelectorCommonInfoDto == null)
                throw new ArgumentNullException("windowSelectorCommonInfoDto");
            // TabPosition goes through ToDto, the counterpart of the FromDto call in LoadCore.
            windowSelectorCommonInfoDto.TabPosition = TabPosition.ToDto();
            windowSelectorCommonInfoDto.IsTabSizeFixed = IsTabSizeFixed;
            windowSelectorCommonInfoDto.TabWidth = TabWidth;
            windowSelectorCommonInfoDto.TabHeight = TabHeight;
            windowSelectorCommonInfoDto.PageCount = PageCount;
            windowSelectorCommonInfoDto.UseAddressPaging = UseAddressPaging;
            // When PagingAddress is null, the DTO's address is left as it was. Otherwise the
            // existing DTO address object is reused, or created first if it is missing, and filled
            // in place.
            if (PagingAddress != null)
            {
                if (windowSelectorCommonInfoDto.PagingAddress == null)
                    windowSelectorCommonInfoDto.PagingAddress = new AddressInfoDto();
                PagingAddress.Save(windowSelectorCommonInfoDto.PagingAddress);
            }
            windowSelectorCommonInfoDto.UseLabel = UseLabel;
            windowSelectorCommonInfoDto.DisplayLanguage = DisplayLanguage;
            // A new dictionary of font DTOs replaces the DTO's dictionary. A null TabFont keeps
            // whatever the DTO already holds.
            if (TabFont != null)
                windowSelectorCommonInfoDto.TabFont =
                    TabFont.ToDictionary(t => t.Key, t => t.Value.Save());
            // Hands the same dictionary instance back, matching the shared reference that LoadCore
            // set up.
            windowSelectorCommonInfoDto.TitleHorizontalAlignment = TitleHorizontalAlignment;
            windowSelectorCommonInfoDto.TitleHorizontalAlignmentNonLocalized = TitleHorizontalAlignmentNonLocalized.ToDto();
            // Vertical alignments are saved into a new dictionary that replaces the DTO's one.
            // Each entry is converted with ToDto.
            windowSelectorCommonInfoDto.TitleVerticalAlignment =
                TitleVerticalAlignment.ToDictionary(eachDisplayState => eachDisplayState.Key,
                    eachDisplayState => eachDisplayState.Value.ToDto());
            windowSelectorCommonInfoDto.TitleVerticalAlignmentNonLocalized = TitleVerticalAlignmentNonLocalized.ToDto();
            // The margin dictionaries go back by reference, so a DTO that was loaded earlier keeps
            // pointing to the same dictionaries the model edits.
            windowSelectorCommonInfoDto.TopMargin = TopMargin;
            windowSelectorCommonInfoDto.TopMarginNonLocalized = TopMarginNonLocalized;
            windowSelectorCommonInfoDto.LeftMargin = LeftMargin;
            windowSelectorCommonInfoDto.LeftMarginNonLocalized = LeftMarginNonLocalized;
            windowSelectorCommonInfoDto.RightMargin = RightMargin;
            windowSelectorCommonInfoDto.RightMarginNonLocalized = RightMarginNonLocalized;
            windowSelectorCommonInfoDto.BottomMargin = BottomMargin;
            windowSelectorCommonInfoDto.BottomMarginNonLocalized = BottomMarginNonLocalized;
            windowSelectorCommonInfoDto.UseLanguageSpecificLayout = UseLanguageSpecificLayout;
            // Each tab item is saved into a fresh WindowSelectorTabItemDto, so the DTO's list is
            // replaced rather than updated. A null TabItems leaves the DTO's list unchanged.
            if (TabItems != null)
                windowSelectorCommonInfoDto.TabItems =
                    TabItems.Select(t =>
                    {
                        WindowSelectorTabItemDto item = new WindowSelectorTabItemDto();
                        t.Save(item);
                        return item;
                    }).ToList();
            // FocusIndex is copied as it is. Nothing here checks it against PageCount or against
            // the number of tab items.
            windowSelectorCommonInfoDto.FocusIndex = FocusIndex;
            windowSelectorCommonInfoDto.UseFocusIndex = UseFocusIndex;
        }
    }
}
