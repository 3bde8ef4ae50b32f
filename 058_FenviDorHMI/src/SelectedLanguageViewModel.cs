/*
 * Lets the user choose which project languages the text library shows and in what order. A working
 * list of BindingLanguageInfo rows is rebuilt by merging three sources: every language in the
 * project's language configuration, the choices saved in the text library model, and the edits
 * made on this screen so far. Up and Down swap Order values with a neighbour and rebuild the list,
 * which re-sorts it, then reselect the moved row by SN. Ensure writes the working list back to the
 * model, saves it and closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using Torvoto.Core;
using Torvoto.Presentation.Services;
using ICSharpCode.Core;
using Csla.Core;
using Linq = System.Linq;
using FenviDor.View;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.HMI
{
    public class SelectedLanguageViewModel : ScreenBase<TextLibConfigInfo>
    {
        readonly LanguageColumnHelper _languageColumnHelper;
        /// <summary>
        /// Keyed by language SN; the Key of each pair becomes the row's display name.
        /// </summary>
        Dictionary<int, KeyValuePair<string, string>> _columnNameDict = new Dictionary<int, KeyValuePair<string, string>>();
        /// <summary>
        /// Null until first read; GetBindingLanguageInfos reads the current list so unsaved edits
        /// carry into each rebuilt one.
        /// </summary>
        List<BindingLanguageInfo> _languageInfos;

        BindingLanguageInfo _selectedLanguageInfo;

        public SelectedLanguageViewModel()
        {
            Model = FenviDor.Project.FsProjectService.CurrentProject.TextLib;
            _languageColumnHelper = new LanguageColumnHelper();
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.TextLib.LanguageDisplay}");
        }

        public List<BindingLanguageInfo> LanguageInfos
        {
            get
            {
                if (_languageInfos == null)
                {
                    _languageInfos = GetBindingLanguageInfos();
                }
                return _languageInfos;
            }
            set { _languageInfos = value; }
        }


        public BindingLanguageInfo SelectedLanguageInfo
        {
            get { return _selectedLanguageInfo; }
            // Also raises CanUp and CanDown, since both depend on which row is selected.
            set
            {
                _selectedLanguageInfo = value;
                NotifyOfPropertyChange("SelectedLanguageInfo");
                NotifyOfPropertyChange(() => CanDown);
                NotifyOfPropertyChange(() => CanUp);
            }
        }


        public int LanguageInfoSelectedIndex { get; set; }

        /// <summary>
        /// False with no selection or when the selected row is first in the list, which after
        /// sorting holds the lowest Order.
        /// </summary>
        public bool CanUp
        {
            get
            {
                if (_selectedLanguageInfo==null ||
                    SelectedLanguageInfo.SN == _languageInfos.FirstOrDefault().SN)
                {
                    return false;
                }
                return true;
            }
        }

        public bool CanDown
        {
            get
            {
                if (_selectedLanguageInfo==null ||
                     SelectedLanguageInfo.SN == _languageInfos.LastOrDefault().SN)
                {
                    return false;
                }
                return true;
            }
        }

        #region Prism & Property

        public void LanguageTypeChecked()
        {
            _selectedLanguageInfo.IsSelected = true;

        }

        public void LanguageTypeUnchecked()
        {
            _selectedLanguageInfo.IsSelected = false;
        }

 
        #endregion


        #region Caliburn Actions
        /// <summary>
        /// Opens the HMI configuration view for the given Guid, then rebuilds the list from the
        /// project's current languages.
        /// </summary>
        public void LanguageTypeSetting()
        {
            AppService.Invoke("OpenHMIConfigurationView", Guid.Parse("3872b68c-2e31-4cd0-9c56-6718b7835ce5"));
            ReBindingLanguageInfos();
        }

        public void Down()
        {
            if (_selectedLanguageInfo != null && _selectedLanguageInfo.Order < _languageInfos.Count)
            {
                var oldBindingLanguageSn = _selectedLanguageInfo.SN;

                //Order=SelectedLanguageInfo.Order + 1
                var item = _languageInfos.Where(c => c.Order == (_selectedLanguageInfo.Order + 1));
                // Example: the selected row has Order 2 and a row with Order 3 exists; that row
                // becomes 2 and the selected row 3. With no such row nothing changes, but the list
                // is still rebuilt.
                if (item.Count() > 0)
                {
                    item.ElementAt(0).Order -= 1;

                    _selectedLanguageInfo.Order += 1;
                }

                //重新绑定
                ReBindingLanguageInfos();

                // Rebuilding creates new row objects, so the selection is found again by the SN
                // saved before the swap.
                SelectedLanguageInfo = _languageInfos.Where(c => c.SN == oldBindingLanguageSn).ElementAt(0);
            }
        }

        /// <summary>
        /// Because the rebuild carries over the working list, the reset survives it and the rows
        /// end up sorted by SN.
        /// </summary>
        public void ResetOrder()
        {
            foreach (var item in _languageInfos)
            {
                item.Order = item.SN;
            }

            ReBindingLanguageInfos();
        }

        //确定
        public void Ensure()
        {
            // With at least one language, at least one must be selected or nothing is saved; an
            // empty list passes and clears the saved choices.
            if (_languageInfos.Count() > 0)
            {
                if (_languageInfos.Where(c => c.IsSelected).Count() == 0)
                {
                    MessageService.Show(StringParser.Parse("${res:FenviDor.HMI.TextLib.LeastSelectOneLanguage}"), StringParser.Parse("${res:FenviDor.HMI.TextLib.SystemInfo}"));
                    return;
                }
            }

           
            // Saved choices are replaced wholesale with one entry per row, unselected rows
            // included, so their order is kept too.
            Model.SelectedLanguageInfos.Clear();

            foreach (var item in _languageInfos)
            {
                var newInfo = Model.SelectedLanguageInfos.AddNew();
                newInfo.LanguageSN = item.SN;
                newInfo.Order = item.Order;
                newInfo.IsSelected = item.IsSelected;
            }

            Model.Save();
            TryClose(true);
        }

        /// <summary>
        /// A new list holding the same rows is assigned, so the notification hands the view a
        /// different collection; a plain List raises no change events of its own.
        /// </summary>
        public void SelectAll()
        {
            var newLanguageInfos = new List<BindingLanguageInfo>();
            foreach (var item in _languageInfos)
            {
                item.IsSelected = true;

                newLanguageInfos.Add(item);
            }

            _languageInfos.Clear();
            _languageInfos = newLanguageInfos;

            NotifyOfPropertyChange("LanguageInfos");
        }

        /// <summary>
        /// Mirror of Down: the guard treats Order 1 as the top, and the row with Order one lower
        /// moves into the selected row's old place.
        /// </summary>
        public void Up()
        {
            if (_selectedLanguageInfo != null && _selectedLanguageInfo.Order > 1)
            {
                var oldBindingLanguageSn = _selectedLanguageInfo.SN;

                //Order=SelectedLanguageInfo.Order - 1
                var item = _languageInfos.Where(c => c.Order == (_selectedLanguageInfo.Order - 1));
                if (item.Count() > 0)
                {
                    //修改的新的顺序
                    item.ElementAt(0).Order += 1;

                    _selectedLanguageInfo.Order -= 1;
                }

                //重新绑定
                ReBindingLanguageInfos();

                SelectedLanguageInfo = _languageInfos.Where(c => c.SN == oldBindingLanguageSn).ElementAt(0);
            }
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            // The view's parent is expected to be the hosting Window, which is made non-resizable.
            var window = ((Control)view).Parent as System.Windows.Window;
            window.ResizeMode = ResizeMode.NoResize;
        }

        protected override object CreateView()
        {
            return new SelectedLanguageView();
        }
        #endregion

        #region Logic

        void ReBindingLanguageInfos()
        {
            // The rebuild runs before the field is overwritten, which lets it read the previous
            // working list.
            _languageInfos = GetBindingLanguageInfos();
            NotifyOfPropertyChange("LanguageInfos");
        }
        /// <summary>
        /// Later steps override earlier ones: defaults, then saved choices, then current edits,
        /// then sorting.
        /// </summary>
        List<BindingLanguageInfo> GetBindingLanguageInfos()
        {
            var infos = FenviDor.Project.FsProjectService.CurrentProject.HMIConfigInfo.LanguageConfigInfo.LanguageInfos;

            _columnNameDict = _languageColumnHelper.CreateLanguageColumnNames(infos.ToList());

            var resultinfos = new List<BindingLanguageInfo>();
            //1.全选
            foreach (var info in infos)
            {
                // Every project language starts selected, with Order equal to its SN.
                string columnName = _columnNameDict[info.SN].Key;
                resultinfos.Add(
                      new BindingLanguageInfo()
                      {
                          IsSelected = true,
                          SN = info.SN,
                          Name = columnName,
                          Order = info.SN
                      });
            }

            //2.绑定保存的数据
            if (Model.SelectedLanguageInfos != null)
            {
                foreach (var info in Model.SelectedLanguageInfos)
                {
                    // Saved choices for languages no longer in the project match no row and are
                    // dropped.
                    var items = resultinfos.Where(c => c.SN == info.LanguageSN);
                    if (items.Count() > 0)
                    {
                        items.ElementAt(0).IsSelected= info.IsSelected;
                        items.ElementAt(0).Order = info.Order;
                    }
                }
            }

            //3.绑定用户最新的修改记录
            if (_languageInfos!=null)
            {
                foreach (var info in _languageInfos)
                {
                    var items = resultinfos.Where(c => c.SN == info.SN);
                    if (items.Count() > 0)
                    {
                        items.ElementAt(0).IsSelected = info.IsSelected;
                        items.ElementAt(0).Order = info.Order;
                    }
                }
            }

            //4.排序
            var results = resultinfos.OrderBy(c => c.Order).ToList();
            // If no row is selected after sorting, the first is selected so the list never has
            // none.
            if (results.Count>0)
            {
                if (results.Where(c => c.IsSelected).Count()==0)
                {
                    results.FirstOrDefault().IsSelected = true;
                }
            }

            return results;
        }
        #endregion
    }

    /// <summary>
    /// One row of the language list; Order drives sorting and the Up and Down bounds.
    /// </summary>
    public class BindingLanguageInfo
    {

        public bool IsSelected
        {
            get;
            set;
        }
        public int SN
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public int Order
        {
            get;
            set;
        }
    }

}
