/*
 * Lets the user maintain the list of data sample entries held in the project's data sampling
 * configuration. Grid events set a row-selected flag that, together with the list count, drives
 * the CanEditAndDelete and CanClear guards. New and Clear open an edit level on the whole model,
 * while Edit and Locate open one on a single entry. Each applies that level when the user confirms
 * and cancels it otherwise. Locate picks an entry by index and hands the rest of the locating
 * request to the detail dialog's view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caliburn.Micro;
using Torvoto.Presentation.Services;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Configurations.DataSample;
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.View;
using FenviDor.Locating;

using ICSharpCode.Core;
using System.Threading.Tasks;
using StringParser = FenviDor.Services.Fs.StringParser;
using MessageService = Torvoto.Presentation.Services.MessageService;


namespace FenviDor.HMI
{
    public class DataSampleConfigViewModel : ScreenBase<DataSampleConfigInfo>
    {
        /// <summary>
        /// Set when the grid's current cell changes and cleared after a delete or clear; this flag
        /// is the selection state CanEditAndDelete consults, separate from SelectedItem.
        /// </summary>
        private bool _isRowSelected;
        private DataSampleInfo _selectedItem;

        /// <summary>
        /// The base receives the DataSampleConfigInfo part of the HMI configuration, so Model below
        /// is that part rather than the whole configuration.
        /// </summary>
        public DataSampleConfigViewModel(HMIConfigInfo model)
            : base(model.DataSampleConfigInfo)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.DataSampleConfig_Name}");
        }

        protected override object CreateView()
        {
            return new DataSampleConfigView();
        }

        /// <summary>
        /// Callers must raise a change notification for this property whenever the count or the
        /// flag changes, as the handlers below do.
        /// </summary>
        public bool CanEditAndDelete
        {
            get
            {
                return Model.DataSampleInfos.Count > 0 && _isRowSelected;
            }
        }
        public bool CanClear
        {
            get
            {
                return Model.DataSampleInfos.Count > 0;
            }
        }

        /// <summary>
        /// Any current-cell change on a DataGrid sender counts as a row selection; the cell itself
        /// is not inspected further.
        /// </summary>
        public void DataGrid_CurrentCellChanged(object sender)
        {
            var currentDg = sender as DataGrid;
            if (currentDg != null)
            {
                var cell = currentDg.CurrentCell;
                _isRowSelected = true;
                NotifyOfPropertyChange(() => CanEditAndDelete);
            }
        }

        /// <summary>
        /// Opens the editor only when the double click originated on a TextBlock, such as cell
        /// text.
        /// </summary>
        public void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.OriginalSource != null && e.OriginalSource is TextBlock)
            {
                Edit();
            }
        }

        public void New(object sender)
        {
            var windowManage = IoC.Get<IWindowManager>();

            DataSampleInfo newdataSampleInfo = DataSampleInfo.CreateAsChild();
            var dataSampleConfigDetailViewModel = new DataSampleConfigDetailViewModel(newdataSampleInfo);

            // Committing first and then opening a new level means a later CancelEdit rolls back
            // only the addition made here, not earlier pending changes.
            Model.ApplyEdit();
            Model.BeginEdit();

            // The entry joins the collection before the dialog opens, so the dialog edits the item
            // that is already in the list.
            Model.DataSampleInfos.Add(newdataSampleInfo);

            bool? result = windowManage.ShowDialog(dataSampleConfigDetailViewModel, settings: ViewSettingsProvider.GetWindowSettings("DataSampleSettingsView"));
            if (result == true)
            {
                Model.ApplyEdit();

                (sender as DataGrid).SelectedIndex = Model.DataSampleInfos.Count() - 1;

                // The new entry was appended last, so the grid selection set above points at it,
                // and the flag is raised to match.
                _isRowSelected = true;

                NotifyOfPropertyChange(() => CanClear);
                NotifyOfPropertyChange(() => CanEditAndDelete);
            }
            else
            {
                // Rolls back to the level opened above, which removes the added entry again.
                Model.CancelEdit();
            }
        }

        /// <summary>
        /// Returns true only when a selected DataSampleInfo was removed after the user confirmed;
        /// every other path returns false.
        /// </summary>
        public bool Delete(object sender)
        {
            var currentDg = sender as DataGrid;
            if (currentDg != null)
            {
                if (currentDg.SelectedItem != null)
                {
                    string sInfo = StringParser.Parse("${res:FenviDor.HMIConfiguration.DataSampleViewModel_DeleteWarning}");
                    string sTitle = StringParser.Parse("${res:FenviDor.HMIConfiguration.NewDataSampleViewModel_MessageCaption}");

                    if (MessageService.Show(sInfo, sTitle, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation, MessageBoxResult.Cancel, false) == MessageBoxResult.OK)
                    {
                        DataSampleInfo item = currentDg.SelectedItem as DataSampleInfo;
                        if (item != null)
                        {
                            Model.DataSampleInfos.Remove(item);

                            _isRowSelected = false;

                            NotifyOfPropertyChange(() => CanEditAndDelete);
                            NotifyOfPropertyChange(() => CanClear);

                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Works on SelectedItem rather than the grid; the entry's own edit level holds the dialog
        /// changes, and only a confirmed dialog saves the whole configuration.
        /// </summary>
        public void Edit()
        {
            if (SelectedItem != null)
			{
				var realItem = SelectedItem;
				realItem.BeginEdit();

				var windowManage = IoC.Get<IWindowManager>();
				var dataSampleConfigDetailViewModel = new DataSampleConfigDetailViewModel(realItem);
               
				if (true == windowManage.ShowDialog(dataSampleConfigDetailViewModel, settings: ViewSettingsProvider.GetWindowSettings("DataSampleSettingsView")))
				{
					realItem.ApplyEdit();

					Model.Save();
				}
				else
				{
					realItem.CancelEdit();
				}
			}
        }

        /// <summary>
        /// The edit level is opened before asking, then applied if the list is cleared and
        /// cancelled otherwise; false is returned on both paths.
        /// </summary>
        public bool Clear()
        {
            string sInfo = StringParser.Parse("${res:FenviDor.HMIConfiguration.DataSampleViewModel_ClearWarning}");
            string sTitle = StringParser.Parse("${res:FenviDor.HMIConfiguration.NewDataSampleViewModel_MessageCaption}");

            Model.ApplyEdit();
            Model.BeginEdit();
            if (MessageService.Show(sInfo, sTitle, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation, MessageBoxResult.Cancel, false) == MessageBoxResult.OK)
            {
                Model.DataSampleInfos.Clear();

                _isRowSelected = false;

                NotifyOfPropertyChange(() => CanEditAndDelete);
                NotifyOfPropertyChange(() => CanClear);

                Model.ApplyEdit();
            }
            else
            {
                Model.CancelEdit();
            }

            return false;
        }

        public DataSampleInfo SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // Skips notification when the same entry is assigned again.
                if (Equals(value, _selectedItem)) return;
                _selectedItem = value;
                NotifyOfPropertyChange("SelectedItem");
            }
        }
	    public string HelpContextKey
	    {
		    get { return "DataSamplingConfig"; }
        }

		private bool? ShowDetailSettingView(DataSampleConfigDetailViewModel viewModel)
	    {
		    return FenviDor.Services.Fs.WindowManager.ShowDialog(viewModel);
	    }

	    public override Task Locate(LocatingContext locatingContext, CancellationToken token,
									Action<Error> errorCallback)
	    {
			// The next frame of the context must be an index frame naming the entry to open.
			int index = locatingContext.Dequeue<IndexLocationFrame>().Index;

			SelectedItem = Model.DataSampleInfos[index];
		    // Opens an edit level on the entry so the dialog's outcome below can apply or discard
		    // it.
		    SelectedItem.BeginEdit();

			var viewModel = new DataSampleConfigDetailViewModel(SelectedItem);

			//显示数据采样详细配置界面
			MessageLoop.InvokeAsyncAndForget(() =>
			{
				// Runs on the message loop and is not awaited; the dialog result decides whether
				// the entry's edit level is applied or cancelled.
				bool? result = this.ShowDetailSettingView(viewModel);

				if (result == true)
				{
					SelectedItem.ApplyEdit();
				}
				else
				{
					SelectedItem.CancelEdit();
				}
			});

			// The remaining frames are located inside the detail view model, and the returned task
			// does not wait for the dialog to close.
			return viewModel.Locate(locatingContext, token, errorCallback);

	    }
		protected override void OnViewClosed()
		{
			base.OnViewClosed();
		}
	}
}
