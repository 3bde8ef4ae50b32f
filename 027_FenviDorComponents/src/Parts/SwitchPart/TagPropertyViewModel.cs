/*
 * Edits the label of a switch part, meaning the text, font and position shown for each indicator
 * state in each project language, and stores them in a TagPropertyInfo model. The model holds one
 * TagStateInfo per state Id, and each of those holds TagLanguageTextInfo entries keyed by
 * LanguageSN. The state list comes from the parent switch's indicator property, and the selected
 * state is shared with the conductor's IndicatorVM. Changing the state, the language or the text
 * source (None, Tag or TextLib) re-runs RebindFontInfo, RebindPosition and ResetCurrentText, which
 * look up, and often create, the matching model entries. Event subscriptions are made in
 * OnViewOpened and CreateView, routed through ReceiveWeakEvent, and mostly removed again in
 * OnViewClosed.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Torvoto.Core;
using Torvoto.Obdetor.Commons;
using Torvoto.Obdetor.Commons.Collections;
using Torvoto.Obdetor.Commons.Windows;
using Torvoto.Obdetor.Commons.Windows.Commands;
using Torvoto.Presentation.Services;
using Torvoto.Services;
using FenviDor.HMI;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Font;
using FenviDor.Models.HMI;
using FenviDor.Project;
using FenviDor.View;
using Reversible;
using StringParser = ICSharpCode.Core.StringParser;

namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// Screen over a TagPropertyInfo model that also handles the source-type message it publishes
    /// and receives weak events from the indicator view model, the state and language collections
    /// and the view's text box.
    /// </summary>
    public class TagPropertyViewModel :
        ScreenBase<TagPropertyInfo>,
        IHandle<TagTextSourceUsingTypeChangedMessage>,
        IWeakEventListener
    {
        #region Fields

        /// <summary>
        /// Used only to turn each project LanguageInfo into the display name shown in
        /// LanguageInfos.
        /// </summary>
        private readonly LanguageColumnHelper _languageColumnHelper = new LanguageColumnHelper();
        /// <summary>
        /// Fallback that StateInfos returns when the parent is not an ISwitchInfo with an indicator
        /// property; this class never adds items to it, so loops over StateInfos in that case do
        /// nothing.
        /// </summary>
        private readonly StateInfoCollection _stateInfoCollection = StateInfoCollection.CreateAsChild();
        /// <summary>
        /// Source of IndicatorVM, whose SelectedStateInfo is the state selection this view model
        /// reads and writes, and of the view switch used by ActivateLabelTab.
        /// </summary>
        private readonly IIndicatorAndTagConductor conductorVM;
        /// <summary>
        /// Optional view passed to the constructor; when it is null, CreateView builds a
        /// TagPropertyView instead.
        /// </summary>
        private readonly ITagPropertyViewNew _view;
        /// <summary>
        /// Position objects currently bound to the view. RebindPosition points them at either the
        /// model-wide positions or the positions of one state and language entry, depending on
        /// IsAllowSettingDifferentPosition.
        /// </summary>
        private TagHorizontalPositionInfo _tagHorizontalPosition;
        private TagVerticalPositionInfo _tagVerticalPosition;

        #endregion

        #region Properties

        /// <summary>
        /// 水平位置信息
        /// </summary>
        public TagHorizontalPositionInfo TagHorizontalPosition
        {
            // Falls back lazily to the model-wide position, so the property is usable before any
            // state or language has been bound.
            get
            {
                if (_tagHorizontalPosition == null)
                {
                    _tagHorizontalPosition = Model.TagHorizontalPosition;
                }
                return _tagHorizontalPosition;
            }
        }
        /// <summary>
        /// 垂直位置信息
        /// </summary>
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
        /// A centered label has no left or right margin, so the margin editor is hidden (it keeps
        /// its layout space) for Center and shown for Left and Right.
        /// </summary>
        public Visibility TagHorizontalMarginVisibility
        {
            get
            {
                if (TagHorizontalAlignmentType.Center == TagHorizontalPosition.TagHorizontalAlignmentType)
                    return Visibility.Hidden;
                return Visibility.Visible;
            }
        }
        /// <summary>
        /// Same rule as the horizontal case: Center hides the vertical margin editor, while Top and
        /// Bottom show it.
        /// </summary>
        public Visibility TagVerticalMarginVisibility
        {
            get
            {
                if (TagVerticalAlignmentType.Center == TagVerticalPosition.TagVerticalAlignmentType)
                    return Visibility.Hidden;
                return Visibility.Visible;
            }
        }

            /// <summary>
            /// The getter below recomputes this flag from the current vertical alignment on every
            /// read, so the bound radio button follows the model. The setter only stores the value
            /// in the field; alignment is changed through VerticalTop, VerticalCenter and
            /// VerticalBottom.
            /// </summary>
            private bool _isVerticalTopChecked;
    public bool IsVerticalTopChecked
    {
        get
        {
            _isVerticalTopChecked = TagVerticalPosition.TagVerticalAlignmentType == FenviDor.Hmi.Components.Parts.SwitchPart.TagVerticalAlignmentType.Top;
            return _isVerticalTopChecked;
        }
        set
        {
            _isVerticalTopChecked = value;
        }
    }

    private bool _isVerticalCenterChecked;
    public bool IsVerticalCenterChecked
    {
        get
        {
            _isVerticalCenterChecked = TagVerticalAlignmentType.Center == TagVerticalPosition.TagVerticalAlignmentType;
            return _isVerticalCenterChecked;
        }
        set
        {
            _isVerticalCenterChecked = value;
        }
    }

    private bool _isVerticalBottomChecked;
    public bool IsVerticalBottomChecked
    {
        get
        {
            _isVerticalBottomChecked = TagVerticalAlignmentType.Bottom == TagVerticalPosition.TagVerticalAlignmentType;
            return _isVerticalBottomChecked;
        }
        set
        {
            _isVerticalBottomChecked = value;
        }
    }

    /// <summary>
    /// Like the vertical flags, each horizontal flag is recomputed from TagHorizontalAlignmentType
    /// on read; HorizontalLeft, HorizontalCenter and HorizontalRight change the alignment and raise
    /// these properties.
    /// </summary>
    private bool _isHorizontalLeftChecked;
    public bool IsHorizontalLeftChecked
    {
        get
        {
            _isHorizontalLeftChecked = (TagHorizontalPosition.TagHorizontalAlignmentType == TagHorizontalAlignmentType.Left ? true : false);
            return _isHorizontalLeftChecked;
        }
        set
        {
            _isHorizontalLeftChecked = value;
        }
    }

    private bool _isHorizontalCenterChecked;
    public bool IsHorizontalCenterChecked
    {
        get
        {
            _isHorizontalCenterChecked = (TagHorizontalAlignmentType.Center == TagHorizontalPosition.TagHorizontalAlignmentType ? true : false);
            return _isHorizontalCenterChecked;
        }
        set
        {
            _isHorizontalCenterChecked = value;
        }
    }

    private bool _isHorizontalRightChecked;
    public bool IsHorizontalRightChecked
    {
        get
        {
            _isHorizontalRightChecked = (TagHorizontalAlignmentType.Right == TagHorizontalPosition.TagHorizontalAlignmentType ? true : false);
            return _isHorizontalRightChecked;
        }
        set
        {
            _isHorizontalRightChecked = value;
        }
    }
        /// <summary>
        /// Localized caption for the margin editor: the left-margin text for Left, the right-margin
        /// text for Right, and an empty string for Center or any other value.
        /// </summary>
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
                        return string.Empty;
                }
            }
        }
        /// <summary>
        /// Vertical counterpart of TagHorizontalMarginName: Top and Bottom get their own localized
        /// caption, and Center gets an empty string.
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
                        return string.Empty;
                }
            }
        }
        /// <summary>
        /// 数据源类型是否为无。
        /// </summary>
        public bool IsTagUseTypeNone
        {
            // Returns false when the text source is None and true for every other source, such as
            // Tag or TextLib; ResetPositionBindValue raises it whenever positions are rebound.
            get
            {
                if (TagTextSourceUsingType.None == Model.TagTextSourceUsingType)
                    return false;
                return true;
            }
        }

        #region LanguageInfos

        /// <summary>
        /// 语言集合。
        /// </summary>
        public List<BindingLanguageInfo> LanguageInfos
        {
            // Builds a new list on every read from the current project's language configuration,
            // so the result is never null but may be empty. Callers such as SelectedLanguageId and
            // the copy methods enumerate the project languages again each time they read it.
            get
            {
                var list = new List<BindingLanguageInfo>();

                foreach (var i in FsProjectService.CurrentProject.HMIConfigInfo.LanguageConfigInfo.LanguageInfos)
                {
                    var localformat = new BindingLanguageInfo
                        {
                            Name = _languageColumnHelper.GetLanguageName(i),
                            LanguageInfo = i
                        };
                    // The project's own LanguageInfo font is left as it is. Fonts cloned from it
                    // are centered in BindingLanguageInfoFontClone.
                    list.Add(localformat);
                }

                return list;
            }
        }

        #endregion

        #region TextItemInfo

        public TextItemInfoCollection TextItemInfos
        {
            get
            {
                // Fetched from the application service on every read with no caching; OpenTextLib
                // and SaveTagContentToTextLib raise this property so the view reads the library
                // again.
                return AppService.Invoke<TextItemInfoCollection>("HMI.GetTextItemInfos");
            }
        }

        #endregion

        #region StateInfoSelectedIndex

        private int _stateInfoSelectedIndex;

        /// <summary>
        /// Plain index with no change notification of its own; OnModelPropertyChanged resets it
        /// from -1 to 0 and raises it.
        /// </summary>
        public int StateInfoSelectedIndex
        {
            get
            {
                return _stateInfoSelectedIndex;
            }
            set
            {
                _stateInfoSelectedIndex = value;
            }
        }

        #endregion

        #region StateInfos

        /// <summary>
        /// Chooses the state list: when the parent switch has an indicator property, the current
        /// indicator states are used if UseIndicator is set and the bit states otherwise. With no
        /// such parent, the empty local collection is returned. The collection returned can change
        /// when the indicator's RegisterControlType changes, which is why that property's changing
        /// and changed handlers move the collection listener.
        /// </summary>
        public StateInfoCollection StateInfos
        {
            get
            {
                var switchInfo = Model.Parent as ISwitchInfo;
                if (switchInfo != null && switchInfo.IndicatorProperty != null)
                {
                    if (switchInfo.IndicatorProperty.UseIndicator)
                    {
                        return switchInfo.IndicatorProperty.CurrentCollection;
                    }

                    return switchInfo.IndicatorProperty.BitStateCollection;
                }
                return _stateInfoCollection;
            }

        }
        #endregion
        #region CurrentText

        /// <summary>
        /// Text of the selected state in the selected language. ResetCurrentText and the text-box
        /// handler fill it, and the CopyText methods read it. It raises no notification itself, so
        /// writers call NotifyOfPropertyChange.
        /// </summary>
        public string CurrentText { get; set; }

        #endregion

        #region CurrentFontInfo

        private FontInfo _fontInfo;
        /// <summary>
        /// Lazily starts as a centered child FontInfo until RebindFontInfo assigns the FontInfo of
        /// the selected state and language entry. The CopyFont methods give each target a Clone()
        /// of this value.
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

        #endregion

        #region TagContentSelectedIndex

        private int _selectedTextItemIndex;

        /// <summary>
        /// Set to -1 by OpenTextLib when the text library is empty, which leaves the library
        /// selector with no selected item.
        /// </summary>
        public int SelectedTextItemIndex
        {
            get
            {
                return _selectedTextItemIndex;
            }
            set
            {
                _selectedTextItemIndex = value;
            }
        }

        #endregion

        #region SelectedTextLibItem

        /// <summary>
        /// Looks up the library item whose Id equals SelectedTextLibId and returns null when none
        /// matches, for example after the library item was deleted.
        /// </summary>
        public TextItemInfo SelectedTextLibItem
        {
            get
            {
                return TextItemInfos.FirstOrDefault(x =>
                {
                    return x.Id == SelectedTextLibId;
                });
            }
        }

        #endregion

        #region SelectedTextLibId

        /// <summary>
        /// 选中文本库id。
        /// </summary>
        private Guid selectedTextLibId;

        /// <summary>
        /// 选中文本库id。
        /// </summary>
        public Guid SelectedTextLibId
        {
            // Reads Model.TextLibId and stores it in the field on the way, so the field tracks the
            // model on every read.
            get
            {
                return selectedTextLibId = Model.TextLibId;
            }
            // Writes the model, reloads the displayed texts from the new library item, then raises
            // SelectedTextLibItem with _internalSetSelectedTextLibId set. While the flag is set,
            // any call to OnTextLibSelectionChanged made during that notification returns at once
            // instead of writing the model and reloading a second time.
            set
            {
                Model.TextLibId = selectedTextLibId = value;
                ResetCurrentText();
                NotifyOfPropertyChange(() => SelectedTextLibId);
                _internalSetSelectedTextLibId = true;
                NotifyOfPropertyChange(() => SelectedTextLibItem);  //显示选中的文本库名
                _internalSetSelectedTextLibId = false;
            }
        }
        private bool _internalSetSelectedTextLibId;

        /// <summary>
        /// SelectionChanged执行。
        /// </summary>
        /// <param name="selectedValue"></param>
        public void OnTextLibSelectionChanged(TextItemInfo selectedValue)
        {
            // Ignores selection changes caused by the SelectedTextLibId setter itself.
            if (_internalSetSelectedTextLibId)
            {
                return;
            }

            // A null selection, for example while the item list is being replaced, leaves
            // Model.TextLibId unchanged.
            if (selectedValue != null)
            {
                Model.TextLibId = selectedValue.Id;
                ResetCurrentText();
                NotifyOfPropertyChange(() => SelectedTextLibId);
                NotifyOfPropertyChange(() => SelectedTextLibItem);  //显示选中的文本库名
            }
        }

        #endregion

        #region SelectedStateInfo

        /// <summary>
        /// Shared with the indicator view model, so selecting a state here also selects it there.
        /// The getter returns null when the conductor has no IndicatorVM; the setter requires
        /// IndicatorVM to be non-null.
        /// </summary>
        public StateInfo SelectedStateInfo
        {
            get
            {
                if (conductorVM.IndicatorVM == null)
                {
                    return null;
                }
                return conductorVM.IndicatorVM.SelectedStateInfo;
            }
            // The selection is written first because RebindFontInfo, RebindPosition and
            // ResetCurrentText all key on SelectedStateInfo. Font and position are bound before
            // the text so that the entry those steps create already exists when the text is
            // loaded.
            set
            {
                conductorVM.IndicatorVM.SelectedStateInfo = value;
                RebindFontInfo();
                RebindPosition();
                ResetCurrentText();
                this.NotifyOfPropertyChange(() => SelectedStateInfo);
            }
        }

        #endregion

        #region StateClickedCommand

        private ICommand stateClickedCommand;

        /// <summary>
        /// Created on first use; it can always execute and hands the clicked state to
        /// ActivateLabelTab, which switches the conductor to the indicator view for that state.
        /// </summary>
        public ICommand StateClickedCommand
        {
            get
            {
                return stateClickedCommand ?? (stateClickedCommand = new DelegateCommand<StateInfo>(x =>
                    {
                        ActivateLabelTab(x);

                    }, x =>
                    {
                        return true;
                    }));
            }
        }

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Stores the collaborators and the model only. No events are subscribed here; that happens
        /// in OnViewOpened and CreateView.
        /// </summary>
        public TagPropertyViewModel(TagPropertyInfo model, IIndicatorAndTagConductor conductorVM, ITagPropertyViewNew view = null)
        {
            this.conductorVM = conductorVM;
            this._view = view;
            this.DisplayName = FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.Components.Part.TagProperty}");
            Model = model;
        }

        #endregion

        #region ConductorVM Event Handler

        /// <summary>
        /// IndicatorPropertyViewModelPropertyChanged Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnIndicatorVMPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts when the state selection changes in the indicator view model, for example
            // from a click there. It refreshes this view's SelectedStateInfo binding and rebinds
            // font, position and text in the same order as the setter.
            if (e.PropertyName == "SelectedStateInfo")
            {
                NotifyOfPropertyChange(() => SelectedStateInfo);
                RebindFontInfo();
                RebindPosition();
                ResetCurrentText();
            }
        }
        /// <summary>
        /// IndicatorPropertyModelPropertyChanging Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnIndicatorModelPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            // Before the indicator's RegisterControlType changes, the collection listener is
            // detached from the state collection StateInfos returns now.
            // OnIndicatorModelPropertyChanged then attaches it to the collection returned after
            // the change.
            if (e.PropertyName == "RegisterControlType")
            {
                var model = StateInfos;
                CollectionChangedEventManager.RemoveListener(model, this);

                // Only the first error-state item is considered when removing the property
                // listener.
                var item = model.FirstOrDefault(x => x.IsErrorState);
                if (item != null)
                {
                    PropertyChangedEventManager.RemoveListener(item, this, string.Empty);
                }
            }
        }
        /// <summary>
        /// IndicatorPropertyModelPropertyChanged Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnIndicatorModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // After RegisterControlType changes, StateInfos may return a different collection, so
            // the listener is attached to it and the model's tag states are synchronized with the
            // new state Ids.
            if (e.PropertyName == "RegisterControlType")
            {
                CollectionChangedEventManager.AddListener(StateInfos, this);
                UpdateTagStateCollection();
            }
            // A changed StateCount means states were added or removed, so the model's tag states
            // are synchronized again.
            if (e.PropertyName == "StateCount")
            {
                UpdateTagStateCollection();
            }
        }
        #endregion

        #region event handling

        /// <summary>
        /// If the TagTextSourceUsingType is change, only fire and forget.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Handles a change of the text source. A source other than None needs at least one
            // project language, or the type is set back to None and a message is shown. A TextLib
            // source with an empty library shows a message and then opens the library through
            // OpenTextLib.
            if (e.PropertyName == "TagTextSourceUsingType")
            {
                if (TagTextSourceUsingType.None != Model.TagTextSourceUsingType)
                {
                    if (LanguageInfos == null ||
                         LanguageInfos.Count() == 0)
                    {
                        Model.TagTextSourceUsingType = TagTextSourceUsingType.None;
                        MessageService.Show(StringParser.Parse("${res:FenviDor.Components.Parts.TagPropertyView.LanguageDataIsNull}"),
                          StringParser.Parse("${res:FenviDor.Components.Parts.TagPropertyView.SystemInfo}"));
                    }
                    else if (Model.TagTextSourceUsingType == TagTextSourceUsingType.TextLib)
                    {
                        // OpenTextLib then binds the item the user picked, or the first item, or
                        // clears TextLibId when the library is still empty.
                        if (TextItemInfos == null ||
                         TextItemInfos.Count() == 0)
                        {
                            MessageService.Show(StringParser.Parse("${res:FenviDor.Components.Parts.TagPropertyView.TextLibDataIsNull}"),
                          StringParser.Parse("${res:FenviDor.Components.Parts.TagPropertyView.SystemInfo}"));
                            //如果数据源选择了文本库且文本库中没数据，则打开文本库让用户输入文本。
                            OpenTextLib();
                        }
                    }
                }

                // For any new source type the displayed texts and position bindings are reloaded.
                // The published message is the one Handle in this class receives to relabel the
                // content column as library or tag content.
                ResetCurrentText();
                ResetPositionBindValue();
                this.EventAggregator.Publish(new TagTextSourceUsingTypeChangedMessage()
                {
                    Type = Model.TagTextSourceUsingType
                });
            }
            // Switches the bound position objects between the model-wide positions and the
            // per-state, per-language positions.
            if (e.PropertyName == "IsAllowSettingDifferentPosition")
            {
                RebindPosition();
            }

            // Runs for every model property change, not only the ones handled above: a state
            // selection index of -1 is put back to 0 and raised.
            if (-1 == this._stateInfoSelectedIndex)
            {
                this._stateInfoSelectedIndex = 0;
                NotifyOfPropertyChange(() => StateInfoSelectedIndex);
            }

            // An empty property name is taken as a change of all properties. When the label is
            // language independent, SelectedLanguageId is set to 1, and the setter then rebinds
            // font, position and text for that language SN.
            if (e.PropertyName == @TagPropertyInfo.IsLanguageIndependentProperty.Name ||
                e.PropertyName == string.Empty)
            {
                if (Model.IsLanguageIndependent)
                {
                    SelectedLanguageId = 1;
                }
            }
        }
        #endregion

        #region Create

        /// <summary>
        /// Uses the injected view when there is one. It then registers this object as a weak
        /// TextChanged listener on the view's TextBox, so every keystroke reaches
        /// textBox1_TextChanged through ReceiveWeakEvent.
        /// </summary>
        protected override object CreateView()
        {
            ITagPropertyViewNew v;
            if (_view != null)
                v = _view;
            else
                v = new TagPropertyView();

            TextChangedWeakEventManager.AddListener(v.TextBox, this);

            return v;
        }

        #endregion

        #region Activate/Deactivate/Close

        /// <summary>
        /// Keeps the conductor's current state selection or, when there is none, takes the first
        /// state. Assigning through the SelectedStateInfo setter rebinds font, position and text.
        /// With no states, si is null and the rebind steps skip their work. This step reads
        /// conductorVM.IndicatorVM without a null check.
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();
            var si = conductorVM.IndicatorVM.SelectedStateInfo;
            if (si == null)
            {
                si = StateInfos.FirstOrDefault();
            }
            NotifyOfPropertyChange(() => StateInfos);
            SelectedStateInfo = si;
        }
        /// <summary>
        /// Subscribes strongly to the model's PropertyChanged, which OnViewClosed removes again. It
        /// adds weak listeners on the indicator view model, the state collection and the project's
        /// language collection, then synchronizes the model's tag states with the current states.
        /// </summary>
        protected override void OnViewOpened()
        {
            base.OnViewOpened();

            this.Model.PropertyChanged += OnModelPropertyChanged;
            if (this.conductorVM.IndicatorVM != null)
            {
                // An empty property name makes PropertyChangedEventManager deliver changes of
                // every property, and OnIndicatorVMPropertyChanged filters them by name.
                PropertyChangedEventManager.AddListener(this.conductorVM.IndicatorVM, this, string.Empty);
            }
            CollectionChangedEventManager.AddListener(StateInfos, this);
            CollectionChangedEventManager.AddListener(FsProjectService.CurrentProject.HMIConfigInfo.LanguageConfigInfo.LanguageInfos, this);
            UpdateTagStateCollection();
        }

        /// <summary>
        /// Undoes the subscriptions made in OnViewOpened. StateInfos is read again here, so the
        /// listener is removed from whichever collection it returns at close time.
        /// </summary>
        protected override void OnViewClosed()
        {
            base.OnViewClosed();

            PropertyChangedEventManager.RemoveListener(this.conductorVM.IndicatorVM, this, string.Empty);
            this.Model.PropertyChanged -= OnModelPropertyChanged;

            var stateInfos = StateInfos;
            if (stateInfos != null)
            {
                CollectionChangedEventManager.RemoveListener(stateInfos, this);
            }

            CollectionChangedEventManager.RemoveListener(FsProjectService.CurrentProject.HMIConfigInfo.LanguageConfigInfo.LanguageInfos, this);
        }
        #endregion
        #region CollectionChanged Event Handler

        /// <summary>
        /// LanguageInfos 集合改变事件处理方法。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LanguageInfosCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Keeps the tag texts in line with the project's languages. An added language needs
            // nothing, because entries are created on demand. A removed or replaced language has
            // all its entries, matched by SN, deleted from every tag state. A Reset deletes every
            // language entry of every tag state.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    break;
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Replace:
                    // For Replace, OldItems holds the replaced languages, so their entries are
                    // removed by SN. An incoming language that keeps the same SN therefore starts
                    // with no texts.
                    foreach (var oldItem in e.OldItems)
                    {
                        var item = oldItem as LanguageInfo;
                        if (item != null)
                        {
                            foreach (var tagStateInfo in Model.TagStateInfos)
                            {
                                // ToList takes a snapshot so that removing entries does not change
                                // the sequence being enumerated.
                                foreach (var tagLanguageTextInfo in tagStateInfo.LanguageTextInfos
                                    .Where(t => t.LanguageSN == item.SN)
                                    .ToList())
                                {
                                    tagStateInfo.LanguageTextInfos.Remove(tagLanguageTextInfo);
                                }
                            }
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    foreach (var tagStateInfo in Model.TagStateInfos)
                    {
                        // Snapshot again, because every entry is removed from the same collection
                        // the loop would otherwise be reading.
                        foreach (var tagLanguageTextInfo in tagStateInfo.LanguageTextInfos.ToList())
                        {
                            tagStateInfo.LanguageTextInfos.Remove(tagLanguageTextInfo);
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// StateInfos 集合改变事件处理方法。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnStateInfosCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any add, remove, move, replace or reset of the states leads to the same full
            // synchronization.
            UpdateTagStateCollection();
        }

        /// <summary>
        /// Makes Model.TagStateInfos follow the current states. Normal entries whose Id matches no
        /// normal state are removed; for example, states 0,1,2 and entries 0,1,2,3 leave entries
        /// 0,1,2. The error entry is kept but re-synchronized separately below. UpdateTagStates
        /// then creates entries for states that have none.
        /// </summary>
        private void UpdateTagStateCollection()
        {
            Model.TagStateInfos.RemoveAll(x => !x.IsErrorState &&
                StateInfos.Where(s => !s.IsErrorState).All(s => s.Id != x.Id));
            TagStateInfo tagErrorInfo =
                Model.TagStateInfos.FirstOrDefault(x => x.IsErrorState);

            if (tagErrorInfo != null)
            {
                // Removes the error entry when no state is an error state any more; otherwise it
                // copies the error state's current Id onto the entry.
                StateInfo stateInfo = StateInfos.FirstOrDefault(x => x.IsErrorState);
                if (null == stateInfo)
                {
                    // 已经没有错误状态的初始化值，删除原来的TagStateInfo
                    Model.TagStateInfos.Remove(tagErrorInfo);
                }
                else
                {
                    tagErrorInfo.Id = stateInfo.Id; // 错误状态Id可能发生了改变，做个同步
                }
            }

            UpdateTagStates();
        }
        #endregion

        #region Textbox Content
        private int selectedLanguageId;

        /// <summary>
        /// A field value of 0 means no language chosen yet. The getter then reports the first
        /// project language's SN, or 0 when the project has no languages. For example, with
        /// languages SN 3 and 5 and the field at 0, it returns 3. Every edit method that checks for
        /// a non-zero value does nothing while this is 0.
        /// </summary>
        public int SelectedLanguageId
        {
            get
            {
                if (selectedLanguageId == 0 &&
                    LanguageInfos != null)
                {
                    return LanguageInfos.Select(x => x.LanguageInfo.SN).FirstOrDefault();
                }

                return selectedLanguageId;
            }
            // Font and position are rebound before the text, matching the SelectedStateInfo
            // setter, so the entry for the new language exists before its text is loaded.
            set
            {
                selectedLanguageId = value;
                RebindFontInfo();
                RebindPosition();
                ResetCurrentText();
                NotifyOfPropertyChange(() => SelectedLanguageId);
            }
        }

        #endregion

        #region Texbox Event handling
        /// <summary>
        /// Set by ResetCurrentText while it rewrites CurrentText and the state contents, so that
        /// programmatic text changes are not written back into the model as if the user had typed
        /// them.
        /// </summary>
        private bool doNotHandleTextChanged;
        /// <summary>
        /// Writes typed text into the model, but only for the Tag source with a language and a
        /// state selected. It updates the entry for that state and language or creates it. The
        /// language font is cloned into the new entry only when the whole state entry is new; a
        /// language entry added to an existing state keeps the font AddNew gave it.
        /// </summary>
        private void textBox1_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (doNotHandleTextChanged)
            {
                return;
            }
            var tbValue = ((TextBox)sender).Text;
            if (SelectedLanguageId != 0 && SelectedStateInfo != null && Model.TagTextSourceUsingType == TagTextSourceUsingType.Tag)
            {
                var tagStateInfo = Model.TagStateInfos.FirstOrDefault(c => c.Id == SelectedStateInfo.Id);
                //check if the tagStateInfo is existed,if not,add one with languageinfo.
                if (null != tagStateInfo)
                {
                    // The error flag is copied from the state on every keystroke, so an existing
                    // entry keeps in step with its state.
                    tagStateInfo.IsErrorState = SelectedStateInfo.IsErrorState;
                    var tagLanguageTextInfo = tagStateInfo.LanguageTextInfos.
                                                FirstOrDefault(c => c.LanguageSN == SelectedLanguageId);
                    //check if have a datamodel with select language info
                    if (tagLanguageTextInfo != null)
                    {
                        tagLanguageTextInfo.LanguageText = tbValue;
                    }
                    else
                    {
                        var newTagLanguageTextInfo = tagStateInfo.LanguageTextInfos.AddNew();
                        newTagLanguageTextInfo.LanguageSN = SelectedLanguageId;
                        newTagLanguageTextInfo.LanguageText = tbValue;
                    }
                }
                else
                {
                    var newTagStateInfo = Model.TagStateInfos.AddNew();
                    newTagStateInfo.IsErrorState = SelectedStateInfo.IsErrorState;
                    newTagStateInfo.Id = SelectedStateInfo.Id;
                    var newTagLanguageTextInfo = newTagStateInfo.LanguageTextInfos.AddNew();
                    newTagLanguageTextInfo.LanguageSN = SelectedLanguageId;
                    var langInfo = LanguageInfos.FirstOrDefault(x => x.LanguageInfo.SN == SelectedLanguageId);
                    BindingLanguageInfoFontClone(newTagLanguageTextInfo, langInfo);
                    newTagLanguageTextInfo.LanguageText = tbValue;
                }
                //textbox radio button
                SelectedStateInfo.Content = tbValue;
                CurrentText = tbValue;
            }
        }
        #endregion

        #region 相对按钮控制方法（void HorizontalXXX() and void VerticalXXX()）
        /// <summary>
        /// Does nothing when Left is already set. Otherwise it switches the alignment, raises the
        /// caption, visibility and radio-button properties, and resets the margin to 0, so a margin
        /// measured from the other side is not carried over.
        /// </summary>
        public void HorizontalLeft()
        {
            if (TagHorizontalPosition.TagHorizontalAlignmentType != TagHorizontalAlignmentType.Left)
            {
                TagHorizontalPosition.TagHorizontalAlignmentType = TagHorizontalAlignmentType.Left;
                NotifyOfPropertyChange(() => TagHorizontalMarginName);
                NotifyOfPropertyChange(() => TagHorizontalMarginVisibility);
                NotifyOfPropertyChange(() => IsHorizontalLeftChecked); //IsHorizontalLeftChecked.
                NotifyOfPropertyChange(() => IsHorizontalCenterChecked);
                NotifyOfPropertyChange(() => IsHorizontalRightChecked);

                TagHorizontalPosition.Margin = 0;
                NotifyOfPropertyChange(() => TagHorizontalPosition);
            }
        }

        /// <summary>
        /// Same pattern as HorizontalLeft. TagHorizontalMarginName is not raised here; with Center
        /// the margin editor is Hidden, and the name becomes an empty string.
        /// </summary>
        public void HorizontalCenter()
        {
            if (TagHorizontalAlignmentType.Center != TagHorizontalPosition.TagHorizontalAlignmentType)
            {
                TagHorizontalPosition.TagHorizontalAlignmentType = TagHorizontalAlignmentType.Center;
                NotifyOfPropertyChange(() => TagHorizontalMarginVisibility);
                NotifyOfPropertyChange(() => IsHorizontalLeftChecked); //IsHorizontalLeftChecked.
                NotifyOfPropertyChange(() => IsHorizontalCenterChecked);
                NotifyOfPropertyChange(() => IsHorizontalRightChecked);

                TagHorizontalPosition.Margin = 0;
                NotifyOfPropertyChange(() => TagHorizontalPosition);
            }
        }

        /// <summary>
        /// Same pattern as HorizontalLeft, measuring the margin from the right edge after the reset
        /// to 0.
        /// </summary>
        public void HorizontalRight()
        {
            if (TagHorizontalAlignmentType.Right != TagHorizontalPosition.TagHorizontalAlignmentType)
            {
                TagHorizontalPosition.TagHorizontalAlignmentType = TagHorizontalAlignmentType.Right;
                NotifyOfPropertyChange(() => TagHorizontalMarginName);
                NotifyOfPropertyChange(() => TagHorizontalMarginVisibility);
                NotifyOfPropertyChange(() => IsHorizontalLeftChecked); //IsHorizontalLeftChecked.
                NotifyOfPropertyChange(() => IsHorizontalCenterChecked);
                NotifyOfPropertyChange(() => IsHorizontalRightChecked);

                TagHorizontalPosition.Margin = 0;
                NotifyOfPropertyChange(() => TagHorizontalPosition);
            }
        }

        /// <summary>
        /// Vertical counterpart of HorizontalLeft: it acts only on a real change and resets the
        /// margin to 0.
        /// </summary>
        public void VerticalTop()
        {
            if (TagVerticalPosition.TagVerticalAlignmentType != TagVerticalAlignmentType.Top)
            {
                TagVerticalPosition.TagVerticalAlignmentType = TagVerticalAlignmentType.Top;
                NotifyOfPropertyChange(() => TagVerticalMarginName);
                NotifyOfPropertyChange(() => TagVerticalMarginVisibility);
                NotifyOfPropertyChange(() => IsVerticalTopChecked); //IsVerticalTopChecked.
                NotifyOfPropertyChange(() => IsVerticalCenterChecked);
                NotifyOfPropertyChange(() => IsVerticalBottomChecked);

                TagVerticalPosition.Margin = 0;
                NotifyOfPropertyChange(() => TagVerticalPosition);
            }
        }

        /// <summary>
        /// Like HorizontalCenter, it does not raise the margin caption, because the margin editor
        /// is Hidden for Center.
        /// </summary>
        public void VerticalCenter()
        {
            if (TagVerticalAlignmentType.Center != TagVerticalPosition.TagVerticalAlignmentType)
            {
                TagVerticalPosition.TagVerticalAlignmentType = TagVerticalAlignmentType.Center;
                NotifyOfPropertyChange(() => TagVerticalMarginVisibility);
                NotifyOfPropertyChange(() => IsVerticalTopChecked); //IsVerticalTopChecked.
                NotifyOfPropertyChange(() => IsVerticalCenterChecked);
                NotifyOfPropertyChange(() => IsVerticalBottomChecked);

                TagVerticalPosition.Margin = 0;
                NotifyOfPropertyChange(() => TagVerticalPosition);
            }

        }

        /// <summary>
        /// Same pattern as VerticalTop, measuring the margin from the bottom edge.
        /// </summary>
        public void VerticalBottom()
        {
            if (TagVerticalAlignmentType.Bottom != TagVerticalPosition.TagVerticalAlignmentType)
            {
                TagVerticalPosition.TagVerticalAlignmentType = TagVerticalAlignmentType.Bottom;
                NotifyOfPropertyChange(() => TagVerticalMarginName);
                NotifyOfPropertyChange(() => TagVerticalMarginVisibility);
                NotifyOfPropertyChange(() => IsVerticalTopChecked); //IsVerticalTopChecked.
                NotifyOfPropertyChange(() => IsVerticalCenterChecked);
                NotifyOfPropertyChange(() => IsVerticalBottomChecked);

                TagVerticalPosition.Margin = 0;
                NotifyOfPropertyChange(() => TagVerticalPosition);
            }
        }
        #endregion

        #region 绑定TextLib的方法。
        //绑定TextLib的方法：
        public void OpenTextLib()
        {
            // The language is remembered so that it can be assigned again at the end, which
            // re-runs the rebinding of font, position and text.
            var oldSelectedTextId = SelectedTextLibId;
            var oldLid = SelectedLanguageId;
            //修改主插件的信息
            TextItemInfo savedTextItemInfo =
                Model.TagTextSourceUsingType == TagTextSourceUsingType.TextLib &&
                !Model.TextLibId.IsEmpty()
                ? TextLibService.OpenTextLibAndReturnUserSelected(
                (TextLibService.GetTextItemInfoById(Model.TextLibId)))
                : TextLibService.OpenTextLibAndReturnUserSelected(null);

            //reset the current text
            if (Model.TagTextSourceUsingType == TagTextSourceUsingType.TextLib)
            {
                ResetCurrentText();
            }
            NotifyOfPropertyChange(() => TextItemInfos);
            //绑定新创建的文本库内容ID.
            if (TextItemInfos.Count > 0)
            {
                // Example: if the dialog returns null and the old Id is no longer in the library,
                // updateTextItemInfo is null and the first item's Id is used.
                var updateTextItemInfo = savedTextItemInfo ??
                    TextItemInfos.NullSafely(y => y.FirstOrDefault(x => x.Id == oldSelectedTextId));
                // Assigning through the setter, not the field, writes Model.TextLibId and reloads
                // the displayed texts from the chosen item.
                SelectedTextLibId = updateTextItemInfo == null ?
                    TextItemInfos.NullSafely(y => y.FirstOrDefault().NullSafely(x => x.Id)) : updateTextItemInfo.Id;
            }
            else
            {
                Model.TextLibId = Guid.Empty;
                this._selectedTextItemIndex = -1;
                NotifyOfPropertyChange(() => SelectedTextItemIndex);
            }
            NotifyOfPropertyChange(() => SelectedTextLibId);


            // Assigning the same value still runs the setter, so font, position and text are bound
            // again after the library may have changed.
            SelectedLanguageId = oldLid;
        }
        #endregion

        #region CopyToAll/CopyFontToAll
        /// <summary>
        /// 将textbox中的文本复制到所有状态。
        /// </summary>
        public void CopyTextToAllStatus()
        {
            // Writes CurrentText into the selected language of every state, creating missing state
            // and language entries; new language entries take a cloned font from the selected
            // language. It then calls ResetCurrentText so the state list shows what the model now
            // holds.
            if (SelectedLanguageId != 0)
            {
                foreach (var stateInfo in StateInfos)
                {
                    var tagStateInfo = Model.TagStateInfos.FirstOrDefault(c => c.Id == stateInfo.Id);
                    //check if the tagStateInfo is existed,if not,add one with languageinfo.
                    if (null == tagStateInfo)
                    {
                        // A new state entry takes its Id and error flag from the state it stands
                        // for, as in all the other places that create entries.
                        tagStateInfo = Model.TagStateInfos.AddNew();
                        tagStateInfo.IsErrorState = stateInfo.IsErrorState;
                        tagStateInfo.Id = stateInfo.Id;
                    }
                    var newTagLanguageTextInfo = tagStateInfo.LanguageTextInfos.
                                                FirstOrDefault(c => c.LanguageSN == SelectedLanguageId);
                    //check if have a datamodel with select language info
                    if (newTagLanguageTextInfo != null)
                    {
                        newTagLanguageTextInfo.LanguageText = CurrentText;
                    }
                    else
                    {
                        newTagLanguageTextInfo = tagStateInfo.LanguageTextInfos.AddNew();
                        newTagLanguageTextInfo.LanguageSN = SelectedLanguageId;
                        newTagLanguageTextInfo.LanguageText = CurrentText;
                        var langInfo = LanguageInfos.FirstOrDefault(x => x.LanguageInfo.SN == SelectedLanguageId);
                        BindingLanguageInfoFontClone(newTagLanguageTextInfo, langInfo);
                    }
                }
            }
            ResetCurrentText();
        }

        /// <summary>
        /// Clone a TagLanguageTextInfo  while using BindingLanguageInfo's formated fontInfo
        /// </summary>
        /// <param name="newTagLanguageTextInfo"></param>
        /// <param name="langInfo"></param>
        private static void BindingLanguageInfoFontClone(TagLanguageTextInfo newTagLanguageTextInfo, BindingLanguageInfo langInfo)
        {
            // With no matching project language, langInfo is null and the entry keeps the FontInfo
            // from AddNew. Otherwise the entry gets its own copy of the language font, forced to
            // non-monospaced and centered.
            if (langInfo != null)
            {
                newTagLanguageTextInfo.FontInfo = langInfo.LanguageInfo.FontInfo.Clone();
                newTagLanguageTextInfo.FontInfo.IsMonospaced = false;
                newTagLanguageTextInfo.FontInfo.Alignment = FontAlignment.Center;
            }
        }

        /// <summary>
        /// 将textbox中的文本复制到所有语言。
        /// </summary>
        public void CopyTextToAllLanguage()
        {
            // Writes CurrentText into every project language of the selected state, creating the
            // state entry if needed. New language entries clone the font of the selected language,
            // not of their own language.
            if (SelectedLanguageId != 0 && SelectedStateInfo != null)
            {
                var tagStateInfo = Model.TagStateInfos.FirstOrDefault(c => c.Id == SelectedStateInfo.Id);
                //check if the tagStateInfo is existed,if not,add one with languageinfo.
                if (null == tagStateInfo)
                {
                    tagStateInfo = Model.TagStateInfos.AddNew();
                    tagStateInfo.IsErrorState = SelectedStateInfo.IsErrorState;
                    tagStateInfo.Id = SelectedStateInfo.Id;
                }

                foreach (var languageInfo in LanguageInfos)
                {
                    var newTagLanguageTextInfo = tagStateInfo.LanguageTextInfos.FirstOrDefault(c => c.LanguageSN == languageInfo.LanguageInfo.SN);
                    //check if have a datamodel with select language info
                    if (newTagLanguageTextInfo != null)
                    {
                        newTagLanguageTextInfo.LanguageText = CurrentText;
                    }
                    else
                    {
                        newTagLanguageTextInfo = tagStateInfo.LanguageTextInfos.AddNew();
                        newTagLanguageTextInfo.LanguageSN = languageInfo.LanguageInfo.SN;
                        newTagLanguageTextInfo.LanguageText = CurrentText;
                        //引用textlib的字体格式。
                        var langInfo = LanguageInfos.FirstOrDefault(x => x.LanguageInfo.SN == SelectedLanguageId);
                        BindingLanguageInfoFontClone(newTagLanguageTextInfo, langInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Copy text to all state and all language.
        /// </summary>
        public void CopyTextToAll()
        {
            // Writes CurrentText into every state and every language. Unlike the single-axis
            // copies it does not check SelectedLanguageId. With no project languages it only
            // creates missing state entries.
            foreach (var stateInfo in StateInfos)
            {
                var tagStateInfo = Model.TagStateInfos.FirstOrDefault(c => c.Id == stateInfo.Id);
                //check if the tagStateInfo is existed,if not,add one with languageinfo.
                if (null == tagStateInfo)
                {
                    tagStateInfo = Model.TagStateInfos.AddNew();
                    tagStateInfo.IsErrorState = stateInfo.IsErrorState;
                    tagStateInfo.Id = stateInfo.Id;
                }

                foreach (var languageInfo in LanguageInfos)
                {
                    var newTagLanguageTextInfo = tagStateInfo.LanguageTextInfos.FirstOrDefault(c =>
                                                c.LanguageSN == languageInfo.LanguageInfo.SN);
                    //check if have a datamodel with select language info
                    if (newTagLanguageTextInfo != null)
                    {
                        newTagLanguageTextInfo.LanguageText = CurrentText;
                    }
                    else
                    {
                        newTagLanguageTextInfo = tagStateInfo.LanguageTextInfos.AddNew();
                        newTagLanguageTextInfo.LanguageSN = languageInfo.LanguageInfo.SN;
                        newTagLanguageTextInfo.LanguageText = CurrentText;
                        //引用textlib的字体格式。
                        var langInfo = LanguageInfos.FirstOrDefault(x => x.LanguageInfo.SN == SelectedLanguageId);
                        BindingLanguageInfoFontClone(newTagLanguageTextInfo, langInfo);
                    }
                }
            }
            ResetCurrentText();
        }

        /// <summary>
        /// 将FontFormat形式的字体信息复制到所有状态。
        /// </summary>
        public void CopyFontToAllStatus()
        {
            // Gives the selected language entry of every state its own Clone() of CurrentFontInfo,
            // creating missing entries. The text of these entries is left as it was.
            if (SelectedLanguageId != 0)
            {
                foreach (var stateInfo in StateInfos)
                {
                    var tagStateInfo = Model.TagStateInfos.FirstOrDefault(c => c.Id == stateInfo.Id);
                    //check if the tagStateInfo is existed,if not,add one with languageinfo.
                    if (null == tagStateInfo)
                    {
                        tagStateInfo = Model.TagStateInfos.AddNew();
                        tagStateInfo.IsErrorState = stateInfo.IsErrorState;
                        tagStateInfo.Id = stateInfo.Id;
                    }
                    var newTagLanguageTextInfo = tagStateInfo.LanguageTextInfos.
                        FirstOrDefault(c => c.LanguageSN == SelectedLanguageId);
                    //check if have a datamodel with select language info
                    if (newTagLanguageTextInfo != null)
                    {
                        newTagLanguageTextInfo.FontInfo = CurrentFontInfo.Clone();
                    }
                    else
                    {
                        newTagLanguageTextInfo = tagStateInfo.LanguageTextInfos.AddNew();
                        newTagLanguageTextInfo.LanguageSN = SelectedLanguageId;
                        newTagLanguageTextInfo.FontInfo = CurrentFontInfo.Clone();
                    }
                }
            }
        }

        /// <summary>
        /// CopyFontTo AllLanguage,这里的文本是和所选Status的文本相同。
        /// </summary>
        public void CopyFontToAllLanguage()
        {
            // Gives every language entry of the selected state its own Clone() of CurrentFontInfo,
            // creating the state and language entries when they are missing.
            if (SelectedLanguageId != 0 && SelectedStateInfo != null)
            {
                var tagStateInfo = Model.TagStateInfos.FirstOrDefault(c => c.Id == SelectedStateInfo.Id);
                //check if the tagStateInfo is existed,if not,add one with languageinfo.
                if (null == tagStateInfo)
                {
                    tagStateInfo = Model.TagStateInfos.AddNew();
                    tagStateInfo.IsErrorState = SelectedStateInfo.IsErrorState;
                    tagStateInfo.Id = SelectedStateInfo.Id;
                }
                foreach (var languageInfo in LanguageInfos)
                {
                    var newTagLanguageTextInfo = tagStateInfo.LanguageTextInfos.FirstOrDefault(c => c.LanguageSN == languageInfo.LanguageInfo.SN);
                    //check if have a datamodel with select language info
                    if (newTagLanguageTextInfo != null)
                    {
                        newTagLanguageTextInfo.FontInfo = CurrentFontInfo.Clone();
                    }
                    else
                    {
                        newTagLanguageTextInfo = tagStateInfo.LanguageTextInfos.AddNew();
                        newTagLanguageTextInfo.LanguageSN = languageInfo.LanguageInfo.SN;
                        newTagLanguageTextInfo.FontInfo = CurrentFontInfo.Clone();
                    }
                }
            }
        }

        /// <summary>
        /// Copy FontTo all state and all language.
        /// </summary>
        public void CopyFontToAll()
        {
            // Copies CurrentFontInfo to every language of every state with no language or state
            // selection check; each entry receives a separate Clone().
            foreach (var stateInfo in StateInfos)
            {
                var tagStateInfo = Model.TagStateInfos.FirstOrDefault(c => c.Id == stateInfo.Id);
                //check if the tagStateInfo is existed,if not,add one with languageinfo.
                if (null == tagStateInfo)
                {
                    tagStateInfo = Model.TagStateInfos.AddNew();
                    tagStateInfo.IsErrorState = stateInfo.IsErrorState;
                    tagStateInfo.Id = stateInfo.Id;
                }
                foreach (var languageInfo in LanguageInfos)
                {
                    var newTagLanguageTextInfo = tagStateInfo.LanguageTextInfos.FirstOrDefault(c => c.LanguageSN == languageInfo.LanguageInfo.SN);
                    //check if have a datamodel with select language info
                    if (newTagLanguageTextInfo != null)
                    {
                        newTagLanguageTextInfo.FontInfo = CurrentFontInfo.Clone();
                    }
                    else
                    {
                        newTagLanguageTextInfo = tagStateInfo.LanguageTextInfos.AddNew();
                        newTagLanguageTextInfo.LanguageSN = languageInfo.LanguageInfo.SN;
                        newTagLanguageTextInfo.FontInfo = CurrentFontInfo.Clone();
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// 将标签内容存为文本库。
        /// </summary>
        public void SaveTagContentToTextLib()
        {
            // Builds a new library item from the tag texts inside a transaction. The dialog lets
            // the user edit that item, and Commit is reached only when the dialog returns true;
            // otherwise the using block is left without Commit.
            using (var transaction = Transaction.Begin(string.Empty))
            {
                var newTextItemInfo = TextItemInfo.CreateAsChild();
                newTextItemInfo.Id = Guid.NewGuid();

                // States are written in Id order, and each TextStatusInfo SN is the state Id,
                // which ResetCurrentText later matches against StateInfo.Id. Example: entries with
                // Ids 2,0,1 produce SN 0,1,2. Only non-empty texts are copied.
                foreach (TagStateInfo item in Model.TagStateInfos.OrderBy(t => t.Id))
                {
                    TextStatusInfo ts = newTextItemInfo.TextStatusInfos.AddNew();
                    ts.SN = item.Id;

                    foreach (TagLanguageTextInfo x in item.LanguageTextInfos)
                    {
                        if (!string.IsNullOrEmpty(x.LanguageText))
                        {
                            LanguageTextInfo lti = ts.LanguageTextInfos.AddNew();
                            lti.LanguageSN = x.LanguageSN;
                            lti.LanguageText = x.LanguageText;
                        }
                    }
                }
                var dialog = Torvoto.Infrastructure.IoC.Resolve<Caliburn.Micro.IWindowManager>();
                var viewModel = new
                  FenviDor.HMI.Controls.TitleSettingSaveToTextLibViewModel
                  (FenviDor.Models.HMI.TitleSettingSaveToTextLibInfo.CreateAsChild());
                //传入新建文本信息，由弹出窗体进行修改。
                viewModel.TextItemInfo = newTextItemInfo;
                var result = dialog.ShowDialog(viewModel);
                // ShowDialog returns a nullable bool, so a window closed without a result (null)
                // is treated like false.
                if (result != null && result == true)
                {
                    transaction.Commit();
                    MessageService.Show("保存成功!", "系统提示");
                    NotifyOfPropertyChange(() => TextItemInfos);
                }
            }
        }

        #region UI Visibility

        /// <summary>
        /// 重新绑定位置。
        /// </summary>
        private void RebindPosition()
        {
            // Needs both a language and a state. In per-language mode it binds the position
            // objects of the matching entry, creating the state or language entry when missing;
            // otherwise it binds the model-wide positions. Either way ResetPositionBindValue then
            // refreshes every position-related binding.
            if (SelectedLanguageId != 0 && SelectedStateInfo != null)
            {
                if (Model.IsAllowSettingDifferentPosition)
                {
                    var tagStateInfo = Model.TagStateInfos.FirstOrDefault(c => c.Id == SelectedStateInfo.Id);
                    if (tagStateInfo != null)
                    {
                        //query if the content of the language setting # null
                        var tagLanguageTextInfo = tagStateInfo.LanguageTextInfos.
                                                FirstOrDefault(c => c.LanguageSN == SelectedLanguageId);
                        if (null != tagLanguageTextInfo)
                        {
                            this._tagHorizontalPosition = tagLanguageTextInfo.TagHorizontalPosition;
                            this._tagVerticalPosition = tagLanguageTextInfo.TagVerticalPosition;
                        }
                        else
                        {
                            // A language entry added to an existing state gets no cloned font
                            // here, only its own position objects.
                            var tagLanguageTextInfoNew = tagStateInfo.LanguageTextInfos.AddNew();
                            tagLanguageTextInfoNew.LanguageSN = SelectedLanguageId;
                            //填充相对位置，否则会导致标签重叠
                            this._tagHorizontalPosition = tagLanguageTextInfoNew.TagHorizontalPosition;
                            this._tagVerticalPosition = tagLanguageTextInfoNew.TagVerticalPosition;
                        }
                    }
                    else
                    {
                        var newTagStateInfo = Model.TagStateInfos.AddNew();
                        newTagStateInfo.IsErrorState = SelectedStateInfo.IsErrorState;
                        newTagStateInfo.Id = SelectedStateInfo.Id;
                        var newTagLanguageTextInfo = newTagStateInfo.LanguageTextInfos.AddNew();
                        newTagLanguageTextInfo.LanguageSN = SelectedLanguageId;
                        var langInfo = LanguageInfos.FirstOrDefault(x => x.LanguageInfo.SN == SelectedLanguageId);
                        BindingLanguageInfoFontClone(newTagLanguageTextInfo, langInfo);
                        //填充相对位置，否则会导致标签重叠
                        this._tagHorizontalPosition = newTagLanguageTextInfo.TagHorizontalPosition;
                        this._tagVerticalPosition = newTagLanguageTextInfo.TagVerticalPosition;
                    }
                }
                else
                {
                    this._tagHorizontalPosition = Model.TagHorizontalPosition;
                    this._tagVerticalPosition = Model.TagVerticalPosition;
                }
                ResetPositionBindValue();
            }

        }

        /// <summary>
        /// Saves alignment and margin of both axes, sets both alignments to Center and raises every
        /// dependent property, then restores the saved values and raises everything again. Each
        /// binding therefore sees the Center state and then the real one. The position objects are
        /// written during this, and when they are the model's objects the model changes twice as
        /// well.
        /// </summary>
        private void ResetPositionBindValue()
        {
            var hAlignment = TagHorizontalPosition.TagHorizontalAlignmentType;
            var hmarign = TagHorizontalPosition.Margin;
            var vAlignment = TagVerticalPosition.TagVerticalAlignmentType;
            var vmarign = TagVerticalPosition.Margin;
            TagHorizontalPosition.TagHorizontalAlignmentType = TagHorizontalAlignmentType.Center;
            TagVerticalPosition.TagVerticalAlignmentType = TagVerticalAlignmentType.Center;
            NotifyOfPropertyChange(() => IsTagUseTypeNone);
            NotifyOfPropertyChange(() => TagHorizontalMarginName);
            NotifyOfPropertyChange(() => TagHorizontalMarginVisibility);
            NotifyOfPropertyChange(() => IsHorizontalLeftChecked); //IsHorizontalLeftChecked.
            NotifyOfPropertyChange(() => IsHorizontalCenterChecked);
            NotifyOfPropertyChange(() => IsHorizontalRightChecked);
            NotifyOfPropertyChange(() => TagVerticalMarginName);
            NotifyOfPropertyChange(() => TagVerticalMarginVisibility);
            NotifyOfPropertyChange(() => IsVerticalTopChecked); //IsVerticalTopChecked.
            NotifyOfPropertyChange(() => IsVerticalCenterChecked);
            NotifyOfPropertyChange(() => IsVerticalBottomChecked);

            TagHorizontalPosition.TagHorizontalAlignmentType = hAlignment;
            TagHorizontalPosition.Margin = hmarign;
            TagVerticalPosition.TagVerticalAlignmentType = vAlignment;
            TagVerticalPosition.Margin = vmarign;
            NotifyOfPropertyChange(() => IsTagUseTypeNone);
            NotifyOfPropertyChange(() => TagHorizontalMarginName);
            NotifyOfPropertyChange(() => TagHorizontalMarginVisibility);
            NotifyOfPropertyChange(() => IsHorizontalLeftChecked); //IsHorizontalLeftChecked.
            NotifyOfPropertyChange(() => IsHorizontalCenterChecked);
            NotifyOfPropertyChange(() => IsHorizontalRightChecked);
            NotifyOfPropertyChange(() => TagVerticalMarginName);
            NotifyOfPropertyChange(() => TagVerticalMarginVisibility);
            NotifyOfPropertyChange(() => IsVerticalTopChecked); //IsVerticalTopChecked.
            NotifyOfPropertyChange(() => IsVerticalCenterChecked);
            NotifyOfPropertyChange(() => IsVerticalBottomChecked);

            // The position objects themselves are raised last, so editors bound to them pick up
            // the object RebindPosition may have just swapped in.
            NotifyOfPropertyChange(() => TagHorizontalPosition);
            NotifyOfPropertyChange(() => TagVerticalPosition);
        }

        /// <summary>
        /// Needs both a language and a state. It binds CurrentFontInfo to the FontInfo of the
        /// matching entry, creating missing state or language entries and seeding new language
        /// entries with a cloned, centered font of the project language.
        /// </summary>
        private void RebindFontInfo()
        {
            if (SelectedLanguageId != 0 && SelectedStateInfo != null)
            {
               var tagStateInfo = Model.TagStateInfos.FirstOrDefault(c => c.Id == SelectedStateInfo.Id);
                if (tagStateInfo != null)
                {
                    //check if have a datamodel with select language info
                    var tagLanguageTextInfo = tagStateInfo.LanguageTextInfos.
                        FirstOrDefault(c => c.LanguageSN == SelectedLanguageId);
                    if (null != tagLanguageTextInfo)
                    {
                        CurrentFontInfo = tagLanguageTextInfo.FontInfo;
                    }
                    else
                    {
                        var tagLanguageTextInfoNew = tagStateInfo.LanguageTextInfos.AddNew();
                        tagLanguageTextInfoNew.LanguageSN = SelectedLanguageId;
                        var langInfo = LanguageInfos.FirstOrDefault(x => x.LanguageInfo.SN == SelectedLanguageId);
                        BindingLanguageInfoFontClone(tagLanguageTextInfoNew, langInfo);
                        CurrentFontInfo = tagLanguageTextInfoNew.FontInfo;
                    }
                }
                else
                {
                    var newTagStateInfo = Model.TagStateInfos.AddNew();
                    newTagStateInfo.IsErrorState = SelectedStateInfo.IsErrorState;
                    newTagStateInfo.Id = SelectedStateInfo.Id;     
                    var newTagLanguageTextInfo = newTagStateInfo.LanguageTextInfos.AddNew();
                    newTagLanguageTextInfo.LanguageSN = SelectedLanguageId;
                    var langInfo = LanguageInfos.FirstOrDefault(x => x.LanguageInfo.SN == SelectedLanguageId);
                    BindingLanguageInfoFontClone(newTagLanguageTextInfo, langInfo);
                    CurrentFontInfo = newTagLanguageTextInfo.FontInfo;
                }
                NotifyOfPropertyChange(() => CurrentFontInfo);
            }
        }

        /// <summary>
        /// 切换数据源后将一些引用状态的content重置。
        /// </summary>
        private void ResetCurrentText()
        {
            // Set before any text is touched and cleared in finally, so a failure while loading
            // cannot leave typing ignored for good.
            this.doNotHandleTextChanged = true;
            try
            {
                //先移除掉之前的
                ClearCurrentText();
                //再重新加载新调整的内容
                switch (Model.TagTextSourceUsingType)
                {
                    // TextLib source: for each state, the bound library item's TextStatusInfo with
                    // SN equal to the state Id supplies the text in the selected language. States
                    // without a match stay empty after ClearCurrentText. An empty TextLibId loads
                    // nothing.
                    case TagTextSourceUsingType.TextLib:
                        {
                            if (default(Guid) != SelectedTextLibId)
                            {
                                foreach (var stateInfo in StateInfos)
                                {
                                    // The library item is looked up again for each state;
                                    // NullSafely yields null when the bound Id is no longer in the
                                    // library.
                                    var textStatusInfo = this.TextItemInfos.FirstOrDefault(x => x.Id == SelectedTextLibId).
                                    NullSafely(x => x.TextStatusInfos.
                                    FirstOrDefault(c => c.SN == stateInfo.Id));
                                    if (textStatusInfo != null)
                                    {
                                        var langInfo = textStatusInfo.LanguageTextInfos.
                                                       FirstOrDefault(c => c.LanguageSN == SelectedLanguageId);
                                        if (langInfo != null)
                                        {
                                            stateInfo.Content = langInfo.LanguageText;
                                            NotifyOfPropertyChange(() => StateInfos);
                                            if (null != SelectedStateInfo &&
                                                stateInfo.Id == SelectedStateInfo.Id)
                                            {
                                                //because the CurrentText is have changed
                                                CurrentText = langInfo.LanguageText;
                                                NotifyOfPropertyChange(() => CurrentText);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    // Tag source: texts come from the model's own entries for the selected
                    // language. States with no entry, or no entry in that language, stay empty.
                    case TagTextSourceUsingType.Tag:
                        {
                            foreach (var stateInfo in StateInfos)
                            {
                                var tagStateInfo = Model.TagStateInfos.FirstOrDefault(c => c.Id == stateInfo.Id);
                                if (null != tagStateInfo)
                                {
                                    //query if the content of the language setting # null
                                    var tagLanguageTextInfo = tagStateInfo.LanguageTextInfos.
                                                FirstOrDefault(c => c.LanguageSN == SelectedLanguageId);
                                    if (null != tagLanguageTextInfo)
                                    {
                                        stateInfo.Content = tagLanguageTextInfo.LanguageText;
                                        NotifyOfPropertyChange(() => StateInfos);
                                        // As in the TextLib branch, SelectedStateInfo is
                                        // checked for null before its Id is compared.
                                        if (null != SelectedStateInfo &&
                                            stateInfo.Id == SelectedStateInfo.Id)
                                        {
                                            //because the CurrentText is have changed
                                            CurrentText = tagLanguageTextInfo.LanguageText;
                                            NotifyOfPropertyChange(() => CurrentText);
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    // None leaves everything empty as ClearCurrentText set it.
                    default:
                        break;
                }
            }
            finally
            {
                this.doNotHandleTextChanged = false;
            }
        }

        /// <summary>
        /// Empties CurrentText and every state's Content before a reload, so texts from the
        /// previous source or language do not remain where the new source has none.
        /// </summary>
        private void ClearCurrentText()
        {
            //clear data bind value.
            CurrentText = string.Empty;
            foreach (var item in StateInfos)
            {
                item.Content = string.Empty;
            }
            NotifyOfPropertyChange(() => CurrentText);
            NotifyOfPropertyChange(() => StateInfos);
        }

        /// <summary>
        /// 激活LabelProperty选项卡。
        /// </summary>
        /// <param name="stateInfo"></param>
        private void ActivateLabelTab(StateInfo stateInfo)
        {
            // Only the state Id is passed; the conductor chooses the view to show for it.
            this.conductorVM.SwitchToIndicatorView(stateInfo.Id);
        }

        #endregion

        /// <summary>
        /// Returns the given state's text for the selected language from the active source. As a
        /// side effect it refreshes every state's displayed content. Returns an empty string when
        /// the source is None or nothing matches.
        /// </summary>
        public string GetCurrentLanguageText(int stateId)
        {
            // Same lookup as ResetCurrentText, but it does not clear the texts first and leaves
            // CurrentText and the text-changed guard alone. States without a match keep their
            // earlier Content. Example: with the Tag source, a state whose entry lacks the
            // selected language keeps its old text, and if it is stateId the result is an empty
            // string.
            string result = string.Empty;
            switch (Model.TagTextSourceUsingType)
            {
                case TagTextSourceUsingType.TextLib:
                    {
                        if (default(Guid) != SelectedTextLibId)
                        {
                            foreach (var stateInfo in StateInfos)
                            {
                                var textStatusInfo = this.TextItemInfos.FirstOrDefault(x => x.Id == SelectedTextLibId).
                                NullSafely(x => x.TextStatusInfos.
                                FirstOrDefault(c => c.SN == stateInfo.Id));
                                if (textStatusInfo != null)
                                {
                                    var langInfo = textStatusInfo.LanguageTextInfos.
                                                   FirstOrDefault(c => c.LanguageSN == SelectedLanguageId);
                                    if (langInfo != null)
                                    {
                                        stateInfo.Content = langInfo.LanguageText;                                       
                                        NotifyOfPropertyChange(() => StateInfos);
                                        if (stateInfo.Id == stateId)
                                        {
                                            result = langInfo.LanguageText;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                case TagTextSourceUsingType.Tag:
                    {
                        foreach (var stateInfo in StateInfos)
                        {
                            var tagStateInfo = Model.TagStateInfos.FirstOrDefault(c => c.Id == stateInfo.Id);
                            if (null != tagStateInfo)
                            {
                                //query if the content of the language setting # null
                                var tagLanguageTextInfo = tagStateInfo.LanguageTextInfos.
                                            FirstOrDefault(c => c.LanguageSN == SelectedLanguageId);
                                if (null != tagLanguageTextInfo)
                                {
                                    stateInfo.Content = tagLanguageTextInfo.LanguageText;
                                    NotifyOfPropertyChange(() => StateInfos);
                                    if (stateInfo.Id == stateId)
                                    {
                                        result = tagLanguageTextInfo.LanguageText;
                                    }
                                }
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
            return result;
        }

        #region IHandle<TagTextSourceUsingTypeChangedMessage> Members
        /// <summary>
        /// 处理TagTextSourceUsingTypeChangedMessage消息。
        /// </summary>
        /// <param name="message"></param>
        public void Handle(TagTextSourceUsingTypeChangedMessage message)
        {
            // Only a concrete TagPropertyView has the content column to relabel; an injected view
            // of another type is left unchanged.
            var view = GetView() as TagPropertyView;
            if (view != null)
            {
                if (message.Type == TagTextSourceUsingType.TextLib)
                {
                    view.ContentColumn.Header = StringParser.Parse("${res:FenviDor.Components.Parts.TagPropertyView.TextLibContent}");
                }
                else
                {
                    view.ContentColumn.Header = StringParser.Parse("${res:FenviDor.Components.Parts.TagPropertyView.TagContent}");
                }
            }
        }

        #endregion
        #region 保持TagListModelInfo和TextItemInfoColletion数量一致。
        /// <summary>
        /// 更新Tag状态信息。
        /// </summary>
        private void UpdateTagStates()
        {
            // For the selected language, copies each state's stored text into its Content and
            // creates a state entry, with a language entry and a cloned font, for states that have
            // none. States that have an entry but no text in this language are left alone. Nothing
            // happens while SelectedLanguageId is 0.
            foreach (var stateInfo in StateInfos)
            {
                if (SelectedLanguageId != 0)
                {
                    var tagStateInfo = Model.TagStateInfos.FirstOrDefault(c => c.Id == stateInfo.Id);
                    if (null != tagStateInfo)
                    {
                        //query if the content of the language setting # null
                        var tagLanguageTextInfo = tagStateInfo.LanguageTextInfos.
                                                FirstOrDefault(c => c.LanguageSN == SelectedLanguageId);

                        if (null != tagLanguageTextInfo)
                        {
                            stateInfo.Content = tagLanguageTextInfo.LanguageText;
                        }
                    }
                    else
                    {
                        var newTagStateInfo = Model.TagStateInfos.AddNew();
                        newTagStateInfo.IsErrorState = stateInfo.IsErrorState;
                        newTagStateInfo.Id = stateInfo.Id;

                        var newTagLanguageTextInfo = newTagStateInfo.LanguageTextInfos.AddNew();
                        newTagLanguageTextInfo.LanguageSN = SelectedLanguageId;
                        var langInfo = LanguageInfos.FirstOrDefault(x => x.LanguageInfo.SN == SelectedLanguageId);
                        BindingLanguageInfoFontClone(newTagLanguageTextInfo, langInfo);
                    }
                }
            }
        }
        #endregion

        #region IWeakEventListener members
        /// <summary>
        /// Receives events from the centralized event manager.
        /// </summary>
        /// <param name="managerType">The type of the <see cref="T:System.Windows.WeakEventManager"/> calling this method.</param>
        /// <param name="sender">Object that originated the event.</param>
        /// <param name="e">Event data.</param>
        /// <returns>
        /// true if the listener handled the event. It is considered an error by the <see cref="T:System.Windows.WeakEventManager"/> handling in WPF to register a listener for an event that the listener does not handle. Regardless, the method should return false if it receives an event that it does not recognize or handle.
        /// </returns>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            // Dispatches by the weak event manager that delivered the event and casts the
            // arguments to match. True is returned for all four known managers, even when the
            // sender type matches no inner handler. False is returned for any other manager.
            var propertyChangedEventArgs = e as PropertyChangedEventArgs;
            if (managerType == typeof(PropertyChangedEventManager))
            {
                OnPropertyChangedWeak(sender, propertyChangedEventArgs);
                return true;
            }

            var propertyChangingEventArgs = e as PropertyChangingEventArgs;
            if (managerType == typeof(PropertyChangingWeakEventManager))
            {
                OnPropertyChangingWeak(sender, propertyChangingEventArgs);
                return true;
            }

            var collectionChangeEventArgs = e as NotifyCollectionChangedEventArgs;
            if (managerType == typeof(CollectionChangedEventManager))
            {
                OnCollectionChangedWeak(sender, collectionChangeEventArgs);
                return true;
            }

            var textChangedEventArgs = e as TextChangedEventArgs;
            if (managerType == typeof(TextChangedWeakEventManager))
            {
                OnTextChangedWeak(sender, textChangedEventArgs);
                return true;
            }

            return false;

        }

        /// <summary>
        /// text changed event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="textChangedEventArgs"></param>
        private void OnTextChangedWeak(object sender, TextChangedEventArgs textChangedEventArgs)
        {
            this.textBox1_TextChanged(sender, textChangedEventArgs);
        }

        /// <summary>
        /// <see cref="LanguageInfosCollectionChanged"/><br/>
        /// <see cref="OnStateInfosCollectionChanged"/>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="collectionChangeEventArgs"></param>
        private void OnCollectionChangedWeak(object sender, NotifyCollectionChangedEventArgs collectionChangeEventArgs)
        {
            // The checks are independent and use the runtime type of the sender, so the project's
            // language collection and the state collection each reach their own handler.
            if (sender is LanguageInfoCollection)
            {
                LanguageInfosCollectionChanged(sender, collectionChangeEventArgs);
            }

            if (sender is StateInfoCollection)
            {
                OnStateInfosCollectionChanged(sender, collectionChangeEventArgs);
            }
        }

        /// <summary>
        /// <see cref="OnIndicatorModelPropertyChanging"/>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="propertyChangingEventArgs"></param>
        private void OnPropertyChangingWeak(object sender, PropertyChangingEventArgs propertyChangingEventArgs)
        {
            // Only indicator property models are handled; changing events from other senders are
            // dropped.
            if (sender is IndicatorPropertyInfo)
            {
                OnIndicatorModelPropertyChanging(sender, propertyChangingEventArgs);
            }
        }

        /// <summary>
        /// <see cref="OnIndicatorModelPropertyChanged"/><br/>
        /// <see cref="OnIndicatorVMPropertyChanged"/>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="propertyChangedEventArgs"></param>
        private void OnPropertyChangedWeak(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Changes from the indicator model go to the model handler, and changes from the
            // indicator view model go to the selection handler; changes from other senders are
            // ignored.
            if (sender is IndicatorPropertyInfo)
            {
                OnIndicatorModelPropertyChanged(sender, propertyChangedEventArgs);
            }
            else if (sender is IndicatorPropertyViewModel)
            {
                OnIndicatorVMPropertyChanged(sender, propertyChangedEventArgs);
            }
        }

        #endregion

        /// <summary>
        /// Fixed key that selects the help topic for this property page.
        /// </summary>
        public string HelpContextKey
        {
            get { return "LabelProperties"; }
        }
    }
}
