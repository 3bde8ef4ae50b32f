/*
 * A property-panel view model for a pie chart's title text and per-channel text, where each text
 * comes either from per-language entries stored on the model (LocalizedLanguageList) or from a
 * text-library entry found by id (TextLib). When the view opens, every localized list is aligned
 * with the project's language list. It then subscribes to model, channel-collection and
 * language-collection changes and loads the editable CurrentChannel and CurrentTitle boxes for the
 * model's current Language. Closing the view removes the same three handlers. Edits typed into the
 * boxes are written back to the current language's entry, and the copy methods spread one value
 * across channels or languages.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Caliburn.Micro;
using Torvoto.Core;
using FenviDor.Components.Parts;
using FenviDor.Hmi.Components.Text;
using FenviDor.HMI;
using FenviDor.Model;
using FenviDor.Project;
using FenviDor.View;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.PieChartPart {
    public class PieChartGraphPropertyViewModel : ScreenBase<PieChartGraphPropertyInfo> {
        private readonly LanguageInfoCollection _langInfoList;

        /// <summary>
        /// Cached channel; the getter overwrites it from the collection whenever an index can be
        /// applied, so the setter's value only survives while the collection is empty or the index
        /// is negative.
        /// </summary>
        private PieChartChannelItem _selectedStateInfo;
        /// <summary>
        /// 已选中的状态信息
        /// </summary>
        public PieChartChannelItem SelectedStateInfo {
            get {
                // With a non-empty collection and index 2, the getter returns ChannelCollection[2]
                // whatever was last assigned to the setter.
                if (Model != null && Model.ChannelCollection != null && Model.ChannelCollection.Count > 0 && SelectedStateInfoIndex >= 0) {
                    _selectedStateInfo = Model.ChannelCollection[SelectedStateInfoIndex]; 
                }
                return _selectedStateInfo;
            }
            set {
                _selectedStateInfo = value;
                NotifyOfPropertyChange(() => SelectedStateInfo);
            }
        }

        private int _selectedStateInfoIndex;
        /// <summary>
        /// 已选中的状态信息Index
        /// </summary>
        public int SelectedStateInfoIndex {
            get { return _selectedStateInfoIndex; }
            set {
                _selectedStateInfoIndex = value;
                NotifyOfPropertyChange(() => SelectedStateInfoIndex);
            }
        }

        private string _currentChannel;
        /// <summary>
        /// 当前通道
        /// </summary>
        public string CurrentChannel {
            get { return _currentChannel; }
            set {
                _currentChannel = value;
                NotifyOfPropertyChange(() => CurrentChannel);
            }
        }

        private string _currentTitle;
        /// <summary>
        /// 当前标题
        /// </summary>
        public string CurrentTitle {
            get { return _currentTitle; }
            set {
                _currentTitle = value;
                NotifyOfPropertyChange(() => CurrentTitle);
            }
        }

        /// <summary>
        /// 当前文本的字体信息
        /// </summary>
        public TextItemInfoCollection TextItemInfos {
            get {
                // Fetched from AppService by key on every read; nothing is cached here.
                return AppService.Invoke<TextItemInfoCollection>("HMI.GetTextItemInfos");
            }
        }

        public PieChartGraphPropertyViewModel(PieChartGraphPropertyInfo info) {
            DisplayName = StringParser.Parse("${res:PieChart_GraphProperty}");
            Model = info;

            // Taken once at construction; AdjustTagList and AdjustList keep the model's localized
            // lists keyed to exactly these languages.
            _langInfoList = FsProjectService.CurrentProject.HMIConfigInfo.LanguageConfigInfo.LanguageInfos;
        }

        protected override object CreateView() {
            return new PieChartGraphPropertyView();
        }

        protected override void OnViewOpened() {
            base.OnViewOpened();
            // Runs before the handlers are attached, so a Language clamp made here does not
            // trigger RefreshText; the explicit RefreshText(true, true) below loads both boxes
            // instead.
            AdjustTagList();

            Model.PropertyChanged += Model_PropertyChanged;
            Model.ChannelCollection.CollectionChanged += ChannelCollection_CollectionChanged;

            _langInfoList.CollectionChanged += LangInfoList_CollectionChanged;
            RefreshText(true, true);
        }

        protected override void OnViewClosed() {
            base.OnViewClosed();
            // Unsubscribing mirrors OnViewOpened; otherwise the model and the project language
            // list would keep calling into this closed view model.
            Model.PropertyChanged -= Model_PropertyChanged;
            Model.ChannelCollection.CollectionChanged -= ChannelCollection_CollectionChanged;
            _langInfoList.CollectionChanged -= LangInfoList_CollectionChanged;
        }

        public void OpenChannelFontSetting() {
            var windowManager = IoC.Get<IWindowManager>();
            // The dialog receives the model's ChannelFontInfo object, with the orientation and
            // shadow options hidden.
            var settingViewModel = new FontSettingViewModel(Model.ChannelFontInfo, true, false) {
                OrientationVisibility = System.Windows.Visibility.Collapsed,
                ShadowEffectVisibility = System.Windows.Visibility.Collapsed
            };
            windowManager.ShowDialog(settingViewModel);
        }

        public void OpenTitleFontSetting() {
            var windowManager = IoC.Get<IWindowManager>();
            var settingViewModel = new FontSettingViewModel(Model.TitleFontInfo, true, false) {
                OrientationVisibility = System.Windows.Visibility.Collapsed,
                ShadowEffectVisibility = System.Windows.Visibility.Collapsed
            };
            windowManager.ShowDialog(settingViewModel);
        }

        public void OpenChannelTextLib() {
            // If channel text already uses a library entry, the library opens with that entry
            // preselected; otherwise it opens with no selection. A null result, as when nothing is
            // chosen, leaves the model untouched.
            var textItemInfo = Model.ChannelTextUsingType == TextUsingType.TextLib && !Model.ChannelTextLibId.IsEmpty() ?
                TextLibService.OpenTextLibAndReturnUserSelected(TextLibService.GetTextItemInfoById(Model.ChannelTextLibId)) : TextLibService.OpenTextLibAndReturnUserSelected();
            if (textItemInfo != null) {
                // Assigning Guid.Empty first makes the chosen id a different value from the
                // previous one even when the same entry is picked again, so the id change reaches
                // Model_PropertyChanged and the channel box reloads.
                Model.ChannelTextLibId = Guid.Empty;
                Model.ChannelTextLibId = textItemInfo.Id;
            }
        }

        public void OpenTitleTextLib() {
            var textItemInfo = Model.TitleTextUsingType == TextUsingType.TextLib && !Model.TitleTextLibId.IsEmpty() ?
                TextLibService.OpenTextLibAndReturnUserSelected(TextLibService.GetTextItemInfoById(Model.TitleTextLibId)) : TextLibService.OpenTextLibAndReturnUserSelected();
            if (textItemInfo != null) {
                // Same empty-then-id assignment as for the channel id, so the title box reloads.
                Model.TitleTextLibId = Guid.Empty;
                Model.TitleTextLibId = textItemInfo.Id;
            }
        }

        public void ChannelTextChanged() {
            // Only in LocalizedLanguageList mode is the box written back; in TextLib mode edits
            // stay in CurrentChannel only.
            if (Model.ChannelTextUsingType == TextUsingType.LocalizedLanguageList) {
                // Updates the current language's entry if present, otherwise adds one: with
                // Language 2 and no key 2, (2, CurrentChannel) is added.
                if (SelectedStateInfo.ChannelText.ContainsKey(Model.Language)) {
                    SelectedStateInfo.ChannelText.GetItemByKey(Model.Language).Value = CurrentChannel;
                    return;
                }

                SelectedStateInfo.ChannelText.Add(Model.Language, CurrentChannel);
            }
        }

        public void CopyChannelTextToAllStatus() {
            if (Model.ChannelCollection.Count > 0) {
                // Iterates a ToList snapshot; the return inside the lambda ends only the current
                // item.
                Model.ChannelCollection.ToList().ForEach(item => {
                    if (item.ChannelText.ContainsKey(Model.Language)) {
                        item.ChannelText.GetItemByKey(Model.Language).Value = CurrentChannel;
                        return;
                    }

                    item.ChannelText.Add(Model.Language, CurrentChannel);
                });
            }
        }

        public void CopyChannelTextToAllLanguage() {
            // Null arguments make the private overload fall back to SelectedStateInfo and
            // CurrentChannel.
            CopyChannelTextToAllLanguage(null, null);
        }

        public void CopyChannelTextToAll() {
            if (Model.ChannelCollection.Count > 0) {
                // Captured once, so every channel receives the same text in all its languages.
                string channelText = CurrentChannel;
                Model.ChannelCollection.ToList().ForEach(item => {
                    CopyChannelTextToAllLanguage(item, channelText);
                });
            }
        }

        public void SelectionChanged() {
            // Only the channel box depends on which channel is selected; the title is shared, so
            // it is not reloaded.
            RefreshText(true, false);
        }

        public void TitleTextChanged() {
            if (Model.TitleTextUsingType == TextUsingType.LocalizedLanguageList) {
                if (Model.TitleText.ContainsKey(Model.Language)) {
                    Model.TitleText.GetItemByKey(Model.Language).Value = CurrentTitle;
                    return;
                }

                Model.TitleText.Add(Model.Language, CurrentTitle);
            }
        }

        /// <summary>
        /// Overwrites every existing language entry of the title; languages without an entry get
        /// none.
        /// </summary>
        public void CopyTitleTextToAll() {
            string titleText = CurrentTitle;
            foreach (LocalizedTitleDescriptionItem item in Model.TitleText) {
                item.Value = titleText;
            }
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (e != null) {
                // A new library id changes the shown channel or title text, so that box reloads; a
                // Language change reloads both boxes.
                if (e.PropertyName == "ChannelTextUsingType" || e.PropertyName == "ChannelTextLibId") {
                    RefreshText(true, false);
                } else if (e.PropertyName == "TitleTextUsingType" || e.PropertyName == "TitleTextLibId") {
                    RefreshText(false, true);
                } else if (e.PropertyName == "Language") {
                    RefreshText(true, true);
                }
            }
        }

        private void ChannelCollection_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
            AdjustTagList();
        }

        private void LangInfoList_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
            AdjustTagList();
        }

        /// <summary>
        /// Does nothing while no channel is selected, including for the title. In TextLib mode the
        /// channel text is the library status at index ChannelId, and the title text is status 0,
        /// each in Model.Language. For example, ChannelId 3 needs StatusCount of at least 4,
        /// otherwise the channel box is cleared.
        /// </summary>
        private void RefreshText(bool refreshChannel, bool refreshTitle) {
            if (SelectedStateInfo != null) {
                if (refreshChannel) {
                    if (Model.ChannelTextUsingType == TextUsingType.LocalizedLanguageList) {
                        CurrentChannel = SelectedStateInfo.ChannelText.GetItemByKey(Model.Language).Value;
                    } else if (Model.ChannelTextUsingType == TextUsingType.TextLib) {
                        // With an empty library id, the channel box keeps its previous text.
                        if (!Guid.Empty.Equals(Model.ChannelTextLibId)) {
                            TextItemInfo textItem = TextLibService.GetTextItemInfoById(Model.ChannelTextLibId);
                            if (textItem != null && textItem.StatusCount > SelectedStateInfo.ChannelId) {
                                CurrentChannel = textItem.TextStatusInfos[SelectedStateInfo.ChannelId].LanguageTextInfos.FirstOrDefault(x => x.LanguageSN == Model.Language)?.LanguageText;
                            } else {
                                CurrentChannel = string.Empty;
                            }
                        }
                    }
                }

                if (refreshTitle) {
                    if (Model.TitleTextUsingType == TextUsingType.LocalizedLanguageList) {
                        CurrentTitle = Model.TitleText.GetItemByKey(Model.Language).Value;
                    } else if (Model.TitleTextUsingType == TextUsingType.TextLib) {
                        if (!Guid.Empty.Equals(Model.TitleTextLibId)) {
                            TextItemInfo textItem = TextLibService.GetTextItemInfoById(Model.TitleTextLibId);
                            // Unlike the channel branch, a missing item or one with no statuses
                            // leaves the title box unchanged. A language absent from the item
                            // yields null.
                            if (textItem != null && textItem.StatusCount > 0) {
                                CurrentTitle = textItem.TextStatusInfos[0].LanguageTextInfos.FirstOrDefault(x => x.LanguageSN == Model.Language)?.LanguageText;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Null arguments select the current channel and the current box text.
        /// </summary>
        private void CopyChannelTextToAllLanguage(PieChartChannelItem channelItem, string channelText) {
            if (channelItem == null) {
                channelItem = SelectedStateInfo;
            }

            if (channelText == null) {
                channelText = CurrentChannel;
            }

            foreach (LocalizedTitleDescriptionItem item in channelItem.ChannelText) {
                item.Value = channelText;
            }
        }

        private void AdjustTagList() {
            // Clamps Language into 1..Count: Language 5 with 3 languages becomes 3, and 0 becomes
            // 1 once any language exists.
            if (Model.Language > _langInfoList.Count) {
                Model.Language = _langInfoList.Count;
            }else if (Model.Language == 0 && _langInfoList.Count > 0) {
                Model.Language = 1;
            }

            AdjustList(Model.TitleText);
            Model.ChannelCollection.ToList().ForEach(item => {
                // New channel entries default to the channel id as text, for example "0" for
                // channel 0; new title entries get null.
                AdjustList(item.ChannelText, item.ChannelId.ToString());
            });
        }

        /// <summary>
        /// Adds an entry for each project language missing from the list, then removes entries
        /// whose key matches no project language.
        /// </summary>
        private void AdjustList<P, T>(ILocalizedList<P, T> list, string defaultString = null) {
            foreach (LanguageInfo langInfo in _langInfoList) {
                if (!list.ContainsKey(langInfo.SN)) {
                    // T is checked at run time and the list is cast through object to the concrete
                    // type; for any other T, no entry is added. The font default is a clone of the
                    // language's font with size 12.
                    if (typeof(T) == typeof(string)) {
                        ((ILocalizedList<P, string>)(object)list).Add(langInfo.SN, defaultString);
                    } else if (typeof(T) == typeof(Guid)) {
                        ((ILocalizedList<P, Guid>)(object)list).Add(langInfo.SN, Guid.Empty);
                    } else if (typeof(T) == typeof(FenviDor.Models.HMI.FontInfo)) {
                        FenviDor.Models.HMI.FontInfo fontInfo = langInfo.FontInfo.Clone();
                        fontInfo.FontSize = 12;
                        ((ILocalizedList<P, FenviDor.Models.HMI.FontInfo>)(object)list).Add(langInfo.SN, fontInfo);
                    }
                }
            }

            // After a removal, i is stepped back so the element that shifted into slot i is still
            // checked.
            for (int i = 0; i < list.Count; i++) {
                if (!_langInfoList.Any(langInfo => langInfo.SN == list[i].Key)) {
                    list.Remove(list[i]);
                    i--;
                }
            }
        }
    }
}
