/*
 * Backs a dialog that edits one alert-and-event item: its label text in each language, an optional
 * text-library entry with a chosen status, or a string-table entry, plus three action slots. The
 * constructor fills in missing actions and aligns the per-language labels with the project's
 * languages before any view exists. Once the view opens, Model_PropertyChanged drives the
 * cascades: a text item change resets its status, a switch to string-table mode reloads the table
 * names, and a table change reloads the string ids. Several helpers set a model value to a
 * different one and back so that bound controls read it again. Locate can build the view early and
 * move it to the trigger conditions or to one of the action tabs.
 */
using Caliburn.Micro;
using Csla;
using Torvoto;
using Torvoto.Core;
using FenviDor.Asynchronous;
using FenviDor.DAL;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Configurations.AlertAndEvent;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.HMI.Controls;
using FenviDor.HMI.Resources;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.Project;
using FenviDor.View;
using ICSharpCode.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FenviDor.HMI
{
    [ImmutableKey("AlertAndEventItemView")]
    public class AlertAndEventItemViewModel : DialogScreenBase<AlertAndEventItem>
    {
        /// <summary>
        /// Set in OnViewAttached; InsertReg reads its CaretIndex, so InsertReg depends on the view
        /// being attached.
        /// </summary>
        private TextBox txbLabelText;
        /// <summary>
        /// True only during the part of OpenTextLib that applies the user's choice and refreshes
        /// the lists.
        /// </summary>
        private bool _isOpenTextLib;
        /// <summary>
        /// Created by Locate when navigation comes before display; CreateView returns this instance
        /// if present, so the tab chosen by Locate is on the view that is shown.
        /// </summary>
        private AlertAndEventItemView _view;
        private bool _canSelectSerialId;
        private ObservableCollection<string> _addressTypes = new ObservableCollection<string>();
        public AlertAndEventItemViewModel(AlertAndEventItem itemInfo)
          : base(itemInfo)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.AlertAndEventItemViewModel_AlertAndEventSetting}");
            // Each missing action gets a new empty child object, so later code reading
            // BeforeAction, AfterAction or RestoreAction gets an object rather than null.
            if (itemInfo != null)
            {
                if (itemInfo.BeforeAction == null)
                {
                    itemInfo.BeforeAction = AlertAndEventAction.CreateAsChild();
                }
                if (itemInfo.AfterAction == null)
                {
                    itemInfo.AfterAction = AlertAndEventAction.CreateAsChild();
                }
                if (itemInfo.RestoreAction == null)
                {
                    itemInfo.RestoreAction = AlertAndEventAction.CreateAsChild();
                }
            }
            Model = itemInfo;
            // Runs after Model is assigned because it reads Model.LableTextCollection.
            Adjust();
        }

        public bool IsOpenTextLib
        {
            get
            {
                return _isOpenTextLib;
            }
            set
            {
                _isOpenTextLib = value;
                NotifyOfPropertyChange(() => IsOpenTextLib);
            }
        }
        protected override object CreateView()
        {
            return _view ?? new AlertAndEventItemView();
        }

        /// <summary>
        /// The subscription comes before RefreshTextLibSelected, so the TextItemID changes it makes
        /// reach Model_PropertyChanged and the status id is checked as well.
        /// </summary>
        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            Model.PropertyChanged += Model_PropertyChanged;
            RefreshTextLibSelected();
            if (Model.UsingType == TextUsingType.StringTable)
            {
                // Loads the table list while keeping the stored table if it still exists, then
                // loads that table's ids while keeping the stored id if present.
                LoadStringTables(Model.SelectedStringTableName);
                LoadStringTableIds(Model.SelectedStringTableName, Model.SelectedStringId);
            }
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            // Matches the subscription in OnViewOpened, so a closed dialog no longer reacts to
            // model changes.
            Model.PropertyChanged -= Model_PropertyChanged;
        }

        protected override void OnViewAttached(object view, object context)
        {
            base.OnViewAttached(view, context);
            AlertAndEventItemView viewView = view as AlertAndEventItemView;
            // The cast assumes the view is hosted directly as a Window's content; any other parent
            // throws InvalidCastException here.
            System.Windows.Window window = (System.Windows.Window)viewView.Parent;
            window.ResizeMode = ResizeMode.NoResize;
            window.ShowInTaskbar = false;
            // Clicking the window moves keyboard focus forward and back again, so the focused
            // control loses focus once; a TextBox binding using WPF's default lost-focus trigger
            // then writes its text to the source.
            window.MouseLeftButtonDown += (object sender, MouseButtonEventArgs e) =>
            {
                UIElement focused = Keyboard.FocusedElement as UIElement;
                if (focused != null)
                {
                    focused.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    focused.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                }
            };
            txbLabelText = viewView.LabelTextTextBox;
        }

        #region PrintAvailiable
        public bool IsPrintAvailiable
        {
            get
            {
                // True only when printing is enabled for the HMI and event auto-print is turned
                // on.
                return FsProjectService.CurrentProject.HMIInfo.PrinterInfo.IsUsePrint && FsProjectService.CurrentProject.HMIConfigInfo.AlertAndEventConfigInfo.AlertAndEventGlobalSet.EventPrintSet.IsAutoPrint;
            }
        }

        #endregion

        #region IsEmailAvailiable
        public bool IsEmailAvailiable
        {
            get
            {
                return FsProjectService.CurrentProject.HMIConfigInfo.EmailConfig.UseEmail;
            }
        }
        #endregion

        public bool CanSelectSerialId
        {
            get { return _canSelectSerialId; }
            set
            {
                _canSelectSerialId = value;
                NotifyOfPropertyChange(() => CanSelectSerialId);
            }
        }

        /// <summary>
        /// Each read calls Fetch again, so raising a change notification for any of these list
        /// properties makes the binding get a new list.
        /// </summary>
        public GroupSerialIdCollection GroupSerialIdList
        {
            get { return GroupSerialIdCollection.Fetch(); }
        }

        public UrgencyLevelTypeCollection UrgencyLevelTypeList
        {
            get { return UrgencyLevelTypeCollection.Fetch(); }
        }

        public TextItemsCollection TextItemsList
        {
            get { return TextItemsCollection.Fetch(); }
        }

        /// <summary>
        /// Maps each status SN of the selected text item to its text in the current language, using
        /// a new empty entry where that language is missing. Example: statuses 0 and 1, with
        /// language 2 present only in status 0, give {0: its text, 1: empty}. Duplicate SN values
        /// would make ToDictionary throw.
        /// </summary>
        public Dictionary<int, LanguageTextInfo> TextItemStatusList
        {
            get
            {
                Dictionary<int, LanguageTextInfo> dic;
                TextItemInfo textItemInfo = null;
                if (Model.TextItemID != Guid.Empty)
                {
                    textItemInfo = AppService.Invoke<TextItemInfo>("HMI.GetTextItemInfoById", Model.TextItemID);
                }
                if (textItemInfo != null)
                {
                    dic = textItemInfo.TextStatusInfos.ToDictionary(x => x.SN, x =>
                          x.LanguageTextInfos.FirstOrDefault(l => l.LanguageSN == Model.LanguageSN) ?? LanguageTextInfo.CreateAsChild());
                }
                else
                {
                    // Empty when no text item is selected or the lookup returned null.
                    dic = new Dictionary<int, LanguageTextInfo>(0);
                }
                return dic;
            }
        }

        public string LabelText
        {
            get
            {
                if (Model.LableTextCollection != null)
                {
                    // The getter calls Adjust on every read, so the entry for the current language
                    // exists before GetItemByKey looks it up.
                    Adjust();
                    return Model.LableTextCollection.GetItemByKey(Model.LanguageSN).Value;
                }
                return string.Empty;
            }
            set
            {
                // A value is stored only when the current language has a position. Removing and
                // re-adding at the same index keeps the language order. The setter raises no
                // change notification itself.
                int index = Model.LableTextCollection.GetLanguageIndex(Model.LanguageSN);
                if (index >= 0)
                {
                    Model.LableTextCollection.RemoveDefault(Model.LanguageSN);
                    Model.LableTextCollection.AddAt(index, Model.LanguageSN, value);
                }
            }
        }

        public string TextLibText
        {
            get
            {
                TextItemInfo textItemInfo = null;
                if (Model.TextItemID != Guid.Empty)
                {
                    textItemInfo = AppService.Invoke<TextItemInfo>("HMI.GetTextItemInfoById", Model.TextItemID);
                }
                // TextLibText falls back to an empty string when there is no item, no status with
                // the selected SN, or no text for the current language.
                TextStatusInfo info = textItemInfo != null ? textItemInfo.TextStatusInfos.FirstOrDefault(o => o.SN == Model.TextItemStatusID) : null;
                if (info != null)
                {
                    LanguageTextInfo langTextInfo = info.LanguageTextInfos.FirstOrDefault(o => o.LanguageSN == Model.LanguageSN);
                    if (langTextInfo != null)
                    {
                        return langTextInfo.LanguageText;
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
                return string.Empty;
            }
        }

        public List<string> StringTableNameList { get; private set; }

        public Dictionary<int, string> StringTableInfos { get; private set; }

        /// <summary>
        /// Only LabelText is refreshed here; TextLibText follows from Model_PropertyChanged when
        /// LanguageSN changes.
        /// </summary>
        public void LanguageChanged()
        {
            NotifyOfPropertyChange(() => LabelText);
        }

        /// <summary>
        /// 复制当前文本到所有语言中
        /// </summary>
        public void CopyTextToAll()
        {
            // The current text and the key list are captured before Clear, because Clear empties
            // the collection. Example: languages 1, 2 and 3 holding "A", "" and "" all end up
            // holding "A".
            string curText = Model.LableTextCollection.GetItemByKey(Model.LanguageSN).Value;
            List<int> keys = Model.LableTextCollection.Select(item => item.Key).ToList();
            Model.LableTextCollection.Clear();
            foreach (int key in keys)
            {
                Model.LableTextCollection.AddDefault(key, curText);
            }
        }

        public void OpenTextLib()
        {
            TextItemInfo info;
            // The dialog preselects the current item only in text-library mode with an item
            // already chosen; otherwise it opens with nothing selected.
            if (Model.UsingType == TextUsingType.TextLib && !Model.TextItemID.IsEmpty())
            {
                info = TextLibService.OpenTextLibAndReturnUserSelected(TextLibService.GetTextItemInfoById(Model.TextItemID));
            }
            else
            {
                info = TextLibService.OpenTextLibAndReturnUserSelected(null);
            }

            IsOpenTextLib = true;
            if (info != null)
            {
                // A cancelled dialog returns null and keeps the previous item.
                Model.TextItemID = info.Id;
            }
            // The lists and the selection are refreshed only in text-library mode, even though
            // TextItemID was updated above in either mode.
            if (Model.UsingType == TextUsingType.TextLib)
            {
                NotifyOfPropertyChange(() => TextItemsList);
                NotifyOfPropertyChange(() => TextItemStatusList);
                RefreshTextLibSelected();
            }
            IsOpenTextLib = false;
        }

        public void SaveContentToTextLib()
        {
            // Builds a new text item with a new id and one status (SN 0) holding one entry per
            // label language, then shows the save dialog for it. If the dialog is confirmed, the
            // item lists are refreshed so the saved item can be picked.
            TextItemInfo textItemInfo = TextItemInfo.CreateAsChild();
            textItemInfo.Id = Guid.NewGuid();
            if (textItemInfo.TextStatusInfos == null)
            {
                textItemInfo.TextStatusInfos = TextStatusInfoCollection.CreateAsChild();
            }
            TextStatusInfo statusInfo = textItemInfo.TextStatusInfos.AddNew();
            statusInfo.SN = 0;
            if (statusInfo.LanguageTextInfos == null)
            {
                statusInfo.LanguageTextInfos = LanguageTextInfoCollection.CreateAsChild();
            }
            foreach (LableTextInfo info in Model.LableTextCollection)
            {
                LanguageTextInfo languageTextInfo = statusInfo.LanguageTextInfos.AddNew();
                languageTextInfo.LanguageSN = info.Key;
                languageTextInfo.LanguageText = info.Value;
            }

            TitleSettingSaveToTextLibInfo hmiInfo = TitleSettingSaveToTextLibInfo.CreateAsChild();

            var windowManager = IoC.Get<IWindowManager>();
            var viewModel = new TitleSettingSaveToTextLibViewModel(hmiInfo) { TextItemInfo = textItemInfo };
            if (windowManager.ShowDialog(viewModel) == true)
            {
                NotifyOfPropertyChange(() => TextItemsList);
                NotifyOfPropertyChange(() => TextItemStatusList);
            }
        }

        /// <summary>
        /// Does nothing without a current project or when the watch-table picker returns an empty
        /// string.
        /// </summary>
        public void InsertReg()
        {
            if (HmiServices.ProjectService.CurrentProject == null)
            {
                return;
            }
            string s = HmiServices.ProjectService.CurrentProject.Services.WatchAddressTableService.OpenWatchTableAndSelectWatchItem(true);
            if (!string.IsNullOrEmpty(s))
            {
                // The chosen address is wrapped in braces and inserted at the caret. Example:
                // "Abcdef" with the caret at 3 and "X" chosen becomes "Abc{X}def". The explicit
                // notification is needed because the LabelText setter raises none.
                string key = "{" + s + "}";
                LabelText = LabelText.Insert(txbLabelText.CaretIndex, key);
                this.NotifyOfPropertyChange("LabelText");
            }
        }

        public void OpenStringTable()
        {
            IHmiProject project = HmiServices.ProjectService.CurrentProject;
            string newSelectedTableName;
            int newSelectedStringId;
            if (project != null)
            {
                // Nothing changes unless the dialog returns true.
                bool ret = project.Services.StringTableService.OpenDefaultStringTableDialog(Model.SelectedStringTableName, Model.SelectedStringId, out newSelectedTableName, out newSelectedStringId);
                if (ret)
                {
                    // The table is loaded first; it selects ids by the old id, and the new id is
                    // then written to the model.
                    LoadStringTables(newSelectedTableName);
                    Model.SelectedStringId = newSelectedStringId;
                }
            }
        }

        void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A text item or language change can invalidate the selected status, so the status is
            // checked again after both bindings are refreshed.
            if (e.PropertyName == AlertAndEventItem.TextItemIDProperty.Name || e.PropertyName == AlertAndEventItem.LanguageSNProperty.Name)
            {
                NotifyOfPropertyChange(() => TextLibText);
                NotifyOfPropertyChange(() => TextItemStatusList);
                RefreshTextItemStatusID();
            }
            else if (e.PropertyName == AlertAndEventItem.TextItemStatusIDProperty.Name)
            {
                NotifyOfPropertyChange(() => TextLibText);
            }
            else if (e.PropertyName == AlertAndEventItem.IsLanguageIndependentProperty.Name)
            {
                // When language independence is toggled, the model is switched to language 1
                // before both text bindings are refreshed.
                if (Model.LanguageSN != 1)
                {
                    Model.LanguageSN = 1;
                }
                NotifyOfPropertyChange(() => TextLibText);
                NotifyOfPropertyChange(() => LabelText);
            }
            else if (e.PropertyName == AlertAndEventItem.UsingTypeProperty.Name)
            {
                if (Model.UsingType == TextUsingType.StringTable)
                {
                    // Only entering string-table mode loads tables; leaving it leaves the table
                    // and id selections as they are.
                    LoadStringTables(Model.SelectedStringTableName);
                }
            }
            else if (e.PropertyName == AlertAndEventItem.SelectedStringTableNameProperty.Name)
            {
                // No id is passed, so a new table selects its first string id, or -1 when it has
                // none.
                LoadStringTableIds(Model.SelectedStringTableName);
            }
        }

        /// <summary>
        /// Brings the label collection in line with the project languages in both directions.
        /// Example: languages {1, 2} with labels {1, 3} gives {1, 3, 2} after adding, then {1, 2}
        /// after removing. The i-- makes the loop check the item that moved into the removed slot.
        /// </summary>
        private void Adjust()
        {
            LanguageInfoCollection languageInfos = FsProjectService.CurrentProject.HMIConfigInfo.LanguageConfigInfo.LanguageInfos;
            foreach (LanguageInfo info in languageInfos)
            {
                if (!Model.LableTextCollection.ExsitDefault(info.SN))
                {
                    Model.LableTextCollection.AddDefault(info.SN, string.Empty);
                }
            }
            for (int i = 0; i < Model.LableTextCollection.Count; i++)
            {
                if (!languageInfos.Any(langInfo => langInfo.SN == Model.LableTextCollection[i].Key))
                {
                    Model.LableTextCollection.Remove(Model.LableTextCollection[i]);
                    i--;
                }
            }
        }
        /// <summary>
        /// If the stored item is empty or no longer listed, the first listed item is chosen, or
        /// Guid.Empty when there are none. Setting Guid.Empty and then the id raises a change even
        /// when the id is unchanged, which refreshes the dependent bindings.
        /// </summary>
        private void RefreshTextLibSelected()
        {
            if (Model.TextItemID == Guid.Empty || !TextItemsList.ContainsKey(Model.TextItemID))
            {
                NameValueListBase<Guid, string>.NameValuePair pair = TextItemsList.FirstOrDefault();
                Model.TextItemID = pair == null ? Guid.Empty : pair.Key;
            }
            Guid selectedID = Model.TextItemID;
            Model.TextItemID = Guid.Empty;
            Model.TextItemID = selectedID;
            RefreshTextItemStatusID();
        }

        /// <summary>
        /// If the status SN is not in the current item, the first key is chosen; an empty map gives
        /// the default pair, so the SN becomes 0. Setting -1 and then back forces a notification,
        /// as in RefreshTextLibSelected.
        /// </summary>
        private void RefreshTextItemStatusID()
        {
            if (Model.TextItemID == Guid.Empty)
            {
                return;
            }
            if (!TextItemStatusList.ContainsKey(Model.TextItemStatusID))
            {
                KeyValuePair<int, LanguageTextInfo> pair = TextItemStatusList.FirstOrDefault();
                Model.TextItemStatusID = pair.Key;
            }
            int originalID = Model.TextItemStatusID;
            Model.TextItemStatusID = -1;
            Model.TextItemStatusID = originalID;
        }

        /// <summary>
        /// Collects the table names, skipping blank ones. A requested name is kept only if it
        /// exists, otherwise the selection becomes null. With no request, the first table is
        /// chosen. Example: tables "A" and "B" with a request for "C" select null, and no ids are
        /// loaded.
        /// </summary>
        private void LoadStringTables(string selectedTableName = null)
        {
            List<string> stringTableNameList = new List<string>();
            DataTable dt = StringTableDAL.GetStringTableName();
            if (dt != null)
            {
                foreach (DataRow row in dt.Rows)
                {
                    // A DBNull cell converts to an empty string and is skipped by the check below.
                    string tableName = row["TableName"]?.ToString();
                    if (!string.IsNullOrEmpty(tableName))
                    {
                        stringTableNameList.Add(tableName);
                    }
                }
            }
            StringTableNameList = stringTableNameList;
            this.NotifyOfPropertyChange("StringTableNameList");
            if (!string.IsNullOrEmpty(selectedTableName))
            {
                if (stringTableNameList.Contains(selectedTableName))
                {
                    Model.SelectedStringTableName = selectedTableName;
                }
                else
                {
                    Model.SelectedStringTableName = null;
                }
            }
            else if (stringTableNameList.Count > 0)
            {
                Model.SelectedStringTableName = stringTableNameList[0];
            }
            else
            {
                Model.SelectedStringTableName = null;
            }

            if (Model.SelectedStringTableName != null)
            {
                LoadStringTableIds(Model.SelectedStringTableName, Model.SelectedStringId);
            }
        }

        /// <summary>
        /// Builds a map from id to display text; the first row wins for a repeated id. A requested
        /// id is kept if present; otherwise the selection falls back to the first id, or -1 when
        /// the map is empty. Example: ids {5, 7} with a request for 9 set -1 and then 5.
        /// </summary>
        private void LoadStringTableIds(string tableName, int selectedStringId = -1)
        {
            StringTableInfos = new System.Collections.Generic.Dictionary<int, string>();
            if (!string.IsNullOrEmpty(tableName))
            {
                DataTable stt = StringTableDAL.GetStringTableContentByTableName(tableName);
                if (stt != null)
                {
                    foreach (DataRow row in stt.Rows)
                    {
                        // int.Parse throws if the cell text is not an integer.
                        int stringId = row["StringId"] == null ? 0 : int.Parse(row["StringId"].ToString());
                        if (!StringTableInfos.ContainsKey(stringId))
                        {
                            // The display text joins the id and the text with a full-width colon,
                            // for example "5：Hello".
                            StringTableInfos.Add(stringId, stringId.ToString() + "：" + row["LanguageText"].ToString());
                        }
                    }
                }
            }
            this.NotifyOfPropertyChange("StringTableInfos");
            if (selectedStringId > -1)
            {
                if (StringTableInfos.ContainsKey(selectedStringId))
                {
                    Model.SelectedStringId = selectedStringId;
                }
                else
                {
                    Model.SelectedStringId = -1;
                }
            }
            else if (StringTableInfos.Count > 0)
            {
                Model.SelectedStringId = StringTableInfos.FirstOrDefault().Key;
            }
            else
            {
                Model.SelectedStringId = -1;
            }

            if (Model.SelectedStringId == -1)
            {
                if (StringTableInfos.Count > 0)
                {
                    Model.SelectedStringId = StringTableInfos.FirstOrDefault().Key;
                }
            }
            int originalID = Model.SelectedStringId;
            // Changing the id to another value and back forces a notification, so the list shows
            // the selection even when the id is unchanged.
            Model.SelectedStringId = Model.SelectedStringId + 1;
            Model.SelectedStringId = originalID;
        }
        public override Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback = null)
        {
            if (_view == null)
            {
                _view = new AlertAndEventItemView();
            }
            // Peek leaves the frame in place; it is dequeued only when this view model handles it,
            // and otherwise base.Locate receives the context unchanged.
            IdentityLocationFrame id = locatingContext.Peek<IdentityLocationFrame>();
            if (id == AlertAndEventConfigLocationTable.TriggerConditionCollection)
            {
                locatingContext.Dequeue<IdentityLocationFrame>();
                // The model's trigger conditions are given to the view's control before navigation
                // continues inside it.
                _view.TriggerConditionCollection.GraphicsVisibilityConditionCollection = Model.TriggerConditionCollection;
                return _view.TriggerConditionCollection.Locate(locatingContext, token, errorCallback);
            }
            if (id == AlertAndEventConfigLocationTable.Actions)
            {
                locatingContext.Dequeue<IdentityLocationFrame>();
                // Both the identity frame and the tab frame are consumed. A tab frame matching
                // none of the three goes on to base.Locate with both frames already removed.
                TabItemLocationFrame tlf = locatingContext.Dequeue<TabItemLocationFrame>();
                if (tlf == AlertAndEventConfigLocationTable.BeforeAction)
                {
                    // Tab indices 0, 1 and 2 stand for the before, after and restore actions, in
                    // that order.
                    _view.tab_Actions.SelectedIndex = 0;
                    return _view.BeforeAction.Locate(locatingContext, token, errorCallback);
                }
                else if (tlf == AlertAndEventConfigLocationTable.AfterAction)
                {
                    _view.tab_Actions.SelectedIndex = 1;
                    return _view.AfterAction.Locate(locatingContext, token, errorCallback);
                }
                else if (tlf == AlertAndEventConfigLocationTable.RestoreAction)
                {
                    _view.tab_Actions.SelectedIndex = 2;
                    return _view.RestoreAction.Locate(locatingContext, token, errorCallback);
                }
            }
            return base.Locate(locatingContext, token, errorCallback);
        }
    }
}
