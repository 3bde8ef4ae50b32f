/*
 * Shows the PLC control entries of the configuration model in a data grid and lets the user add,
 * edit, delete and clear them through a modal property dialog. CanRecordEdit and CanRecordClear
 * read a row-selected flag and the list count, and every handler that changes either one raises
 * change notifications for them. A new entry joins the list before its dialog opens and leaves it
 * again if the dialog is cancelled. Edits are wrapped in BeginEdit, ApplyEdit and CancelEdit on
 * the entry. Locate reads an identity frame and an index frame from the context, selects that
 * entry, opens its dialog and passes the rest of the context to the dialog's view model.
 */
using Caliburn.Micro;
using Torvoto.Presentation.Services;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Configurations.PLCControl;
using FenviDor.Locating;
using FenviDor.Services.Fs;
using FenviDor.View;
using ICSharpCode.Core;
using System;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LoggingService = ICSharpCode.Core.LoggingService;
using MessageService = Torvoto.Presentation.Services.MessageService;
using StringParser = ICSharpCode.Core.StringParser;

namespace FenviDor.HMI
{
    public class PLCControlConfigViewModel : ScreenBase<PLCControlConfigInfo>
    {
        /// <summary>
        /// Set when a grid cell changes or a new entry is accepted. Reset by Clear, and by Delete
        /// only when entries remain afterwards.
        /// </summary>
        private bool _isRowSelected = false;
        private PLCControlInfo _selectedItem;

        #region [Construction]
        public PLCControlConfigViewModel(HMIConfigInfo model)
            : base(model.PLCControlConfigInfo)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.PLCControlConfig_Name}");
        }
        #endregion

        #region[Override Members]
        protected override object CreateView()
        {
            return new PLCControlConfigView();
        }
        #endregion

        #region [Properties]
        public bool CanRecordEdit
        {
            // Needs both a selection and at least one entry, so an empty list turns editing off
            // even if the flag is still set.
            get { return _isRowSelected && Model.PLCControlInfos.Count > 0; }
        }

        public bool CanRecordClear
        {
            get { return Model.PLCControlInfos.Count > 0; }
        }
        #endregion

        #region Event
        public void DataGrid_CurrentCellChanged(object sender)
        {
            // Only a DataGrid sender marks a row as selected.
            if (sender is DataGrid)
            {
                _isRowSelected = true;
                NotifyOfPropertyChange(() => this.CanRecordEdit);
            }
        }

        public void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double clicks whose original source is any element other than a TextBlock are
            // ignored.
            if (e.OriginalSource is TextBlock)
            {
                Edit(sender);
            }
        }

        public void New(object sender)
        {
            PLCControlInfo item = PLCControlInfo.CreateAsChild();
            // The entry is in the list while the dialog edits it; the else branch takes it out
            // again on cancel.
            Model.PLCControlInfos.Add(item);
            PLCControlPropertyViewModel viewModel = new PLCControlPropertyViewModel(item);
            IWindowManager windowManager = IoC.Get<IWindowManager>();
            const bool showModal = true;
            // ShowDialog returns a nullable bool, so false and null both count as cancel.
            if (windowManager.ShowDialog(viewModel, null, ViewSettingsProvider.GetWindowSettings("PLCControlPropertyView")) == showModal)
            {
                (sender as DataGrid).SelectedIndex = Model.PLCControlInfos.Count - 1;
                // Index is 1-based: after the third entry is added, Count is 3 and Index becomes
                // 3. The byte cast wraps above 255, so a count of 256 gives 0.
                byte byteIndex = (byte)Model.PLCControlInfos.Count;
                item.Index = byteIndex;
                _isRowSelected = true;
                NotifyOfPropertyChange(() => this.CanRecordEdit);
                NotifyOfPropertyChange(() => this.CanRecordClear);
            }
            else
            {
                Model.PLCControlInfos.Remove(item);
            }
        }

        public void Delete(object sender)
        {
            DataGrid dg = sender as DataGrid;
            if (dg?.SelectedItem != null)
            {
                // The default button is Cancel, so only an explicit OK deletes.
                if (MessageService.Show(StringParser.Parse("${res:FenviDor.HMIConfiguration.PlanTaskConfigView_DeleteWarning}"), "", MessageBoxButton.OKCancel, MessageBoxImage.Exclamation, MessageBoxResult.Cancel, false) == MessageBoxResult.OK)
                {
                    PLCControlInfo record = dg.SelectedItem as PLCControlInfo;
                    Model.PLCControlInfos.Remove(record);
                    if (Model.PLCControlInfos.Count > 0)
                    {
                        _isRowSelected = false;
                    }
                    NotifyOfPropertyChange(() => this.CanRecordEdit);
                    NotifyOfPropertyChange(() => this.CanRecordClear);

                    // Renumbers the remaining entries 1 to Count. After deleting the second of
                    // three entries, the old first and third get indexes 1 and 2.
                    for (int i = 0; i < Model.PLCControlInfos.Count; i++)
                    {
                        Model.PLCControlInfos[i].Index = (byte)(i + 1);
                    }
                }
            }
        }

        public void Clear()
        {
            if (MessageService.Show(StringParser.Parse("${res:FenviDor.HMIConfiguration.PlanTaskConfigView_ClearWarning}"), "", MessageBoxButton.OKCancel, MessageBoxImage.Exclamation, MessageBoxResult.Cancel, false) == MessageBoxResult.OK)
            {
                // With the list empty and the flag reset, both guards become false.
                Model.PLCControlInfos.Clear();
                _isRowSelected = false;
                NotifyOfPropertyChange(() => this.CanRecordEdit);
                NotifyOfPropertyChange(() => this.CanRecordClear);
            }
        }

        public void Edit(object sender)
        {
            // Works from the bound SelectedItem, so nothing happens when no row is selected.
            PLCControlInfo item = SelectedItem;
            if (item != null)
            {
                try
                {
                    // A failure here is only logged, and the dialog still opens.
                    item.BeginEdit();
                }
                catch (Exception)
                {
                    LoggingService.Error("Station address edit level error!");
                }
                IWindowManager windowManager = IoC.Get<IWindowManager>();
                PLCControlPropertyViewModel viewModel = new PLCControlPropertyViewModel(item);
                const bool showModal = true;
                // Accepting commits the changes made in the dialog; any other result rolls them
                // back.
                if (windowManager.ShowDialog(viewModel, null, ViewSettingsProvider.GetWindowSettings("PLCControlPropertyView")) == showModal)
                {
                    item.ApplyEdit();
                }
                else
                {
                    item.CancelEdit();
                }
            }
        }
        #endregion

        #region [Property]

        public PLCControlInfo SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                NotifyOfPropertyChange("SelectedItem");
            }
        }

        public string HelpContextKey
        {
            get
            {
                return "PlcControlConfig";
            }
        }
        #endregion
        #region [Locate] implementation
        public override Task Locate(FenviDor.Hmi.Locating.LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // Frames are read in order: the identity frame is discarded, then the index frame
            // picks the entry. That index is zero-based into the list, while the stored Index is
            // 1-based.
            locatingContext.Dequeue<IdentityLocationFrame>();
            var indexFrame = locatingContext.Dequeue<IndexLocationFrame>();

            var index = indexFrame.Index;
            SelectedItem = Model.PLCControlInfos[index];

            PLCControlPropertyViewModel viewModel = new PLCControlPropertyViewModel(SelectedItem);
            // The dialog is queued on the message loop without waiting. The view model's locate
            // task is returned at once and handles the remaining frames.
            MessageLoop.InvokeAsyncAndForget(() => FenviDor.Services.Fs.WindowManager.ShowDialog(viewModel));
            return viewModel.Locate(locatingContext, token, errorCallback);
        }
        #endregion
    }
}
