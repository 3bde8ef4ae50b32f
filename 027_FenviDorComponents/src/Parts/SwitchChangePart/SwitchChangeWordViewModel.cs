/*
 * Backs the settings view for a text part with a number of states, each holding text, font and
 * position per language. The stored data is the model's SwitchChangeStateInfos list: one entry per
 * numbered state plus one trailing catch-all row. StateInfos is a display copy of that list for
 * the current Model.Language, rebuilt by GetStateInfos and refreshed by ResetCurrentText and
 * UpdateStateInfos. Row text comes either from the model's own entries (Tag) or from the
 * text-library item named by TextLibId (TextLib); None leaves the rows as they are. While the view
 * is open, Model_PropertyChanged reacts to changes of source type, library id, state count,
 * language and position mode. It resizes the state list, re-syncs language entries through
 * AdjustToLanguage and rebinds text, font and position for the selected row. The edit and copy
 * commands write back into the model and add any state or language entries that are missing.
 */
namespace FenviDor.Components.Parts.SwitchChangePart
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;

    using Caliburn.Micro;

    using Csla;

    using Torvoto.Core;
    using Torvoto.Presentation.Services;
    using FenviDor.Components.DataSource;
    using FenviDor.Components.Parts.SwitchPart;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Components.Parts.SwitchChangePart;
    using FenviDor.Hmi.Components.Parts.SwitchPart;
    using FenviDor.Hmi.Models;
    using FenviDor.HMI;
    using FenviDor.HMI.Controls;
    using FenviDor.Models.HMI;
    using FenviDor.Project;
    using FenviDor.View;

    using ICSharpCode.Core;

    using FontAlignment = FenviDor.Hmi.Font.FontAlignment;
    using MessageService = Torvoto.Presentation.Services.MessageService;

    /// <summary>
    /// Model (from ScreenBase) is the SwitchChangeWordInfo being edited. Every lookup below pairs a
    /// display row with a model state by Id, and a model state with its text entry by LanguageSN
    /// equal to Model.Language.
    /// </summary>
    public class SwitchChangeWordViewModel : ScreenBase<SwitchChangeWordInfo>
    {
        /// <summary>
        /// Supplies the display name for each project language when LanguageInfos is built.
        /// </summary>
        private LanguageColumnHelper _languageColumnHelper = new LanguageColumnHelper();
        /// <summary>
        /// Assigned only in CreateView. Model_PropertyChanged writes the content column header
        /// through it, and that handler is attached only in OnViewOpened.
        /// </summary>
        private SwitchChangeWordView _view;

        /// <summary>
        /// Backing field of AddressDataType. It is set from the constructor argument and only
        /// stored and reported here.
        /// </summary>
        private DataType _addressDataType;

        /// <summary>
        /// When false, a change of Model.States is ignored by Model_PropertyChanged and the stored
        /// state list is not resized. It starts true.
        /// </summary>
        public bool IsStateChanged = true;
        /// <summary>
        /// Resource text in parentheses, appended to the state count to label the trailing
        /// catch-all row; a count of 3 gives an Index of "3" followed by this text. It is resolved
        /// once per instance.
        /// </summary>
        public string ErrorString = "(" + StringParser.Parse("${res:FenviDor.Components.Parts.SwitchChangePart.SwitchChangeWord.Error}") + ")";
        /// <summary>
        /// Shown as the Value of the trailing catch-all row, in place of a number.
        /// </summary>
        public string OtherString = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchChangePart.SwitchChangeWord.Other}");

        public SwitchChangeActionTypeCollection SwitchChangeActionTypeCollection { get; set; }

        public SwitchWordTypeCollection SwitchWordTypeCollection { get; set; }

        public SwitchChangeWordViewModel(SwitchChangeWordInfo info, DataType addressDataType)
            : base()
        {
            this.DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchChangePart.Name}");
            // Both lookup collections are fetched once here and kept for the lifetime of this
            // instance.
            this.SwitchChangeActionTypeCollection = SwitchChangeActionTypeCollection.Fetch();
            this.SwitchWordTypeCollection = SwitchWordTypeCollection.Fetch();
            this.AddressDataType = addressDataType;
            // Model must be set before the steps below, because every one of them reads it.
            this.Model = info;

            // Language is matched below against language serials, so 0 or a negative value is
            // raised to 1 before anything reads with it.
            if (Model.Language < 1)
            {
                Model.Language = 1;
            }

            // Order matters here. AdjustToLanguage first gives every stored state an entry for
            // each project language, so GetStateInfos finds text and font for Model.Language when
            // it mirrors the stored states.
            this.AdjustToLanguage();
            this.GetStateInfos(Model.States);

            // SelectedStateInfoIndex still holds its default of 0 here, so the first row is
            // selected and its font, position and text are bound.
            this.SelectionChanged();
        }

        /// <summary>
        /// Attached in OnViewOpened and detached in OnViewClosed, so model changes made while no
        /// view is open are not handled here. The branches test the property name independently,
        /// and the final index check runs after any change.
        /// </summary>
        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SwitchChangeTextSourceUsingType")
            {
                if (SwitchChangeTextSourceUsingType.None != this.Model.SwitchChangeTextSourceUsingType)
                {
                    // A text source other than None needs at least one project language. With none
                    // configured, the choice is put back to None and a message is shown.
                    if (this.LanguageInfos == null || this.LanguageInfos.Count() == 0)
                    {
                        this.Model.SwitchChangeTextSourceUsingType = SwitchChangeTextSourceUsingType.None;
                        MessageService.Show(StringParser.Parse("${res:FenviDor.Components.Parts.TagPropertyView.LanguageDataIsNull}"), StringParser.Parse("${res:FenviDor.Components.Parts.TagPropertyView.SystemInfo}"));
                    }

                    // Only TextLib and Tag change the header; None keeps whatever header the
                    // column already has.
                    if (this.Model.SwitchChangeTextSourceUsingType == SwitchChangeTextSourceUsingType.TextLib)
                    {
                        this._view.ContentColumn.Header = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchChangePart.SwitchChange.LibContent}");
                    }

                    if (this.Model.SwitchChangeTextSourceUsingType == SwitchChangeTextSourceUsingType.Tag)
                    {
                        this._view.ContentColumn.Header = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchChangePart.SwitchChange.LableContent}");
                    }
                }

                // Runs for every source change, None included. The view's enabled state, the row
                // contents and the state list therefore all follow the new source.
                this.NotifyOfPropertyChange(() => this.IsTagUseTypeNone);
                this.ResetCurrentText();
                // OpenTextLib leaves the index at -1 when the library is empty; a change of source
                // moves it back to 0.
                if (this._selectedTextItemIndex == -1)
                {
                    this._selectedTextItemIndex = 0;
                }

                this.NotifyOfPropertyChange(() => this.SelectedTextItemInfo);
                this.RebindStateInfos();
            }

            // Fires when SelectedTextItemInfo's setter writes TextLibId, so the rows are rebuilt
            // before that setter calls ResetCurrentText.
            if (e.PropertyName == SwitchChangeWordInfo.TextLibIdProperty.Name)
            {
                this.RebindStateInfos();
            }

            // IsStateChanged lets a caller change States without the list being resized.
            if (e.PropertyName == SwitchChangeWordInfo.StatesProperty.Name && this.IsStateChanged)
            {
                this.RebindStateInfos();
            }

            // The name comes from SwitchChangeBitInfo but is matched by string only. A new
            // language refreshes row contents first, then the current text, then position and font
            // of the selected row.
            if (e.PropertyName == SwitchChangeBitInfo.LanguageProperty.Name)
            {
                this.UpdateStateInfos();
                this.ResetCurrentText();
                this.RebindPosition();
                this.RebindFontInfo();
            }

            // Switching between shared and per-language positions only rebinds the position
            // objects; text and font stay as they are.
            if (e.PropertyName == SwitchChangeBitInfo.IsAllowSettingDifferentPositionProperty.Name)
            {
                this.RebindPosition();
            }

            // Checked after every property change, whichever branch ran, so a selection of -1 from
            // the grid falls back to the first row.
            if (-1 == this._selectedStateInfoIndex)
            {
                this._selectedStateInfoIndex = 0;
                this.NotifyOfPropertyChange(() => this.SelectedStateInfoIndex);
            }
        }

        private bool isVisible = true;
        public bool IsVisible
        {
            get
            {
                return isVisible;
            }

            set
            {
                isVisible = value;
                this.NotifyOfPropertyChange(() => IsVisible);
            }
        }

        public DataType AddressDataType
        {
            get
            {
                return this._addressDataType;
            }

            set
            {
                this._addressDataType = value;
                this.NotifyOfPropertyChange(() => this.AddressDataType);
            }
        }

        /// <summary>
        /// Returns false only when the source type is None, and true for TextLib and Tag.
        /// </summary>
        public bool IsTagUseTypeNone
        {
            get
            {
                if (SwitchChangeTextSourceUsingType.None == this.Model.SwitchChangeTextSourceUsingType)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Built fresh from the project configuration on every read, so the number and order of
        /// languages always follow the current project. The project's language fonts are left as
        /// they are; fonts cloned from them are centred.
        /// </summary>
        public List<BindingLanguageInfo> LanguageInfos
        {
            // Reads FsProjectService.CurrentProject without a null check, so a current project
            // with its HMI language configuration must exist whenever this is read.
            get
            {
                var result = new List<BindingLanguageInfo>();
                foreach (var item in FsProjectService.CurrentProject.HMIConfigInfo.LanguageConfigInfo.LanguageInfos)
                {
                    var info = new BindingLanguageInfo();
                    info.Name = this._languageColumnHelper.GetLanguageName(item);
                    info.LanguageInfo = item;
                    result.Add(info);
                }

                return result;
            }
        }

        /// <summary>
        /// Fetched through AppService on every read, so each read may hand back a different
        /// collection. Callers that need one consistent list read it once.
        /// </summary>
        public TextItemInfoCollection TextItemInfos
        {
            get
            {
                return AppService.Invoke<TextItemInfoCollection>("HMI.GetTextItemInfos", new object[0]);
            }
        }

        /// <summary>
        /// Stored by the setter, OpenTextLib and AdjustTextLib, but the getter recomputes it
        /// whenever TextItemInfos is not null.
        /// </summary>
        private int _selectedTextItemIndex;

        public int SelectedTextItemIndex
        {
            // The index follows Model.TextLibId rather than the stored field. With library ids [A,
            // B, C] and TextLibId B it returns 1; an id not in the library gives 0. The stored
            // field is returned as-is only when TextItemInfos is null.
            get
            {
                if (this.TextItemInfos != null)
                {
                    var info = this.TextItemInfos.Where(c => c.Id == this.Model.TextLibId).FirstOrDefault();
                    if (info != null)
                    {
                        this._selectedTextItemIndex = this.TextItemInfos.IndexOf(info);
                    }
                    else
                    {
                        this._selectedTextItemIndex = 0;
                    }
                }

                return this._selectedTextItemIndex;
            }

            set
            {
                this._selectedTextItemIndex = value;
                this.NotifyOfPropertyChange(() => this.SelectedTextItemIndex);
            }
        }

        private TextItemInfo _selectedTextItemInfo;

        public TextItemInfo SelectedTextItemInfo
        {
            get
            {
                // Cached after the first lookup: the item whose Id equals TextLibId, or else the
                // first library item. A later change of TextLibId from elsewhere does not refresh
                // the cache.
                if (this._selectedTextItemInfo == null && this.TextItemInfos != null)
                {
                    var info = this.TextItemInfos.Where(c => c.Id == this.Model.TextLibId).FirstOrDefault();
                    if (info != null)
                    {
                        this._selectedTextItemInfo = info;
                    }
                    else
                    {
                        this._selectedTextItemInfo = this.TextItemInfos.FirstOrDefault();
                    }
                }

                return this._selectedTextItemInfo;
            }

            set
            {
                // Setting null clears the cache but leaves TextLibId unchanged.
                this._selectedTextItemInfo = value;
                if (this._selectedTextItemInfo != null)
                {
                    // Writing TextLibId raises its change event, so with the view open the rows
                    // are rebuilt by RebindStateInfos before ResetCurrentText below fills them
                    // from the new item.
                    this.Model.TextLibId = this._selectedTextItemInfo.Id;
                }

                this.NotifyOfPropertyChange(() => this.SelectedTextItemInfo);
                this.ResetCurrentText();
            }
        }

        /// <summary>
        /// Display rows for the grid, one per stored state. Row Id equals the model state's Id and
        /// is the only link between the two.
        /// </summary>
        public ObservableCollection<StateInfoForShow> StateInfos = new ObservableCollection<StateInfoForShow>();

        /// <summary>
        /// count is the number of numbered states; the result always ends with one extra catch-all
        /// row. A stored list with fewer than 2 entries is treated as unset and filled with
        /// defaults. Otherwise the rows mirror the stored list as it stands.
        /// </summary>
        private void GetStateInfos(int count)
        {
            this.StateInfos.Clear();
            // With count 3 this branch adds rows and model entries with Ids 0, 1, 2 and
            // Index/Value "0", "1", "2". It then adds Id 3, whose Index is "3" plus ErrorString
            // and whose Value is OtherString. The entries are appended with AddNew, after whatever
            // the list already holds.
            if (this.Model.SwitchChangeStateInfos == null || this.Model.SwitchChangeStateInfos.Count < 2)
            {
                for (int i = 0; i < count; i++)
                {
                    var stateInfo = new StateInfoForShow();
                    stateInfo.Id = i;
                    stateInfo.Index = i.ToString();
                    stateInfo.Value = i.ToString();
                    stateInfo.Content = string.Empty;
                    stateInfo.FontInfo = FontInfo.CreateAsChild();
                    stateInfo.FontInfo.Alignment = FontAlignment.Center;
                    this.StateInfos.Add(stateInfo);

                    var newSwitchStateInfo = this.Model.SwitchChangeStateInfos.AddNew();
                    newSwitchStateInfo.Id = i;
                    newSwitchStateInfo.Index = i.ToString();
                    newSwitchStateInfo.Value = i.ToString();

                    // Each new model entry gets one text entry per project language: empty text,
                    // and a font cloned from that language's font and centred.
                    if (this.LanguageInfos != null)
                    {
                        foreach (var languageInfo in this.LanguageInfos)
                        {
                            var newSwitchLanguageTextInfo = newSwitchStateInfo.LanguageTextInfos.AddNew();
                            newSwitchLanguageTextInfo.LanguageSN = languageInfo.LanguageInfo.SN;
                            newSwitchLanguageTextInfo.LanguageText = string.Empty;
                            newSwitchLanguageTextInfo.FontInfo = languageInfo.LanguageInfo.FontInfo.Clone();
                            newSwitchLanguageTextInfo.FontInfo.Alignment = FontAlignment.Center;
                        }
                    }
                }

                var stateInfoError = new StateInfoForShow();
                stateInfoError.Id = count;
                stateInfoError.Index = count + this.ErrorString;
                stateInfoError.Value = this.OtherString;
                stateInfoError.Content = string.Empty;
                stateInfoError.FontInfo = FontInfo.CreateAsChild();
                stateInfoError.FontInfo.Alignment = FontAlignment.Center;
                this.StateInfos.Add(stateInfoError);

                var newSwitchStateInfoError = this.Model.SwitchChangeStateInfos.AddNew();
                newSwitchStateInfoError.Id = count;
                newSwitchStateInfoError.Index = count + this.ErrorString;
                newSwitchStateInfoError.Value = this.OtherString;

                if (this.LanguageInfos != null)
                {
                    foreach (var languageInfo in this.LanguageInfos)
                    {
                        var newSwitchLanguageTextInfo = newSwitchStateInfoError.LanguageTextInfos.AddNew();
                        newSwitchLanguageTextInfo.LanguageSN = languageInfo.LanguageInfo.SN;
                        newSwitchLanguageTextInfo.LanguageText = string.Empty;
                        newSwitchLanguageTextInfo.FontInfo = languageInfo.LanguageInfo.FontInfo.Clone();
                        newSwitchLanguageTextInfo.FontInfo.Alignment = FontAlignment.Center;
                    }
                }
            }
            else
            {
                // Rows follow the stored order. A state with no entry for Model.Language keeps a
                // null Content and FontInfo.
                foreach (var state in this.Model.SwitchChangeStateInfos)
                {
                    var switchChangeStateViewInfo = new StateInfoForShow();
                    switchChangeStateViewInfo.Id = state.Id;
                    switchChangeStateViewInfo.Index = state.Index;
                    switchChangeStateViewInfo.Value = state.Value;
                    var languageTextInfo = state.LanguageTextInfos != null ? state.LanguageTextInfos.Where(c => c.LanguageSN == this.Model.Language).FirstOrDefault() : null;
                    if (languageTextInfo != null)
                    {
                        // Read by the entry whose LanguageSN equals the current language serial.
                        switchChangeStateViewInfo.Content = languageTextInfo.LanguageText;
                        // The row shares the entry's own FontInfo object, so font changes made
                        // through the row land on the model entry.
                        switchChangeStateViewInfo.FontInfo = languageTextInfo.FontInfo;
                    }

                    this.StateInfos.Add(switchChangeStateViewInfo);
                }
            }

            // Refreshing the default view makes the grid re-read rows that were replaced or
            // changed in place.
            this.SwitchChangeTableCollectionForShowView.Refresh();
        }

        private StateInfoForShow selectedStateInfo;
        public StateInfoForShow SelectedStateInfo
        {
            get
            {
                // The getter re-reads the row at SelectedStateInfoIndex whenever the list is
                // non-empty and the index is not negative. A value written through the setter
                // therefore lasts only until that index is next used.
                if (this.StateInfos != null && this.StateInfos.Count > 0 && this.SelectedStateInfoIndex >= 0)
                {
                    this.selectedStateInfo = this.StateInfos[this.SelectedStateInfoIndex];
                }

                return this.selectedStateInfo;
            }

            set
            {
                this.selectedStateInfo = value;
                this.NotifyOfPropertyChange(() => this.SelectedStateInfo);
            }
        }

        private int _selectedStateInfoIndex;
        /// <summary>
        /// Plain stored value set by the view. Only SelectionChanged, ValueChanged and the
        /// handler's -1 check act on it.
        /// </summary>
        public int SelectedStateInfoIndex
        {
            get
            {
                return this._selectedStateInfoIndex;
            }

            set
            {
                this._selectedStateInfoIndex = value;
                this.NotifyOfPropertyChange(() => this.SelectedStateInfoIndex);
            }
        }

        /// <summary>
        /// The setter raises no change event; ResetCurrentText raises it after assigning. The text
        /// box edits this value and TextChanged stores it.
        /// </summary>
        public string CurrentText { get; set; }

        private FontInfo _fontInfo;
        /// <summary>
        /// Created on first read as a centred child font when nothing was assigned. RebindFontInfo
        /// later points it at the selected state's font for the current language.
        /// </summary>
        public FontInfo CurrentFontInfo
        {
            get
            {
                if (this._fontInfo == null)
                {
                    this._fontInfo = FontInfo.CreateAsChild();
                    this._fontInfo.Alignment = FontAlignment.Center;
                }

                return this._fontInfo;
            }

            set
            {
                this._fontInfo = value;
                this.NotifyOfPropertyChange(() => this.CurrentFontInfo);
            }
        }

        private TagHorizontalPositionInfo _tagHorizontalPosition;
        /// <summary>
        /// Starts as the model-level position. RebindPosition swaps the backing field to a
        /// per-language position when IsAllowSettingDifferentPosition is on, so this can point at
        /// the model or at a text entry.
        /// </summary>
        public TagHorizontalPositionInfo TagHorizontalPosition
        {
            get
            {
                if (this._tagHorizontalPosition == null)
                {
                    this._tagHorizontalPosition = this.Model.TagHorizontalPosition;
                }

                return this._tagHorizontalPosition;
            }
        }

        private TagVerticalPositionInfo _tagVerticalPosition;
        public TagVerticalPositionInfo TagVerticalPosition
        {
            get
            {
                if (this._tagVerticalPosition == null)
                {
                    this._tagVerticalPosition = this.Model.TagVerticalPosition;
                }

                return this._tagVerticalPosition;
            }
        }

        /// <summary>
        /// Hidden keeps the margin field's layout space, so the panel does not shift when centring
        /// is chosen.
        /// </summary>
        public Visibility TagHorizontalMarginVisibility
        {
            get
            {
                if (TagHorizontalAlignmentType.Center == this.TagHorizontalPosition.TagHorizontalAlignmentType)
                {
                    return Visibility.Hidden;
                }

                return Visibility.Visible;
            }
        }

        public Visibility TagVerticalMarginVisibility
        {
            get
            {
                if (TagVerticalAlignmentType.Center == this.TagVerticalPosition.TagVerticalAlignmentType)
                {
                    return Visibility.Hidden;
                }

                return Visibility.Visible;
            }
        }

        private bool _isVerticalTopChecked;
        /// <summary>
        /// The getter derives from the current alignment, not the backing field. The setter changes
        /// the alignment only when set to true, because unchecking one radio button must not
        /// overwrite the choice made by another.
        /// </summary>
        public bool IsVerticalTopChecked
        {
            get
            {
                if (this.TagVerticalPosition.TagVerticalAlignmentType == TagVerticalAlignmentType.Top)
                {
                    return true;
                }

                return false;
            }

            set
            {
                this._isVerticalTopChecked = value;
                if (this._isVerticalTopChecked)
                {
                    this.TagVerticalPosition.TagVerticalAlignmentType = TagVerticalAlignmentType.Top;
                }

                this.UpdateTagVertical();
            }
        }

        private bool _isVerticalCenterChecked;
        public bool IsVerticalCenterChecked
        {
            get
            {
                if (TagVerticalAlignmentType.Center == this.TagVerticalPosition.TagVerticalAlignmentType)
                {
                    return true;
                }

                return false;
            }

            set
            {
                this._isVerticalCenterChecked = value;
                if (this._isVerticalCenterChecked)
                {
                    this.TagVerticalPosition.TagVerticalAlignmentType = TagVerticalAlignmentType.Center;
                }

                this.UpdateTagVertical();
            }
        }

        private bool _isVerticalBottomChecked;
        /// <summary>
        /// The backing field is refreshed from the alignment on every read, so a value stored by
        /// the setter does not outlast the next read.
        /// </summary>
        public bool IsVerticalBottomChecked
        {
            get
            {
                this._isVerticalBottomChecked = this.TagVerticalPosition.TagVerticalAlignmentType == TagVerticalAlignmentType.Bottom ? true : false;
                return this._isVerticalBottomChecked;
            }

            set
            {
                this._isVerticalBottomChecked = value;
                if (this._isVerticalBottomChecked)
                {
                    this.TagVerticalPosition.TagVerticalAlignmentType = TagVerticalAlignmentType.Bottom;
                }

                this.UpdateTagVertical();
            }
        }

        private bool _isHorizontalLeftChecked;
        public bool IsHorizontalLeftChecked
        {
            get
            {
                this._isHorizontalLeftChecked = this.TagHorizontalPosition.TagHorizontalAlignmentType == TagHorizontalAlignmentType.Left ? true : false;
                return this._isHorizontalLeftChecked;
            }

            set
            {
                this._isHorizontalLeftChecked = value;
                if (this._isHorizontalLeftChecked)
                {
                    this.TagHorizontalPosition.TagHorizontalAlignmentType = TagHorizontalAlignmentType.Left;
                }

                this.UpdateTagHorizontal();
            }
        }

        private bool _isHorizontalCenterChecked;
        public bool IsHorizontalCenterChecked
        {
            get
            {
                this._isHorizontalCenterChecked = TagHorizontalAlignmentType.Center == this.TagHorizontalPosition.TagHorizontalAlignmentType ? true : false;
                return this._isHorizontalCenterChecked;
            }

            set
            {
                this._isHorizontalCenterChecked = value;
                if (this._isHorizontalCenterChecked)
                {
                    this.TagHorizontalPosition.TagHorizontalAlignmentType = TagHorizontalAlignmentType.Center;
                }

                this.UpdateTagHorizontal();
            }
        }

        private bool _isHorizontalRightChecked;
        public bool IsHorizontalRightChecked
        {
            get
            {
                this._isHorizontalRightChecked = TagHorizontalAlignmentType.Right == this.TagHorizontalPosition.TagHorizontalAlignmentType ? true : false;
                return this._isHorizontalRightChecked;
            }

            set
            {
                this._isHorizontalRightChecked = value;
                if (this._isHorizontalRightChecked)
                {
                    this.TagHorizontalPosition.TagHorizontalAlignmentType = TagHorizontalAlignmentType.Right;
                }

                this.UpdateTagHorizontal();
            }
        }

        /// <summary>
        /// Supplies the label for the margin field; Center yields an empty label, matching
        /// TagHorizontalMarginVisibility hiding the field.
        /// </summary>
        public string TagHorizontalMarginName
        {
            get
            {
                switch (this.TagHorizontalPosition.TagHorizontalAlignmentType)
                {
                    case TagHorizontalAlignmentType.Left:
                        return StringParser.Parse("${res:FenviDor.Components.Parts.TagPropertyView.LeftMargin}");

                    case TagHorizontalAlignmentType.Right:
                        return StringParser.Parse("${res:FenviDor.Components.Parts.TagPropertyView.RightMargin}");

                    default:
                        return string.Empty;
                }
            }
        }

        public string TagVerticalMarginName
        {
            get
            {
                switch (this.TagVerticalPosition.TagVerticalAlignmentType)
                {
                    case TagVerticalAlignmentType.Top:
                        return StringParser.Parse("${res:FenviDor.Components.Parts.TagPropertyView.TopMargin}");

                    case TagVerticalAlignmentType.Bottom:
                        return StringParser.Parse("${res:FenviDor.Components.Parts.TagPropertyView.BottomMargin}");

                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Keeps the view in _view so Model_PropertyChanged can relabel the content column later.
        /// The header is chosen the same way the handler chooses it.
        /// </summary>
        protected override object CreateView()
        {
            this._view = new SwitchChangeWordView();
            if (this.Model.SwitchChangeTextSourceUsingType == SwitchChangeTextSourceUsingType.TextLib)
            {
                this._view.ContentColumn.Header = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchChangePart.SwitchChange.LibContent}");
            }

            if (this.Model.SwitchChangeTextSourceUsingType == SwitchChangeTextSourceUsingType.Tag)
            {
                this._view.ContentColumn.Header = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchChangePart.SwitchChange.LableContent}");
            }

            return this._view;
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // Subscribing only while the view is open keeps a closed view from being updated and
            // releases this instance's handler from the model on close.
            this.Model.PropertyChanged += this.Model_PropertyChanged;
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            this.Model.PropertyChanged -= this.Model_PropertyChanged;
        }

        /// <summary>
        /// Does nothing for language 0 or when no row is selected. In per-language mode the
        /// positions come from the selected state's entry for Model.Language, and a missing state
        /// or entry is created first. In shared mode they come from the model. Either way the
        /// bindings are refreshed after the swap.
        /// </summary>
        private void RebindPosition()
        {
            if (this.Model.Language != 0 && this.SelectedStateInfo != null)
            {
                if (this.Model.IsAllowSettingDifferentPosition)
                {
                    var stateInfo = this.Model.SwitchChangeStateInfos.Where(c => c.Id == this.SelectedStateInfo.Id).FirstOrDefault();
                    if (stateInfo != null)
                    {
                        var languageTextInfo = stateInfo.LanguageTextInfos.Where(c => c.LanguageSN == this.Model.Language).FirstOrDefault();
                        if (languageTextInfo != null)
                        {
                            this._tagHorizontalPosition = languageTextInfo.TagHorizontalPosition;
                            this._tagVerticalPosition = languageTextInfo.TagVerticalPosition;
                        }
                        else
                        {
                            var newSwitchLanguageTextInfo = stateInfo.LanguageTextInfos.AddNew();
                            newSwitchLanguageTextInfo.LanguageSN = this.Model.Language;
                            this._tagHorizontalPosition = newSwitchLanguageTextInfo.TagHorizontalPosition;
                            this._tagVerticalPosition = newSwitchLanguageTextInfo.TagVerticalPosition;
                        }
                    }
                    else
                    {
                        // The new state gets only the selected row's Id; its Index and Value stay
                        // unset.
                        var newSwitchStateInfo = this.Model.SwitchChangeStateInfos.AddNew();
                        newSwitchStateInfo.Id = this.SelectedStateInfo.Id;
                        var newSwitchLanguageTextInfo = newSwitchStateInfo.LanguageTextInfos.AddNew();
                        newSwitchLanguageTextInfo.LanguageSN = this.Model.Language;
                        this._tagHorizontalPosition = newSwitchLanguageTextInfo.TagHorizontalPosition;
                        this._tagVerticalPosition = newSwitchLanguageTextInfo.TagVerticalPosition;
                    }
                }
                else
                {
                    this._tagHorizontalPosition = this.Model.TagHorizontalPosition;
                    this._tagVerticalPosition = this.Model.TagVerticalPosition;
                }

                this.ResetPositionBindValue();
            }
        }

        /// <summary>
        /// Saves the alignment and margin, forces both positions to Center, raises the
        /// notifications, then restores the saved values and raises them again. Every bound radio
        /// button and margin label sees a change and re-reads, even when the newly bound position
        /// has the same alignment as the previous one.
        /// </summary>
        private void ResetPositionBindValue()
        {
            var tempTagHorizontalType = this.TagHorizontalPosition.TagHorizontalAlignmentType;
            var tempTagHorizontalValue = this.TagHorizontalPosition.Margin;
            var tempTagVerticalType = this.TagVerticalPosition.TagVerticalAlignmentType;
            var tempTagVerticalValue = this.TagVerticalPosition.Margin;
            this.TagHorizontalPosition.TagHorizontalAlignmentType = TagHorizontalAlignmentType.Center;
            this.TagVerticalPosition.TagVerticalAlignmentType = TagVerticalAlignmentType.Center;

            this.NotifyOfPropertyChange(() => this.IsTagUseTypeNone);
            this.UpdateTagVertical();
            this.UpdateTagHorizontal();
            this.TagHorizontalPosition.TagHorizontalAlignmentType = tempTagHorizontalType;
            this.TagHorizontalPosition.Margin = tempTagHorizontalValue;
            this.TagVerticalPosition.TagVerticalAlignmentType = tempTagVerticalType;
            // Restoring the margins along with the types leaves the stored positions exactly as
            // they were before the round trip.
            this.TagVerticalPosition.Margin = tempTagVerticalValue;

            this.NotifyOfPropertyChange(() => this.IsTagUseTypeNone);
            this.UpdateTagVertical();
            this.UpdateTagHorizontal();
            this.NotifyOfPropertyChange(() => this.TagHorizontalPosition);
            this.NotifyOfPropertyChange(() => this.TagVerticalPosition);
        }

        /// <summary>
        /// Resizes the stored list to Model.States + 1 entries (numbered states plus the catch-all
        /// row), then rebuilds the display rows from it. AdjustToLanguage runs again at the end so
        /// any entries inserted here get their language entries before GetStateInfos mirrors them.
        /// </summary>
        private void RebindStateInfos()
        {
            this.AdjustToLanguage();

            // Growing reuses the last entry as the new catch-all row. With 4 entries (0, 1, 2 and
            // catch-all 3) and States 5, index is 3: entry 3 is relabelled Id 5 with Index "5"
            // plus ErrorString. Ids 3 and 4 are then inserted at positions 3 and 4, which pushes
            // it to position 5.
            if (this.Model.States + 1 > this.Model.SwitchChangeStateInfos.Count)
            {
                var index = this.Model.SwitchChangeStateInfos.Count - 1;
                this.Model.SwitchChangeStateInfos[index].Id = this.Model.States;
                this.Model.SwitchChangeStateInfos[index].Index = this.Model.States + this.ErrorString;
                this.Model.SwitchChangeStateInfos[index].Value = this.OtherString;

                for (int i = index; i < this.Model.States; i++)
                {
                    // Inserted entries have no language entries yet; the second AdjustToLanguage
                    // call below adds them with empty text and centred fonts.
                    var newSwitchStateInfo = SwitchChangeStateInfo.CreatAsChild();
                    newSwitchStateInfo.Id = i;
                    newSwitchStateInfo.Index = i.ToString();
                    newSwitchStateInfo.Value = i.ToString();
                    this.Model.SwitchChangeStateInfos.Insert(i, newSwitchStateInfo);
                }
            }

            // Shrinking removes from the end down to position States + 1. With 6 entries and
            // States 3, positions 5 and 4 go. The entry left at position 3 is then relabelled as
            // the catch-all row and keeps its language texts.
            if (this.Model.States + 1 < this.Model.SwitchChangeStateInfos.Count)
            {
                var length = this.Model.SwitchChangeStateInfos.Count - 1;
                for (int i = length; i > this.Model.States; i--)
                {
                    this.Model.SwitchChangeStateInfos.RemoveAt(i);
                }

                this.Model.SwitchChangeStateInfos[this.Model.States].Id = this.Model.States;
                this.Model.SwitchChangeStateInfos[this.Model.States].Index = this.Model.States + this.ErrorString;
                this.Model.SwitchChangeStateInfos[this.Model.States].Value = this.OtherString;
            }

            this.AdjustToLanguage();
            this.GetStateInfos(this.Model.States);
        }

        /// <summary>
        /// Points CurrentFontInfo at the selected state's font for Model.Language, creating the
        /// state or language entry when missing. A new entry's font is cloned from the project
        /// language with the same serial and centred. First throws when the project has no language
        /// with that serial.
        /// </summary>
        private void RebindFontInfo()
        {
            if (this.Model.Language > 0 && this.SelectedStateInfo != null)
            {
                var stateInfo = this.Model.SwitchChangeStateInfos.Where(c => c.Id == this.SelectedStateInfo.Id).FirstOrDefault();
                if (stateInfo != null)
                {
                    var languageTextInfo = stateInfo.LanguageTextInfos.Where(c => c.LanguageSN == this.Model.Language).FirstOrDefault();
                    if (languageTextInfo != null)
                    {
                        this.CurrentFontInfo = languageTextInfo.FontInfo;
                    }
                    else
                    {
                        var newSwitchLanguageTextInfo = stateInfo.LanguageTextInfos.AddNew();
                        newSwitchLanguageTextInfo.LanguageSN = this.Model.Language;
                        var languageInfo = this.LanguageInfos.First(t => t.LanguageInfo.SN == newSwitchLanguageTextInfo.LanguageSN);
                        newSwitchLanguageTextInfo.FontInfo = languageInfo.LanguageInfo.FontInfo.Clone();
                        newSwitchLanguageTextInfo.FontInfo.Alignment = FontAlignment.Center;
                        this.CurrentFontInfo = newSwitchLanguageTextInfo.FontInfo;
                    }
                }
                else
                {
                    var newSwitchStateInfo = this.Model.SwitchChangeStateInfos.AddNew();
                    newSwitchStateInfo.Id = this.SelectedStateInfo.Id;
                    var newSwitchLanguageTextInfo = newSwitchStateInfo.LanguageTextInfos.AddNew();
                    newSwitchLanguageTextInfo.LanguageSN = this.Model.Language;
                    var languageInfo = this.LanguageInfos.First(t => t.LanguageInfo.SN == newSwitchLanguageTextInfo.LanguageSN);
                    newSwitchLanguageTextInfo.FontInfo = languageInfo.LanguageInfo.FontInfo.Clone();
                    newSwitchLanguageTextInfo.FontInfo.Alignment = FontAlignment.Center;
                    // CurrentFontInfo is set to the entry's own FontInfo object, so font edits
                    // made through it land on that model entry.
                    this.CurrentFontInfo = newSwitchLanguageTextInfo.FontInfo;
                }

                this.NotifyOfPropertyChange(() => this.CurrentFontInfo);
            }
        }

        /// <summary>
        /// Fills each row's Content and CurrentText for the current language from the chosen
        /// source. TextLib matches a row to the library status whose SN equals the row Id; Tag
        /// matches it to the model state with the same Id. None clears nothing and only refreshes
        /// the grid.
        /// </summary>
        private void ResetCurrentText()
        {
            var telpSwitchChangeTextSourceUsingType = this.Model.SwitchChangeTextSourceUsingType;
            switch (telpSwitchChangeTextSourceUsingType)
            {
                case SwitchChangeTextSourceUsingType.TextLib:

                    // Without a selected library item, the rows keep their previous contents.
                    if (this.SelectedTextItemInfo != null)
                    {
                        this.ClearCurrentText();
                        foreach (var stateInfo in this.StateInfos)
                        {
                            var textStateInfo = this.SelectedTextItemInfo.TextStatusInfos.Where(c => c.SN == stateInfo.Id).FirstOrDefault();
                            if (textStateInfo != null)
                            {
                                var languageTextInfo = textStateInfo.LanguageTextInfos.Where(c => c.LanguageSN == this.Model.Language).FirstOrDefault();
                                if (languageTextInfo != null)
                                {
                                    stateInfo.Content = languageTextInfo.LanguageText;
                                    this.NotifyOfPropertyChange(() => this.StateInfos);
                                    // Reads SelectedStateInfo.Id, so a row must be selected
                                    // whenever a library text matches a row.
                                    if (stateInfo.Id == this.SelectedStateInfo.Id)
                                    {
                                        this.CurrentText = languageTextInfo.LanguageText;
                                    }
                                }
                            }

                            this.NotifyOfPropertyChange(() => this.CurrentText);
                        }
                    }

                    break;
                case SwitchChangeTextSourceUsingType.Tag:

                    this.ClearCurrentText();
                    foreach (var stateInfo in this.StateInfos)
                    {
                        var switchChangeStateInfo = this.Model.SwitchChangeStateInfos.Where(c => c.Id == stateInfo.Id).FirstOrDefault();
                        if (switchChangeStateInfo != null)
                        {
                            var languageTextInfo = switchChangeStateInfo.LanguageTextInfos.Where(c => c.LanguageSN == this.Model.Language).FirstOrDefault();
                            if (languageTextInfo != null)
                            {
                                stateInfo.Content = languageTextInfo.LanguageText;
                                this.NotifyOfPropertyChange(() => this.StateInfos);
                                if (stateInfo.Id == this.SelectedStateInfo.Id)
                                {
                                    this.CurrentText = languageTextInfo.LanguageText;
                                    this.NotifyOfPropertyChange(() => this.CurrentText);
                                }
                            }
                        }
                    }

                    break;
                case SwitchChangeTextSourceUsingType.None:
                    break;
            }

            this.SwitchChangeTableCollectionForShowView.Refresh();
        }

        /// <summary>
        /// Clears the text box and every row before a refill, so rows with no text for the current
        /// language end up empty rather than keeping the previous source's text.
        /// </summary>
        private void ClearCurrentText()
        {
            this.CurrentText = string.Empty;
            foreach (var stateInfo in this.StateInfos)
            {
                stateInfo.Content = string.Empty;
            }
        }

        /// <summary>
        /// Used on a language change. Each row gets its state's text for the new language, or an
        /// empty string when the state has no entry for it. Rows whose state is not in the model
        /// keep their content.
        /// </summary>
        private void UpdateStateInfos()
        {
            foreach (var state in this.StateInfos)
            {
                var switchChangeStateInfo = this.Model.SwitchChangeStateInfos.Where(c => c.Id == state.Id).FirstOrDefault();
                if (switchChangeStateInfo != null)
                {
                    var languageInfo = switchChangeStateInfo.LanguageTextInfos.Where(c => c.LanguageSN == this.Model.Language).FirstOrDefault();
                    state.Content = languageInfo != null ? languageInfo.LanguageText : string.Empty;
                }
            }
        }

        /// <summary>
        /// Makes each stored state's language entries match the project's language list. Every
        /// project serial is added where missing, with empty text and a centred clone of that
        /// language's font. Entries whose serial is no longer in the project are then removed.
        /// </summary>
        public void AdjustToLanguage()
        {
            this.NotifyOfPropertyChange(() => this.LanguageInfos);

            // 调整多语言化语言数
            foreach (var languageInfo in this.LanguageInfos)
            {
                if (this.Model.SwitchChangeStateInfos != null && this.Model.SwitchChangeStateInfos.Count > 0)
                {
                    foreach (var state in this.Model.SwitchChangeStateInfos)
                    {
                        if (state.LanguageTextInfos.Where(c => c.LanguageSN == languageInfo.LanguageInfo.SN).FirstOrDefault() == null)
                        {
                            var newSwitchLanguageTextInfo = state.LanguageTextInfos.AddNew();
                            newSwitchLanguageTextInfo.LanguageSN = languageInfo.LanguageInfo.SN;
                            newSwitchLanguageTextInfo.LanguageText = string.Empty;
                            newSwitchLanguageTextInfo.FontInfo = languageInfo.LanguageInfo.FontInfo.Clone();
                            newSwitchLanguageTextInfo.FontInfo.Alignment = FontAlignment.Center;
                        }
                    }
                }
            }

            // Captured once, because every read of LanguageInfos builds a new list.
            var languageInfos = this.LanguageInfos;
            foreach (var state in this.Model.SwitchChangeStateInfos)
            {
                // After the first pass every project serial is present, so any entry for a removed
                // language makes the count exceed the language count. The check only skips states
                // with nothing extra. With serials 1 and 2 and entries 1, 2 and 3, entry 3 is
                // removed.
                if (state.LanguageTextInfos.Count > languageInfos.Count)
                {
                    // Walks backwards so RemoveAt does not shift entries that have not been
                    // checked yet.
                    for (int i = state.LanguageTextInfos.Count - 1; i >= 0; i--)
                    {
                        var languageSN = state.LanguageTextInfos[i].LanguageSN;
                        if (!languageInfos.Any(c => c.LanguageInfo.SN == languageSN))
                        {
                            state.LanguageTextInfos.RemoveAt(i);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Raises every property derived from the vertical alignment, so all three radio buttons
        /// and the margin label and visibility are re-read together.
        /// </summary>
        private void UpdateTagVertical()
        {
            this.NotifyOfPropertyChange(() => this.IsVerticalBottomChecked);
            this.NotifyOfPropertyChange(() => this.IsVerticalCenterChecked);
            this.NotifyOfPropertyChange(() => this.IsVerticalTopChecked);
            this.NotifyOfPropertyChange(() => this.TagVerticalMarginName);
            this.NotifyOfPropertyChange(() => this.TagVerticalMarginVisibility);
        }

        private void UpdateTagHorizontal()
        {
            this.NotifyOfPropertyChange(() => this.IsHorizontalLeftChecked);
            this.NotifyOfPropertyChange(() => this.IsHorizontalCenterChecked);
            this.NotifyOfPropertyChange(() => this.IsHorizontalRightChecked);
            this.NotifyOfPropertyChange(() => this.TagHorizontalMarginName);
            this.NotifyOfPropertyChange(() => this.TagHorizontalMarginVisibility);
        }

        /// <summary>
        /// The default view WPF keeps for StateInfos. Callers refresh it after assigning Content in
        /// place so the grid re-reads the rows.
        /// </summary>
        public ICollectionView SwitchChangeTableCollectionForShowView
        {
            get
            {
                return CollectionViewSource.GetDefaultView(this.StateInfos);
            }
        }

        /// <summary>
        /// Called by the constructor and on a change of grid selection. The selected row is set
        /// first, because RebindFontInfo, RebindPosition and ResetCurrentText all read it.
        /// </summary>
        public void SelectionChanged()
        {
            if (this.SelectedStateInfoIndex >= 0 && this.StateInfos != null && this.StateInfos.Count > 0)
            {
                this.SelectedStateInfo = this.StateInfos[this.SelectedStateInfoIndex];
                this.RebindFontInfo();
                this.RebindPosition();
                this.ResetCurrentText();
            }
        }

        /// <summary>
        /// Pairs the display row and the model entry by list position rather than by Id. This
        /// relies on StateInfos mirroring the stored list in the same order, as GetStateInfos does.
        /// </summary>
        public void ValueChanged()
        {
            this.Model.SwitchChangeStateInfos[this.SelectedStateInfoIndex].Value = this.StateInfos[this.SelectedStateInfoIndex].Value;
        }

        /// <summary>
        /// Stores the edited text only in Tag mode with a language above 0, creating the text entry
        /// for Model.Language when missing. In TextLib or None mode the edit is not written to the
        /// model, and the grid is only refreshed.
        /// </summary>
        public void TextChanged()
        {
            string temp = this.CurrentText;

            if (this.Model.Language > 0 && SwitchChangeTextSourceUsingType.Tag == Model.SwitchChangeTextSourceUsingType)
            {
                var switchChangeStateInfo = this.Model.SwitchChangeStateInfos.Where(c => c.Id == this.SelectedStateInfo.Id).FirstOrDefault();
                if (switchChangeStateInfo != null)
                {
	                var languageTextInfo = switchChangeStateInfo.LanguageTextInfos.Where(c => c.LanguageSN == this.Model.Language).FirstOrDefault();
	                if (languageTextInfo != null)
	                {
	                    languageTextInfo.LanguageText = temp;
	                }
	                else
	                {
	                    var newSwitchLanguageTextInfo = switchChangeStateInfo.LanguageTextInfos.AddNew();
	                    newSwitchLanguageTextInfo.LanguageSN = this.Model.Language;
	                    newSwitchLanguageTextInfo.LanguageText = temp;
	                }
                }
                else
                { 
                    // The Id is the list count after AddNew: with 4 states already present, the
                    // new one gets Id 5 and Index/Value "5".
                    var newSwitchStateInfo = this.Model.SwitchChangeStateInfos.AddNew();
                    var state_count = this.Model.SwitchChangeStateInfos.Count;
                    newSwitchStateInfo.Id = state_count;
                    newSwitchStateInfo.Index = state_count.ToString();
                    newSwitchStateInfo.Value = state_count.ToString();
                    var newSwitchLanguageTextInfo = newSwitchStateInfo.LanguageTextInfos.AddNew();
                    newSwitchLanguageTextInfo.LanguageSN = this.Model.Language;
                    newSwitchLanguageTextInfo.LanguageText = temp;
                }
                
                this.SelectedStateInfo.Content = temp;
            }

            this.SwitchChangeTableCollectionForShowView.Refresh();
        }

        /// <summary>
        /// Opens the library dialog with the current item preselected when in TextLib mode with a
        /// non-empty id. The selection is then moved to the item the user returned. On cancel the
        /// earlier index is kept if it still exists, otherwise the first item is chosen.
        /// </summary>
        public void OpenTextLib()
        {
            // Taken from the field, not the getter, so it is the last index this class stored.
            int chooseIndex = _selectedTextItemIndex;
            TextItemInfo defaultSource = null;

            if (Model.SwitchChangeTextSourceUsingType == SwitchChangeTextSourceUsingType.TextLib
                && !this.Model.TextLibId.IsEmpty()
            )
            {
                defaultSource = TextLibService.GetTextItemInfoById(this.Model.TextLibId);
            }

            var resultInfo = TextLibService.OpenTextLibAndReturnUserSelected(defaultSource);

            // The same clamp as in the constructor, since AdjustToLanguage and ResetCurrentText
            // below look texts up by Model.Language.
            if (Model.Language < 1)
            {
                Model.Language = 1;
            }

            this.AdjustToLanguage();

            if (Model.SwitchChangeTextSourceUsingType == SwitchChangeTextSourceUsingType.TextLib)
            {
                ResetCurrentText();
            }

            if (TextItemInfos.Count > 0)
            {
                NotifyOfPropertyChange(() => LanguageInfos);

                NotifyOfPropertyChange(() => TextItemInfos);

                if (resultInfo == null)
                {
                    if (TextItemInfos != null && chooseIndex >= 0 && TextItemInfos.Count > chooseIndex)
                    {
                        this._selectedTextItemIndex = chooseIndex;
                        this.SelectedTextItemInfo = this.TextItemInfos[this._selectedTextItemIndex];
                    }
                    else
                    {
                        this._selectedTextItemIndex = 0;
                        this.SelectedTextItemInfo = this.TextItemInfos.FirstOrDefault();
                    }
                }
                else
                {
                    // Selecting through SelectedTextItemInfo writes TextLibId, which rebuilds the
                    // rows while the view is open. A returned item whose Id is not in the list
                    // leaves the selection unchanged.
                    for (int i = 0; i < TextItemInfos.Count(); i++)
                    {
                        if (resultInfo.Id == TextItemInfos[i].Id)
                        {
                            this._selectedTextItemIndex = i;
                            this.SelectedTextItemInfo = this.TextItemInfos[i];
                            break;
                        }
                    }
                }

                NotifyOfPropertyChange(() => SelectedTextItemIndex);
            }
            else
            {
                // An empty library clears TextLibId and marks the index as -1; a later change of
                // source type moves it back to 0.
                this.Model.TextLibId = Guid.Empty;
                _selectedTextItemIndex = -1;
                NotifyOfPropertyChange(() => SelectedTextItemIndex);
            }
        }

        /// <summary>
        /// Same refresh as OpenTextLib without showing the dialog. A stored index past the end of
        /// the library falls back to 0; with 5 items at index 4 and now 3 items, the index becomes
        /// 0.
        /// </summary>
        public void AdjustTextLib()
        {
            int chooseIndex = _selectedTextItemIndex;

            if (Model.Language < 1)
            {
                Model.Language = 1;
            }

            this.AdjustToLanguage();
            if (Model.SwitchChangeTextSourceUsingType == SwitchChangeTextSourceUsingType.TextLib)
            {
                ResetCurrentText();
            }

            this.NotifyOfPropertyChange(() => this.LanguageInfos);
            this.NotifyOfPropertyChange(() => this.TextItemInfos);
            if (this.TextItemInfos != null)
            {
                this._selectedTextItemIndex = chooseIndex > this.TextItemInfos.Count - 1 ? 0 : chooseIndex;
            }

            this.NotifyOfPropertyChange(() => this.SelectedTextItemIndex);
        }

        /// <summary>
        /// Writes CurrentText as the current-language text of every row's state, creating states or
        /// entries that are missing. ResetCurrentText then reloads the rows from the active source,
        /// so in TextLib mode they go on showing library text.
        /// </summary>
        public void CopyTextToAllStatus()
        {
            if (this.Model.Language > 0)
            {
                foreach (var stateInfo in this.StateInfos)
                {
                    var switchChangeStateInfo = this.Model.SwitchChangeStateInfos.Where(c => c.Id == stateInfo.Id).FirstOrDefault();
                    if (switchChangeStateInfo == null)
                    {
                        switchChangeStateInfo = this.Model.SwitchChangeStateInfos.AddNew();
                        switchChangeStateInfo.Id = stateInfo.Id;
                    }

                    var languageTextInfo = switchChangeStateInfo.LanguageTextInfos.Where(c => c.LanguageSN == this.Model.Language).FirstOrDefault();
                    if (languageTextInfo != null)
                    {
                        languageTextInfo.LanguageText = this.CurrentText;
                    }
                    else
                    {
                        var newSwitchLanguageTextInfo = switchChangeStateInfo.LanguageTextInfos.AddNew();
                        newSwitchLanguageTextInfo.LanguageSN = this.Model.Language;
                        newSwitchLanguageTextInfo.LanguageText = this.CurrentText;
                    }
                }
            }

            this.ResetCurrentText();
        }

        /// <summary>
        /// Writes CurrentText into every project language of the selected state only. The rows are
        /// not reloaded afterwards.
        /// </summary>
        public void CopyTextToAllLanguage()
        {
            if (this.Model.Language > 0 && this.SelectedStateInfo != null)
            {
                var switchChangeStateInfo = this.Model.SwitchChangeStateInfos.Where(c => c.Id == this.SelectedStateInfo.Id).FirstOrDefault();
                if (switchChangeStateInfo == null)
                {
                    switchChangeStateInfo = this.Model.SwitchChangeStateInfos.AddNew();
                    switchChangeStateInfo.Id = this.SelectedStateInfo.Id;
                }

                foreach (var languageInfo in this.LanguageInfos)
                {
                    var languageTextInfo = switchChangeStateInfo.LanguageTextInfos.Where(c => c.LanguageSN == languageInfo.LanguageInfo.SN).FirstOrDefault();
                    if (languageTextInfo != null)
                    {
                        languageTextInfo.LanguageText = this.CurrentText;
                    }
                    else
                    {
                        var newSwitchLanguageTextInfo = switchChangeStateInfo.LanguageTextInfos.AddNew();
                        newSwitchLanguageTextInfo.LanguageSN = languageInfo.LanguageInfo.SN;
                        newSwitchLanguageTextInfo.LanguageText = this.CurrentText;
                    }
                }
            }
        }

        /// <summary>
        /// Writes CurrentText into every state and every project language. Unlike the two narrower
        /// copies it has no Language &gt; 0 check.
        /// </summary>
        public void CopyTextToAll()
        {
            foreach (var stateInfo in this.StateInfos)
            {
                var switchChangeStateInfo = this.Model.SwitchChangeStateInfos.Where(c => c.Id == stateInfo.Id).FirstOrDefault();
                if (switchChangeStateInfo == null)
                {
                    switchChangeStateInfo = this.Model.SwitchChangeStateInfos.AddNew();
                    switchChangeStateInfo.Id = stateInfo.Id;
                }

                foreach (var languageInfo in this.LanguageInfos)
                {
                    var languageTextInfo = switchChangeStateInfo.LanguageTextInfos.Where(c => c.LanguageSN == languageInfo.LanguageInfo.SN).FirstOrDefault();
                    if (languageTextInfo != null)
                    {
                        languageTextInfo.LanguageText = this.CurrentText;
                    }
                    else
                    {
                        var newSwitchLanguageTextInfo = switchChangeStateInfo.LanguageTextInfos.AddNew();
                        newSwitchLanguageTextInfo.LanguageSN = languageInfo.LanguageInfo.SN;
                        newSwitchLanguageTextInfo.LanguageText = this.CurrentText;
                    }
                }
            }

            this.ResetCurrentText();
        }

        /// <summary>
        /// Each entry is given the result of its own Clone() call rather than the CurrentFontInfo
        /// reference itself. New entries get only a serial and a font, with no text.
        /// </summary>
        public void CopyFontToAllStatus()
        {
            if (this.Model.Language > 0)
            {
                foreach (var stateInfo in this.StateInfos)
                {
                    var switchChangeStateInfo = this.Model.SwitchChangeStateInfos.Where(c => c.Id == stateInfo.Id).FirstOrDefault();
                    if (switchChangeStateInfo == null)
                    {
                        switchChangeStateInfo = this.Model.SwitchChangeStateInfos.AddNew();
                        switchChangeStateInfo.Id = stateInfo.Id;
                    }

                    var languageTextInfo = switchChangeStateInfo.LanguageTextInfos.Where(c => c.LanguageSN == this.Model.Language).FirstOrDefault();
                    if (languageTextInfo != null)
                    {
                        languageTextInfo.FontInfo = this.CurrentFontInfo.Clone();
                    }
                    else
                    {
                        var newSwitchLanguageTextInfo = switchChangeStateInfo.LanguageTextInfos.AddNew();
                        newSwitchLanguageTextInfo.LanguageSN = this.Model.Language;
                        newSwitchLanguageTextInfo.FontInfo = this.CurrentFontInfo.Clone();
                    }
                }
            }
        }

        /// <summary>
        /// Applies the current font to every project language of the selected state, creating the
        /// state or language entry when missing.
        /// </summary>
        public void CopyFontToAllLanguage()
        {
            if (this.Model.Language > 0 && this.SelectedStateInfo != null)
            {
                var switchChangeStateInfo = this.Model.SwitchChangeStateInfos.Where(c => c.Id == this.SelectedStateInfo.Id).FirstOrDefault();
                if (switchChangeStateInfo == null)
                {
                    switchChangeStateInfo = this.Model.SwitchChangeStateInfos.AddNew();
                    switchChangeStateInfo.Id = this.SelectedStateInfo.Id;
                }

                foreach (var languageInfo in this.LanguageInfos)
                {
                    var languageTextInfo = switchChangeStateInfo.LanguageTextInfos.Where(c => c.LanguageSN == languageInfo.LanguageInfo.SN).FirstOrDefault();
                    if (languageTextInfo != null)
                    {
                        languageTextInfo.FontInfo = this.CurrentFontInfo.Clone();
                    }
                    else
                    {
                        var newSwitchLanguageTextInfo = switchChangeStateInfo.LanguageTextInfos.AddNew();
                        newSwitchLanguageTextInfo.LanguageSN = languageInfo.LanguageInfo.SN;
                        newSwitchLanguageTextInfo.FontInfo = this.CurrentFontInfo.Clone();
                    }
                }
            }
        }

        /// <summary>
        /// Applies the current font to every state and every project language, with no Language
        /// &gt; 0 check.
        /// </summary>
        public void CopyFontToAll()
        {
            foreach (var stateInfo in this.StateInfos)
            {
                var switchChangeStateInfo = this.Model.SwitchChangeStateInfos.Where(c => c.Id == stateInfo.Id).FirstOrDefault();
                if (switchChangeStateInfo == null)
                {
                    switchChangeStateInfo = this.Model.SwitchChangeStateInfos.AddNew();
                    switchChangeStateInfo.Id = stateInfo.Id;
                }

                foreach (var languageInfo in this.LanguageInfos)
                {
                    var languageTextInfo = switchChangeStateInfo.LanguageTextInfos.Where(c => c.LanguageSN == languageInfo.LanguageInfo.SN).FirstOrDefault();
                    if (languageTextInfo != null)
                    {
                        languageTextInfo.FontInfo = this.CurrentFontInfo.Clone();
                    }
                    else
                    {
                        var newSwitchLanguageTextInfo = switchChangeStateInfo.LanguageTextInfos.AddNew();
                        newSwitchLanguageTextInfo.LanguageSN = languageInfo.LanguageInfo.SN;
                        newSwitchLanguageTextInfo.FontInfo = this.CurrentFontInfo.Clone();
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new library item under a fresh Guid with one status per stored state, in Id
        /// order and with SN equal to the state Id. Only non-empty texts are carried over. The item
        /// is handed to the save dialog; when the dialog is cancelled it is dropped.
        /// </summary>
        public void SaveTagContentToTextLib()
        {
            var textInfo = TextItemInfo.CreateAsChild();
            textInfo.Id = Guid.NewGuid();
            foreach (var switchChangeStateInfo in this.Model.SwitchChangeStateInfos.OrderBy(t=>t.Id))
            {
                var textStatusInfo = textInfo.TextStatusInfos.AddNew();
                textStatusInfo.SN = switchChangeStateInfo.Id;
                foreach (var switchChangeLanguageTextInfo in switchChangeStateInfo.LanguageTextInfos)
                {
                    if (!string.IsNullOrEmpty(switchChangeLanguageTextInfo.LanguageText))
                    {
                        var languageTextInfo = textStatusInfo.LanguageTextInfos.AddNew();
                        languageTextInfo.LanguageSN = switchChangeLanguageTextInfo.LanguageSN;
                        languageTextInfo.LanguageText = switchChangeLanguageTextInfo.LanguageText;
                    }
                }
            }

            var windowManger = Caliburn.Micro.IoC.Get<IWindowManager>();
            var viewModel = new TitleSettingSaveToTextLibViewModel(TitleSettingSaveToTextLibInfo.CreateAsChild());
            viewModel.TextItemInfo = textInfo;
            var dialogResult = windowManger.ShowDialog(viewModel);
            // After a save the library is re-read and the stored index is set to 0; the index
            // getter still follows TextLibId, which this method leaves unchanged.
            if (dialogResult == true)
            {
                MessageService.Show(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchChange. SaveSuccess}"), StringParser.Parse("${res:FenviDor.Components.Parts.SwitchChange.SystemTip}"));
                this.NotifyOfPropertyChange(() => this.TextItemInfos);
                this._selectedTextItemIndex = 0;
                this.NotifyOfPropertyChange(() => this.SelectedTextItemIndex);
            }
        }
        /// <summary>
        /// Fixed key for the help topic of this view, independent of the model.
        /// </summary>
        public string HelpContextKey
        {
            get { return "WordToggleButtonSettings"; }
        }

    }
}
