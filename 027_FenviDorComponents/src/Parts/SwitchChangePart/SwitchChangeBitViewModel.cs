/*
 * Edits a switch part's per-state, per-language text, font and tag position for an HMI screen,
 * keeping the display rows in StateInfos in step with the model's SwitchChangeStateInfos. The
 * constructor syncs language entries, builds the rows and selects the first state. Once the view
 * opens, model property changes drive re-reading of text, font and position for the current
 * language. Text comes either from a text-library item chosen by Model.TextLibId or from the
 * model's own per-language entries, and ResetCurrentText refills the rows from whichever source is
 * active. The copy commands spread CurrentText or CurrentFontInfo across states, languages or
 * both, creating missing model entries as they go.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Core;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Project;
using FenviDor.View;
using FenviDor.Models.HMI;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.DataSource;
using FenviDor.Hmi.Font;
using System.Collections.ObjectModel;
using FenviDor.HMI;
using System.ComponentModel;
using Torvoto.Presentation.Services;
using System.Windows.Data;
using ICSharpCode.Core;
using Caliburn.Micro;
using FenviDor.HMI.Controls;
using System.Windows;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.Components.Parts.SwitchChangePart
{
    /// <summary>
    /// Sits between SwitchChangeBitInfo and its view. A StateInfos row matches a model state by Id.
    /// Most lookups go from the selected row to the model state with the same Id, then to that
    /// state's language entry whose LanguageSN equals Model.Language.
    /// </summary>
    public class SwitchChangeBitViewModel : ScreenBase<SwitchChangeBitInfo>
    {
        #region Fields

        /// <summary>
        /// Assigned in CreateView. Model_PropertyChanged writes the content column header through
        /// it; that handler is attached in OnViewOpened, after CreateView has run.
        /// </summary>
        private SwitchChangeBitView _view;
        /// <summary>
        /// Used by LanguageInfos to turn each project language into the display name shown in the
        /// language list.
        /// </summary>
        private LanguageColumnHelper _languageColumnHelper = new LanguageColumnHelper();

        /// <summary>
        /// Backs IsVisible; it starts true and is only changed through the property setter.
        /// </summary>
        private bool isVisible = true;

        /// <summary>
        /// Display rows for the state grid, bound through SwitchChangeTableCollectionForShowView,
        /// which is refreshed after rows change. ResetCurrentText overwrites each row's Content so
        /// it shows the active text source in the current language.
        /// </summary>
        public ObservableCollection<StateInfoForShow> StateInfos = new ObservableCollection<StateInfoForShow>();

        /// <summary>
        /// Index into TextItemInfos. OpenTextLib sets it to -1 when the library is empty. The
        /// SelectedTextItemIndex getter recomputes it from Model.TextLibId whenever the library
        /// list is available.
        /// </summary>
        private int _selectedTextItemIndex;

        /// <summary>
        /// Filled lazily on the first read of SelectedTextItemInfo and replaced by its setter. Once
        /// set, it is not re-resolved when Model.TextLibId changes by other means.
        /// </summary>
        private TextItemInfo _selectedTextItemInfo;

        /// <summary>
        /// The position objects currently bound to the view. They start as the model-wide ones;
        /// RebindPosition may swap in per-state, per-language objects instead.
        /// </summary>
        private TagHorizontalPositionInfo _tagHorizontalPosition;
        private TagVerticalPositionInfo _tagVerticalPosition;

        /// <summary>
        /// Written by the check setters only. The getters derive their result from the current
        /// alignment type, so these fields do not decide what the view shows.
        /// </summary>
        private bool _isVerticalTopChecked;
        private bool _isVerticalCenterChecked;
        private bool _isVerticalBottomChecked;

        private bool _isHorizontalLeftChecked;
        private bool _isHorizontalCenterChecked;
        private bool _isHorizontalRightChecked;

        #endregion

        #region 数据源
        /// <summary>
        /// Option list for action types, fetched once in the constructor and exposed for binding.
        /// </summary>
        public SwitchChangeActionTypeCollection SwitchChangeActionTypeCollection { get; set; }
        /// <summary>
        /// Option list for switch types, fetched once in the constructor and exposed for binding.
        /// </summary>
        public SwitchTypeCollection SwitchTypeCollection { get; set; }
        #endregion

        #region Ctor
        /// <summary>
        /// Language is matched against language serials, so values below 1 are raised to 1 before
        /// states are read with it. Languages are synchronized before the state rows are built so that each
        /// state has an entry for every project language.
        /// </summary>
        public SwitchChangeBitViewModel(SwitchChangeBitInfo info)
        {
            // The title is read from the resource string table through StringParser.
            this.DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchChangePart.Name}");

            SwitchChangeActionTypeCollection = SwitchChangeActionTypeCollection.Fetch();
            SwitchTypeCollection = SwitchTypeCollection.Fetch();
            this.Model = info;

            if(Model.Language < 1)
                Model.Language = 1;

            AdjustToLanguage();
            // The count of 2 is used only when the model holds fewer than two states; otherwise
            // the existing model states become the rows.
            GetStateInfos(2);

            // _selectedStateInfoIndex defaults to 0, so this selects the first row and loads its
            // font, position and text for the current language.
            SelectionChanged();
        }

        /// <summary>
        /// Runs only while the view is open, between OnViewOpened and OnViewClosed. Each branch
        /// checks a different property name independently. The reset of a -1 state index runs for
        /// every change, whatever the property.
        /// </summary>
        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //切换文本来源类型
            if (e.PropertyName == "SwitchChangeTextSourceUsingType")
            {
                if (SwitchChangeTextSourceUsingType.None !=
                   Model.SwitchChangeTextSourceUsingType)
                {
                    // Choosing any text source needs at least one project language. With none, the
                    // choice is set back to None and a message is shown; the header checks below
                    // then match neither source.
                    if (LanguageInfos == null || LanguageInfos.Count() == 0)
                    {
                        Model.SwitchChangeTextSourceUsingType =
                        SwitchChangeTextSourceUsingType.None;
                        MessageService.Show(StringParser.Parse("${res:FenviDor.Components.Parts.TagPropertyView.LanguageDataIsNull}")
                                       , StringParser.Parse("${res:FenviDor.Components.Parts.TagPropertyView.SystemInfo}"));
                    }
                    // The content column header names where state text comes from: the text
                    // library, or the part's own tag text.
                    if (Model.SwitchChangeTextSourceUsingType == SwitchChangeTextSourceUsingType.TextLib)
                    {
                        this._view.ContentColumn.Header =
                            StringParser.Parse("${res:FenviDor.Components.Parts.SwitchChangePart.SwitchChange.LibContent}");
                    }

                    if (Model.SwitchChangeTextSourceUsingType == SwitchChangeTextSourceUsingType.Tag)
                    {
                        this._view.ContentColumn.Header =
                            StringParser.Parse("${res:FenviDor.Components.Parts.SwitchChangePart.SwitchChange.LableContent}");
                    }
                }

                // Raised for both source changes, so bindings on IsTagUseTypeNone re-read.
                // ResetCurrentText then refills the rows from the newly chosen source.
                NotifyOfPropertyChange(() => IsTagUseTypeNone);
                ResetCurrentText();
                //如果选中项小于0，则将其置为0；即选中项为Text字段
                if (this._selectedTextItemIndex == -1)
                {
                    this._selectedTextItemIndex = 0;
                }

                NotifyOfPropertyChange(() => SelectedTextItemInfo);
            }
            //切换语言
            if (e.PropertyName == SwitchChangeBitInfo.LanguageProperty.Name)
            {
                // On a language change, row contents are re-read for the new language first. The
                // active source then refills them, and the position and font objects of the
                // selected state are rebound to the new language's entry.
                UpdateStateInfos();
                ResetCurrentText();

                RebindPosition();
                RebindFontInfo();
                
            }
            // 是否允许设置不同状态下的位置
            if (e.PropertyName == SwitchChangeBitInfo.IsAllowSettingDifferentPositionProperty.Name)
            {
                // Switches between the model-wide position objects and the per-state, per-language
                // ones.
                RebindPosition();
            }

            // Runs after every property change, not only selection-related ones, so the state grid
            // never keeps -1 for long while the view is open.
            if (-1 == _selectedStateInfoIndex)
            {
                _selectedStateInfoIndex = 0;
                NotifyOfPropertyChange(() => SelectedStateInfoIndex);
            }
            //如果切换类型为任务按钮，则切换分配内容类型为无
            if (e.PropertyName == SwitchChangeBitInfo.SwitchTypeProperty.Name)
            {
               // A task-button switch gets action type None and disables action selection. Any
               // other switch type re-enables it but leaves the current action unchanged.
               if(Model.SwitchType == SwitchType.ButtonTask)
                {
                    Model.ActionType = ActionType.None;
                    SwitchActionIsEnabled = false;
                }
                else
                {
                    SwitchActionIsEnabled = true;
                }
            }


        }

        /// <summary>
        /// Plain visibility flag with change notification; nothing else in the class reads it.
        /// </summary>
        public bool IsVisible
        {
            get { return this.isVisible; }
            set
            {
                this.isVisible = value;
                NotifyOfPropertyChange(() => IsVisible);
            }

        }

        /// <summary>
        /// Returns true when a text source other than None is selected and false when the source is
        /// None.
        /// </summary>
        public bool IsTagUseTypeNone
        {
            get
            {
                if (SwitchChangeTextSourceUsingType.None == Model.SwitchChangeTextSourceUsingType)
                {
                    return false;
                }
                return true;
            }
        }


        /// <summary>
        /// A new wrapper list is built on every read, so the query runs again on each call. The
        /// project's language fonts are left as they are; fonts cloned from them are centred.
        /// </summary>
        public List<BindingLanguageInfo> LanguageInfos
        {
            get
            {
                var result = new List<BindingLanguageInfo>();
                // Reads FsProjectService.CurrentProject on every call, so languages added to or
                // removed from the project show up on the next read.
                foreach (var languageInfo in FsProjectService.CurrentProject.HMIConfigInfo.LanguageConfigInfo.LanguageInfos)
                {
                    var itemSource =
                        new BindingLanguageInfo()
                        {
                            Name = _languageColumnHelper.GetLanguageName(languageInfo),
                            LanguageInfo = languageInfo
                        };
                    result.Add(itemSource);
                }
                return result;
            }
        }
        /// <summary>
        /// Each read calls the HMI.GetTextItemInfos service again through AppService.Invoke;
        /// nothing is cached here.
        /// </summary>
        public TextItemInfoCollection TextItemInfos
        {
            get
            {
                return AppService.Invoke<TextItemInfoCollection>("HMI.GetTextItemInfos", new object[0]);
            }
        }

        /// <summary>
        /// The getter derives the index from Model.TextLibId. If the matching item is third in the
        /// list, it returns 2; with no match, including an empty id, it returns 0; with no list, it
        /// returns the last stored value. The setter stores the value and notifies but does not
        /// touch the model.
        /// </summary>
        public int SelectedTextItemIndex
        {
            get
            {
                if (this.TextItemInfos != null)
                {
                    var selectItemInfo = this.TextItemInfos.Where(c => c.Id == this.Model.TextLibId).FirstOrDefault();
                    if (selectItemInfo != null)
                    {
                        _selectedTextItemIndex = this.TextItemInfos.IndexOf(selectItemInfo);
                    }
                    else
                    {
                        _selectedTextItemIndex = 0;
                    }
                }
                return _selectedTextItemIndex;
            }
            set
            {
                _selectedTextItemIndex = value;
                NotifyOfPropertyChange(() => SelectedTextItemIndex);
            }
        }

        /// <summary>
        /// The getter resolves lazily on first read: the item whose Id equals Model.TextLibId, else
        /// the first item, else null. The setter writes the chosen item's Id back to
        /// Model.TextLibId, unless the item is null, and refills row text from the library.
        /// </summary>
        public TextItemInfo SelectedTextItemInfo
        {
            get
            {
                if (_selectedTextItemInfo == null)
                {
                    if (TextItemInfos != null)
                    {
                        TextItemInfo item = TextItemInfos.Where(c => c.Id == Model.TextLibId).FirstOrDefault();
                        if (item != null)
                        {
                            _selectedTextItemInfo = item;
                        }
                        else
                        {
                            _selectedTextItemInfo = TextItemInfos.FirstOrDefault();
                        }
                    }
                }
                return _selectedTextItemInfo;
            }

            set
            {
                _selectedTextItemInfo = value;
                if (_selectedTextItemInfo != null)
                {
                    Model.TextLibId = _selectedTextItemInfo.Id;
                }
                NotifyOfPropertyChange(() => SelectedTextItemInfo);

                // Refills the rows so they show the newly chosen library item's text for the
                // current language.
                ResetCurrentText();
            }
        }

        #endregion

        #region 状态信息

        /// <summary>
        /// Rebuilds StateInfos. With fewer than two model states, it creates count states numbered
        /// from 0 in both the rows and the model; count 2 gives Ids 0 and 1, with Index and Value
        /// "0" and "1". Each new model state gets an empty, centred entry per project language.
        /// Otherwise it builds one row per existing model state.
        /// </summary>
        private void GetStateInfos(int count)
        {
            StateInfos.Clear();
            if (Model.SwitchChangeStateInfos == null || Model.SwitchChangeStateInfos.Count < 2)
            {
                for (int index = 0; index < count; index++)
                {
                    StateInfoForShow stateInfo = new StateInfoForShow();
                    stateInfo.Id = index;
                    stateInfo.Index = index.ToString();
                    stateInfo.Value = index.ToString();
                    stateInfo.Content = "";
                    // The row's font here is a new centred child font. It is not the object stored
                    // in the model entry created below.
                    stateInfo.FontInfo = FontInfo.CreateAsChild();
                    stateInfo.FontInfo.Alignment = FontAlignment.Center;
                    StateInfos.Add(stateInfo);

                    var info = Model.SwitchChangeStateInfos.AddNew();
                    info.Id = index;
                    info.Index = index.ToString();
                    info.Value = index.ToString();
                    if (LanguageInfos != null)
                    {
                        foreach (var languageInfo in LanguageInfos)
                        {
                             var switchChangeTextInfo = info.LanguageTextInfos.AddNew();
                            switchChangeTextInfo.LanguageSN = languageInfo.LanguageInfo.SN;
                            switchChangeTextInfo.LanguageText = String.Empty;
                            // Cloned so that editing a state's font leaves the project language's
                            // own font unchanged.
                            switchChangeTextInfo.FontInfo = languageInfo.LanguageInfo.FontInfo.Clone();
                            switchChangeTextInfo.FontInfo.Alignment = FontAlignment.Center;
                        }
                    }

                }
            }
            else
            {
                foreach (var switchStateInfo in Model.SwitchChangeStateInfos)
                {
                    StateInfoForShow newStateInfo = new StateInfoForShow()
                    {
                        Id = switchStateInfo.Id,
                        Index = switchStateInfo.Index,
                        Value = switchStateInfo.Value,
                    };

                    // Read by the entry whose LanguageSN equals the current language serial.
                    var languageTextInfo = switchStateInfo.LanguageTextInfos.FirstOrDefault(c => c.LanguageSN == Model.Language);
                    if (languageTextInfo != null)
                    {
                        newStateInfo.Content = languageTextInfo.LanguageText;
                        // The row is given the model entry's FontInfo reference itself, not a
                        // copy. A row whose state lacks an entry for the current language keeps a
                        // null Content and FontInfo.
                        newStateInfo.FontInfo = languageTextInfo.FontInfo;
                    }
                    StateInfos.Add(newStateInfo);
                }
            }

            // Refreshes the grid's collection view so it reflects the rebuilt rows.
            SwitchChangeTableCollectionForShowView.Refresh();
        }

        /// <summary>
        /// Updates only Content, not fonts. A row with no matching model state keeps its text. A
        /// state with no entry for the current language gives an empty string.
        /// </summary>
        private void UpdateStateInfos()
        {
            foreach (var state in StateInfos)
            {
                var item = Model.SwitchChangeStateInfos.Where(c => c.Id == state.Id).FirstOrDefault();
                if(item != null)
                {
                    var languageInfo = item.LanguageTextInfos.Where(c => c.LanguageSN == Model.Language).FirstOrDefault();
                    state.Content = languageInfo != null ? languageInfo.LanguageText : string.Empty;
                }
            }
        }

        // 更新语言
        public void AdjustToLanguage()
        {
            // Bindings on the language list are told to re-read before the entries are
            // synchronized.
            NotifyOfPropertyChange(() => LanguageInfos);
            foreach (var info in LanguageInfos)
            {
                // Skipped when the model has no states. There is then nothing to add entries to,
                // and the trim loop below has nothing to visit.
                if(Model.SwitchChangeStateInfos != null && Model.SwitchChangeStateInfos.Count > 0)
                {
                    foreach(var stateInfo in Model.SwitchChangeStateInfos)
                    {
                        var containInfo = stateInfo.LanguageTextInfos.FirstOrDefault(c => c.LanguageSN == info.LanguageInfo.SN);
                        if(null == containInfo)
                        {
                            var languageInfo = stateInfo.LanguageTextInfos.AddNew();
                            languageInfo.LanguageSN = info.LanguageInfo.SN;
                            languageInfo.LanguageText = string.Empty;
                            languageInfo.FontInfo = info.LanguageInfo.FontInfo.Clone();
                            languageInfo.FontInfo.Alignment = FontAlignment.Center;
                        }
                    } 
                }
            }

            // Trims per-state language entries so that no state keeps more entries than there are
            // project languages. Entries whose LanguageSN is no longer a project language are
            // dropped.
            var languageInfos = LanguageInfos;
            foreach (var stateInfo in Model.SwitchChangeStateInfos)
            {
                if (stateInfo.LanguageTextInfos.Count > languageInfos.Count)
                {
                    // Walks backwards so that RemoveAt does not shift entries that have not been
                    // checked yet.
                    for (int iCount = stateInfo.LanguageTextInfos.Count - 1; iCount >= 0; iCount--)
                    {
                        var languageSN = stateInfo.LanguageTextInfos[iCount].LanguageSN;
                        if (!languageInfos.Any(c => c.LanguageInfo.SN == languageSN))
                        {
                            stateInfo.LanguageTextInfos.RemoveAt(iCount);
                        }
                    }
                }
                
            }
        }


        /// <summary>
        /// While rows exist and the index is not negative, each read re-takes the row at
        /// SelectedStateInfoIndex, so the index wins over the last value set. The setter stores the
        /// row without changing the index.
        /// </summary>
        public StateInfoForShow SelectedStateInfo
        {
            get
            {
                if (StateInfos != null && StateInfos.Count > 0 && SelectedStateInfoIndex >= 0)
                {
                    selectedStateInfo = StateInfos[SelectedStateInfoIndex];
                }
                return selectedStateInfo;
            }

            set
            {
                selectedStateInfo = value;
                NotifyOfPropertyChange(() => SelectedStateInfo);
            }
        }

        /// <summary>
        /// Plain index of the selected grid row with change notification. A value of -1 is turned
        /// back to 0 by Model_PropertyChanged.
        /// </summary>
        public int SelectedStateInfoIndex
        {
            get { return _selectedStateInfoIndex; }
            set
            {
                _selectedStateInfoIndex = value;
                NotifyOfPropertyChange(() => SelectedStateInfoIndex);
            }
        }

        private StateInfoForShow selectedStateInfo;
        private int _selectedStateInfoIndex;

        #endregion


        #region 数据绑定

        /// <summary>
        /// Raises no notification of its own. Methods that write it call NotifyOfPropertyChange
        /// afterwards, and TextChanged reads the value the view has written into it.
        /// </summary>
        public string CurrentText { get; set; }

        private FontInfo _fontInfo;

        /// <summary>
        /// Until RebindFontInfo assigns it, the getter supplies a centred default font. After that,
        /// it is the selected state's model font object, so edits made in the view go straight into
        /// that entry. The copy methods clone it rather than share it.
        /// </summary>
        public FontInfo CurrentFontInfo
        {
            get
            {
                if (_fontInfo == null)
                {
                    _fontInfo = FontInfo.CreateAsChild();
                    _fontInfo.Alignment = FontAlignment.Center;
                }
                return _fontInfo;
            }
            set
            {
                _fontInfo = value;
                NotifyOfPropertyChange(() => CurrentFontInfo);
            }
        }

        // Tag horizontal position
        public TagHorizontalPositionInfo TagHorizontalPosition
        {
            get
            {
                if (_tagHorizontalPosition == null)
                {
                    _tagHorizontalPosition = Model.TagHorizontalPosition;
                }
                return _tagHorizontalPosition;
            }
        }
        // Tag vertical position
        public TagVerticalPositionInfo TagVerticalPosition
        {
            get
            {
                if (_tagVerticalPosition == null)
                {
                    _tagVerticalPosition = Model.TagVerticalPosition;
                }
                return _tagVerticalPosition;
            }
        }

        /// <summary>
        /// The margin field is hidden for centred alignment. Visibility.Hidden keeps the field's
        /// layout space, unlike Collapsed.
        /// </summary>
        public Visibility TagHorizontalMarginVisibility
        {
            get
            {
                if (TagHorizontalAlignmentType.Center == TagHorizontalPosition.TagHorizontalAlignmentType)
                {
                    return Visibility.Hidden;
                }
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Hides the vertical margin field when the tag is vertically centred; top and bottom keep
        /// it visible.
        /// </summary>
        public Visibility TagVerticalMarginVisibility
        {
            get
            {
                if (TagVerticalAlignmentType.Center == TagVerticalPosition.TagVerticalAlignmentType)
                {
                    return Visibility.Hidden;
                }
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// The three vertical flags act as a radio group. Each getter reads the current alignment.
        /// A setter changes the alignment only when given true, then re-notifies all three flags so
        /// the other two show unchecked. Writing false changes nothing but the notifications.
        /// </summary>
        public bool IsVerticalTopChecked
        {
            get
            {
                if (TagVerticalAlignmentType.Top != TagVerticalPosition.TagVerticalAlignmentType)
                {
                    return false;
                }
                return true;
            }
            set
            {
                _isVerticalTopChecked = value;

                if (_isVerticalTopChecked)
                {
                    TagVerticalPosition.TagVerticalAlignmentType = TagVerticalAlignmentType.Top;
                }

                UpdateTagVertical();
            }
        }

        public bool IsVerticalCenterChecked
        {
            get
            {
                if (TagVerticalAlignmentType.Center != TagVerticalPosition.TagVerticalAlignmentType)
                {
                    return false;
                }
                return true;
            }
            set
            {
                _isVerticalCenterChecked = value;

                if (_isVerticalCenterChecked)
                {
                    TagVerticalPosition.TagVerticalAlignmentType = TagVerticalAlignmentType.Center;
                }

                UpdateTagVertical();
            }
        }

        public bool IsVerticalBottomChecked
        {
            get
            {
                _isVerticalBottomChecked 
                    = TagVerticalAlignmentType.Bottom == TagVerticalPosition.TagVerticalAlignmentType;
                return _isVerticalBottomChecked;
            }
            set
            {
                _isVerticalBottomChecked = value;

                if (_isVerticalBottomChecked)
                {
                    TagVerticalPosition.TagVerticalAlignmentType = TagVerticalAlignmentType.Bottom;
                }

                UpdateTagVertical();
            }
        }

        /// <summary>
        /// Same radio-group pattern as the vertical flags: writing true sets Left, and
        /// UpdateTagHorizontal re-notifies all three horizontal flags.
        /// </summary>
        public bool IsHorizontalLeftChecked
        {
            get
            {
                _isHorizontalLeftChecked 
                    = TagHorizontalPosition.TagHorizontalAlignmentType == TagHorizontalAlignmentType.Left;
                return _isHorizontalLeftChecked;
            }
            set
            {

                _isHorizontalLeftChecked = value;
                if (_isHorizontalLeftChecked)
                {
                    TagHorizontalPosition.TagHorizontalAlignmentType = TagHorizontalAlignmentType.Left;
                }

                UpdateTagHorizontal();
            }
        }

        public bool IsHorizontalCenterChecked
        {
            get
            {
                _isHorizontalCenterChecked 
                    = TagHorizontalAlignmentType.Center == TagHorizontalPosition.TagHorizontalAlignmentType;
                return _isHorizontalCenterChecked;
            }
            set
            {
                _isHorizontalCenterChecked = value;
                if (_isHorizontalCenterChecked)
                {
                    TagHorizontalPosition.TagHorizontalAlignmentType = TagHorizontalAlignmentType.Center;                    
                }

                UpdateTagHorizontal();
            }


        }
        public bool IsHorizontalRightChecked
        {
            get
            {
                _isHorizontalRightChecked 
                    = TagHorizontalAlignmentType.Right == TagHorizontalPosition.TagHorizontalAlignmentType;
                return _isHorizontalRightChecked;
            }
            set
            {
                _isHorizontalRightChecked = value;
                if (_isHorizontalRightChecked)
                {
                    TagHorizontalPosition.TagHorizontalAlignmentType = TagHorizontalAlignmentType.Right;                    
                }

                UpdateTagHorizontal();
            }
        }

        // tag content horizontal margin's name.[跨距|增量]
        public string TagHorizontalMarginName
        {
            get
            {
                switch (TagHorizontalPosition.TagHorizontalAlignmentType)
                {
                    case TagHorizontalAlignmentType.Left:
                        return StringParser.Parse("${res:FenviDor.Components.Parts.TagPropertyView.LeftMargin}");
                    case TagHorizontalAlignmentType.Right:
                        return StringParser.Parse("${res:FenviDor.Components.Parts.TagPropertyView.RightMargin}");
                    default:
                        return String.Empty;
                }
            }
        }

        /// <summary>
        /// Label for the vertical margin field: top or bottom margin text. For centred alignment it
        /// is an empty string.
        /// </summary>
        public string TagVerticalMarginName
        {
            get
            {
                switch (TagVerticalPosition.TagVerticalAlignmentType)
                {
                    case TagVerticalAlignmentType.Top:
                        return StringParser.Parse("${res:FenviDor.Components.Parts.TagPropertyView.TopMargin}");
                    case TagVerticalAlignmentType.Bottom:
                        return StringParser.Parse("${res:FenviDor.Components.Parts.TagPropertyView.BottomMargin}");
                    default:
                        return String.Empty;
                }
            }
        }

        //切换动作类型是否禁用
        private bool _switchActionIsEnabled = true;
        /// <summary>
        /// Set to false by Model_PropertyChanged when the switch type is a task button, and to true
        /// for any other type.
        /// </summary>
        public bool SwitchActionIsEnabled
        {
            get { return _switchActionIsEnabled; }
            set
            {
                _switchActionIsEnabled = value;
                NotifyOfPropertyChange(() => SwitchActionIsEnabled);
            }
        }

        #endregion

        #region Method


        /// <summary>
        /// Applies the same header choice that Model_PropertyChanged makes, at the moment the view
        /// is built. With source None, the header stays as the view defines it.
        /// </summary>
        protected override object CreateView()
        {
            _view = new SwitchChangeBitView();
            if (Model.SwitchChangeTextSourceUsingType == SwitchChangeTextSourceUsingType.TextLib)
            {
                this._view.ContentColumn.Header =
                    StringParser.Parse("${res:FenviDor.Components.Parts.SwitchChangePart.SwitchChange.LibContent}");
            }

            if (Model.SwitchChangeTextSourceUsingType == SwitchChangeTextSourceUsingType.Tag)
            {
                this._view.ContentColumn.Header =
                    StringParser.Parse("${res:FenviDor.Components.Parts.SwitchChangePart.SwitchChange.LableContent}");
            }

            return _view;
        }

        /// <summary>
        /// Ties the model subscription to the view's lifetime. It is attached on open and detached
        /// on close, so model changes made while the view is closed do not reach this handler.
        /// </summary>
        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            this.Model.PropertyChanged += Model_PropertyChanged;
        }


        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            this.Model.PropertyChanged -= Model_PropertyChanged;
        }

        /// <summary>
        /// Needs a non-zero language and a selected state. When per-state positions are allowed, it
        /// binds to the position objects of the selected state's entry for the current language,
        /// creating the state or entry if missing. Otherwise it binds to the model-wide positions.
        /// Either way, ResetPositionBindValue then refreshes the bound controls.
        /// </summary>
        private void RebindPosition()
        {
            if (Model.Language != 0 && SelectedStateInfo != null)
            {
                // 允许设置不同状态下的位置信息
                if (Model.IsAllowSettingDifferentPosition)
                {
                    var stateInfo = Model.SwitchChangeStateInfos.FirstOrDefault(c => c.Id == SelectedStateInfo.Id);
                    if (stateInfo != null)
                    {
                        var languageInfo = stateInfo.LanguageTextInfos.FirstOrDefault(c => c.LanguageSN == Model.Language);
                        if (languageInfo != null)
                        {
                            _tagHorizontalPosition = languageInfo.TagHorizontalPosition;
                            _tagVerticalPosition = languageInfo.TagVerticalPosition;
                        }
                        else
                        {
                            // The new entry gets only its LanguageSN. Its text and font keep
                            // whatever defaults AddNew gives them.
                            SwitchChangeLanguageTextInfo newSwitchLanguageTextInfo = stateInfo.LanguageTextInfos.AddNew();
                            newSwitchLanguageTextInfo.LanguageSN = Model.Language;
                            _tagHorizontalPosition = newSwitchLanguageTextInfo.TagHorizontalPosition;
                            _tagVerticalPosition = newSwitchLanguageTextInfo.TagVerticalPosition;
                        }

                    }
                    else
                    {
                        // The new state gets only the selected row's Id; its Index and Value are
                        // left unset.
                        var newSwitchStateInfo = this.Model.SwitchChangeStateInfos.AddNew();

                        newSwitchStateInfo.Id = SelectedStateInfo.Id;
                        SwitchChangeLanguageTextInfo newSwitchLanguageTextInfo = newSwitchStateInfo.LanguageTextInfos.AddNew();
                        newSwitchLanguageTextInfo.LanguageSN = Model.Language;
                        _tagHorizontalPosition = newSwitchLanguageTextInfo.TagHorizontalPosition;
                        _tagVerticalPosition = newSwitchLanguageTextInfo.TagVerticalPosition;

                    }
                }
                else
                {
                    _tagHorizontalPosition = Model.TagHorizontalPosition;
                    _tagVerticalPosition = Model.TagVerticalPosition;
                }
                ResetPositionBindValue();
            }
        }

        /// <summary>
        /// Saves the current alignments and margins, forces both alignments to Center and raises
        /// the dependent notifications, then restores the saved values and notifies again. Each
        /// bound flag is therefore re-read after two changes, even when the newly bound object
        /// holds the same alignment as the previous one.
        /// </summary>
        private void ResetPositionBindValue()
        {
            var tagHorizontalAlignmentTypeTemp = TagHorizontalPosition.TagHorizontalAlignmentType;
            var tagHorizontalMarginTemp = TagHorizontalPosition.Margin;
            var tagVerticalAlignmentTypeTemp = TagVerticalPosition.TagVerticalAlignmentType;
            var tagVerticalMarginTemp = TagVerticalPosition.Margin;

            TagHorizontalPosition.TagHorizontalAlignmentType = TagHorizontalAlignmentType.Center;
            TagVerticalPosition.TagVerticalAlignmentType = TagVerticalAlignmentType.Center;

            NotifyOfPropertyChange(() => IsTagUseTypeNone);
            UpdateTagVertical();
            UpdateTagHorizontal();

            TagHorizontalPosition.TagHorizontalAlignmentType = tagHorizontalAlignmentTypeTemp;
            TagHorizontalPosition.Margin = tagHorizontalMarginTemp;
            TagVerticalPosition.TagVerticalAlignmentType = tagVerticalAlignmentTypeTemp;
            TagVerticalPosition.Margin = tagVerticalMarginTemp;

            NotifyOfPropertyChange(() => IsTagUseTypeNone);
            UpdateTagVertical();
            UpdateTagHorizontal();

            // The position objects themselves may have been replaced by RebindPosition, so their
            // bindings are re-read last.
            NotifyOfPropertyChange(() => TagHorizontalPosition);
            NotifyOfPropertyChange(() => TagVerticalPosition);
        }

        /// <summary>
        /// Needs a language above 0 and a selected state. CurrentFontInfo becomes the font object
        /// of the selected state's entry for the current language. A missing state or entry is
        /// created with a centred clone of that language's project font. LanguageInfos.First
        /// requires Model.Language to be a project language serial; otherwise it throws
        /// InvalidOperationException.
        /// </summary>
        private void RebindFontInfo()
        {
            if (Model.Language > 0 && SelectedStateInfo != null)
            {
                var stateInfo = Model.SwitchChangeStateInfos.FirstOrDefault(c => c.Id == SelectedStateInfo.Id);
                if (stateInfo != null)
                {
                    var languageInfo = stateInfo.LanguageTextInfos.FirstOrDefault(c => c.LanguageSN == Model.Language);
                    if (languageInfo != null)
                    {
                        CurrentFontInfo = languageInfo.FontInfo;
                    }
                    else
                    {
                        SwitchChangeLanguageTextInfo newSwitchLanguageTextInfo = stateInfo.LanguageTextInfos.AddNew();
                        newSwitchLanguageTextInfo.LanguageSN = Model.Language;

                        // Looks up the project font for the language that the new entry was just
                        // given.
                        BindingLanguageInfo selectedItem = LanguageInfos.First(t => t.LanguageInfo.SN == newSwitchLanguageTextInfo.LanguageSN);
                        newSwitchLanguageTextInfo.FontInfo = selectedItem.LanguageInfo.FontInfo.Clone();
                        newSwitchLanguageTextInfo.FontInfo.Alignment = FontAlignment.Center;
                        CurrentFontInfo = newSwitchLanguageTextInfo.FontInfo;
                    }

                }
                else
                {
                    var newSwitchStateInfo = this.Model.SwitchChangeStateInfos.AddNew();

                    newSwitchStateInfo.Id = SelectedStateInfo.Id;

                    SwitchChangeLanguageTextInfo newSwitchLanguageTextInfo = newSwitchStateInfo.LanguageTextInfos.AddNew();
                    newSwitchLanguageTextInfo.LanguageSN = Model.Language;

                    BindingLanguageInfo selectedItem = LanguageInfos.First(t => t.LanguageInfo.SN == newSwitchLanguageTextInfo.LanguageSN);
                    newSwitchLanguageTextInfo.FontInfo = selectedItem.LanguageInfo.FontInfo.Clone();
                    newSwitchLanguageTextInfo.FontInfo.Alignment = FontAlignment.Center;

                    CurrentFontInfo = newSwitchLanguageTextInfo.FontInfo;
                }

                NotifyOfPropertyChange(() => CurrentFontInfo);
            }
        }

        /// <summary>
        /// Clears every row and CurrentText, then refills them from the active source. With
        /// TextLib, a row with Id 1 takes the text of library status SN 1 in the current language.
        /// With Tag, it takes the matching model state's entry. With None, or with TextLib and no
        /// selected item, nothing is cleared and the grid is only refreshed.
        /// </summary>
        private void ResetCurrentText()
        {
            switch (Model.SwitchChangeTextSourceUsingType)
            {
                case SwitchChangeTextSourceUsingType.TextLib:
                    {
                       if(SelectedTextItemInfo != null)
                        {
                            ClearCurrentText();

                            foreach (var stateInfo in StateInfos)
                            {
                                // Library statuses are matched to rows by status SN equal to the
                                // row Id, so a row with no status of that SN stays empty.
                                var textStatus = SelectedTextItemInfo.TextStatusInfos.FirstOrDefault(c => c.SN == stateInfo.Id);
                                if (textStatus != null)
                                {
                                    var languageText = textStatus.LanguageTextInfos.FirstOrDefault(c => c.LanguageSN == Model.Language);
                                    if (languageText != null)
                                    {
                                        stateInfo.Content = languageText.LanguageText;
                                        NotifyOfPropertyChange(() => StateInfos);
                                        // Only the selected row's text goes into CurrentText; this
                                        // reads SelectedStateInfo, which must not be null here.
                                        if (stateInfo.Id == SelectedStateInfo.Id)
                                        {
                                            CurrentText = languageText.LanguageText;
                                        }
                                        
                                    }
                                }                       
                            }

                            NotifyOfPropertyChange(() => CurrentText);
                        }

                        break;
                    }
                case SwitchChangeTextSourceUsingType.Tag:
                    {
                        ClearCurrentText();
                        foreach (var stateInfo in StateInfos)
                        {
                            var item = Model.SwitchChangeStateInfos.FirstOrDefault(c => c.Id == stateInfo.Id);
                            if (item != null)
                            {
                                var languageText = item.LanguageTextInfos.FirstOrDefault(c => c.LanguageSN == Model.Language);
                                if (languageText != null)
                                {
                                    stateInfo.Content = languageText.LanguageText;
                                    NotifyOfPropertyChange(() => StateInfos);
                                    if (stateInfo.Id == SelectedStateInfo.Id)
                                    {
                                        CurrentText = languageText.LanguageText;
                                        NotifyOfPropertyChange(() => CurrentText);
                                    }
                                    
                                }
                            }
                        }

                        break;
                    }
            }

            // Refresh runs for every source, so the grid picks up Content changes on the existing
            // row objects.
            SwitchChangeTableCollectionForShowView.Refresh();
        }

        /// <summary>
        /// Raises no notifications itself; ResetCurrentText notifies after the rows are refilled.
        /// </summary>
        private void ClearCurrentText()
        {
            CurrentText = string.Empty;
            foreach (var stateInfo in StateInfos)
            {
                stateInfo.Content = string.Empty;
            }
        }

        /// <summary>
        /// Re-notifies every vertical binding that derives from the alignment type: the three
        /// flags, the margin label and the margin visibility.
        /// </summary>
        private void UpdateTagVertical()
        {
            NotifyOfPropertyChange(() => IsVerticalBottomChecked);
            NotifyOfPropertyChange(() => IsVerticalCenterChecked);
            NotifyOfPropertyChange(() => IsVerticalTopChecked);

            NotifyOfPropertyChange(() => TagVerticalMarginName);
            NotifyOfPropertyChange(() => TagVerticalMarginVisibility);
        }

        /// <summary>
        /// Horizontal counterpart of UpdateTagVertical: the three flags, the margin label and the
        /// margin visibility.
        /// </summary>
        private void UpdateTagHorizontal()
        {
            NotifyOfPropertyChange(() => IsHorizontalLeftChecked);
            NotifyOfPropertyChange(() => IsHorizontalCenterChecked);
            NotifyOfPropertyChange(() => IsHorizontalRightChecked);

            NotifyOfPropertyChange(() => TagHorizontalMarginName);
            NotifyOfPropertyChange(() => TagHorizontalMarginVisibility);
        }


        //界面
        public System.ComponentModel.ICollectionView SwitchChangeTableCollectionForShowView
        {
            // CollectionViewSource.GetDefaultView returns the default view for StateInfos, which
            // the Refresh calls in this class re-sort and re-filter so row edits appear.
            get { return CollectionViewSource.GetDefaultView(StateInfos); }
        }

        /// <summary>
        /// Returns early when there are no rows or the index is negative. Otherwise it takes the
        /// row at the index, then binds font, then position, then text, all for the current
        /// language.
        /// </summary>
        public void SelectionChanged()
        {
            if (SelectedStateInfoIndex >= 0 && StateInfos != null && StateInfos.Count > 0)
            {
                SelectedStateInfo = StateInfos[SelectedStateInfoIndex];
            }
            else
            {
                return;
            }
            RebindFontInfo();
            RebindPosition();
            ResetCurrentText();
        }


        /// <summary>
        /// Writes CurrentText into the model only when the source is Tag and the language is above
        /// 0. It updates the selected state's entry or adds one. With no model state of the
        /// selected Id, it appends a state whose Id is the current state count; with two states,
        /// that gives Id 2 and Index "2". The grid is refreshed in every case.
        /// </summary>
        public void TextChanged()
        {
            string currentText = this.CurrentText;
            if (Model.Language > 0 && SwitchChangeTextSourceUsingType.Tag == Model.SwitchChangeTextSourceUsingType)
            {
                var item = Model.SwitchChangeStateInfos.FirstOrDefault(c => c.Id == SelectedStateInfo.Id);
                if (item != null)
                {
                    var languageInfo = item.LanguageTextInfos.FirstOrDefault(c => c.LanguageSN == Model.Language);

                    if (languageInfo != null)
                    {
                        languageInfo.LanguageText = currentText;
                    }
                    else
                    {
                        var newLanguage = item.LanguageTextInfos.AddNew();
                        newLanguage.LanguageSN = Model.Language;
                        newLanguage.LanguageText = currentText;
                    }
                }
                else
                {
                    int itemCount = Model.SwitchChangeStateInfos.Count;

                    var newItem = Model.SwitchChangeStateInfos.AddNew();
                    newItem.Id = itemCount;
                    newItem.Index = itemCount.ToString();
                    newItem.Value = itemCount.ToString();
                    var newLanguage = newItem.LanguageTextInfos.AddNew();
                    newLanguage.LanguageSN = Model.Language;
                    newLanguage.LanguageText = currentText;
                }

                // Mirrors the stored text into the selected row so the grid shows it without a
                // full ResetCurrentText.
                SelectedStateInfo.Content = currentText;
                CurrentText = currentText;
            }

            SwitchChangeTableCollectionForShowView.Refresh();
        }

        /// <summary>
        /// Opens the text-library dialog, pre-selected with the current item when the source is
        /// TextLib and an id is set. Afterwards, languages are resynced and text refreshed. If the
        /// user picks nothing, the previous index is kept if it is still in range, else the first
        /// item is used. A picked item is matched by Id. An empty library clears TextLibId and sets
        /// the index to -1.
        /// </summary>
        public void OpenTextLib()
        {
            // Taken before the dialog so the previous selection can be restored when the user
            // picks nothing.
            int cacheSelectedTextIndex = this._selectedTextItemIndex;
            var language = Model.Language;
            TextItemInfo selectedItem = null;

            //Get selection item directly from HMI text lib, Do not query HMI node in project explorer
            if (Model.SwitchChangeTextSourceUsingType == SwitchChangeTextSourceUsingType.TextLib && !Model.TextLibId.IsEmpty())
            {
                selectedItem = TextLibService.OpenTextLibAndReturnUserSelected(TextLibService.GetTextItemInfoById(Model.TextLibId));
            }
            else
            {
                selectedItem = TextLibService.OpenTextLibAndReturnUserSelected(null);
            }


            // The dialog may have changed project languages, so the language is raised to at least
            // 1 and the entries are resynced before text is refreshed.
            if (Model.Language < 1)
                Model.Language = 1;

            AdjustToLanguage();

            if (Model.SwitchChangeTextSourceUsingType == SwitchChangeTextSourceUsingType.TextLib)
            {
                ResetCurrentText();
            }


            NotifyOfPropertyChange(() => LanguageInfos);
            NotifyOfPropertyChange(() => TextItemInfos);
            if (TextItemInfos.Count > 0)
            {
                //if user select nothing, keep the previous selection or select the first one
                if (selectedItem == null)
                {
                    if (TextItemInfos != null && cacheSelectedTextIndex >= 0 && TextItemInfos.Count > cacheSelectedTextIndex)
                    {
                        this._selectedTextItemIndex = cacheSelectedTextIndex;
                        SelectedTextItemInfo = TextItemInfos[_selectedTextItemIndex];
                    }
                    else
                    {
                        this._selectedTextItemIndex = 0;
                        SelectedTextItemInfo = TextItemInfos.FirstOrDefault();
                    }
                }
                else
                {
                    // find the item in TextItemInfos with the same id as the selected item
                    for (int i = 0; i < TextItemInfos.Count(); i++)
                    {
                        if (selectedItem.Id == TextItemInfos[i].Id)
                        {
                            this._selectedTextItemIndex = i;
                            SelectedTextItemInfo = TextItemInfos[i];
                            break;
                        }
                    }
                }

                NotifyOfPropertyChange(() => SelectedTextItemIndex);
                
            }
            else
            {
                Model.TextLibId = Guid.Empty;
                this._selectedTextItemIndex = -1;
                NotifyOfPropertyChange(() => SelectedTextItemIndex);

            }
        }

        /// <summary>
        /// 2014.6.12
        /// 调整文本库事件
        /// </summary>
        public void AdjustTextLib()
        {
            int selectedTextItemIndex = this._selectedTextItemIndex;

            if (Model.Language < 1)
                Model.Language = 1;

            AdjustToLanguage();

            if (Model.SwitchChangeTextSourceUsingType == SwitchChangeTextSourceUsingType.TextLib)
            {
                ResetCurrentText();
            }
            //调用文本库后,列表变化 

            NotifyOfPropertyChange(() => LanguageInfos);
            NotifyOfPropertyChange(() => TextItemInfos);
            if (TextItemInfos != null)
            {
                _selectedTextItemIndex = selectedTextItemIndex > TextItemInfos.Count - 1 ? 0 : selectedTextItemIndex;
            }
            NotifyOfPropertyChange(() => SelectedTextItemIndex);
        }

        // 拷贝文本到同一语言的所有状态
        public void CopyTextToAllStatus()
        {
            if (Model.Language > 0)
            {
                foreach (var stateInfo in StateInfos)
                {
                    var info = Model.SwitchChangeStateInfos.FirstOrDefault(c => c.Id == stateInfo.Id);
                    if (null == info)
                    {
                        info = Model.SwitchChangeStateInfos.AddNew();
                        info.Id = stateInfo.Id;
                    }

                    var switchLanguageText = info.LanguageTextInfos.FirstOrDefault(c => c.LanguageSN == Model.Language);
                    if (switchLanguageText != null)
                    {
                        switchLanguageText.LanguageText = CurrentText;
                    }
                    else
                    {
                        var newSwitchLanguageText = info.LanguageTextInfos.AddNew();
                        newSwitchLanguageText.LanguageSN = Model.Language;
                        newSwitchLanguageText.LanguageText = CurrentText;
                    }

                }
            }
            ResetCurrentText();
        }

        // 拷贝文本到同一状态的所有语言
        public void CopyTextToAllLanguage()
        {
            if (Model.Language > 0 && SelectedStateInfo != null)
            {
                var info = Model.SwitchChangeStateInfos.FirstOrDefault(c => c.Id == SelectedStateInfo.Id);
                if (null == info)
                {
                    info = Model.SwitchChangeStateInfos.AddNew();
                    info.Id = SelectedStateInfo.Id;
                }

                foreach (var languageInfo in LanguageInfos)
                {
                    var switchLanguageText = info.LanguageTextInfos.FirstOrDefault(c => c.LanguageSN == languageInfo.LanguageInfo.SN);
                    if (switchLanguageText != null)
                    {
                        switchLanguageText.LanguageText = CurrentText;
                    }
                    else
                    {
                        var newSwitchLanguageText = info.LanguageTextInfos.AddNew();
                        newSwitchLanguageText.LanguageSN = languageInfo.LanguageInfo.SN;
                        newSwitchLanguageText.LanguageText = CurrentText;
                    }
                }
            }
        }

        // 拷贝文本到所有状态和语言
        public void CopyTextToAll()
        {
            // Copy text to other state and language
            foreach (var stateInfo in StateInfos)
            {
                var info = Model.SwitchChangeStateInfos.FirstOrDefault(c => c.Id == stateInfo.Id);
                if (null == info)
                {
                    info = Model.SwitchChangeStateInfos.AddNew();
                    info.Id = stateInfo.Id;
                }

                foreach (var languageInfo in LanguageInfos)
                {
                    var switchLanguageText = info.LanguageTextInfos.FirstOrDefault(c => c.LanguageSN == languageInfo.LanguageInfo.SN);
                    if (switchLanguageText != null)
                    {
                        switchLanguageText.LanguageText = CurrentText;
                    }
                    else
                    {
                        var newSwitchLanguageText = info.LanguageTextInfos.AddNew();
                        newSwitchLanguageText.LanguageSN = languageInfo.LanguageInfo.SN;
                        newSwitchLanguageText.LanguageText = CurrentText;
                    }
                }
            }

            ResetCurrentText();
        }

        // 拷贝字库设置到相同语言的所有状态
        public void CopyFontToAllStatus()
        {
            if (Model.Language > 0)
            {
                foreach (var stateInfo in StateInfos)
                {
                    var info = Model.SwitchChangeStateInfos.FirstOrDefault(c => c.Id == stateInfo.Id);
                    if (null == info)
                    {
                        info = Model.SwitchChangeStateInfos.AddNew();
                        info.Id = stateInfo.Id;
                    }

                    var switchLanguageFont = info.LanguageTextInfos.FirstOrDefault(c => c.LanguageSN == Model.Language);
                    if (switchLanguageFont != null)
                    {
                        switchLanguageFont.FontInfo = CurrentFontInfo.Clone();
                        
                    }
                    else
                    {
                        var newSwitchLanguageFont = info.LanguageTextInfos.AddNew();
                        newSwitchLanguageFont.LanguageSN = Model.Language;
                        newSwitchLanguageFont.FontInfo = CurrentFontInfo.Clone();
                    }
                }
            }
        }
        // 拷贝字库设置到相同状态的所有语言
        public void CopyFontToAllLanguage()
        {
            if (Model.Language > 0 && SelectedStateInfo != null)
            {
                var info = Model.SwitchChangeStateInfos.FirstOrDefault(c => c.Id == SelectedStateInfo.Id);
                if (null == info)
                {
                    info = Model.SwitchChangeStateInfos.AddNew();
                    info.Id = SelectedStateInfo.Id;
                }

                foreach (var languageInfo in LanguageInfos)
                {
                    var switchLanguageFont = info.LanguageTextInfos.FirstOrDefault(c => c.LanguageSN == languageInfo.LanguageInfo.SN);
                    if (switchLanguageFont != null)
                    {
                        switchLanguageFont.FontInfo = CurrentFontInfo.Clone();

                    }
                    else
                    {
                        var newSwitchLanguageFont = info.LanguageTextInfos.AddNew();
                        newSwitchLanguageFont.LanguageSN = languageInfo.LanguageInfo.SN;
                        newSwitchLanguageFont.FontInfo = CurrentFontInfo.Clone();
                    }
                }
            }
        }

        // 拷贝字库设置到所有语言和状态

        public void CopyFontToAll()
        {
            foreach (var stateInfo in StateInfos)
            {
                var info = Model.SwitchChangeStateInfos.FirstOrDefault(c => c.Id == stateInfo.Id);
                if (null == info)
                {
                    info = Model.SwitchChangeStateInfos.AddNew();
                    info.Id = stateInfo.Id;
                }

                foreach (var languageInfo in LanguageInfos)
                {
                    var switchLanguageFont = info.LanguageTextInfos.FirstOrDefault(c => c.LanguageSN == languageInfo.LanguageInfo.SN);
                    if (switchLanguageFont != null)
                    {
                        switchLanguageFont.FontInfo = CurrentFontInfo.Clone();
                    }
                    else
                    {
                        var newSwitchLanguageFont = info.LanguageTextInfos.AddNew();
                        newSwitchLanguageFont.LanguageSN = languageInfo.LanguageInfo.SN;
                        newSwitchLanguageFont.FontInfo = CurrentFontInfo.Clone();
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new library item with a fresh Guid: one status per model state, ordered by Id
        /// and numbered by that Id, holding only non-empty texts. Fonts and positions are not
        /// carried over. It opens the save dialog; when that returns true, it shows a message,
        /// refreshes the library list and resets the index to 0.
        /// </summary>
        public void SaveTagContentToTextLib()
        {
            TextItemInfo item = TextItemInfo.CreateAsChild();
            item.Id = Guid.NewGuid();

            foreach (var switchStateInfo in this.Model.SwitchChangeStateInfos.OrderBy(t => t.Id))
            {
                TextStatusInfo textStatusInfo = item.TextStatusInfos.AddNew();
                textStatusInfo.SN = switchStateInfo.Id;

                foreach (var switchLanguageTextInfo in switchStateInfo.LanguageTextInfos)
                {
                    if (!string.IsNullOrEmpty(switchLanguageTextInfo.LanguageText))
                    {
                        LanguageTextInfo languageTextInfo = textStatusInfo.LanguageTextInfos.AddNew();
                        languageTextInfo.LanguageSN = switchLanguageTextInfo.LanguageSN;
                        languageTextInfo.LanguageText = switchLanguageTextInfo.LanguageText;
                    }
                }

            }

            // The window manager is resolved from the Caliburn.Micro IoC container and shows the
            // save dialog modally.
            IWindowManager windowManager = IoC.Get<IWindowManager>();
            var viewModel = new TitleSettingSaveToTextLibViewModel(Models.HMI.TitleSettingSaveToTextLibInfo.CreateAsChild());
            viewModel.TextItemInfo = item;
            if (windowManager.ShowDialog(viewModel) == true)
            {
                MessageService.Show(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchChange. SaveSuccess}")
                                 , StringParser.Parse("${res:FenviDor.Components.Parts.SwitchChange.SystemTip}"));
                this.NotifyOfPropertyChange(() => TextItemInfos);
                this._selectedTextItemIndex = 0;
                this.NotifyOfPropertyChange(() => SelectedTextItemIndex);
            }
        }

        #endregion

        /// <summary>
        /// 获取或设置帮助上下文索引。
        /// </summary>
        /// <value>
        /// 帮助上下文索引。
        /// </value>
        public string HelpContextKey
        {
            // Fixed key that the help system uses to find this part's settings page.
            get
            {
                return "BitToggleButtonSettings";
            }
        }
    }
}
