/*
 * Backs the channel display settings screen for a history data item, showing the model's channels
 * twenty per page with first, previous, next, last and go-to navigation. Every assignment to
 * CurrentPageIndex reloads the page: with no search active it recounts the pages, copies the
 * model's channels to DTOs, takes the requested slice and swaps each entry back for the model's
 * own channel with the same ChannelId; with a search active it only recomputes the page count. The
 * selected channel drives editability and the bit address flag, which is looked up in the
 * project's data sample configuration. Selection is saved as an index into the full channel list
 * on deactivation and restored on activation or when locating.
 */
using Csla;
using Torvoto.Obdetor.Commons.Collections;
using FenviDor.Asynchronous;
using FenviDor.Components.DataSource;
using FenviDor.HMI;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.View;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Components.Parts.HistoryDataPart
{
    /// <summary>
    /// 通道显示定制 ViewModel
    /// </summary>
    public class HistoryDataChannelDisplayViewModel : ScreenBase<HistoryDataChannelDisplayInfo>
    {
        private SimpleHistoryDataChannelInfo _selectedSimpleHistoryDataChannel;
        private bool _isBitAddress = true;
        private bool _canEditSimpleHistoryDataChanne;
        /// <summary>
        /// Index of the selection in the full model channel list, not in the current page. It
        /// starts at 0, so the first activation with channels selects the first one.
        /// </summary>
        private int _oldSelectedItemIndex;
        private const int ItemCountInPage = 20; //每页显示20条数据
        /// <summary>
        /// Shared by the normal and search loading paths; each path overwrites it when it
        /// recomputes the page count.
        /// </summary>
        private int totalPageCount = 0;//总页数
        /// <summary>
        /// One-based. It is only meaningful after the constructor has assigned 1 through the
        /// property.
        /// </summary>
        private int _currentPageIndex = 0;
        private SimpleHistoryDataChannelCollection _simpleHistoryDataChannelInfos; //分页的数据
        private string _goToPageIndex;
        /// <summary>
        /// 是否单击查询搜索框查询
        /// </summary>
        bool isClickSearch = false;

        /// <summary>
        /// Setting the selection also raises notifications for CanEditSimpleHistoryDataChannel and
        /// IsBitAddress, because both getters derive from the selected channel and the model.
        /// </summary>
        public SimpleHistoryDataChannelInfo SelectedSimpleHistoryDataChannel
        {
            get { return _selectedSimpleHistoryDataChannel; }
            set
            {
                _selectedSimpleHistoryDataChannel = value;
                NotifyOfPropertyChange(() => SelectedSimpleHistoryDataChannel);
                NotifyOfPropertyChange(() => CanEditSimpleHistoryDataChannel);
                NotifyOfPropertyChange(() => IsBitAddress);
            }
        }

        /// <summary>
        /// 是否可以编辑历史数据通道
        /// </summary>
        public bool CanEditSimpleHistoryDataChannel
        {
            // Derived from the selection alone; the value the setter stores is not read here.
            get
            {
                return SelectedSimpleHistoryDataChannel != null;
            }
            set
            {
                if (value == _canEditSimpleHistoryDataChanne)
                {
                    return;
                }

                _canEditSimpleHistoryDataChanne = value;
                NotifyOfPropertyChange(() => CanEditSimpleHistoryDataChannel);
            }
        }

        /// <summary>
        /// 当前选中的历史数据所依附的数据源的地址类型
        /// </summary>
        public Boolean IsBitAddress
        {
            // Recomputed from the data source on every read, so a value written through the setter
            // is replaced at the next read.
            get
            {
                _isBitAddress = GetAddressType();
                return _isBitAddress;
            }
            set
            {
                _isBitAddress = value;
                NotifyOfPropertyChange(() => IsBitAddress);
            }
        }

        /// <summary>
        /// Defaults to true when the model's parent is not a HistoryDataInfo or when no data sample
        /// in the current project has the parent's DataSourceId.
        /// </summary>
        private bool GetAddressType()
        {
            bool isBitAddress = true;

            var historydataInfo = this.Model.Parent as HistoryDataInfo;

            if (historydataInfo == null)
                return true;

            var sourceId = historydataInfo.HistoryDataNormalInfo.DataSourceId;
            // Reads the global current project, so the result follows whichever project is open
            // when the property is read.
            var data = FsProjectService.CurrentProject.HMIConfigInfo.DataSampleConfigInfo.DataSampleInfos.FirstOrDefault<DataSampleInfo>(c => c.Id == sourceId);

            if (data == null)
                return true;

            // Serial addressing always counts as bit addressing. Non-serial addressing counts as
            // bit unless the address type is Word.
            if (data.PropertyInfo.UseSerialAddress == false)
            {
                isBitAddress = data.NonSerialInfo.AddressType != FenviDor.Hmi.Address.AddressType.Word;

            }
            return isBitAddress;
        }

        /// <summary>
        /// Maps each of the four display formats to its localized label for the view to bind to.
        /// </summary>
        public ObservableDictionary<NumericCharDataType, string> NumericCharDataTypeCollection { get; set; }

        public NumericCharValueTypeCollection NumericCharValueTypeCollection { get; set; }

        public HistoryDataChannelDisplayViewModel(HistoryDataChannelDisplayInfo model)
            : base(model)
        {
            NumericCharValueTypeCollection = NumericCharValueTypeCollection.Fetch();

            DisplayName = "${res:HistoryData_ChannelDisplaySettings}".Parse();
            // Model must be in place before CurrentPageIndex is set below, because that setter
            // loads the page from Model.SimpleHistoryDataChannels.
            Model = model;

            var dic = new ObservableDictionary<NumericCharDataType, string>();
            dic.Add(NumericCharDataType.Binary16, "${res:FenviDor.Components.Binary16}".Parse());
            dic.Add(NumericCharDataType.Binary32, "${res:FenviDor.Components.Binary32}".Parse());
            dic.Add(NumericCharDataType.Hex16, "${res:FenviDor.Components.Hex16}".Parse());
            dic.Add(NumericCharDataType.Hex32, "${res:FenviDor.Components.Hex32}".Parse());
            NumericCharDataTypeCollection = dic;
            // Assigning through the property, not the field, triggers the first page load and the
            // page count calculation.
            CurrentPageIndex = 1;
        }

        protected override object CreateView()
        {
            return new HistoryDataChannelDisplayView();
        }

        /// <summary>
        /// 提示信息
        /// </summary>
        public void ZoomRemark()
        {
            // Builds a fixed-size modal explanation window owned by this screen's window,
            // containing one title line and two wrapping paragraphs of localized text.
            var win = new Window()
            {
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen,
                Title = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.NumericCharPart.Explain}"),
                Height = 200,
                Width = 465,
                ResizeMode = ResizeMode.NoResize,
                Owner = Window,
                Icon = ProductInformation.DefaultIcon,

            };
            var sp = new StackPanel
            {
                Margin = new Thickness(10)
            };

            sp.Children.Add(new TextBlock
            {
                Margin = new Thickness(10),
                FontSize = 13,
                Text = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.NumericCharPart.Explain1}"),

            });

            sp.Children.Add(new TextBlock
            {
                Margin = new Thickness(10),
                FontSize = 11,
                Text = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.NumericCharPart.Explain2}"),
                TextWrapping = TextWrapping.Wrap,
            });

            sp.Children.Add(new TextBlock
            {
                Margin = new Thickness(10),
                FontSize = 11,
                Text = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.NumericCharPart.Explain3}"),
                TextWrapping = TextWrapping.Wrap,
            });

            win.Content = sp;
            win.ShowInTaskbar = false;
            // Blocks until the user closes the explanation window.
            win.ShowDialog();
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);

            // Only a deactivation that keeps the screen alive records the selection; IndexOf
            // yields -1 when nothing is selected or the channel is no longer in the list, and
            // OnActivate then skips restoring.
            if (close == false)
            {
                _oldSelectedItemIndex = Model.SimpleHistoryDataChannels.IndexOf(_selectedSimpleHistoryDataChannel);
            }
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            if (_oldSelectedItemIndex < 0 || Model.SimpleHistoryDataChannels.Count == 0)
            {
                return;
            }

            // The list may have shrunk while the screen was inactive; for example, a saved index
            // of 5 with 3 channels selects the last channel, index 2.
            if (_oldSelectedItemIndex + 1 > Model.SimpleHistoryDataChannels.Count
                && Model.SimpleHistoryDataChannels.Count > 0)
            {
                SelectedSimpleHistoryDataChannel = Model.SimpleHistoryDataChannels[Model.SimpleHistoryDataChannels.Count - 1];
                return;
            }

            SelectedSimpleHistoryDataChannel = Model.SimpleHistoryDataChannels[_oldSelectedItemIndex];
        }

        public override Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token, Action<Error> errorCallback)
        {
            // The identity frame is consumed only to reach the index frame behind it; its value is
            // not used.
            locatingContext.Dequeue<IdentityLocationFrame>();
            int index = locatingContext.Dequeue<IndexLocationFrame>().Index;

            // The located index refers to the full model list, so the selected channel may not be
            // on the page currently shown.
            SelectedSimpleHistoryDataChannel = Model.SimpleHistoryDataChannels[index];

            // The remaining frames of the context are handed to the base implementation.
            return base.Locate(locatingContext, token, errorCallback);
        }

        #region 分页控件

        /// <summary>
        /// 当前页码
        /// </summary>
        public int CurrentPageIndex
        {
            get { return _currentPageIndex; }
            set
            {
                // There is no equality check, so assigning the current page again still reloads
                // it.
                _currentPageIndex = value;
                // The search flag decides which loader runs; the normal loader can itself assign
                // this property again when the requested page has become empty.
                if (isClickSearch)
                {
                    LoadSearchData();
                }
                else
                {
                    LoadStringTextItemList();
                }
                // Keeps the go-to box showing the page actually displayed, including after a clamp
                // or a fallback.
                GoToPageIndex = value.ToString();
                NotifyOfPropertyChange(() => GoToPageIndex);
                NotifyOfPropertyChange(() => IsFirstPageEnabled);
                NotifyOfPropertyChange(() => IsPreviousPageEnabled);
                NotifyOfPropertyChange(() => IsNextPageEnabled);
                NotifyOfPropertyChange(() => IsLastPageEnabled);
            }
        }

        /// <summary>
        /// 当前页的数据
        /// </summary>
        public SimpleHistoryDataChannelCollection SimpleHistoryDataChannelInfos
        {
            get { return _simpleHistoryDataChannelInfos; }
            set
            {
                _simpleHistoryDataChannelInfos = value;
                NotifyOfPropertyChange(() => SimpleHistoryDataChannelInfos);
            }
        }

        /// <summary>
        /// 跳转页码
        /// </summary>
        public string GoToPageIndex
        {
            get
            {
                return _goToPageIndex;
            }
            set
            {
                if (_goToPageIndex == value)
                {
                    return;
                }
                _goToPageIndex = value;
                NotifyOfPropertyChange(() => GoToPageIndex);
            }
        }

        /// <summary>
        /// 跳转页码触发事件
        /// </summary>
        public void GoToPage()
        {
            var index = 0;
            // Text that is not a number, or a number outside 1 to totalPageCount, sends the user
            // to page 1; for example, entering "7" with 3 pages shows page 1.
            if (int.TryParse(GoToPageIndex, out index))
            {
                if (index > 0 && index <= totalPageCount)
                {
                    // Skipping the assignment for the current page avoids a needless reload.
                    if (index != CurrentPageIndex)
                    {
                        CurrentPageIndex = index;
                    }
                }
                else
                {
                    CurrentPageIndex = 1;
                }
            }
            else
            {
                CurrentPageIndex = 1;
            }
            // Every navigation action ends by selecting the first channel of the shown page, or
            // null when the page is empty.
            SelectedSimpleHistoryDataChannel = SimpleHistoryDataChannelInfos.FirstOrDefault();
        }

        /// <summary>
        /// 总页数
        /// </summary>
        public string TotalPageText
        {
            get
            {
                return string.Format("${res:FenviDor.HMI.AlertAndEventItemViewModel_TotalPage}".Parse(), totalPageCount);
            }
        }


        /// <summary>
        /// 首页是否可用
        /// </summary>
        public bool IsFirstPageEnabled
        {
            // First and previous share the same condition, as do next and last below; the view
            // refreshes all four after each page change or recount.
            get { return totalPageCount > 0 && CurrentPageIndex > 1; }
        }

        /// <summary>
        /// 触发首页事件
        /// </summary>
        public void FirstPage()
        {
            CurrentPageIndex = 1;
            SelectedSimpleHistoryDataChannel = SimpleHistoryDataChannelInfos.FirstOrDefault();
        }

        /// <summary>
        /// 上一页是否可用
        /// </summary>
        public bool IsPreviousPageEnabled
        {
            get { return totalPageCount > 0 && CurrentPageIndex > 1; }
        }

        /// <summary>
        /// 触发上一页事件
        /// </summary>
        public void PrevoiusPage()
        {
            // Decrementing from page 1 loads page 0 once; Skip with a negative count skips
            // nothing, so it shows the first twenty items before the clamp below reloads page 1.
            CurrentPageIndex--;
            if (CurrentPageIndex < 1)
            {
                CurrentPageIndex = 1;
            }
            SelectedSimpleHistoryDataChannel = SimpleHistoryDataChannelInfos.FirstOrDefault();
        }

        /// <summary>
        /// 下一页是否可用
        /// </summary>
        public bool IsNextPageEnabled
        {
            get { return totalPageCount > 0 && CurrentPageIndex < totalPageCount; }
        }

        /// <summary>
        /// 触发下一页事件
        /// </summary>
        public void NextPage()
        {
            // On the last page this loads page totalPageCount + 1; that slice is empty, so
            // LoadStringTextItemList steps back to the last page itself, and the clamp below then
            // finds nothing to do.
            CurrentPageIndex++;

            if (CurrentPageIndex > totalPageCount)
            {
                CurrentPageIndex = totalPageCount;
            }
            SelectedSimpleHistoryDataChannel = SimpleHistoryDataChannelInfos.FirstOrDefault();
        }

        /// <summary>
        /// 尾页是否可用
        /// </summary>
        public bool IsLastPageEnabled
        {
            get { return totalPageCount > 0 && CurrentPageIndex < totalPageCount; }
        }

        /// <summary>
        /// 触发尾页事件
        /// </summary>
        public void LastPage()
        {
            // Jumps straight to the last page using the count computed by the most recent load.
            CurrentPageIndex = totalPageCount;
            SelectedSimpleHistoryDataChannel = SimpleHistoryDataChannelInfos.FirstOrDefault();
        }

        /// <summary>
        /// 重置页码
        /// </summary>
        private void ResetPageCount()
        {
            int count = 1;
            // An empty channel list is counted as one channel, so totalPageCount is at least 1
            // after this method runs.
            if (this.Model.SimpleHistoryDataChannels.Count <= 0)
            {//如果一个通道都没有，总数按1算
                count = 1;
            }
            else
            {
                count = this.Model.SimpleHistoryDataChannels.Count;
            }

            totalPageCount = 0;
            if (count > 0)
            {
                // Ceiling division by the page size: 45 channels give 45 / 20 + 1 = 3 pages, 40
                // give 2, and 0 (counted as 1) give 1.
                totalPageCount = count % ItemCountInPage == 0 ? count / ItemCountInPage : count / ItemCountInPage + 1;
            }
            NotifyOfPropertyChange(() => TotalPageText);
            NotifyOfPropertyChange(() => IsFirstPageEnabled);
            NotifyOfPropertyChange(() => IsPreviousPageEnabled);
            NotifyOfPropertyChange(() => IsNextPageEnabled);
            NotifyOfPropertyChange(() => IsLastPageEnabled);
        }

        #endregion

        #region 查询

        private string _stringSearchTxt = string.Empty;
        /// <summary>
        /// 查询框的文字
        /// </summary>
        public string StringSearchTxt
        {
            get { return _stringSearchTxt; }
            set
            {
                if (value == _stringSearchTxt)
                {
                    return;
                }
                _stringSearchTxt = value;
                NotifyOfPropertyChange(() => StringSearchTxt);
            }
        }

        /// <summary>
        /// 开始查询
        /// </summary>
        public void SearchTxt()
        {
            // Clearing the search text and searching returns to normal paging; both branches
            // restart at page 1, which reloads through the selected path.
            if (string.IsNullOrEmpty(StringSearchTxt))
            {
                isClickSearch = false;
                CurrentPageIndex = 1;
                return;
            }
            isClickSearch = true;
            CurrentPageIndex = 1;
        }

        /// <summary>
        /// 重置页码
        /// </summary>
        private void ResetPageCountSearch()
        {
            // The count is fixed at 1, so this always sets totalPageCount to 1 and disables all
            // four navigation actions.
            int count = 1;

            totalPageCount = 0;
            if (count > 0)
            {
                totalPageCount = count % ItemCountInPage == 0 ? count / ItemCountInPage : count / ItemCountInPage + 1;
            }
            NotifyOfPropertyChange(() => TotalPageText);
            NotifyOfPropertyChange(() => IsFirstPageEnabled);
            NotifyOfPropertyChange(() => IsPreviousPageEnabled);
            NotifyOfPropertyChange(() => IsNextPageEnabled);
            NotifyOfPropertyChange(() => IsLastPageEnabled);
        }

        /// <summary>
        /// The search path only recounts pages; it does not replace SimpleHistoryDataChannelInfos,
        /// so the previously loaded page stays bound.
        /// </summary>
        private void LoadSearchData()
        {
            ResetPageCountSearch();
        }

        /// <summary>
        /// 重置查询参数
        /// </summary>
        private void ResetSearchRes()
        {
            // Clears the text through the property so the search box updates; no page reload
            // happens here.
            isClickSearch = false;
            StringSearchTxt = string.Empty;
        }

        #endregion

        #region Load分页数据

        /// <summary>
        /// 加载文本项目
        /// </summary>
        private void LoadStringTextItemList()
        {
            // A null model is replaced with a new empty child model so the loading steps below
            // always have a channel collection to read.
            if (this.Model == null)
            {
                this.Model = HistoryDataChannelDisplayInfo.CreateAsChild();
            }

            ResetPageCount();
            List<SimpleHistoryDataChannelInfoDto> simpleInfoList = new List<SimpleHistoryDataChannelInfoDto>();
            // Saves the model's channels into DTOs so that the page collection can be built from
            // plain copies.
            this.Model.SimpleHistoryDataChannels.Save(simpleInfoList);
            // Takes the slice for the current one-based page; see GetPaged for the arithmetic.
            List<SimpleHistoryDataChannelInfoDto> subList = GetPaged<SimpleHistoryDataChannelInfoDto>(simpleInfoList, CurrentPageIndex, ItemCountInPage).ToList();
            SimpleHistoryDataChannelInfos = SimpleHistoryDataChannelCollection.FetchAsChild(subList);
            // Happens when the last channel on a later page is removed: with 21 channels on page
            // 2, deleting one leaves 20, page 2 is empty, and the page steps back to 1. The
            // decrement goes through the property setter, so the page reloads before this call
            // continues.
            if (SimpleHistoryDataChannelInfos.Count == 0 && simpleInfoList.Count > 0)//当删除当前页的最后一条的时候
            {
                if (CurrentPageIndex - 1 > 0)
                {
                    CurrentPageIndex--;
                }
            }
            // Runs even after the fallback above; by then the page collection has been rebuilt for
            // the new page, so it syncs that page.
            DataSynchronization();
        }

        /// <summary>
        /// 同步数据
        /// </summary>
        private void DataSynchronization()
        {
            // Replaces each copy with the model's own channel object that has the same ChannelId,
            // so the page and the model hold the same objects; copies with no match are kept as
            // they are.
            for (int i = 0; i < SimpleHistoryDataChannelInfos.Count; i++)
            {
                // Linear search of the full list for each page entry, so the cost grows with page
                // size times channel count.
                var info = this.Model.SimpleHistoryDataChannels.FirstOrDefault(x => x.ChannelId == SimpleHistoryDataChannelInfos[i].ChannelId);
                if (info != null) //有更新的
                {
                    SimpleHistoryDataChannelInfos[i] = info;
                }
            }
        }

        /// <summary>
        /// pageIndex is one-based: page 3 with a size of 20 skips 40 items and takes up to 20.
        /// Fewer items are returned on the last page, and none past the end.
        /// </summary>
        public IEnumerable<T> GetPaged<T>(IEnumerable<T> source, int pageIndex, int pageSize)
        {
            return source.Skip((pageIndex - 1) * pageSize).Take(pageSize);
        }

        #endregion

        /// <summary>
        /// 模型属性变更监听
        /// </summary>
        private void ModelStringInfo_CollectionChanged()
        {
            // While a search is active, a change to the collection recounts pages through the
            // search path instead of reloading the page.
            if (isClickSearch)//有查询，添加数据的时候，需要重新查询
            {
                ResetPageCountSearch();
            }

            EnableNotifyPropertyChanged();
        }

        private void EnableNotifyPropertyChanged()
        {

        }

    }
}
