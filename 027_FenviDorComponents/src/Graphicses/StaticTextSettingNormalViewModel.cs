/*
 * Backs the general settings page of a static text component, editing one StaticTextNormalInfo
 * model. The model holds one content entry per configured language, plus a text library item and
 * status and a string table selection. The constructor selects the first configured language,
 * which creates or finds that language's content entry. It then loads the text library items and
 * picks a status. OnInitialize subscribes to the model's property changes, attaches an extra
 * control and may create the font sub-view. Model_PropertyChanged then reloads library, table or
 * string id data as the using type, language or table name changes. Locate hands font frames on to
 * that sub-view, creating it if needed.
 */
using Caliburn.Micro;
using ICSharpCode.Core;
using Torvoto.Annotations;
using Torvoto.Core;
using Torvoto.Infrastructure;
using IoC = Torvoto.Infrastructure.IoC;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Components;
using FenviDor.DAL;
using FenviDor.HMI;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Graphicses.StaticText;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.StaticText;
using FenviDor.Hmi.Models.Font;
using FenviDor.Hmi.Project;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.Project;
using FenviDor.View;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 文本类中，使用固定文本时的通用属性页面视图模型。
    /// </summary>
    public class StaticTextSettingNormalViewModel : ConductorWithModel<object, StaticTextNormalInfo>, ILocator
    {
        #region 内部成员

        /// <summary>
        /// 当前使用的 IHmiProject 实例，由构造函数提供。
        /// </summary>
        private readonly IHmiProject _project;

        /// <summary>
        /// 当前界面对应的文本的附加逻辑控件。
        /// </summary>
        /// <remarks>
        /// 该控件将在视图被初始化时创建，被反初始化时销毁。
        /// </remarks>
        private ExtraStaticTextControl _extraStaticTextControl;

        #endregion

        #region 外部成员

        /// <summary>
        /// 获取所属的 StaticTextSettingViewModel。
        /// </summary>
        public StaticTextSettingViewModel MainVM { get; }

        #region FontStyleView Property (Expose View to MainVM)

        /// <summary>
        /// 暴露字体视图实例给所属的 StaticTextSettingViewModel。
        /// </summary>
        private NewFontWithFontStyleViewModel _fontStyleView;

        /// <summary>
        /// 暴露字体视图实例给所属的 StaticTextSettingViewModel。
        /// </summary>
        public NewFontWithFontStyleViewModel FontStyleView
        {
            get => _fontStyleView;
            set
            {
                if (_fontStyleView == value)
                    return;
                _fontStyleView = value;
                NotifyOfPropertyChange(() => FontStyleView);
            }
        }

        #endregion

        /// <summary>
        /// 初始化 StaticTextSettingNormalViewModel 的实例。
        /// </summary>
        /// <param name="info">提供的绑定 StaticTextNormalInfo 模型。</param>
        /// <param name="mainViewModel">所属的 StaticTextSettingViewModel。</param>
        /// <param name="project">当前使用的 IHmiProject 实例。</param>
        public StaticTextSettingNormalViewModel(StaticTextNormalInfo info, StaticTextSettingViewModel mainViewModel, [NotNull] IHmiProject project)
        {
            // Only the project is checked for null; info and mainViewModel are stored as given.
            _project = project ?? throw new ArgumentNullException(nameof(project));
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Graphicses.StaticTextSettingView.GeneralProperty}");
            
            // The model must be set before LanguageSN is assigned below, because that setter
            // writes into Model and its content entries.
            Model = info;
            MainVM = mainViewModel;

            // The language list is read from the static current project service rather than from
            // the injected project.
            LanguageInfoCollection = FsProjectService.CurrentProject.HMIConfigInfo.LanguageConfigInfo.LanguageInfos;

            // 将已经记录过的 LanaguageSN 重新执行一次
            if (LanguageInfoCollection.Count > 0)
            {
                // Always starts on the first configured language. The backing field is first moved
                // off that SN so the setter always creates content and refreshes.
                _LanguageSN = LanguageInfoCollection[0].SN - 1;
                LanguageSN = LanguageInfoCollection.Count > 0 ? LanguageInfoCollection[0].SN : 0;
            }

            // This runs after LanguageSN has set CurrentContentInfo, because the status dictionary
            // it rebuilds filters texts by CurrentContentInfo.LanguageSN.
            UpdataTextItemInfoCollection();
        }

        #endregion

        #region Normal Property
        /// <summary>
        /// 文本显示信息
        /// </summary>
        private StaticTextContentInfo _CurrentContentInfo = StaticTextContentInfo.CreateAsChild();

        /// <summary>
        /// 当前语言信息
        /// </summary>
        private LanguageTextInfo _CurrentLanguageTextInfo = LanguageTextInfo.CreateAsChild();

        /// <summary>
        /// 当前显示语言信息
        /// </summary>
        public LanguageInfoCollection LanguageInfoCollection
        {
            get { return _LanguageInfoCollection; }
            set
            {
                _LanguageInfoCollection = value;
                NotifyOfPropertyChange(() => LanguageInfoCollection);
            }
        }

        /// <summary>
        /// 固定文本显示内容项目
        /// </summary>
        public TextItemInfoCollection TextItemInfoCollection
        {
            get { return _TextItemInfoCollection; }
            set
            {
                _TextItemInfoCollection = value;
                NotifyOfPropertyChange(() => TextItemInfoCollection);
            }
        }

        /// <summary>
        /// 文本库中状态序号，和语言对应的文本
        /// </summary>
        public Dictionary<int, LanguageTextInfo> TextStatusInfoCollection
        {
            get
            {
                // Built lazily and cached; assigning null discards the cache so the next read
                // rebuilds it from the current TextLibId and language.
                if (_TextStatusInfoCollection == null)
                {
                    TextItemInfo textItemInfo = null;
                    if (Model.TextLibId != Guid.Empty)
                    {
                        textItemInfo = AppService.Invoke<TextItemInfo>("HMI.GetTextItemInfoById",
                            new object[] { Model.TextLibId });
                    }
                    if (textItemInfo != null)
                    {
                        // Keys are the library item's status SNs. Each value is that status's text
                        // for the current content language, or a blank child when the language has
                        // none. ToDictionary throws if two statuses share an SN.
                        _TextStatusInfoCollection = textItemInfo.TextStatusInfos.ToDictionary(s => s.SN,
                            s => s.LanguageTextInfos.FirstOrDefault(o => o.LanguageSN == CurrentContentInfo.LanguageSN) ??
                            LanguageTextInfo.CreateAsChild());
                    }
                    if (_TextStatusInfoCollection == null)
                    {
                        // Falls back to an empty dictionary, so callers can read Count and call
                        // TryGetValue without a null check.
                        _TextStatusInfoCollection = new Dictionary<int, LanguageTextInfo>(0);
                    }
                }
                return _TextStatusInfoCollection;
            }
            set
            {
                _TextStatusInfoCollection = value;
                NotifyOfPropertyChange(() => TextStatusInfoCollection);
            }
        }

        private LanguageInfoCollection _LanguageInfoCollection;
        private TextItemInfoCollection _TextItemInfoCollection;
        private Dictionary<int, LanguageTextInfo> _TextStatusInfoCollection;
        private int _LanguageSN;

        public int LanguageSN
        {
            get { return _LanguageSN; }
            set
            {
                // An equal value returns before any work, which is why the constructor moves the
                // backing field off the first SN before assigning it.
                if (_LanguageSN == value)
                    return;

                Model.LanguageSN = value;
                // The stored value is read back from the model after writing it, instead of taking
                // value directly.
                _LanguageSN = Model.LanguageSN;

                //如果没有就新增一个加进去
                var contentInfo = Model.StaticTextContentInfos.FirstOrDefault(o => o.LanguageSN == _LanguageSN);
                if (contentInfo == null)
                {
                    // A language is given its content entry the first time it is selected, so each
                    // visited language ends up with exactly one entry found by LanguageSN.
                    contentInfo = Model.StaticTextContentInfos.AddNew();
                    contentInfo.LanguageSN = _LanguageSN;
                    // The new entry takes the language's configured font, converted through a
                    // FontInfoDto round trip. Without a configured font, FontStyleInfo keeps
                    // whatever AddNew gave it.
                    var font = LanguageInfoCollection.FirstOrDefault(o => o.SN == _LanguageSN)?.FontInfo;
                    if (font != null)
                    {
                        contentInfo.FontStyleInfo = new NewFontWithFontStyleData
                        {
                            Font = new NewFontData(font.SaveTo(new FontInfoDto()).ToNewFont()),
                        };
                    }
                }

                // This must come before UpdateTextStatusInfoCollection, which picks texts by
                // CurrentContentInfo.LanguageSN.
                CurrentContentInfo = contentInfo;

                // FontStyleView is only created in OnInitialize or Locate, so a language change made
                // before either skips the font refresh.
                if (FontStyleView != null)
                    FontStyleView.Model = IoC.Resolve<NewFontWithFontStyleInfo>().Load(contentInfo.FontStyleInfo);

                // Statuses are rebuilt so the library text shown matches the newly selected
                // language.
                UpdateTextStatusInfoCollection();

                NotifyOfPropertyChange(() => LanguageSN);
            }
        }

        public StaticTextContentInfo CurrentContentInfo
        {
            get
            {
                return _CurrentContentInfo;
            }
            set
            {
                // Compared by reference; assigning a different entry object with equal contents
                // still notifies.
                if (_CurrentContentInfo == value)
                    return;
                _CurrentContentInfo = value;
                NotifyOfPropertyChange(() => CurrentContentInfo);
            }
        }

        public LanguageTextInfo CurrentLanguageTextInfo
        {
            get
            {
                return _CurrentLanguageTextInfo;
            }
            set
            {
                // No equality check, so every assignment, including null, raises a change
                // notification.
                _CurrentLanguageTextInfo = value;
                NotifyOfPropertyChange(() => CurrentLanguageTextInfo);
            }
        }

        private bool _CanUseTextLib;

        /// <summary>
        /// 是否可以使用文本库
        /// </summary>
        public bool CanUseTextLib
        {
            get
            {
                return _CanUseTextLib;
            }
            set
            {
                if (_CanUseTextLib == value)
                    return;
                _CanUseTextLib = value;
                NotifyOfPropertyChange(() => CanUseTextLib);
            }
        }

        /// <summary>
        /// Fetches every text library item through AppService and decides whether the library can
        /// be used at all.
        /// </summary>
        private void UpdataTextItemInfoCollection()
        {
            TextItemInfoCollection = (TextItemInfoCollection)AppService.Invoke("HMI.GetTextItemInfos",
                   new object[] { });
            if (TextItemInfoCollection != null && TextItemInfoCollection.Count > 0)
            {
                CanUseTextLib = true;
                if (Model.TextLibId == Guid.Empty)
                {
                    // With items available and no item chosen yet, the first library item becomes
                    // the default.
                    Model.TextLibId = TextItemInfoCollection[0].Id;
                }
            }
            else
            {
                // The id is set to Guid.Empty and then back to its old value, so it ends unchanged
                // but passes through a different value. For example, X becomes Empty and then X
                // again.
                var tempGuid = Model.TextLibId;
                Model.TextLibId = Guid.Empty;
                Model.TextLibId = tempGuid;
                CanUseTextLib = false;
            }
            // Always ends by rebuilding statuses, so both branches leave the status choice
            // consistent with the item list just loaded.
            UpdateTextStatusInfoCollection();
        }

        public void UpdateTextStatusInfoCollection()
        {
            // Clearing the cache makes the Count read below rebuild the dictionary for the current
            // TextLibId and language.
            TextStatusInfoCollection = null;
            int tempSN = Model.TextStatusSN;
            // TextStatusSN passes through -1 and returns to its old value, the same
            // change-and-restore used for TextLibId.
            Model.TextStatusSN = -1;
            Model.TextStatusSN = tempSN;

            // Compared against the entry count, not the keys. With three statuses, a TextStatusSN
            // of 3 or more resets to 0, while 2 is kept.
            if (TextStatusInfoCollection.Count <= Model.TextStatusSN)
            {
                Model.TextStatusSN = 0;
            }
            UpdateCurrentLanguageTextInfo();
        }

        public void UpdateCurrentLanguageTextInfo()
        {
            LanguageTextInfo languageTextInfo = null;
            // Only TextLib mode shows a library text; every other using type clears
            // CurrentLanguageTextInfo to null.
            if (Model.UsingType != StaticTextUsingType.TextLib)
            {
                CurrentLanguageTextInfo = languageTextInfo;
            }
            else
            {
                TextStatusInfoCollection.TryGetValue(Model.TextStatusSN, out languageTextInfo);
                // A status SN missing from the dictionary shows a blank child instead of null.
                CurrentLanguageTextInfo = languageTextInfo ?? LanguageTextInfo.CreateAsChild();
            }
        }

        /// <summary>
        /// 复制到所有的语言
        /// </summary>
        public void CopyTextToAllLanguages()
        {
            // Only Label mode has label content worth copying; other using types leave every entry
            // untouched.
            if (Model.UsingType != StaticTextUsingType.Label)
                return;
            var content = CurrentContentInfo.LabelContent;
            // Every configured language except the current one is updated, creating any missing
            // content entry.
            foreach (var langInfo in LanguageInfoCollection.Where(o => o.SN != CurrentContentInfo.LanguageSN))
            {
                var item = Model.StaticTextContentInfos.FirstOrDefault(o => o.LanguageSN == langInfo.SN);
                if (item == null)
                {
                    item = Model.StaticTextContentInfos.AddNew();
                    item.LanguageSN = langInfo.SN;
                    // New entries take the target language's own font when one is configured.
                    if (langInfo.FontInfo != null)
                        item.FontStyleInfo = new NewFontWithFontStyleData
                        {
                            Font = new NewFontData(langInfo.FontInfo.SaveTo(new FontInfoDto()).ToNewFont()),
                        };
                }
                // Existing entries keep their own font; only the label content is replaced.
                item.LabelContent = content;
            }
        }

        /// <summary>
        /// 复制FontInfo到所有的语言
        /// </summary>
        public void CopyFontInfoToAllLanguages()
        {
            // Unlike the text copy, this runs whatever the using type is.
            foreach (var langInfo in LanguageInfoCollection.Where(o => o.SN != CurrentContentInfo.LanguageSN))
            {
                var item = Model.StaticTextContentInfos.FirstOrDefault(o => o.LanguageSN == langInfo.SN);
                if (item == null)
                {
                    // Missing entries are not seeded with the language's font here, since the
                    // assignment below overwrites FontStyleInfo anyway.
                    item = Model.StaticTextContentInfos.AddNew();
                    item.LanguageSN = langInfo.SN;
                }
                // Each target language gets its own Clone() result rather than sharing the current
                // entry's FontStyleInfo instance.
                item.FontStyleInfo = CurrentContentInfo.FontStyleInfo.Clone();
            }
        }

        /// <summary>
        /// 打开文本库视图
        /// </summary>
        public void OpenTextLib()
        {
            // The current item is passed to the dialog only in TextLib mode with a non-empty id;
            // otherwise null is passed.
            var textInfo = Model.UsingType == StaticTextUsingType.TextLib && !Model.TextLibId.IsEmpty()
                ? TextLibService.OpenTextLibAndReturnUserSelected(TextLibService.GetTextItemInfoById(Model.TextLibId))
                : TextLibService.OpenTextLibAndReturnUserSelected(null);

            if (textInfo != null)
            {
                // A null result leaves TextLibId unchanged.
                Model.TextLibId = textInfo.Id;
            }
            // Reloads even when nothing was chosen, so CanUseTextLib and the status list reflect
            // the library as it is after the dialog closes.
            UpdataTextItemInfoCollection();
        }

        #endregion

        #region String Table Property
        /// <summary>
        /// 界面上绑定的 StringTable 名称列表（注意数据都在 StringTable 模块操作，这里直接访问数据表）
        /// </summary>
        public List<string> StringTableNameList { get; private set; }

        /// <summary>
        /// 界面上绑定的 StringTable 字符表列表（注意数据都在 StringTable 模块操作，这里直接访问数据表）
        /// </summary>
        public Dictionary<int, string> StringTableInfos { get; private set; }

        public void OpenStringTable()
        {
            string tableName;
            int stringId;

            // 打开窗体让用户选择，如果返回 true，表示用户确定了新的选择。
            if (_project.Services.StringTableService.OpenStringTableDialog(out tableName, out stringId))
            {
                // Reloading names with the chosen table selects it, or clears the selection if it
                // is not listed. It also reloads ids, which may reset SelectedStringId before the
                // user's id is applied below.
                LoadStringTables(tableName);
                Model.SelectedStringId = stringId;

                // In constant mode, the selected string address is replaced with a fresh child.
                if (Model.StringIdType == VariableType.Constant)
                {
                    Model.StringIdType = VariableType.Constant;
                    Model.SelectedStringIdAddress = AddressInfo.CreateAsChild();
                }
            }
        }
        #endregion

        #region Activation
        /// <summary>
        /// 视图初始化。
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Subscribed here and removed only when the page is closed in OnDeactivate.
            Model.PropertyChanged += Model_PropertyChanged;

            // 挂载当前视图的逻辑控件。
            _extraStaticTextControl = new ExtraStaticTextControl(MainVM.Model, _project);
            _extraStaticTextControl.Attach();

            #region 四个字体部分代码
            #region 一直去使用第一语言的属性值
            // Takes the font of the content entry for the model's current language, found by
            // LanguageSN.
            var fontStyleInfo = Model.StaticTextContentInfos.FirstOrDefault(t => t.LanguageSN == Model.LanguageSN)?.FontStyleInfo;
            // The font view is created here only when the current language already has a font.
            // Otherwise Locate creates it when it reaches the font frame.
            if (fontStyleInfo != null)
            {
                FontStyleView = IoC.Resolve<NewFontWithFontStyleViewModel>();
                FontStyleView.Model = IoC.Resolve<NewFontWithFontStyleInfo>().Load(fontStyleInfo);
                // Activating the font view makes it a child of this conductor, so it follows this
                // page's lifecycle.
                ActivateItem(FontStyleView);
            }
            #endregion
            #endregion

            #region 文本显示控制部分代码
            // In string table mode, the stored table and id are revalidated: a missing table
            // becomes null and a missing id falls back as LoadStringTableIds describes.
            if (Model.UsingType == StaticTextUsingType.StringTable)
            {
                LoadStringTables(Model.SelectedStringTableName);
                LoadStringTableIds(Model.SelectedStringTableName, Model.SelectedStringId);
            }
            #endregion
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);

            // A deactivation that is not a close keeps the subscription and the attached control.
            if (close)
            {
                // 取消挂载。
                Model.PropertyChanged -= Model_PropertyChanged;
                // Null-conditional, so closing before OnInitialize created the control does
                // nothing here.
                _extraStaticTextControl?.Detach();
            }
        }
        #endregion

        #region Event Handlers

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == StaticTextNormalInfo.UsingTypeProperty.Name)
            {
                // On switching to TextLib, an id not among the loaded items is replaced by the
                // first item. With no items, the id is cleared and the using type falls back to
                // Label.
                if (Model.UsingType == StaticTextUsingType.TextLib)
                {
                    if (!(TextItemInfoCollection?.Select(obj => obj.Id).Contains(Model.TextLibId) ?? false))
                    {
                        if (TextItemInfoCollection?.Count > 0)
                        {
                            Model.TextLibId = TextItemInfoCollection[0].Id;
                        }
                        else
                        {
                            Model.TextLibId = Guid.Empty;
                            Model.UsingType = StaticTextUsingType.Label;
                            NotifyOfPropertyChange(() => CanUseTextLib);
                        }
                    }
                }
                else if (Model.UsingType == StaticTextUsingType.StringTable)
                {
                    // No name is passed, so the first available table becomes selected, or null
                    // when there are none.
                    LoadStringTables();
                }
            }
            else if (e.PropertyName == StaticTextNormalInfo.LanguageSNProperty.Name)
            {
                // Keeps this view model's language in step with the model, then reloads string ids
                // because they are filtered by language.
                LanguageSN = Model.LanguageSN;
                LoadStringTableIds(Model.SelectedStringTableName, Model.SelectedStringId);
            }
            else if (e.PropertyName == StaticTextNormalInfo.SelectedStringTableNameProperty.Name)
            {
                // A different table means a different id list; the current SelectedStringId is
                // kept only if the new table contains it.
                LoadStringTableIds(Model.SelectedStringTableName, Model.SelectedStringId);
            }
        }
        #endregion

        #region ILocator
        /// <summary>
        /// 自身对应的视图。
        /// </summary>
        /// <returns>自身对应的视图。</returns>
        /// <param name="context">用于指向目标的附加上下文。</param>
        public override object GetView(object context = null) => new StaticTextSettingNormalView();

        /// <summary>
        /// 用于检索 HMI 模块中的静态文本帮助文档的关键词。
        /// </summary>
        /// <value><c>"StaticText"</c>。</value>
        public string HelpContextKey => "StaticText";

        /// <summary>
        /// 定位上下文指向的位置。
        /// </summary>
        /// <param name="locatingContext">定位上下文。</param>
        /// <param name="token">异步操作令牌。您应当将此令牌用于异步操作。</param>
        /// <param name="errorCallback">错误回调函数。</param>
        /// <returns>定位操作的异步任务。</returns>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // 有可能已经定位到最后了。
            if (!locatingContext.HasFrame)
                return TaskExtensions.FromResult();

            if (locatingContext.Peek<IdentityLocationFrame>() == StaticTextLocationTable.Normal.Font)
            {
                // The identity frame is consumed only when it matches the font section; otherwise
                // the context is left as it was.
                locatingContext.Dequeue<IdentityLocationFrame>();

                // 有可能已经定位到最后了。
                if (locatingContext.HasFrame)
                {
                    // The index is treated as a LanguageSN, not as a position in the language
                    // list.
                    var languageId = locatingContext.Dequeue<IndexLocationFrame>().Index;
                    var fontStyleInfo = Model?.StaticTextContentInfos.FirstOrDefault(t => t.LanguageSN == languageId)?.FontStyleInfo;
                    if (fontStyleInfo == null) // 理论来讲几乎不可能发生。
                        return TaskExtensions.FromResult();

                    // The font view is created here if OnInitialize did not, because the current
                    // language had no font then.
                    if (FontStyleView == null)
                    {
                        FontStyleView = IoC.Resolve<NewFontWithFontStyleViewModel>();
                        ActivateItem(FontStyleView);
                    }
                    FontStyleView.Model = IoC.Resolve<NewFontWithFontStyleInfo>().Load(fontStyleInfo);
                    // The remaining frames are handed to the font view, whose task becomes this
                    // method's result.
                    return FontStyleView.Locate(locatingContext, token, errorCallback);
                }
                return TaskExtensions.FromResult();
            }
            return TaskExtensions.FromResult();
        }
        #endregion

        #region Methods
        /// <summary>
        /// 初始化 StringTable 界面数据（注意数据都在 StringTable 模块操作，这里直接访问数据表）
        /// <param name="selectedTableName">可选参数，设置选中的 StringTable 名字（如果选择的与现有的不匹配，自动调整为第一项）</param>
        /// </summary>
        private void LoadStringTables(string selectedTableName = null)
        {
            // Builds the table name list from the TableName column, skipping null or empty names.
            var lst = new List<string>();
            DataTable dtTables = StringTableDAL.GetStringTableName();
            if (dtTables != null)
            {
                foreach (var item in dtTables.Rows)
                {
                    string name = ((DataRow)item)["TableName"]?.ToString();
                    if (!string.IsNullOrEmpty(name))
                        lst.Add(name);
                }
            }
            StringTableNameList = lst;
            NotifyOfPropertyChange("StringTableNameList");

            // 根据材料调整选中的字符表
            if (!string.IsNullOrEmpty(selectedTableName))
            {
                // A requested name that is no longer listed clears the selection rather than
                // falling back to the first table.
                if (lst.Contains(selectedTableName))
                {
                    Model.SelectedStringTableName = selectedTableName;
                }
                else
                {
                    Model.SelectedStringTableName = null;
                }
            }
            else
            {
                // With no requested name, the first listed table is chosen. For example, with
                // tables A and B, A is selected.
                if (lst.Count > 0)
                {
                    Model.SelectedStringTableName = lst[0];
                }
                else
                {
                    Model.SelectedStringTableName = null;
                }
            }

            // With no table selected, the id list is not reloaded.
            if (Model.SelectedStringTableName != null)
                LoadStringTableIds(Model.SelectedStringTableName, Model.SelectedStringId);
        }

        /// <summary>
        /// 获取并转化指定字符表名称的字符序号集合转换为字典的界面数据（注意数据都在 StringTable 模块操作，这里直接访问数据表）
        /// <param name="tableName">要获取数据的字符表名称</param>
        /// <param name="selectedStringId">可选参数，设置选中的 stringID（如果选择的与现有的不匹配，自动调整为第一项）</param>
        /// </summary>
        private void LoadStringTableIds(string tableName, int selectedStringId = -1)
        {
            // A new dictionary is built on every call, and only rows whose LanguageSN equals the
            // model's language are kept.
            StringTableInfos = new Dictionary<int, string>();
            if (!string.IsNullOrEmpty(tableName))
            {
                DataTable dtContent = StringTableDAL.GetStringTableContentByTableName(tableName);
                if (dtContent != null)
                {
                    foreach (DataRow item in dtContent.Rows)
                    {
                        //这里要过滤对应语言SN的值
                        if (Convert.ToInt32(item["LanguageSN"]) == Model.LanguageSN)
                        {
                            // 检测 StringID 是否重复。
                            int currentId = item["StringId"] == null ? 0 : int.Parse(item["StringId"].ToString());
                            // For a duplicated StringId the first row wins. A row with id 5 and
                            // text Start becomes key 5, value "5：Start".
                            if (!StringTableInfos.ContainsKey(currentId))
                                StringTableInfos.Add(currentId, currentId.ToString() + "：" + item["LanguageText"].ToString());
                        }
                    }
                }
            }
            NotifyOfPropertyChange("StringTableInfos");
            // A requested id is kept only if present; otherwise it becomes -1. With no request,
            // the first entry's key is used, or -1 when the list is empty.
            if (selectedStringId > -1)
            {
                if (StringTableInfos.ContainsKey(selectedStringId))
                {
                    Model.SelectedStringId = selectedStringId;
                }
                else
                {
                    // -1 的值不在 列表中，特别用于判别是否之前选择过值。
                    Model.SelectedStringId = -1;
                }
            }
            else
            {
                if (StringTableInfos.Count > 0)
                {
                    Model.SelectedStringId = StringTableInfos.FirstOrDefault().Key;
                }
                else
                {
                    Model.SelectedStringId = -1;
                }
            }

            // 考虑到 checkbox 必须选择一个值，索引为1的为选择状态，这里重置状态。
            if (Model.SelectedStringId == -1 && StringTableInfos.Count > 0)
                Model.SelectedStringId = StringTableInfos.FirstOrDefault().Key;
            // The final id passes through id+1 and back to itself, the same change-and-restore
            // used elsewhere in this class.
            int contentTypeSN = Model.SelectedStringId;
            Model.SelectedStringId = Model.SelectedStringId + 1;
            Model.SelectedStringId = contentTypeSN;
        }
        #endregion
    }

}
