/*
 * Edits the normal-settings tab of an operate-log part: per-language title and table fonts, the
 * order of the log table's rows, the browse mode and the row description texts. The constructor
 * loads the date, separator and time format lists and runs Adjust, which clamps the display
 * language and adds or removes per-language entries so the model matches the project's language
 * list. Adjust runs again whenever that language collection changes, through two handlers that do
 * the same work. OnInitialize builds the nested browse-mode view model, and closing the screen
 * removes both subscriptions. Locate routes navigation frames either to that child or to selecting
 * a table row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.View;
using Caliburn.Micro;
using FenviDor.Components.Parts;
using FenviDor.Components.DataSource;
using Csla;
using FenviDor.Hmi.Components.Common.BrowserMode;
using FenviDor.Project;
using System.Collections.Specialized;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Services;
using System.Threading;
using FenviDor.Hmi.Locating;
using FenviDor.HMI;
using FenviDor.Locating;
using FenviDor.Asynchronous;
using System.Threading.Tasks;
using System.Windows;
using FenviDor.Model;
using FenviDor.Models.HMI;
namespace FenviDor.Components.Parts.OperateLogPart
{
    public sealed class OperateLogNormalViewModel : ScreenBase<OperateLogNormalInfo>
    {
        private readonly LanguageInfoCollection _langInfoList;
        /// <summary>
        /// Starts at -1, meaning no row is selected; CanUp and CanDown are then false.
        /// </summary>
        private int _secectedIndex=-1;
        private BrowserModeViewModel _browseModeView;

        /// <summary>
        /// 日期格式
        /// </summary>
        public OperateLogDateFormatCollection DateFormatCollection
        {
            get;
            set;
        }
        /// <summary>
        /// 日期间隔号索引
        /// </summary>
        public OperateLogDateTimeSplitCollection DateTimeSplitCollection
        {
            get;
            set;
        }
        /// <summary>
        /// 时间格式
        /// </summary>
        public OperateLogTimeFormatCollection TimeFormatCollection
        {
            get;
            set;
        }

        public int SelectedIndex 
        {
            get { return _secectedIndex; }
            set
            {
                // Assignments of -1 are ignored, so the last selected row stays current when the
                // list control clears its selection.
                if (value!=-1)
                {
                    _secectedIndex = value;
                    NotifyOfPropertyChange(() => SelectedIndex);
                    // The move commands depend on the index, so their availability is re-announced
                    // with it.
                    NotifyOfPropertyChange(()=>CanDown);
                    NotifyOfPropertyChange(()=>CanUp);
                }
                
            }
        }
        public FenviDor.Models.HMI.FontInfo TableFont
        {
            get
            {
                if (HmiServices.ProjectService.CurrentProject==null)
                {
                    return null;
                }
                ContinuousLinq.ReadOnlyContinuousCollection<FenviDor.Hmi.Configurations.Language.ILanguageConfigItem> languageConfigurations= HmiServices.ProjectService.CurrentProject.Services.LanguageConfigurationService.Configurations;
                // When font fit is on, the table uses the title font list, so one font shows in
                // both places.
                if (Model.IsUseFontFit)
                {
                    var localizedItem = Model.TitleFontCollection.FirstOrDefault<LocalizedTitleFontItem>(t => t.Key == Model.DisplayLanguage);
                    // The fallback finds the language configuration whose Id equals
                    // DisplayLanguage; First throws if none matches.
                    return localizedItem != null ? localizedItem.Value : (FenviDor.Models.HMI.FontInfo)languageConfigurations.First(t => t.Id == Model.DisplayLanguage).Font;
                }
                else
                {
                    var localizedItem = Model.TableFontCollection.FirstOrDefault<LocalizedTitleFontItem>(t => t.Key == Model.DisplayLanguage);
                    return localizedItem != null ? localizedItem.Value : (FenviDor.Models.HMI.FontInfo)languageConfigurations.First(t => t.Id == Model.DisplayLanguage).Font;
                }

            }
        }
        public FenviDor.Models.HMI.FontInfo TitleFont
        {
            get
            {
                if (HmiServices.ProjectService.CurrentProject == null)
                {
                    return null;
                }
                ContinuousLinq.ReadOnlyContinuousCollection<FenviDor.Hmi.Configurations.Language.ILanguageConfigItem> languageConfigurations = HmiServices.ProjectService.CurrentProject.Services.LanguageConfigurationService.Configurations;
                var localizedItem = Model.TitleFontCollection.FirstOrDefault<LocalizedTitleFontItem>(t => t.Key == Model.DisplayLanguage);
                // The fallback treats DisplayLanguage as a 1-based position, so DisplayLanguage 2
                // reads Configurations[1].
                return localizedItem != null ? localizedItem.Value : (FenviDor.Models.HMI.FontInfo)languageConfigurations[Model.DisplayLanguage - 1].Font;
                
            }
        }
        /// <summary>
        /// 打开文本组并选中相应文本库
        /// </summary>

        public void OpenTextLibAndSelectTextItem()
        {
            // Needs a selected row, because the chosen text is written to the row at
            // SelectedIndex.
            TextItemInfo info = TextLibService.OpenTextLibAndReturnUserSelected(null);
            if (info != null)
            {
                // The id is reset to Guid.Empty first, so the property passes through a different
                // value even when the user picks the text it already holds.
                Model.TableCollection[SelectedIndex].TitleDescribeID = Guid.Empty;
                Model.TableCollection[SelectedIndex].TitleDescribeID = info.Id;
            }
        }
        #region .Ctor
        public OperateLogNormalViewModel(OperateLogNormalInfo info)
        {
            DisplayName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.OperateLogPart.OperateLogNormalView_DisplayName}");

            DateFormatCollection = OperateLogDateFormatCollection.Fetch();
            DateTimeSplitCollection = OperateLogDateTimeSplitCollection.Fetch();
            TimeFormatCollection = OperateLogTimeFormatCollection.Fetch();
            // Keeps the project's language collection as it is at construction; OnInitialize
            // subscribes to it and OnDeactivate unsubscribes.
            _langInfoList = FsProjectService.CurrentProject.HMIConfigInfo.LanguageConfigInfo.LanguageInfos;
            Model = info;
            // Adjust runs before the subscription, so the model matches the language list from the
            // start.
            Adjust();
            FsProjectService.CurrentProject.HMIConfigInfo.LanguageConfigInfo.LanguageInfos.CollectionChanged += LanguageInfos_CollectionChanged;
        }

        private void LanguageInfos_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (Model != null)
            {
                Adjust();
                NotifyOfPropertyChange(() => Model);
            }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Without a model or an open project the browse-mode child is never created.
            if (Model == null) return;
            var service = HmiServices.ProjectService.CurrentProject?.Services;
            if (service == null) return;

            BrowseModeView = Torvoto.Infrastructure.IoC.Resolve<BrowserModeViewModel>();
            // The browse mode is loaded from the model's BrowseMode and resolved against the
            // project's device and address-label services.
            BrowseModeView.Model = Torvoto.Infrastructure.IoC.Resolve<BrowseModeInfo>().Load(Model.BrowseMode, service.DeviceService, service.AddressLabelService);
            BrowseModeView.CanColumnHiddenAddress = false;
            BrowseModeView.CanIgnoreScrollBarHeight = false;
            BrowseModeView.ActivateWith(this);




            // A second handler on the same collection; like the constructor's handler, it runs
            // Adjust and re-announces Model.
            _langInfoList.CollectionChanged += LangInfoList_CollectionChanged;
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);

            // Handlers are removed only on close, so a hidden tab keeps following language
            // changes.
            if (close)
            {
                FsProjectService.CurrentProject.HMIConfigInfo.LanguageConfigInfo.LanguageInfos.CollectionChanged -= LanguageInfos_CollectionChanged;
                _langInfoList.CollectionChanged -= LangInfoList_CollectionChanged;
            }
        }

        protected override object CreateView()
        {
            return new OperateLogNormalView();
        }

        private void LangInfoList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (Model != null)
            {
                Adjust();
                NotifyOfPropertyChange(() => Model);
            }
        }


        #endregion

        /// <summary>
        ///滚屏和翻页都未选中时，自动选中翻页
        /// </summary>
        public void ScrollBar()
        {
            // At least one browsing style stays on: clearing the last one turns on sliding screen.
            if (!Model.BrowseMode.UseSlidingScreen && !Model.BrowseMode.UseScrollBar)
            {
                Model.BrowseMode.UseSlidingScreen = true;
            }

        }

        /// <summary>
        /// 滚屏和翻页都未选中时，自动选中滚屏
        /// </summary>
        public void DelimitScreen()
        {
            if (!Model.BrowseMode.UseSlidingScreen && !Model.BrowseMode.UseScrollBar)
            {
                // Mirror of ScrollBar: if both styles end up off, the scroll bar is switched on.
                Model.BrowseMode.UseScrollBar = true;
            }
        }

        /// <summary>
        /// 日志类型预览控件向上移动
        /// </summary>
        public bool CanUp
        {
            get
            {
                // True only for indices 1 to Count-1; with three rows, rows 1 and 2 can move up.
                if (SelectedIndex <= 0||SelectedIndex>Model.TableCollection.Count-1)
                    return false;
                return true;
            }
        }
        public void Up()
        {
            // Remove and re-insert one position earlier swaps the row with its predecessor;
            // setting SelectedIndex keeps the moved row selected and refreshes CanUp and CanDown.
            var temp = Model.TableCollection[SelectedIndex];
            Model.TableCollection.RemoveAt(SelectedIndex);
            Model.TableCollection.Insert(SelectedIndex - 1, temp);
            SelectedIndex = SelectedIndex - 1;
        }
        /// <summary>
        /// 日志类型预览控件向下移动
        /// </summary>
        public bool CanDown
        {
            get
            {
                // True only for indices 0 to Count-2, so the last row and a missing selection
                // cannot move down.
                if (SelectedIndex >= Model.TableCollection.Count-1||SelectedIndex<0)
                    return false;
                return true;
            }
        }
        public void Down()
        {
            var temp = Model.TableCollection[SelectedIndex];
            Model.TableCollection.RemoveAt(SelectedIndex);
            // After the removal, inserting at index+1 places the row after its old successor: rows
            // [A,B,C] with index 0 become [B,A,C].
            Model.TableCollection.Insert(SelectedIndex + 1, temp);
            SelectedIndex = SelectedIndex + 1;
        }

        /// <summary>
        ///默认显示界面
        /// </summary>
        public void Default()
        {
            // The old rows are cleared before the model gets a fresh child collection; Adjust is
            // not rerun here.
            Model.TableCollection.Clear();
            Model.TableCollection = OperateLogTableCollection.CreateAsChild();
        }

        public void ApplyResualt()
        {
            // Called by the parent's OK; table fonts are overwritten by the title fonts only when
            // font fit is on.
            if (!Model.IsUseFontFit)
            {
                return;
            }
            SetSameFont();
        }

        public void SetTitleFont()
        {
            // Opens the font dialog on the font currently resolved for the display language, with
            // the colour option shown.
            SetFont(TitleFont, true);
        }

        public void SetTableFont()
        {
            SetFont(TableFont, true);
        }


        /// <summary>
        /// 将标题字体集合拷贝到表格字体集合中
        /// </summary>
        public void SetSameFont()
        {
            // Also sets IsUseDisplayTitle, then replaces the table font list with a clone of the
            // title font list.
            Model.IsUseDisplayTitle = true;
            Model.TableFontCollection = Model.TitleFontCollection.Clone();
        }


        /// <summary>
        /// 取消“字体统一”选中状态
        /// </summary>
        public void DoNotDisplayTitle()
        {
            Model.IsUseFontFit = false;
        }


        private void SetFont(FontInfo info, bool isColorVisible)
        {
          
            var wm = Caliburn.Micro.IoC.Get<IWindowManager>();
            var viewModel = new FontSettingViewModel(info, true, isColorVisible)
                                    {
                                        DisplayName=ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.OperateLogPart.OperateLogNormalView_SetFont}")
                                    };
            viewModel.ViewAttached += (sender, e)=>
            {                
                // Once the dialog view is attached, its hosting Window is made non-resizable.
                if (!(e.View is FontSettingView view)) return;
                if (view.Parent is Window window) window.ResizeMode = ResizeMode.NoResize;
            };

                
            // Modal; the dialog's result is not inspected here.
            wm.ShowDialog(viewModel);
        }

        private void Adjust()
        {
            var langinfo = FsProjectService.CurrentProject.HMIConfigInfo.LanguageConfigInfo.LanguageInfos;
            // Clamps the 1-based display language: with three languages, 5 becomes 3, and 0
            // becomes 1; with no languages any positive value becomes 0.
            if (Model.DisplayLanguage > langinfo.Count)
            {
                Model.DisplayLanguage = langinfo.Count;
            }
            else if (langinfo.Count > 0 && Model.DisplayLanguage == 0)
            {
                Model.DisplayLanguage = 1;
            }

            // Both font lists and every row's description list are brought in line with the
            // language serial numbers.
            AdjustList<LocalizedTitleFontItem, FontInfo>(Model.TableFontCollection);
            AdjustList<LocalizedTitleFontItem, FontInfo>(Model.TitleFontCollection);

            foreach (var operateLogTableInfo in Model.TableCollection)
            {
                AdjustList<LocalizedTitleDescriptionItem, string>(operateLogTableInfo.TitleDescribeCollection);
            }
        }

        private void AdjustList<TP, T>(ILocalizedList<TP, T> list, string defaultString = null)
        {
            var langinfo = FsProjectService.CurrentProject.HMIConfigInfo.LanguageConfigInfo.LanguageInfos;
            // Adds an entry for each language SN the list lacks: strings get defaultString (null
            // from Adjust), Guids get Guid.Empty, fonts get a clone of that language's font; any
            // other value type adds nothing.
            foreach (var langInfo in langinfo.Where(langInfo => !list.ContainsKey(langInfo.SN)))
            {
                if (typeof(T) == typeof(string))
                {
                    (list as ILocalizedList<TP, string>).Add(langInfo.SN, defaultString);
                }
                else if (typeof(T) == typeof(Guid))
                {
                    (list as ILocalizedList<TP, Guid>).Add(langInfo.SN, Guid.Empty);
                }
                else if (typeof(T) == typeof(FontInfo))
                {
                    (list as ILocalizedList<TP, FontInfo>).Add(langInfo.SN, langInfo.FontInfo.Clone());

                }
            }
            // Removes entries whose key matches no language SN; --i rechecks the entry that
            // shifted into the freed slot, so keys [1,4,2] with SNs {1,2} drop 4 and still check
            // 2.
            for (int i = 0; i < list.Count; i++)
            {
                if (!langinfo.Any(langInfo => langInfo.SN == list[i].Key))
                {
                    list.Remove(list[i]);
                    --i;
                }
            }
        }




        public BrowserModeViewModel BrowseModeView
        {
            get { return _browseModeView; }
            set
            {
                // Skips notification when the same child is assigned again.
                if (value == _browseModeView)
                {
                    return;
                }

                _browseModeView = value;
                NotifyOfPropertyChange(() => BrowseModeView);
            }
        }

        public override Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // Peek leaves the frame queued; it is dequeued only when it matches one of the two
            // cases here.
            var frame = locatingContext.Peek() as IdentityLocationFrame;

            if (frame == FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal.OperateLogNormalLocationTable.BrowseMode)
            {
                // The BrowseMode frame is consumed and the rest of the path is handed to the
                // browse-mode child.
                locatingContext.Dequeue<IdentityLocationFrame>();


                return BrowseModeView.Locate(locatingContext, token, errorCallback);
            }
            else if (frame == FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal.OperateLogNormalLocationTable.dgMain)
            {
                locatingContext.Dequeue<IdentityLocationFrame>();

                // The grid frame is followed by an index frame giving the row to select; an index
                // of -1 leaves the selection unchanged.
                var indexFrame = locatingContext.Dequeue<IndexLocationFrame>();

                SelectedIndex = indexFrame.Index;

                return base.Locate(locatingContext, token, errorCallback);

            }
            else
            {
                return base.Locate(locatingContext, token, errorCallback);
            }
        }
    }

}
