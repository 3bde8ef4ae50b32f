/*
 * Manages the plan-task list in Model.PlanTaskInfos. It adds, edits, deletes and clears entries,
 * and the add and edit actions open PlanTaskPropertyViewModel as a modal dialog. _isRowSelected
 * and the list count feed two enable flags, CanRecordEdit and CanRecordClear, which are re-raised
 * by hand after every action that changes them. Edits are bracketed by BeginEdit, then ApplyEdit
 * or CancelEdit, so a cancelled dialog rolls the item back. Locate picks an item by index and
 * opens its dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Caliburn.Micro;
using Csla.Reflection;
using System.Threading;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using Torvoto.Presentation.Services;
using FenviDor.View;
using ICSharpCode.Core;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.HMI
{
    public class PlanTaskConfigViewModel:ScreenBase<PlanTaskConfigInfo>
    {
        /// <summary>
        /// Takes the whole HMIConfigInfo but binds only its PlanTaskConfigInfo as Model.
        /// </summary>
        public PlanTaskConfigViewModel(HMIConfigInfo model) :base(model.PlanTaskConfigInfo)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.PlanTaskConfig_Name}");
        }

        protected override object CreateView()
        {
            return new PlanTaskConfigView();
        }

        /// <summary>
        /// Set when the grid's current cell changes or a new item is accepted. Cleared by Clear
        /// and, in some cases, by Delete.
        /// </summary>
        bool _isRowSelected;
        /// <summary>
        /// Needs a row to be marked selected and the list to be non-empty. It is raised only by
        /// explicit notifications, not by list changes.
        /// </summary>
        public bool CanRecordEdit
        {
            get { return _isRowSelected && Model.PlanTaskInfos.Count>0; }
        }

        public bool CanRecordClear
        {
            get { return Model.PlanTaskInfos.Count > 0; }
        }
        public void DataGrid_CurrentCellChanged(object sender)
        {
            if (sender is DataGrid)
            {
                _isRowSelected = true;
                NotifyOfPropertyChange(() => CanRecordEdit);
            }
        }

        /// <summary>
        /// Only double-clicks that land on a TextBlock, such as a cell's displayed text, open the
        /// editor. Edit acts on SelectedItem, not on the clicked element.
        /// </summary>
        public void DataGrid_MouseDoubleClick(object sender,System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.OriginalSource is TextBlock)
            {
                Edit(sender);
            }
        }

        public void New(object sender)
        {

            // The item is added before the dialog opens, so the dialog edits an entry that is
            // already in the list. CheckRules runs first, so validation state is present when the
            // dialog shows.
            PlanTaskInfo info = PlanTaskInfo.CreateAsChild();
            Model.PlanTaskInfos.Add(info);

            PlanTaskPropertyViewModel property = new PlanTaskPropertyViewModel(info); 
            info.CheckRules();

            var wm = IoC.Get<IWindowManager>();
            if (wm.ShowDialog(property) == true)
            {
                DataGrid temp = sender as DataGrid;
                if (temp != null)
                {
                    // Selects the last row, where Add placed the new item.
                    temp.SelectedIndex = Model.PlanTaskInfos.Count - 1;
                }

                _isRowSelected = true;
                NotifyOfPropertyChange(() => CanRecordEdit);
                NotifyOfPropertyChange(() => CanRecordClear);
            }
            else
            {
                // A cancelled or closed dialog takes the provisional item back out.
                Model.PlanTaskInfos.Remove(info); 
            }
        }

        public void Delete(object sender)
        {
            DataGrid temp = sender as DataGrid;
            if (temp?.SelectedItem != null)
            {

              // Cancel is the default button, so dismissing the prompt leaves the list untouched.
              var result = MessageService.Show(StringParser.Parse("${res:FenviDor.HMIConfiguration.PlanTaskConfigView_DeleteWarning}"), "", MessageBoxButton.OKCancel,
                    MessageBoxImage.Exclamation, MessageBoxResult.Cancel);

                if (result == MessageBoxResult.OK)
                {
                    PlanTaskInfo tempinfo = temp.SelectedItem as PlanTaskInfo;
                    Model.PlanTaskInfos.Remove(tempinfo);
                    if (Model.PlanTaskInfos.Count > 0)
                    {
                        _isRowSelected = false;
                    }

                    NotifyOfPropertyChange(() => CanRecordEdit);
                    NotifyOfPropertyChange(() => CanRecordClear);
                }
            }
        }

        public void Clear()
        {
            var result = MessageService.Show(StringParser.Parse("${res:FenviDor.HMIConfiguration.PlanTaskConfigView_ClearWarning}"), "",
                             MessageBoxButton.OKCancel, MessageBoxImage.Exclamation, MessageBoxResult.Cancel);
            
            if (result == MessageBoxResult.OK)
            {
                Model.PlanTaskInfos.Clear();
                _isRowSelected = false;

                NotifyOfPropertyChange(() => CanRecordEdit);
                NotifyOfPropertyChange(() => CanRecordClear);
            }
        }

        private PlanTaskInfo _selectedItem;


        public PlanTaskInfo SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (Equals(value, _selectedItem)) return;
                _selectedItem = value;
                NotifyOfPropertyChange("SelectedItem");
            }
        }

        /// <summary>
        /// 编辑计划任务相关信息
        /// </summary>
        public void Edit(object sender)
        {
            // Does nothing when no item is selected.
            if (SelectedItem != null)
            {
                var info = SelectedItem;

                //设置编辑状态
                try
                {
                    // If BeginEdit throws, the error is logged and the dialog still opens.
                    info.BeginEdit();
                }
                catch (Exception ex)
                {
                    LoggingService.Error("Station address edit level error!");
                }

                
                var wm = IoC.Get<IWindowManager>();
                //模态窗口，设置属性值
                PlanTaskPropertyViewModel property = new PlanTaskPropertyViewModel(info);
                // A true dialog result commits the edit with ApplyEdit. Any other result calls
                // CancelEdit, which rolls the item back to its state at BeginEdit.
                if (wm.ShowDialog(property) == true)
                {
                    info.ApplyEdit();
                }else
                {
                    //撤销更改
                    info.CancelEdit();
                }

            }
        }
        
        public string HelpContextKey
        {
            get { return "ScheduledTaskConfig"; }
        }

        /// <summary>
        /// Consumes one index frame, selects that item, and queues its property dialog on the
        /// message loop without waiting for it. The remaining path is then located within that
        /// dialog's view model.
        /// </summary>
        public override System.Threading.Tasks.Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            int index = locatingContext.Dequeue<IndexLocationFrame>().Index;

            this.SelectedItem = Model.PlanTaskInfos[index];
            PlanTaskPropertyViewModel viewModel = new PlanTaskPropertyViewModel(SelectedItem);
            FenviDor.Services.Fs.MessageLoop.InvokeAsyncAndForget(() => FenviDor.Services.Fs.WindowManager.ShowDialog(viewModel));

            return viewModel.Locate(locatingContext, token, errorCallback);
        }
    }
}
