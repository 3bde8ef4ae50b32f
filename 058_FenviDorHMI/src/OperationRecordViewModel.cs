/*
 * ViewModel for the operation record settings page, working on the OperationRecordInfo held in the
 * HMI config's extended properties. CreateView builds the view with LoadTreeData as its tree
 * source and the model's SingleLocate as its selection callback. OnInitialize creates a child
 * database-operation view model and activates it with this screen. LoadTreeData fetches the entity
 * list and hooks ChildChanged, so edits mark the model changed and refresh the select-all state in
 * IsSelectCountent, which SelectAll and NotAllSelect check before they act. Import and Export pass
 * the file work to the model and report results in dialogs, and ExternalChange edits one
 * component's description in a modal dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Infrastructure;
using FenviDor.Models;
using FenviDor.Services.Fs;
using FenviDor.View;

using FenviDor.Models.HMI;
using Csla;
using Csla.Core;
using System.Linq.Expressions;
using System.Data;
using FenviDor.Services;
using System.Text.RegularExpressions;
using FenviDor.Asynchronous;
using FenviDor.HMI.Controls;
using FenviDor.Hmi.Services;
using System.Windows;
using FenviDor.DAL;
using FenviDor.Hmi.Components.Parts.DbOperation;
using Microsoft.Win32;
using System.IO;
using FenviDor.Hmi.ImportExport;
using Newtonsoft.Json;
using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
namespace FenviDor.HMI
{
    /// <summary>
    /// 操作记录设置页ViewModel
    /// </summary>
    public class OperationRecordViewModel : ScreenBase<OperationRecordInfo>
    {
        #region 通用变量
        /// <summary>
        /// Backing field for DbOperationView; the setter skips the change notification when the
        /// same instance is assigned again.
        /// </summary>
        private DbOperationViewModel _dbOperationView;

        /// <summary>
        /// 数据库操作窗口
        /// </summary>
        public DbOperationViewModel DbOperationView
        {
            get { return _dbOperationView; }
            private set
            {
                if (value == _dbOperationView)
                    return;
                _dbOperationView = value;
                NotifyOfPropertyChange(() => DbOperationView);
            }
        }
        /// <summary>
        /// Holds the select-all state as a string code set by SelectAllStatus: "0" when every
        /// window and component is enabled, "1" when all are disabled, "3" otherwise. Unlike
        /// DbOperationView, the setter notifies even when the value is unchanged.
        /// </summary>
        private string _isSelectAll;
        public string IsSelectCountent
        {
            get
            {
                return _isSelectAll;
            }
            set
            {
                _isSelectAll = value;
                NotifyOfPropertyChange("IsSelectCountent");
            }
        }

        /// <summary>
        /// 操作记录视图
        /// </summary>
        OperationRecordView _view;

        Regex addressRegex = new Regex("{([^}]+)}", RegexOptions.Compiled);
        #endregion

        #region 窗口加载
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="model"></param>
        public OperationRecordViewModel(HMIConfigInfo model)
            : base(model.ExtendedPropertyInfo.OperationRecordInfoInstance)
        {
            // Uses the same resource key as OperationRecordConfig.Name, so the page title and the
            // config name match.
            DisplayName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.OperationRecord.Name}");
        }

        /// <summary>
        /// 绘制视图
        /// </summary>
        /// <returns></returns>
        protected override object CreateView()
        {
            // _view is kept so that Import can replace the tree model directly; the view gets
            // LoadTreeData as its reload function.
            Model?.CleanCache();
            _view = new FenviDor.HMI.OperationRecordView(LoadTreeData, this.Model.SingleLocate);
            return _view;
        }


        protected override void OnInitialize()
        {
            base.OnInitialize();
            // The guard keeps the existing child view model if initialization runs again, so the
            // child is resolved and activated only once.
            if(DbOperationView == null)
            {
                var serviceContainer = Hmi.Services.HmiServices.ProjectService.CurrentProject.Services;
                this.DbOperationView = IoC.Resolve<DbOperationViewModel>();
                // The child model is loaded from the history data settings, using the current
                // project's device and address label services.
                this.DbOperationView.Model = IoC.Resolve<DbOperationInfo>().Load(Model.HistoryDataSaveInfo.DbOperationData, serviceContainer.DeviceService,
                    serviceContainer.AddressLabelService);
                // Caliburn.Micro ActivateWith ties the child's activation to this screen's
                // activation.
                Caliburn.Micro.ScreenExtensions.ActivateWith(this.DbOperationView, this);
            }
        }

        /// <summary>
        /// 初始化树
        /// </summary>
        protected OperationRecordEntityInfo LoadTreeData()
        {
            // Fetches records for the current display language and wraps them as a child entity
            // list. The result replaces Model.OperationRecordEntity even when it is null.
            var model = OperationRecordEntityInfo.FetchAsChild(Model.LoadOperationRecordData(Model.DisplayLanguage, StringParser.Parse("${res:Fs.ShowDialog.LoadDataMessage}"), true));
            Model.OperationRecordEntity = model;
            if (Model.OperationRecordEntity != null)
            {
                // Removing the handler before adding it keeps at most one subscription if the same
                // entity instance comes back on a later load.
                Model.OperationRecordEntity.ChildChanged -= OperationRecordEntity_ChildChanged;
                Model.OperationRecordEntity.ChildChanged += OperationRecordEntity_ChildChanged;
                //全选全不选的状态
                SelectAllStatus();
            }
            return model;
        }

        private void OperationRecordEntity_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            // Only Enable, Description and IsRecordChanges changes count. Events with null
            // PropertyChangedArgs give a null name and are ignored.
            if (e.PropertyChangedArgs?.PropertyName == OperationRecordComponent.EnableProperty.Name
                || e.PropertyChangedArgs?.PropertyName == OperationRecordComponent.DescriptionProperty.Name
                || e.PropertyChangedArgs?.PropertyName == OperationRecordComponent.IsRecordChangesProperty.Name)
            {
                Model.OperationRecordEntity.IsChanged = true;
                // The select-all state is recomputed only inside this check, so with no
                // OperationRecordPropertyChanged callback assigned, IsSelectCountent keeps its
                // last value.
                if (Model.OperationRecordPropertyChanged != null)
                {
                    Model.OperationRecordPropertyChanged();
                    //全选全不选的状态
                    SelectAllStatus();
                }
            }
        }
        #endregion
        bool IsClick { get; set; }

        /// <summary>
        /// 全选
        /// </summary>
        public void SelectAll()
        {
            // Runs only when the state code is "0". Windows are enabled before their components,
            // and each Enable assignment can raise ChildChanged, so the state may be recomputed
            // while the loop runs.
            if (IsSelectCountent == "0" && Model.OperationRecordEntity != null)
            {
                foreach (var item in Model.OperationRecordEntity)
                {
                    item.Enable = true;

                    foreach (var subItem in item.OperationRecordComponentList)
                    {
                        subItem.Enable = true;
                    }
                }
            }
        }
        /// <summary>
        /// 全不选
        /// </summary>
        public void NotAllSelect()
        {
            // Runs only when the state code is "1". The order is the reverse of SelectAll:
            // components are disabled before their window.
            if (IsSelectCountent == "1" && Model.OperationRecordEntity != null)
            {
                foreach (var item in Model.OperationRecordEntity)
                {
                    foreach (var subItem in item.OperationRecordComponentList)
                    {
                        subItem.Enable = false;
                    }

                    item.Enable = false;
                }
            }
        }

        /// <summary>
        /// 全选/全不选状态
        /// </summary>
        private void SelectAllStatus()
        {
            // When the entity list is null, IsSelectCountent keeps its previous value.
            if (Model.OperationRecordEntity != null)
            {
                //判断窗口是否为全不选
                if (Model.OperationRecordEntity.Count(x => x.Enable == false) == Model.OperationRecordEntity.Count())
                {
                    // With every window disabled, gives "1" only if every window has all its
                    // components disabled; an empty component list counts as all disabled.
                    if (Model.OperationRecordEntity.All(x => x.OperationRecordComponentList.All(y => y.Enable == false)))
                    {
                        IsSelectCountent = "1";
                        return;
                    }
                }
                //判断窗口是否为全选
                if (Model.OperationRecordEntity.Count(x => x.Enable == true) == Model.OperationRecordEntity.Count())
                {
                    // Checks that every window has all its components enabled before giving "0".
                    if (Model.OperationRecordEntity.All(x => x.OperationRecordComponentList.All(y => y.Enable == true)))
                    {
                        IsSelectCountent = "0";
                        return;
                    }
                }
                IsSelectCountent = "3";
            }
        }

        /// <summary>
        /// 导入
        /// </summary>
        public void Import()
        {
              // Item1 is the message text, Item2 the success flag and Item3 the reference-log
              // text; Item4 and Item5 are not read here.
              Tuple<string, bool, string, int, int> importMessage;
            var fileNameDialog = FileDialogHelper.OpenFileDialog("*.xls","excel files|*.xls;*.xlsx");
            var result = fileNameDialog.ShowDialog();
            // Goes on only if the dialog was confirmed and the chosen path is non-empty and names
            // an existing file.
            if ((result == true) && !string.IsNullOrEmpty(fileNameDialog.FileName) && File.Exists(fileNameDialog.FileName))
            {
                Model.OperationRecordDataImport(fileNameDialog.FileName, out importMessage);
                // With no reference-log text, a plain message is shown and the tree is rebuilt
                // only on success. With reference-log text, it is shown in the import/export box
                // and the tree is always reloaded.
                if (string.IsNullOrWhiteSpace(importMessage.Item3))
                {
                    if (importMessage.Item2)
                    {
                        MessageService.ShowMessage(importMessage.Item1,null);
                        Model?.CleanCache();
                        // The cache is cleared first, as in CreateView. Assigning the tree model
                        // here skips the language-change event path.
                        _view._tree.Model = LoadTreeData();
                    }                        
                    else                       
                        MessageService.ShowMessage(importMessage.Item1,null);                    
                }
                else
                {
                    var referenceLog=StringParser.Parse("${res:FenviDor.OperationRecord.Log.Import.ReferenceLog}");
                    var windowManager = Caliburn.Micro.IoC.Get<Caliburn.Micro.IWindowManager>();
                    var viewModel = new ImportExportMessageBoxViewModel(new List<string> { referenceLog }, importMessage.Item3, false);
                    windowManager.ShowDialog(viewModel, settings: WindowManagerSettings.DefaultShowDialogSettings);
                    _view._tree.Model = LoadTreeData();
                }
            }
        }

        /// <summary>
        /// 导出
        /// </summary>
        public void Export()
        {
             var windowManager = Caliburn.Micro.IoC.Get<Caliburn.Micro.IWindowManager>();
           // Item3 is the success flag, Item1 the detail text shown in the result box, Item4 the
           // exported rows, whose count fills the first format placeholder (0 fills the second),
           // and Item2 the failure message.
           Tuple<string, string, bool, List<OperationRecordExcel>> exportMessage;
            Model.OperationRecordDataExport(out exportMessage);
            if (exportMessage.Item3)
            {
                var viewModel = new ImportExportMessageBoxViewModel(new List<string> { string.Format(StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_ExportSuccefully}"), exportMessage.Item4.Count, 0) }, exportMessage.Item1, false);
                windowManager.ShowDialog(viewModel, settings: WindowManagerSettings.DefaultShowDialogSettings);
            }
            else
            {
                // On failure, a message appears only when Item2 has text; otherwise nothing is
                // shown.
                if (!string.IsNullOrEmpty(exportMessage.Item2))
                {
                    MessageService.ShowMessage(exportMessage.Item2, null);
                }
            }
        }

        /// <summary>
        /// 外部变量
        /// </summary>
        /// <param name="obj"></param>
        public void ExternalChange(object obj)
        {
            // The dialog edits tempBit, not the component. The component's Description and
            // CompCollectionDic are written back only when ShowDialog returns true.
            OperationRecordComponent line = obj as OperationRecordComponent;
            ExternalChangeOperation tempBit = new ExternalChangeOperation();
            tempBit.Id = line.Id;
            tempBit.WindowId = line.WindowId;
            tempBit.ComponentId = line.ComponentId;
            tempBit.DescriptionText = line.Description;
            tempBit.LanguageSN = Model.DisplayLanguage;
            tempBit.CompCollectionDic = line.CompCollectionDic;
            // A null or empty selection map falls back to the database rows for this window and
            // component in GetDescriptionComponent.
            if (tempBit.CompCollectionDic == null || tempBit.CompCollectionDic.Count <= 0)
            {
                tempBit.CompCollectionDic = GetDescriptionComponent(tempBit.LanguageSN, tempBit.WindowId, tempBit.ComponentId);
            }
            var windowManager = Caliburn.Micro.IoC.Get<Caliburn.Micro.IWindowManager>();
            OperRecordTipViewModel viewModel = new OperRecordTipViewModel(tempBit);
            var result = windowManager.ShowDialog(viewModel, settings: WindowManagerSettings.DefaultShowDialogSettings);
            if (result == true)
            {
                line.Description = viewModel.Model.DescriptionText;
                line.CompCollectionDic = viewModel.Model.CompCollectionDic;
                // Marks the entity list changed here directly, so the edit counts even though
                // CompCollectionDic is not one of the properties that ChildChanged watches.
                Model.OperationRecordEntity.IsChanged = true;
            }
        }

        /// <summary>
        /// Groups the component's rows by LanguageSN into SelectId-to-SelectName maps. Example:
        /// rows (1,"a","A"), (1,"a","B"), (2,"a","C") give {1:{a:A}, 2:{a:C}}. A repeated SelectId
        /// within one language keeps the first name, and a non-numeric LanguageSN makes
        /// Convert.ToInt32 throw.
        /// </summary>
        private Dictionary<int, Dictionary<string, string>> GetDescriptionComponent(int SN, string WindowId,string ComponentId)
        {
            Dictionary<int, Dictionary<string, string>> CompCollectionDic = new Dictionary<int, Dictionary<string, string>>();
            var watchInfo = Hmi.Services.HmiServices.ProjectService.CurrentProject.Services.WatchAddressTableService.WatchAddressItems;
            DataTable DescriptionComponent = OperationRecordDAL.GetComponentSetDataInfo(WindowId, ComponentId);
            if(DescriptionComponent != null && DescriptionComponent.Rows.Count > 0) 
            {
                foreach(DataRow dr in DescriptionComponent.Rows)
                {
                    var SNNum = Convert.ToInt32(dr["LanguageSN"].ToString());
                    var selectId = dr["SelectId"]?.ToString();
                    var selectName = dr["SelectName"]?.ToString();

                    if (!CompCollectionDic.ContainsKey(SNNum))
                    {
                        Dictionary<string, string> SelectIdList= new Dictionary<string, string>();
                        SelectIdList.Add(selectId, selectName);
                        CompCollectionDic.Add(SNNum, SelectIdList);
                    }
                    else if(!CompCollectionDic[SNNum].ContainsKey(selectId))
                    {
                        CompCollectionDic[SNNum].Add(selectId, selectName);
                    }
                }
            }
            // With no table or no rows, an empty dictionary is returned, never null.
            return CompCollectionDic;
        }
    }
}
