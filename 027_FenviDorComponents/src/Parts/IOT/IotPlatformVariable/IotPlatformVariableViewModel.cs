/*
 * Backs a WPF screen that lists, filters, sorts, pages, adds, deletes and collects rows of the
 * IotPlatformVariableInfo table through IotPlatformVariableInfoDAL. Every page change, sort click,
 * add, delete and collection ends in GetIotPlatformPageData. That method reloads the whole table
 * into CurrentProjectData and CurrentProjectDictionary, then fetches one page of at most 1000
 * filtered rows into IotVariableInfoData and recomputes the pager state. Add and TagCollection
 * check duplicates against that whole-table snapshot, so a page load must have run before either.
 * The chosen sort column and direction are kept in ICSharpCode PropertyService entries rather than
 * fields, so later instances of this screen share them. Add writes rows with AttributeType "0" and
 * TagCollection writes rows with AttributeType "1"; selection counts and deletion look only at "0"
 * rows.
 */
namespace FenviDor.Components.Parts.IOT.IotPlatformVariable
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using Caliburn.Micro;
    using ContinuousLinq;
    using ICSharp = ICSharpCode.Core;
    using Torvoto.Collection;
    using FenviDor.Asynchronous;
    using FenviDor.DAL;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.DeviceTag;
    using FenviDor.Hmi.Services;
    using FenviDor.HMIWizard.Configurations;
    using FenviDor.Project;
    using FenviDor.Services.Fs;
    using FenviDor.View;
    using Torvoto.Obdetor.Commons.Collections;

    
    /// <summary>
    /// Screen whose Model comes from IotPlatformVariableInfo.CreateAsChild(). It holds the filter
    /// state (Device, Attribute, VariableNameTion), the paging state and the cached whole-table
    /// snapshot that Add and TagCollection read. Every public action that changes stored rows
    /// finishes by reloading the current page, so the grid matches the table afterwards.
    /// </summary>
    public class IotPlatformVariableViewModel : FenviDor.View.ScreenBase<IotPlatformVariableInfo>
    {
        /// <summary>
        /// Set by CreateView. Each call builds a new view, and the Sorting handler is attached to
        /// that view's grid.
        /// </summary>
        private IotPlatformVariableView iotPlatformVariableView;
        /// <summary>
        /// PropertyService key whose value names the column key clicked last, such as "IoTDevice".
        /// GetIotPlatformPageData reads it to choose the ORDER BY column, and each column key in
        /// turn stores its own ASC or DESC value under its own name.
        /// </summary>
        private const string Iot_Platform_Variable_Key = "Iot_Platform_Variable";
        /// <summary>
        /// Device filter choices built by RefreshDevice: an "All" entry with Guid.Empty first, then
        /// one entry for each observable variable-tag device.
        /// </summary>
        private ReadOnlyContinuousCollection<FenviDor.Hmi.Device.DeviceItem> _devices;

        /// <summary>
        /// Selected device filter. Guid.Empty matches the "All" entry and adds no DeviceId
        /// condition to the page query.
        /// </summary>
        private Guid _device;
        private Dictionary<string, string> attributeData;
        /// <summary>
        /// Attribute filter, holding a key of AttributeData. "-1" adds no condition; "0" or "1"
        /// filter on the stored AttributeType text.
        /// </summary>
        private string _attribute;
        /// <summary>
        /// Text searched as a substring of VariableName with LIKE. Blank or whitespace adds no
        /// condition.
        /// </summary>
        private string _variableNameTion;
        private bool _isIsCheckedSelectAll;
        /// <summary>
        /// Holds only the rows of the current page, at most ItemCountInPage of them. Each page load
        /// replaces it with a new collection.
        /// </summary>
        private ObservableCollection<FenviDor.Components.Parts.IOT.IotPlatformVariable.IotVariableInfo> _iotVariableInfos = null;

        /// <summary>
        /// Page size used by every reload. With 2500 matching rows the pager shows 3 pages, and the
        /// last page holds 500 rows.
        /// </summary>
        private const int ItemCountInPage = 1000;
        /// <summary>
        /// Derived from the filtered row count after each load. It stays 0 when nothing matches,
        /// and that disables all four pager buttons.
        /// </summary>
        private int totalPageCount = 0;
        /// <summary>
        /// 1-based page number. Setting it through CurrentPageIndex always reloads, even when the
        /// value is unchanged.
        /// </summary>
        private int _currentPageIndex;
        /// <summary>
        /// Text of the go-to box, kept as a string so that non-numeric input reaches GoToPage,
        /// which then falls back to page 1.
        /// </summary>
        private string _goToPageIndex;
        #region UI刷新
        /// <summary>
        /// Creates a fresh view on each call and hooks its grid's Sorting event, so that clicks on
        /// recognised column headers are turned into database-side sorting by AddrGrid_Sorting.
        /// </summary>
        protected override object CreateView()
        {
            iotPlatformVariableView = new IotPlatformVariableView();
            //防止调用绑定事件多次，单击出现bug
            iotPlatformVariableView.DataPlatformVariable.Sorting -= AddrGrid_Sorting;
            //鼠标单击排序
            iotPlatformVariableView.DataPlatformVariable.Sorting += AddrGrid_Sorting;
            return iotPlatformVariableView;
        }

        /// <summary>
        /// 点击列头排序
        /// </summary>
        /// <param name="sender">来自dg</param>
        /// <param name="e"></param>
        private void AddrGrid_Sorting(object sender, System.Windows.Controls.DataGridSortingEventArgs e)
        {
            // Headers are compared with parsed resource strings, so a column whose header text
            // differs from its resource never sorts this way. For a matched column, setting
            // e.Handled stops the DataGrid from sorting only the rows in memory. The sort is
            // instead applied by the database query over every filtered row, across all pages.
            if (e.Column.Header.ToString() == ICSharpCode.Core.StringParser.Parse("${res:FenviDor.IoT.Function.Variable.Name_not}"))
            {
                //建议添加此行，防止多次调用
                e.Handled = true;
                var ifData = ICSharp.PropertyService.Get(Iot_Platform_Variable_Key);

                // Records which column is active. The ASC/DESC state is kept per column key, so
                // each column remembers its own last direction. Example: click Name (ASC), click
                // Device (ASC), then click Name again, and IoTName_not goes from ASC to DESC.
                ICSharp.PropertyService.Set(Iot_Platform_Variable_Key, "IoTName_not");
                var ifsortAsc = ICSharp.PropertyService.Get("IoTName_not");

                // Three-state toggle: unset or blank becomes ASC, ASC becomes DESC, and DESC
                // becomes ASC. Any other stored value is left as it is.
                if (string.IsNullOrWhiteSpace(ifsortAsc))
                {
                    ICSharp.PropertyService.Set("IoTName_not", "ASC");
                }
                else if (ifsortAsc == "ASC")
                {
                    ICSharp.PropertyService.Set("IoTName_not", "DESC");
                }
                else if (ifsortAsc == "DESC")
                {
                    ICSharp.PropertyService.Set("IoTName_not", "ASC");
                }
            }

            else if (e.Column.Header.ToString() == ICSharpCode.Core.StringParser.Parse("${res:FenviDor.IoT.Function.Variable.Device}"))
            {
                // Same toggle for the Device column. It is stored under IoTDevice and mapped to
                // the DeviceName column in GetIotPlatformPageData.
                e.Handled = true;
                var ifData = ICSharp.PropertyService.Get(Iot_Platform_Variable_Key);
                ICSharp.PropertyService.Set(Iot_Platform_Variable_Key, "IoTDevice");
                var ifsortAsc = ICSharp.PropertyService.Get("IoTDevice");


                if (string.IsNullOrWhiteSpace(ifsortAsc))
                {
                    ICSharp.PropertyService.Set("IoTDevice", "ASC");
                }
                else if (ifsortAsc == "ASC")
                {
                    ICSharp.PropertyService.Set("IoTDevice", "DESC");
                }
                else if (ifsortAsc == "DESC")
                {
                    ICSharp.PropertyService.Set("IoTDevice", "ASC");
                }
            }

            else if (e.Column.Header.ToString() == ICSharpCode.Core.StringParser.Parse("${res:FenviDor.IoT.Function.Variable.Datatype}"))
            {
                // Same toggle for the data type column. It is stored under IoTDatatype and mapped
                // to the DataType column when the page query is built.
                e.Handled = true;
                var ifData = ICSharp.PropertyService.Get(Iot_Platform_Variable_Key);
                ICSharp.PropertyService.Set(Iot_Platform_Variable_Key, "IoTDatatype");
                var ifsortAsc = ICSharp.PropertyService.Get("IoTDatatype");

                if (string.IsNullOrWhiteSpace(ifsortAsc))
                {
                    ICSharp.PropertyService.Set("IoTDatatype", "ASC");
                }
                else if (ifsortAsc == "ASC")
                {
                    ICSharp.PropertyService.Set("IoTDatatype", "DESC");
                }
                else if (ifsortAsc == "DESC")
                {
                    ICSharp.PropertyService.Set("IoTDatatype", "ASC");
                }
            }
            else if (e.Column.Header.ToString() == ICSharpCode.Core.StringParser.Parse("${res:FenviDor.IoT.Function.Variable.Comment}"))
            {
                // Same toggle for the comment column. It is stored under IoTComment and mapped to
                // the Comment column.
                e.Handled = true;
                var ifData = ICSharp.PropertyService.Get(Iot_Platform_Variable_Key);
                ICSharp.PropertyService.Set(Iot_Platform_Variable_Key, "IoTComment");
                var ifsortAsc = ICSharp.PropertyService.Get("IoTComment");

                if (string.IsNullOrWhiteSpace(ifsortAsc))
                {
                    ICSharp.PropertyService.Set("IoTComment", "ASC");
                }
                else if (ifsortAsc == "ASC")
                {
                    ICSharp.PropertyService.Set("IoTComment", "DESC");
                }
                else if (ifsortAsc == "DESC")
                {
                    ICSharp.PropertyService.Set("IoTComment", "ASC");
                }
            }
            else if (e.Column.Header.ToString() == ICSharpCode.Core.StringParser.Parse("${res:FenviDor.IoT.Function.Variable.Read.and.write.type}"))
            {
                // Same toggle for the read/write column. It is stored under IoTwritetype and
                // mapped to AccessRight, which holds integers, so that column sorts numerically.
                e.Handled = true;
                var ifData = ICSharp.PropertyService.Get(Iot_Platform_Variable_Key);
                ICSharp.PropertyService.Set(Iot_Platform_Variable_Key, "IoTwritetype");
                var ifsortAsc = ICSharp.PropertyService.Get("IoTwritetype");

                if (string.IsNullOrWhiteSpace(ifsortAsc))
                {
                    ICSharp.PropertyService.Set("IoTwritetype", "ASC");
                }
                else if (ifsortAsc == "ASC")
                {
                    ICSharp.PropertyService.Set("IoTwritetype", "DESC");
                }
                else if (ifsortAsc == "DESC")
                {
                    ICSharp.PropertyService.Set("IoTwritetype", "ASC");
                }
            }
            else if (e.Column.Header.ToString() == ICSharpCode.Core.StringParser.Parse("${res:FenviDor.IoT.Function.Variable.Attribute}"))
            {
                // Same toggle for the attribute column. It is stored under IoTAttribute and mapped
                // to AttributeType, which separates "0" rows from "1" rows.
                e.Handled = true;
                var ifData = ICSharp.PropertyService.Get(Iot_Platform_Variable_Key);
                ICSharp.PropertyService.Set(Iot_Platform_Variable_Key, "IoTAttribute");
                var ifsortAsc = ICSharp.PropertyService.Get("IoTAttribute");

                if (string.IsNullOrWhiteSpace(ifsortAsc))
                {
                    ICSharp.PropertyService.Set("IoTAttribute", "ASC");
                }
                else if (ifsortAsc == "ASC")
                {
                    ICSharp.PropertyService.Set("IoTAttribute", "DESC");
                }
                else if (ifsortAsc == "DESC")
                {
                    ICSharp.PropertyService.Set("IoTAttribute", "ASC");
                }
            }
            else
            {
                // An unrecognised header leaves e.Handled false. The DataGrid then applies its
                // default in-memory sort to the current page, and no reload happens.
                return;
            }
            // Reloads with the new order but keeps the page index. After a direction change, page
            // 2 therefore shows rows 1001 to 2000 of the new order.
            this.GetIotPlatformPageData(CurrentPageIndex, IotPlatformVariableViewModel.ItemCountInPage, Device, Attribute, VariableNameTion);
        }

        private void SetSort(ListCollectionView lview, int sortIndex)
        {
        }


        #endregion

        /// <summary>
        /// Order matters here: the filters are set before CurrentPageIndex, because its setter at
        /// once runs the first query using Device, Attribute and VariableNameTion. Passing
        /// tipToHide as true starts the screen with the tip shown.
        /// </summary>
        public IotPlatformVariableViewModel(bool tipToHide = false)
        {
            DisplayName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.IoT.IoT.platform.variable.tag.library}");
            Model = IotPlatformVariableInfo.CreateAsChild();
            //插入所有属性
            AttributeData = new Dictionary<string, string>();
            // Keys are the stored AttributeType values. "-1" never appears in the table; it stands
            // for no attribute condition in GetIotPlatformPageData.
            AttributeData.Add("-1", ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.TagPropertyView.All}"));
            AttributeData.Add("0", ICSharpCode.Core.StringParser.Parse("${res:FenviDor.IoT.Function.After.adding.IoT}"));
            AttributeData.Add("1", ICSharpCode.Core.StringParser.Parse("${res:FenviDor.IoT.Function.After.Engineering.reference}"));
            Attribute = "-1";
            //选择地址
            RefreshDevice();
            IotVariableInfoData = new ObservableCollection<IotVariableInfo>();
            // IotVariableInfoData is empty at this point, so IsIotVariableInfoDeleteEnabled reads
            // false until a page loads.
            NotifyOfPropertyChange(() => this.IsIotVariableInfoDeleteEnabled);
            //默认第一页
            CurrentPageIndex = 1;
            // Visibility is exposed as the text of the enum name, "Collapsed" or "Visible".
            TipToHideVisibility = System.Windows.Visibility.Collapsed.ToString();
            if (tipToHide)
            {
                TipToHideVisibility = System.Windows.Visibility.Visible.ToString();
            }
        }

        /// <summary>
        /// 设备列表
        /// </summary>
        public ReadOnlyContinuousCollection<DeviceItem> Devices
        {
            get { return _devices; }
            private set
            {
                if (ReferenceEquals(value, _devices))
                    return;

                _devices = value;
                NotifyOfPropertyChange("Devices");
            }
        }
        /// <summary>
        /// 设备
        /// </summary>
        public Guid Device
        {
            get { return _device; }
            set
            {
                // Equals compares the two Guid values. The setter only notifies and does not
                // reload; a changed device filter takes effect through Query or a page change.
                if (Equals(value, _device)) return;
                _device = value;
                NotifyOfPropertyChange(() => this.Device);
            }
        }
        /// <summary>
        /// 属性列表
        /// </summary>
        public Dictionary<string, string> AttributeData
        {
            get { return attributeData; }
            set
            {
                attributeData = value;
                NotifyOfPropertyChange(() => this.AttributeData);
            }
        }
        /// <summary>
        /// 属性
        /// </summary>
        public string Attribute
        {
            get { return _attribute; }
            set
            {
                // Like Device, this setter only notifies. The new attribute filter is used on the
                // next reload.
                if (Equals(value, _attribute)) return;
                _attribute = value;
                NotifyOfPropertyChange(() => this.Attribute);
            }
        }
        /// <summary>
        /// 变量名称说明
        /// </summary>
        public string VariableNameTion
        {
            get { return _variableNameTion; }
            set
            {
                // Like the other filters, this setter only notifies. The search text applies when
                // Query or a page change reloads.
                if (value == _variableNameTion)
                    return;

                _variableNameTion = value;

                NotifyOfPropertyChange(() => this.VariableNameTion);
            }
        }

        /// <summary>
        /// 刷新设备属性
        /// </summary>
        private void RefreshDevice()
        {
            // Dereferences the current project, so a project must be open before this screen is
            // built.
            var service = HmiServices.ProjectService.CurrentProject.Services;
            // Starts the list with an "All" entry whose Guid.Empty matches the no-device-filter
            // case in GetIotPlatformPageData. Select turns the one-item collection into a
            // ContinuousLinq read-only collection so that the devices can be concatenated to it
            // below.
            ReadOnlyContinuousCollection<DeviceItem> deviceItems = new ObservableCollection<DeviceItem>
            {
                new DeviceItem(Guid.Empty, StringParser.Parse("${res:FenviDor.Components.Parts.TagPropertyView.All}"))
            }.Select(p => p);
              
            var devices = service.DeviceService.VariableTagDevices;

           var ObservableDevices=new ObservableCollection<FenviDor.Hmi.Device.DeviceItem>(); 
            // Only devices that implement IObservableDevice are listed. Other entries of
            // VariableTagDevices are left out of the filter.
            devices.ForEach(x =>
            {
                var observableDevice = x as IObservableDevice;
                if (observableDevice != null)
                {
                    DeviceItem di = new DeviceItem(x.Id, observableDevice.Name);
                    // Add to the ObservableCollection
                    ObservableDevices.Add(di);
                }
            });
           
            // The Name gathered above is replaced by the alias from GetDeviceAliasByDeviceId, so
            // the filter shows aliases. p.Id.Value holds for each item because each was built from
            // a device Id.
            Devices = deviceItems.Concat(ObservableDevices.Select(p =>
                                          new DeviceItem(p.Id.Value,
                                              service.DeviceService.GetDeviceAliasByDeviceId(p.Id.Value))));

            // Selects the "All" entry so that the device filter starts empty.
            Device =Guid.Empty;
        }

        #region IoTVariable
        /// <summary>
        /// 全选、反选
        /// </summary>
        public bool IsIsCheckedSelectAll
        {
            get { return _isIsCheckedSelectAll; }
            set
            {
                // There is no equality check, so every set raises a change. GetIotPlatformPageData
                // resetting it to false therefore always notifies.
                _isIsCheckedSelectAll = value;
                NotifyOfPropertyChange(() => this.IsIsCheckedSelectAll);
            }
        }


        /// <summary>
        /// IoT变量中间库
        /// </summary>
        public ObservableCollection<IotVariableInfo> IotVariableInfoData
        {
            get
            {
                return _iotVariableInfos;
            }
            set
            {
                // The same reference is ignored, and so is a null assignment. Once a collection is
                // set, this property never becomes null again.
                if (ReferenceEquals(value, _iotVariableInfos))
                    return;

                if (value == null) return;

                if (!ReferenceEquals(value, _iotVariableInfos))
                {
                    _iotVariableInfos = value;

                    NotifyOfPropertyChange(() => IotVariableInfoData);
                }
            }
        }

        public bool MontorsIsCheckedSelectAll
        {
            // True when every AttributeType "0" row on the current page is selected. With no "0"
            // rows both counts are 0, so it reads true. Example: 3 such rows with 2 selected give
            // 2 == 3, which is false.
            get { return this.IotVariableInfoData?.Count(x => x.AttributeType == "0" && x.IsSelected) == this.IotVariableInfoData.Where(x => x.AttributeType == "0").Count(); }
        }

        /// <summary>
        /// 是否可删除
        /// </summary>
        public bool IsIotVariableInfoDeleteEnabled
        {
            // True when at least one selected row has AttributeType "0". Selected "1" rows do not
            // enable delete, in line with Del, which removes only "0" rows.
            get { return this.IotVariableInfoData?.Count(x => x.AttributeType == "0" && x.IsSelected) > 0; }
        }

        /// <summary>
        /// 全选IoT点位
        /// </summary>
        /// <param name="selected"></param>
        public void PlatformVariableSelectAll(bool selected)
        {
            // Only "0" rows change; "1" rows keep their IsSelected value.
            IotVariableInfoData.ForEach(x => 
            {
                if (x.AttributeType == "0")
                {
                    x.IsSelected = selected;
                }
            });
            // The number of selected "0" rows changed, so the delete flag is recomputed.
            NotifyOfPropertyChange(() => this.IsIotVariableInfoDeleteEnabled);
        }

        /// <summary>
        /// 单选IoT点位
        /// </summary>
        /// <param name="selected"></param>
        public void PlatformVariableSelectCheck(object obj, bool selected)
        {
            // Expects the row's IsSelected to be updated already. It only recomputes the delete
            // flag and copies MontorsIsCheckedSelectAll into the select-all box. Arguments that
            // are not IotVariableInfo are ignored.
            if (obj is IotVariableInfo)
            {
                NotifyOfPropertyChange(() => this.IsIotVariableInfoDeleteEnabled);
                this.IsIsCheckedSelectAll = MontorsIsCheckedSelectAll;
            }
        }

        /// <summary>
        /// 获取当前IoT
        /// </summary>
        private void GetListIotVariableInfo()
        {
            // Rebuilds the whole-table snapshot from
            // IotPlatformVariableInfoDAL.GetIotPlatformVariableInfo on every page load, regardless
            // of the filters.
            this.CurrentProjectData = new List<IotVariableInfo>();
            var currentProjectDt = IotPlatformVariableInfoDAL.GetIotPlatformVariableInfo();
            // An empty table gives a count of 1 here. GetIotPlatformPageData overwrites
            // totalItemsCount from its own count query right afterwards.
            if (currentProjectDt.Rows.Count <= 0)
            {
                this.totalItemsCount = 1;
            }
            else
            {
                this.totalItemsCount = currentProjectDt.Rows.Count;
            }

            if (currentProjectDt.Rows.Count > 0)
            {
                foreach (System.Data.DataRow dr in currentProjectDt.Rows)
                {
                    var variableEntity = new IotVariableInfo();
                    // Id is converted strictly and throws on a non-numeric value. The other
                    // numeric and boolean columns use TryParse and fall back to 0 or false.
                    variableEntity.Id = Convert.ToInt32(dr["Id"].ToString());
                    variableEntity.VariableName = dr["VariableName"].ToString();
                    bool IsArray = false;
                    // bool.TryParse accepts the "True"/"False" text that Add and TagCollection
                    // write for IsArray.
                    bool.TryParse(dr["IsArray"].ToString(), out IsArray);
                    variableEntity.IsArray = IsArray;
                    int Start = 0;
                    int.TryParse(dr["Start"].ToString(), out Start);
                    variableEntity.Start = Start;
                    int End = 0;
                    int.TryParse(dr["End"].ToString(), out End);
                    variableEntity.End = End;
                    variableEntity.NodeId = dr["NodeId"].ToString();
                    variableEntity.OPCUAId = dr["OPCUAId"].ToString();
                    variableEntity.CfgUUID = dr["CfgUUID"].ToString();
                    variableEntity.IPAddrA = dr["IPAddrA"].ToString();
                    variableEntity.IPAaddrB = dr["IPAaddrB"].ToString();
                    variableEntity.ReduFlag = dr["ReduFlag"].ToString();
                    variableEntity.Index_Z = dr["Index_Z"].ToString();
                    variableEntity.BitOffset = dr["BitOffset"].ToString();
                    variableEntity.Offset = dr["Offset"].ToString();
                    variableEntity.IsSafety = dr["IsSafety"].ToString();
                    variableEntity.DeviceName = dr["DeviceName"].ToString();
                    variableEntity.DeviceId = dr["DeviceId"].ToString();
                    variableEntity.DataType = dr["DataType"].ToString();
                    variableEntity.Comment = dr["Comment"].ToString();
                    variableEntity.AccessRight = dr["AccessRight"].ToString();
                    variableEntity.AttributeType = dr["AttributeType"].ToString();
                    this.CurrentProjectData.Add(variableEntity);
                }
            }

            // The key is AttributeType_DeviceId_VariableName, for example "0_<device
            // guid>_Motor.Speed". Grouping keeps the first row of each key, because ToDictionary
            // throws on a duplicate key.
            var variableentCurrentProjectGroup = this.CurrentProjectData.GroupBy(p => p.AttributeType + "_" + p.DeviceId + "_" + p.VariableName).Select(g => g.First());
            var dict = variableentCurrentProjectGroup.ToDictionary(p => p.AttributeType + "_" + p.DeviceId + "_" + p.VariableName);
            this.CurrentProjectDictionary = dict;
        }


        /// <summary>
        /// 增加IoT
        /// </summary>
        public void Add()
        {
            // Opens the tag library dialog modally. Nothing is written unless the dialog returns
            // true.
            var viewModel = new IotPlatformVariableTagLibViewModel(FenviDor.Hmi.Services.HmiServices.ProjectService.CurrentProject);
            var dialogResult = Torvoto.Infrastructure.IoC.Resolve<IWindowManager>().ShowDialog(viewModel, null,
                 FenviDor.Services.Fs.ViewSettingsProvider.GetWindowSettings("StructTagLibrary"));

            if (dialogResult == true)
            {
                //此处往数据库中添加数据
                var IotVariabData = new ConcurrentDictionary<string, IotVariableInfoModel>();
                var variableTagTreeNode = new VariableTagTreeNode();

                variableTagTreeNode = viewModel.VariableTagTreeNodes;

                #region 获取列表数据
                string DeviceName = "";
                var variableDevices = viewModel.Model.Devices;
                var observableDevice = viewModel.SelectedDevice as IObservableDevice;
                if (observableDevice != null)
                {
                    DeviceName = observableDevice.Name;
                }
                // Only items checked in the dialog are processed. Each one is either a leaf tag or
                // a container that gets expanded.
                var TagListItems = viewModel.TagListItems.Where(x => x.IsSelected).ToList();

                // Counters for the final message: success counts new entries, and skip counts tags
                // already stored as "0" rows.
                int success = 0;
                int skip = 0;
                #endregion

                // The wait dialog stays open through the inserts and the reload, and closes at the
                // end of the using block. Progress is set to double.NaN rather than to a fraction.
                using (var monitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:FenviDor.IoT.Function.Adding.tags.please.wait}")))
                {
                    monitor.Progress = double.NaN;
                    //遍历所有添加的点击数据
                    foreach (var item in TagListItems)
                    {
                        if (item.TagType != VariableTagTypeEnum.Tag)
                        {
                            // ExpandTagsListItems is a field that RefreshVariableTagListView
                            // appends to. It is replaced with a fresh list before each selected
                            // non-leaf item, so one item's leaves are not carried into the next
                            // item's batches.
                            if (ExpandTagsListItems != null)
                            {
                                ExpandTagsListItems = null;
                                ExpandTagsListItems = new List<VariableTagListItem>();
                            }
                            if (ExpandTagsListItems.Count > 0)
                            {
                                ExpandTagsListItems = null;
                                ExpandTagsListItems = new List<VariableTagListItem>();
                            }
                            var focusOnTagTreeNode = new VariableTagTreeNode();
                            // Super-con devices get a hand-built node carrying name, tag id and
                            // device. For other devices the node is found in the dialog's tree by
                            // FocusOnTagTreeNodeByFullName. The V2 driver path of
                            // RefreshVariableTagListView starts listing from that node.
                            if (VariableTagManager.Instance.IsSuperConVariableTag(viewModel.SelectedDevice.Id))
                            {
                                focusOnTagTreeNode.Name = item.FullName;
                                focusOnTagTreeNode.TagId = item.Id;
                                focusOnTagTreeNode.DeviceId = viewModel.SelectedDevice.Id;
                            }
                            else
                            {
                                focusOnTagTreeNode = this.FocusOnTagTreeNodeByFullName(item.FullName, variableTagTreeNode);
                            }
                            // Appends every leaf under item to ExpandTagsListItems, recursing
                            // through nested containers.
                            this.RefreshVariableTagListView(item.Id, viewModel.IsNewVariableTagDriver, viewModel.SelectedDevice, variableTagTreeNode, focusOnTagTreeNode);
                            ///批量提取
                            int batchSize = 5000; // 设置每个批次的大小                                           

                            // Example: 12000 leaves give Ceiling(2.4) = 3 batches. Batch 2 covers
                            // indexes 10000 to 11999, because endIndex is capped at the count.
                            // Zero leaves give 0 batches, so nothing runs.
                            int totalBatches = (int)Math.Ceiling((double)ExpandTagsListItems.Count / batchSize);
                            // Batches run on thread-pool threads. They read ExpandTagsListItems
                            // and CurrentProjectDictionary, write through the
                            // ConcurrentDictionary, and increment the counters with Interlocked.
                            Parallel.For(0, totalBatches, i =>
                            {
                                int startIndex = i * batchSize;
                                int endIndex = Math.Min(startIndex + batchSize, ExpandTagsListItems.Count);

                                // 执行批次操作
                                foreach (var variableTagListItem in ExpandTagsListItems.GetRange(startIndex, endIndex - startIndex))
                                {
                                    // 0 + "_" concatenates to "0_", so the key has the same
                                    // AttributeType_DeviceId_VariableName shape as
                                    // CurrentProjectDictionary. Only an existing "0" row counts as
                                    // a duplicate. A "1" row for the same tag has a "1_" key and
                                    // does not block the add.
                                    string dickey = 0 + "_" + viewModel.SelectedDevice.Id.ToString() + "_" + variableTagListItem.FullName;
                                    if (CurrentProjectDictionary.ContainsKey(dickey))
                                    {
                                        Interlocked.Increment(ref skip);
                                        continue;
                                    }
                                    else
                                    {
                                        try
                                        {
                                            // ContainsKey skips tags already gathered from an
                                            // earlier selected item in this Add. If two workers
                                            // race on the same key, TryAdd keeps the first model.
                                            if (!IotVariabData.ContainsKey(dickey))
                                            {
                                                IotVariableInfoModel iotVariableInfoModel = new IotVariableInfoModel();

                                                iotVariableInfoModel.VariableName = variableTagListItem.FullName;
                                                iotVariableInfoModel.IsArray = variableTagListItem.IsArray;
                                                iotVariableInfoModel.Start = variableTagListItem.Start;
                                                iotVariableInfoModel.End = variableTagListItem.End;
                                                iotVariableInfoModel.OPCUAId = variableTagListItem.OPCUAId;
                                                iotVariableInfoModel.CfgUUID = variableTagListItem.CfgUUID;
                                                iotVariableInfoModel.IPAddrA = variableTagListItem.IPAddrA;
                                                iotVariableInfoModel.IPAaddrB = variableTagListItem.IPAaddrB;
                                                iotVariableInfoModel.ReduFlag = variableTagListItem.ReduFlag;
                                                iotVariableInfoModel.Index_Z = variableTagListItem.Index_Z;
                                                iotVariableInfoModel.BitOffset = variableTagListItem.BitOffset;
                                                iotVariableInfoModel.Offset = variableTagListItem.Offset;
                                                iotVariableInfoModel.DeviceName = DeviceName;
                                                iotVariableInfoModel.DeviceId = viewModel.SelectedDevice.Id.ToString();
                                                iotVariableInfoModel.DataType = variableTagListItem.DataType;
                                                iotVariableInfoModel.Comment = variableTagListItem.Comments;
                                                iotVariableInfoModel.AccessRight = variableTagListItem.AccessRight.ToString();
                                                iotVariableInfoModel.AttributeType = "0";
                                                IotVariabData.TryAdd(dickey, iotVariableInfoModel);
                                                Interlocked.Increment(ref success);
                                            }
                                        }
                                        catch (Exception)
                                        {

                                        }
                                    }
                                }
                            });
                        }
                        else
                        {
                            // Leaf items that were selected directly use the same key and checks.
                            // They run sequentially, so plain ++ is enough for the counters here.
                            string dickey = 0 + "_" + viewModel.SelectedDevice.Id.ToString() + "_" + item.FullName;
                            if (CurrentProjectDictionary.ContainsKey(dickey))
                            {
                                skip++;
                            }
                            else
                            {
                                if (!IotVariabData.ContainsKey(dickey))
                                {
                                    IotVariableInfoModel iotVariableInfoModel = new IotVariableInfoModel()
                                    {
                                        VariableName = item.FullName,
                                        IsArray = item.IsArray,
                                        Start = item.Start,
                                        End = item.End,
                                        OPCUAId = item.OPCUAId,
                                        CfgUUID = item.CfgUUID,
                                        IPAddrA = item.IPAddrA,
                                        IPAaddrB = item.IPAaddrB,
                                        ReduFlag = item.ReduFlag,
                                        Index_Z = item.Index_Z,
                                        BitOffset = item.BitOffset,
                                        Offset = item.Offset,
                                        DeviceName = DeviceName,
                                        DeviceId = viewModel.SelectedDevice.Id.ToString(),
                                        DataType = item.DataType,
                                        Comment = item.Comments,
                                        AccessRight = item.AccessRight.ToString(),
                                        AttributeType = "0"
                                    };
                                    IotVariabData.TryAdd(dickey, iotVariableInfoModel);
                                    success++;
                                }
                            }
                        }
                    }

                    //添加数据库
                    List<string> SqlParm = new List<string>();
                    // Nothing is written when the selection was empty or every selected tag was a
                    // duplicate.
                    if (IotVariabData.Count > 0)
                    {
                        // Groups again by DeviceId and VariableName and keeps the first entry of
                        // each group. Every entry here carries AttributeType "0".
                        foreach (var item in IotVariabData
                            .Where(x => x.Value.AttributeType == "0")//去重
                            .GroupBy(x => new { DeviceId = x.Value.DeviceId, VariableName = x.Value.VariableName })
                            .Select(g => g.First()).ToList())
                        {
                            // Comment goes into the statement below without EscapeSqlText, so its
                            // quotes are doubled here instead. This edits the model in place.
                            // Example: a'b becomes a''b.
                            if (item.Value.Comment != null && item.Value.Comment.Contains("'"))
                            {
                                item.Value.Comment = item.Value.Comment.Replace("'", "''");
                            }
                            // Values go through text: IsArray is written as quoted True or False,
                            // while Start, End and AccessRight are written as unquoted integers.
                            // Each falls back to false or 0 when parsing fails.
                            bool IsArray = false;
                            bool.TryParse(item.Value.IsArray.ToString(), out IsArray);
                            int Start = 0;
                            int.TryParse(item.Value.Start.ToString(), out Start);
                            int End = 0;
                            int.TryParse(item.Value.End.ToString(), out End);
                            bool IsSafety = false;
                            bool.TryParse(item.Value.IsSafety, out IsSafety);
                            int AccessRight = 0;
                            int.TryParse(item.Value.AccessRight.ToString(), out AccessRight);

                            // One INSERT per tag. The column list and the values must stay in the
                            // same order. NodeId is written but is never assigned in this method.
                            string Sql = "insert into IotPlatformVariableInfo(VariableName,IsArray,Start,End,NodeId,OPCUAId,CfgUUID,IPAddrA,IPAaddrB,ReduFlag,Index_Z,BitOffset,Offset,IsSafety,DeviceName,DeviceId,DataType,Comment,AccessRight,AttributeType) " +
                            $"values('{EscapeSqlText(item.Value.VariableName)}','{IsArray}',{Start},{End}," +
                            "'" + EscapeSqlText(Convert.ToString(item.Value.NodeId)) + "'," +
                            "'" + EscapeSqlText(Convert.ToString(item.Value.OPCUAId)) + "'," +
                            "'" + EscapeSqlText(Convert.ToString(item.Value.CfgUUID)) + "'," +
                            "'" + EscapeSqlText(Convert.ToString(item.Value.IPAddrA)) + "'," +
                            "'" + EscapeSqlText(Convert.ToString(item.Value.IPAaddrB)) + "'," +
                            $"'{EscapeSqlText(Convert.ToString(item.Value.ReduFlag))}','{EscapeSqlText(Convert.ToString(item.Value.Index_Z))}','{EscapeSqlText(Convert.ToString(item.Value.BitOffset))}','{EscapeSqlText(Convert.ToString(item.Value.Offset))}','{IsSafety}'," +
                            $"'{EscapeSqlText(item.Value.DeviceName)}','{EscapeSqlText(Convert.ToString(item.Value.DeviceId))}','{EscapeSqlText(Convert.ToString(item.Value.DataType))}','{item.Value.Comment}',{AccessRight}," +
                            "'" + EscapeSqlText(Convert.ToString(item.Value.AttributeType)) + "')";
                            SqlParm.Add(Sql);
                        }
                        // All INSERT statements are passed to
                        // IotPlatformVariableInfoDAL.ExecuteSqlSql as one list.
                        IotPlatformVariableInfoDAL.ExecuteSqlSql(SqlParm);
                    }
                    // Reloads inside the wait dialog. This refreshes both the page and the
                    // snapshot that the next Add checks against.
                    this.GetIotPlatformPageData(CurrentPageIndex, IotPlatformVariableViewModel.ItemCountInPage, Device, Attribute, VariableNameTion);
                }
                // Runs after any accepted dialog, even when no row was inserted.
                FenviDor.Project.FsProjectService.IsModifyPublicBuild = true;
                var title = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                // The message receives success, then skip. For example, 40 new tags and 10 already
                // present give the arguments 40 and 10.
                MessageBox.Show(string.Format(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.IoT.Successfully.added.items.skipped.items}"), success, skip), title);
            }
        }

        /// <summary>
        /// Sequential form of one batch. success is incremented only after Dictionary.Add succeeds,
        /// so a duplicate key, whose Add throws, is caught and is neither added nor counted.
        /// CurrentProjectDictionary is not consulted, and skip is not changed here.
        /// </summary>
        private void ProcessBatch(List<VariableTagListItem> ExpandTagsListItems, IotPlatformVariableTagLibViewModel viewModel, ref int skip, ref Dictionary<string, IotVariableInfoModel> IotVariabData, ref string DeviceName, ref int success)
        {
            foreach (var variableTagListItem in ExpandTagsListItems)
            {
                try
                {
                    string dickey = 0 + "_" + viewModel.SelectedDevice.Id.ToString() + "_" + variableTagListItem.FullName;
                    IotVariableInfoModel iotVariableInfoModel = new IotVariableInfoModel();

                    iotVariableInfoModel.VariableName = variableTagListItem.FullName;
                    iotVariableInfoModel.IsArray = variableTagListItem.IsArray;
                    iotVariableInfoModel.Start = variableTagListItem.Start;
                    iotVariableInfoModel.End = variableTagListItem.End;
                    iotVariableInfoModel.OPCUAId = variableTagListItem.OPCUAId;
                    iotVariableInfoModel.CfgUUID = variableTagListItem.CfgUUID;
                    iotVariableInfoModel.IPAddrA = variableTagListItem.IPAddrA;
                    iotVariableInfoModel.IPAaddrB = variableTagListItem.IPAaddrB;
                    iotVariableInfoModel.ReduFlag = variableTagListItem.ReduFlag;
                    iotVariableInfoModel.Index_Z = variableTagListItem.Index_Z;
                    iotVariableInfoModel.BitOffset = variableTagListItem.BitOffset;
                    iotVariableInfoModel.Offset = variableTagListItem.Offset;
                    iotVariableInfoModel.DeviceName = DeviceName;
                    iotVariableInfoModel.DeviceId = viewModel.SelectedDevice.Id.ToString();
                    iotVariableInfoModel.DataType = variableTagListItem.DataType;
                    iotVariableInfoModel.Comment = variableTagListItem.Comments;
                    iotVariableInfoModel.AccessRight = variableTagListItem.AccessRight.ToString();
                    iotVariableInfoModel.AttributeType = "0";
                    IotVariabData.Add(dickey, iotVariableInfoModel);
                    success++; // 提前增加成功计数
                }
                catch (Exception)
                {
                    continue;
                }
            }
        }

        /// <summary>
        /// 设置标签的选中状态
        /// </summary>
        /// <param name="fullName">标签的前缀路径</param>
        /// <param name="variableTagTreeNode">视图的数据源</param>
        /// <returns>最终搜索到的节点</returns>
        private FenviDor.HMIWizard.Configurations.VariableTagTreeNode FocusOnTagTreeNodeByFullName(string fullName, VariableTagTreeNode variableTagTreeNode)
        {
            // A leading dot is swapped for VariableTagUtil.TempPrefixDot so that it survives the
            // split. Each part turns TempPrefixDot back into "." below.
            if (fullName.StartsWith("."))
            {
                fullName = VariableTagUtil.TempPrefixDot + fullName.TrimStart('.');
            }
            var arrayTreePathParts = fullName.Split('.');
            // A null tree or one without children gives null, and callers then pass null on as the
            // selected node.
            if (arrayTreePathParts.Length == 0 || variableTagTreeNode == null || variableTagTreeNode.ChildCount == 0)
            {
                return null;
            }
            // The walk starts at the first child of the given node, not at the node itself. It
            // returns null when that child is not a VariableTagTreeNode.
            if (!(variableTagTreeNode.Children[0] is VariableTagTreeNode variableTag))
            {
                return null;
            }
            List<string> TreePathParts = new List<string>();
            foreach (var treePathPart in arrayTreePathParts)
            {
                string replacedPart = treePathPart.Replace(VariableTagUtil.TempPrefixDot, ".");
                // An indexed part is split into name and index, for example "Axis[2]" into "Axis"
                // and "[2]". The walk can then match either separate index nodes or a single
                // "Axis[2]" node.
                if (replacedPart.EndsWith("]"))
                {
                    int index = replacedPart.IndexOf("[");
                    string prefix = replacedPart.Substring(0, index);
                    string suffix = replacedPart.Substring(index);
                    TreePathParts.Add(prefix);
                    TreePathParts.Add(suffix);
                }
                else
                {
                    TreePathParts.Add(replacedPart);
                }
            }

            VariableTagTreeNode variableTagTreeNodeParent = variableTag;

            for (int partIndex = 0; partIndex < TreePathParts.Count; partIndex++)
            {
                var treePath = TreePathParts[partIndex];
                // Each node on the path is expanded before its Children are searched, so the
                // tree's expansion state changes as a side effect of the search.
                variableTagTreeNodeParent.Expand();

                foreach (Torvoto.Core.IChild child in variableTagTreeNodeParent.Children)
                {
                    if (child is VariableTagTreeNode variableTagTreeNodeChild)
                    {
                        // An exact TagName match moves the walk one level down.
                        if (variableTagTreeNodeChild.TagName == treePath)
                        {
                            variableTagTreeNodeParent = variableTagTreeNodeChild;
                            break;
                        }
                        else if (variableTagTreeNodeChild.TagName.EndsWith("]") && partIndex + 1 < TreePathParts.Count && variableTagTreeNodeChild.TagName == treePath + TreePathParts[partIndex + 1])
                        {
                            // A child named with its index, such as "Axis[2]", matches the name
                            // part plus the next index part, and partIndex++ consumes the index
                            // part too. Example: the parts Motor, Axis, [2] reach Motor and then
                            // Axis[2] in two steps.
                            variableTagTreeNodeParent = variableTagTreeNodeChild;
                            partIndex++;
                            break;
                        }
                    }
                }
            }
            // When a part has no matching child, the parent stays and the loop moves on. The
            // result is therefore the deepest node reached, not necessarily the node for the full
            // path.
            return variableTagTreeNodeParent;
        }



        /// <summary>
        /// Shared accumulator filled by RefreshVariableTagListView. Add reads it by index from the
        /// parallel batches, so it must not change while they run.
        /// </summary>
        public List<VariableTagListItem> ExpandTagsListItems = new List<VariableTagListItem>();
        /// <summary>
        /// 刷新变量标签列表显示数据
        /// </summary>
        /// <param name="tagId">父节点标识</param>
        private void RefreshVariableTagListView(string tagId, bool IsNewVariableTagDriver, IDevice SelectedDevice, VariableTagTreeNode variableTagTreeNode, VariableTagTreeNode selectedNode = null)
        {
            // The legacy driver lists children by parent tag id and device. The V2 driver lists
            // them from the tree node passed as selectedNode.
            List<VariableTagListItem> listItems;
            if (!IsNewVariableTagDriver)
            {
                listItems = VariableTagManager.Instance.GetVariableTagListByParentId(tagId, SelectedDevice?.Id, null);
            }
            else
            {
                listItems = VariableTagManagerV2.Instance.GetVariableTagListByParentId(selectedNode);
            }
            foreach (var variableTagListItem in listItems)
            {
                // Tag entries are leaves and are collected. Every other entry is treated as a
                // container and expanded recursively.
                if (variableTagListItem.TagType == VariableTagTypeEnum.Tag)
                {
                    ExpandTagsListItems.Add(variableTagListItem);
                }
                else
                {
                    // For super-con devices, node is the same object as variableTagTreeNode. Name,
                    // TagId and DeviceId are therefore overwritten on the shared node before each
                    // recursion.
                    var node = variableTagTreeNode;
                    if (VariableTagManager.Instance.IsSuperConVariableTag(SelectedDevice.Id))
                    {
                        node.Name = variableTagListItem.FullName;
                        node.TagId = variableTagListItem.Id;
                        node.DeviceId = SelectedDevice.Id;
                    }
                    else
                    {
                        node = this.FocusOnTagTreeNodeByFullName(variableTagListItem.FullName, variableTagTreeNode);
                    }
                    // Recursion depth follows the depth of nested containers. Results go only into
                    // ExpandTagsListItems, which is not cleared here.
                    this.RefreshVariableTagListView(variableTagListItem.Id, IsNewVariableTagDriver, SelectedDevice, variableTagTreeNode, node);
                }             
            }
        }
        #endregion
        #region 分页
        /// <summary>
        /// 总的条数
        /// </summary>
        private int totalItemsCount = 1;

        /// <summary>
        /// 当前数据
        /// </summary>
        private List<IotVariableInfo> CurrentProjectData = new List<IotVariableInfo>();
        /// <summary>
        /// 当前数据字典
        /// </summary>
        private Dictionary<string, IotVariableInfo> CurrentProjectDictionary = new Dictionary<string, IotVariableInfo>();

        /// <summary>
        /// 是否可以第一页
        /// </summary>
        public bool IsFirstPageEnabled
        {
            // Both backward buttons need at least one page and a current page above 1.
            get { return this.totalPageCount > 0 && CurrentPageIndex > 1; }
        }

        /// <summary>
        /// 是否可以上页
        /// </summary>
        public bool IsPreviousPageEnabled
        {
            get { return this.totalPageCount > 0 && CurrentPageIndex > 1; }
        }

        /// <summary>
        /// 是否可以下页
        /// </summary>
        public bool IsNextPageEnabled
        {
            // Both forward buttons need a page after the current one. With 0 pages, all four
            // buttons stay disabled.
            get { return this.totalPageCount > 0 && CurrentPageIndex < totalPageCount; }
        }

        /// <summary>
        /// 是否可以最后一页
        /// </summary>
        public bool IsLastPageEnabled
        {
            get { return this.totalPageCount > 0 && CurrentPageIndex < totalPageCount; }
        }

        /// <summary>
        /// 总页粗
        /// </summary>
        public string TotalPageText
        {
            // Formats the localized total-pages text with totalPageCount. It is notified after
            // every reload.
            get { return string.Format(FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.HMI.AlertAndEventItemViewModel_TotalPage}"), totalPageCount); }
        }

        /// <summary>
        /// Setting the page always reloads, even for the same value. It then mirrors the number
        /// into GoToPageIndex and refreshes the four button flags.
        /// </summary>
        public int CurrentPageIndex
        {
            get { return _currentPageIndex; }
            set
            {
                _currentPageIndex = value;
                this.GetIotPlatformPageData(CurrentPageIndex, IotPlatformVariableViewModel.ItemCountInPage, Device, Attribute, VariableNameTion);
                this.GoToPageIndex = value.ToString();
                NotifyOfPropertyChange(() => this.GoToPageIndex);
                NotifyOfPropertyChange(() => IsFirstPageEnabled);
                NotifyOfPropertyChange(() => IsPreviousPageEnabled);
                NotifyOfPropertyChange(() => IsNextPageEnabled);
                NotifyOfPropertyChange(() => IsLastPageEnabled);
            }
        }

        /// <summary>
        /// 跳转页索引
        /// </summary>
        public string GoToPageIndex
        {
            get { return _goToPageIndex; }
            set
            {
                if (_goToPageIndex == value)
                    return;

                _goToPageIndex = value;

                NotifyOfPropertyChange(() => this.GoToPageIndex);
            }
        }

        /// <summary>
        /// 第一页
        /// </summary>
        public void FirstPage()
        {
            // Reloads page 1 even when it is already shown, since the setter has no equality
            // check.
            this.CurrentPageIndex = 1;
        }

        /// <summary>
        /// 第前页
        /// </summary>
        public void PrevoiusPage()
        {
            // The decrement reloads at once. If the index fell below 1, the clamp below reloads
            // again. IsPreviousPageEnabled is false on page 1.
            this.CurrentPageIndex--;
            if (CurrentPageIndex < 1)
            {
                this.CurrentPageIndex = 1;
            }
        }

        /// <summary>
        /// 最后一页
        /// </summary>
        public void LastPage()
        {
            // With no matching rows, totalPageCount is 0 and this sets page 0. IsLastPageEnabled
            // is false in that case.
            this.CurrentPageIndex = this.totalPageCount;
        }

        /// <summary>
        /// 跳转
        /// </summary>
        public void GoToPage()
        {
            int index;
            // Example with 3 pages: "2" entered on page 1 loads page 2, "2" on page 2 does
            // nothing, and "5", "0" or "abc" reload page 1.
            if (int.TryParse(this.GoToPageIndex, out index))
            {
                if (index > 0 && index <= this.totalPageCount)
                {
                    if (index != this.CurrentPageIndex)
                    {
                        this.CurrentPageIndex = index;
                    }
                }
                else
                {
                    this.CurrentPageIndex = 1;
                }
            }
            else
            {
                this.CurrentPageIndex = 1;
            }
        }

        /// <summary>
        /// 下一页
        /// </summary>
        public void NextPage()
        {
            // Like PrevoiusPage, the increment reloads first, and the clamp may reload again at
            // totalPageCount.
            CurrentPageIndex++;
            if (CurrentPageIndex > totalPageCount)
            {
                CurrentPageIndex = totalPageCount;
            }
        }

        /// <summary>
        ///获取IoT数据
        /// </summary>
        /// <param name="pageNumber">页数</param>
        /// <param name="pageSize">每页数据</param>
        /// <param name="device">设备</param>
        /// <param name="attribute">属性</param>
        /// <param name="information">变量名称/说明</param>
        public void GetIotPlatformPageData(int pageNumber, int pageSize, Guid device, string attribute, string information)
        {
            // An empty orderName means no user sort. ASC is the fallback direction when the chosen
            // column has no stored direction.
            string orderName = "";
            string ordering = "ASC";//排序方法

            //只有选中的列，才自动排序
            var ifData = ICSharp.PropertyService.Get(Iot_Platform_Variable_Key);
            // The stored column key is translated to a fixed column name, so only the six names
            // below can reach ORDER BY. An unknown key clears orderName, and the default order
            // applies.
            if (!string.IsNullOrWhiteSpace(ifData))
            {
                orderName = ifData;

                // The direction is read under the column key itself. For example, key IoTDevice
                // holding DESC yields " ORDER BY DeviceName  DESC ".
                var ifsortAsc = ICSharp.PropertyService.Get(orderName);

                //只有选中的列，并且具有值，才设置默认排序值
                if (!string.IsNullOrWhiteSpace(ifsortAsc))
                {
                    ordering = ifsortAsc;
                }

                if (ifData == "IoTName_not")
                {
                    orderName = "VariableName";
                }
                else if (ifData == "IoTDevice")
                {
                    orderName = "DeviceName";
                }
                else if (ifData == "IoTDatatype")
                {
                    orderName = "DataType";
                }
                else if (ifData == "IoTComment")
                {
                    orderName = "Comment";
                }
                else if (ifData == "IoTwritetype")
                {
                    orderName = "AccessRight";
                }
                else if (ifData == "IoTAttribute")
                {
                    orderName = "AttributeType";
                }
                else
                {
                    orderName = "";
                }
            }
            // Refreshes CurrentProjectData and CurrentProjectDictionary from the whole table
            // before the filtered page is read.
            GetListIotVariableInfo();
            // A new collection is assigned before it is filled, so the setter's change
            // notification fires while it is still empty. Rows added later notify through the
            // collection's own events.
            IotVariableInfoData = new ObservableCollection<IotVariableInfo>();
            //数据库操作
            var query = "SELECT * FROM IotPlatformVariableInfo where 1=1 ";

            ///条件查询
            //设备
            if (device != System.Guid.Empty)
            {
                // DeviceId is compared as text, so it must match the Guid ToString form used when
                // Add and TagCollection write rows.
                query += $" AND DeviceId='{device}' ";
            }
            //属性
            if (attribute != "-1")
            {
                // attribute "-1" is the All entry of AttributeData. Other keys filter on the
                // stored text "0" or "1".
                query += " AND AttributeType='" + EscapeSqlText(attribute) + "'  ";
            }
            //变量名称
            if (!string.IsNullOrWhiteSpace(information))
            {
                // Substring match on VariableName only. Quotes are escaped, while % or _ in the
                // input still act as LIKE wildcards.
                query += " AND VariableName like '%" + EscapeSqlText(information) + "%'  ";
            }

            //防止计算总页书，具有排序字段，导致错误
            string order = " ORDER BY AttributeType desc ";
            // Without a chosen column, the default " ORDER BY AttributeType desc " lists "1" rows
            // before "0" rows.
            if (!string.IsNullOrEmpty(orderName.Trim()))
                order = " ORDER BY " + orderName + "  " + ordering + " ";

            #region 统计总数
            // Counts by fetching every matching row before LIMIT is appended, so totalItemsCount
            // covers the whole filtered set.
            var Count = IotPlatformVariableInfoDAL.GetIotPlatformVariableInfoquery(query);
            //统计出总页数
            this.totalItemsCount = Count.Rows.Count;
            #endregion

            // Page 3 with a page size of 1000 gives LIMIT 1000 OFFSET 2000.
            query += $" {order}  LIMIT {pageSize} OFFSET {(pageNumber - 1) * pageSize} ";

            #region 执行数据库
            // The paged query is wrapped as a subquery aliased a, and its rows are read into the
            // page.
            var dt = IotPlatformVariableInfoDAL.GetIotPlatformVariableInfoquery($"select*from ( {query} ) as a  ");

            if (dt.Rows.Count > 0)
            {
                foreach (System.Data.DataRow dr in dt.Rows)
                {
                    var variableEntity = new IotVariableInfo();
                    // Uses the same row-to-entity mapping as GetListIotVariableInfo.
                    variableEntity.Id = Convert.ToInt32(dr["Id"].ToString());
                    variableEntity.VariableName = dr["VariableName"].ToString();
                    bool IsArray = false;
                    bool.TryParse(dr["IsArray"].ToString(), out IsArray);
                    variableEntity.IsArray = IsArray;
                    int Start = 0;
                    int.TryParse(dr["Start"].ToString(), out Start);
                    variableEntity.Start = Start;
                    int End = 0;
                    int.TryParse(dr["End"].ToString(), out End);
                    variableEntity.End = End;
                    variableEntity.NodeId = dr["NodeId"].ToString();
                    variableEntity.OPCUAId = dr["OPCUAId"].ToString();
                    variableEntity.CfgUUID = dr["CfgUUID"].ToString();
                    variableEntity.IPAddrA = dr["IPAddrA"].ToString();
                    variableEntity.IPAaddrB = dr["IPAaddrB"].ToString();
                    variableEntity.ReduFlag = dr["ReduFlag"].ToString();
                    variableEntity.Index_Z = dr["Index_Z"].ToString();
                    variableEntity.BitOffset = dr["BitOffset"].ToString();
                    variableEntity.Offset = dr["Offset"].ToString();
                    variableEntity.IsSafety = dr["IsSafety"].ToString();
                    variableEntity.DeviceName = dr["DeviceName"].ToString();
                    variableEntity.DeviceId = dr["DeviceId"].ToString();
                    variableEntity.DataType = dr["DataType"].ToString();
                    variableEntity.Comment = dr["Comment"].ToString();
                    variableEntity.AccessRight = dr["AccessRight"].ToString();
                    variableEntity.AttributeType = dr["AttributeType"].ToString();

                    this.IotVariableInfoData.Add(variableEntity);
                }
            }

            #endregion
            //统计出总页数
            this.totalPageCount = 0;
            if (this.totalItemsCount > 0)
            {
                // Ceiling division: 2500 rows give 2500 / 1000 + 1 = 3 pages, 2000 rows give
                // exactly 2, and 1 row gives 1.
                this.totalPageCount = this.totalItemsCount % IotPlatformVariableViewModel.ItemCountInPage == 0 ? this.totalItemsCount / IotPlatformVariableViewModel.ItemCountInPage : this.totalItemsCount / IotPlatformVariableViewModel.ItemCountInPage + 1;

            }
            // Counts the whole table from the snapshot, not the filtered rows, and shows "N/A"
            // when the table is empty. TagCollection parses this text back, so "N/A" reads as 0
            // there.
            CalculateQuantity = this.CurrentProjectData.Count() == 0 ? "N/A" : this.CurrentProjectData.Count().ToString();
            // Each reload turns select-all off for the newly loaded rows.
            IsIsCheckedSelectAll = false;
            NotifyOfPropertyChange(() => this.TotalPageText);
            NotifyOfPropertyChange(() => IsFirstPageEnabled);
            NotifyOfPropertyChange(() => IsPreviousPageEnabled);
            NotifyOfPropertyChange(() => IsNextPageEnabled);
            NotifyOfPropertyChange(() => IsLastPageEnabled);
            NotifyOfPropertyChange(() => this.IsIotVariableInfoDeleteEnabled);
            NotifyOfPropertyChange(() => this.CalculateQuantity);
        }

        /// <summary>
        /// 查询
        /// </summary>
        public void Query()
        {
            // Filter setters do not reload, so this is where a changed Device, Attribute or
            // VariableNameTion takes effect. It always starts again at page 1.
            this.CurrentPageIndex = 1;
        }

        /// <summary>
        /// 删除
        /// </summary>
        public void Del()
        {
            //当前无数据可操作
            var model = IotVariableInfoData.FirstOrDefault(x => x.AttributeType == "0" && x.IsSelected == true);
            // At least one selected "0" row on the current page is needed. Otherwise a hint is
            // shown and no statement is built.
            if (model == null)
            {
                string caption = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                MessageBox.Show(string.Format(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.IoT.Function.Please.select.valid.data}")), caption);
                return;
            }

            List<string> SqlParm = new List<string>();

            #region 进度实现
            // The statement is built under the wait dialog but confirmed after the dialog closes,
            // with No as the default answer.
            using (var monitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:FenviDor.IoT.Function.Deleting.tags.please.wait}")))
            {
                monitor.Progress = double.NaN;
                // One DELETE with the selected ids inlined. The AttributeType=0 condition repeats
                // the "0"-only rule in SQL.
                string Sql = "DELETE FROM IotPlatformVariableInfo WHERE AttributeType=0 and Id IN (";
                foreach (var item in IotVariableInfoData)
                {
                    if (item.AttributeType == "0" && item.IsSelected)
                    {
                        Sql += $"{item.Id},";
                    }
                }
                // Drops the trailing comma left by the loop. For example, ids 4 and 7 give "... Id
                // IN (4,7);".
                Sql = Sql.TrimEnd(',');
                Sql += ");";
                SqlParm.Add(Sql);
            }
            #endregion
            //如果需要添加数据库操作
            if (SqlParm.Count > 0 && Torvoto.Presentation.Services.MessageService.Show(
                      ICSharpCode.Core.StringParser.Parse("${res:FenviDor.IoT.Are.you.sure.you.current.selected.item}"),
                      ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}"),
                      System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Warning,
                      System.Windows.MessageBoxResult.No) == System.Windows.MessageBoxResult.Yes)
            {
                // Runs only after Yes. Otherwise the built statement is discarded.
                IotPlatformVariableInfoDAL.ExecuteSqlSql(SqlParm);
                FenviDor.Project.FsProjectService.IsModifyPublicBuild = true;
                var title = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                MessageBox.Show(string.Format(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.IoT.Delete.successfully}")), title);
                //默认第一页
                this.CurrentPageIndex = 1;
                this.GetIotPlatformPageData(CurrentPageIndex, IotPlatformVariableViewModel.ItemCountInPage, Device, Attribute, VariableNameTion);
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public void Close()
        {
            // Caliburn's TryClose asks the screen to close.
            this.TryClose();
        }

        /// <summary>
        /// 采集
        /// </summary>
        public void TagCollection()
        {
            // Confirmation defaults to No. Nothing is checked or written unless the answer is Yes.
            var tip = Torvoto.Presentation.Services.MessageService.Show(
                      ICSharpCode.Core.StringParser.Parse("${res:FenviDor.IoT.This.operation.will.take.some.time.Do.you.want.to.continue}"),
                       ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}"),
                       System.Windows.MessageBoxButton.YesNo,
                       System.Windows.MessageBoxImage.Warning,
                       System.Windows.MessageBoxResult.No);
            if (tip == System.Windows.MessageBoxResult.Yes)
            {
                // If any stored "0" row points at a missing device or tag, collection stops and
                // the tip is shown instead.
                if (!CheckIotData())
                {
                    TipToHideVisibility = System.Windows.Visibility.Visible.ToString();
                    return;
                }
                TipToHideVisibility = System.Windows.Visibility.Collapsed.ToString();
                // tag gathers the new "1" rows. toDelIds gathers the Ids of existing "0" rows that
                // are referenced and will be relabelled "1".
                List<IotVariableInfo> tag = new List<IotVariableInfo>();

                List<int> toDelIds = new List<int>();
                // The scan, the rewrite and the reload all run under the wait dialog. The summary
                // message appears after the dialog closes.
                using (AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:FenviDor.IoT.This.operation.Collecting.please.wait}")))
                {
                    var service = HmiServices.ProjectService.CurrentProject.Services;

                    List<string> SqlParm = new List<string>();
                    List<string> SqlParm1 = new List<string>();

                    // Only addresses on these variable-tag devices are collected. The same device
                    // check opens each of the scans below.
                    var devices = HmiServices.ProjectService.CurrentProject.Services.DeviceService.VariableTagDevices;

                    #region 更新窗口
                    // Window addresses. Each later scan repeats the same steps for another
                    // service's addresses.
                    foreach (var one in service.WindowService.GetAddresses())
                    {
                        if (one != null && FenviDor.Hmi.Services.HmiServices.ProjectService.CurrentProject.Services.DeviceService.VariableTagDevices.FirstOrDefault(x => x.Id == one.DeviceId) != null && !string.IsNullOrEmpty(one.TagName))
                        {
                            // Matching uses the snapshot from the last page load. An address that
                            // names an existing "0" row records that row's Id and adds no new row.
                            // Several scans can record the same Id, and the IN list accepts
                            // repeats.
                            var variableTagEntity = this.CurrentProjectData.FirstOrDefault(x => x.AttributeType == "0" && x.DeviceId == one.DeviceId.ToString() && x.VariableName == one.TagName);
                            if (variableTagEntity != null)
                            {
                                toDelIds.Add(variableTagEntity.Id);
                                continue;
                            }
                            // Tag data comes from the V2 manager when the device uses the new
                            // driver, otherwise from the legacy manager. A tag name not found
                            // there is skipped.
                            VariableTagItemData currentTag = VariableTagManagerV2.Instance.IsNewVariableTagDriver(one.DeviceId) ?
                                VariableTagManagerV2.Instance.GetVariableTagDataByTagName(one.DeviceId, one.TagName) : VariableTagManager.Instance.GetVariableTagDataByTagName(one.DeviceId, one.TagName);

                            if (currentTag == null)
                            {
                                continue;
                            }
                            string DeviceName = "";
                            var observableDevice = devices.FirstOrDefault(x => x.Id == one.DeviceId) as IObservableDevice;
                            if (observableDevice != null)
                            {
                                DeviceName = observableDevice.Name;
                            }
                            // Keeps one new row per device and tag name across all scans, so later
                            // references to the same tag add nothing.
                            if (tag.FirstOrDefault(x => x.DeviceId == one.DeviceId.ToString() && x.VariableName == currentTag.Name) != null)
                            {
                                continue;
                            }
                            // New reference rows carry AttributeType "1" and an empty Comment.
                            var variableEntity = new IotVariableInfo
                            {
                                VariableName = currentTag.Name,
                                IsArray = currentTag.IsArray,
                                Start = currentTag.Start,
                                End = currentTag.End,
                                OPCUAId = currentTag.OPCUAId,
                                CfgUUID = currentTag.CfgUUID,
                                IPAddrA = currentTag.IPAddrA,
                                IPAaddrB = currentTag.IPAaddrB,
                                ReduFlag = currentTag.ReduFlag,
                                Index_Z = currentTag.Index_Z,
                                BitOffset = currentTag.BitOffset,
                                Offset = currentTag.Offset,
                                DeviceName = DeviceName,
                                DeviceId = one.DeviceId.ToString(),
                                DataType = currentTag.DataType,
                                Comment = "",
                                AccessRight = currentTag.AccessRight.ToString(),
                                AttributeType = "1"
                            };
                            tag.Add(variableEntity);
                            continue;
                        }
                    }
                    #endregion

                    #region 更新Configuration
                    // Configuration addresses, handled with the same steps.
                    foreach (var one in service.ConfigurationService.GetAddresses())
                    {
                        if (one != null && FenviDor.Hmi.Services.HmiServices.ProjectService.CurrentProject.Services.DeviceService.VariableTagDevices.FirstOrDefault(x => x.Id == one.DeviceId) != null && !string.IsNullOrEmpty(one.TagName))
                        {
                            var variableTagEntity = this.CurrentProjectData.FirstOrDefault(x => x.AttributeType == "0" && x.DeviceId == one.DeviceId.ToString() && x.VariableName == one.TagName);
                            if (variableTagEntity != null)
                            {
                                toDelIds.Add(variableTagEntity.Id);
                                continue;
                            }
                            VariableTagItemData currentTag = VariableTagManagerV2.Instance.IsNewVariableTagDriver(one.DeviceId) ?
                                VariableTagManagerV2.Instance.GetVariableTagDataByTagName(one.DeviceId, one.TagName) : VariableTagManager.Instance.GetVariableTagDataByTagName(one.DeviceId, one.TagName);

                            if (currentTag == null)
                            {
                                continue;
                            }
                            string DeviceName = "";
                            var observableDevice = devices.FirstOrDefault(x => x.Id == one.DeviceId) as IObservableDevice;
                            if (observableDevice != null)
                            {
                                DeviceName = observableDevice.Name;
                            }
                            if (tag.FirstOrDefault(x => x.DeviceId == one.DeviceId.ToString() && x.VariableName == currentTag.Name) != null)
                            {
                                continue;
                            }
                            var variableEntity = new IotVariableInfo
                            {
                                VariableName = currentTag.Name,
                                IsArray = currentTag.IsArray,
                                Start = currentTag.Start,
                                End = currentTag.End,
                                OPCUAId = currentTag.OPCUAId,
                                CfgUUID = currentTag.CfgUUID,
                                IPAddrA = currentTag.IPAddrA,
                                IPAaddrB = currentTag.IPAaddrB,
                                ReduFlag = currentTag.ReduFlag,
                                Index_Z = currentTag.Index_Z,
                                BitOffset = currentTag.BitOffset,
                                Offset = currentTag.Offset,
                                DeviceName = DeviceName,
                                DeviceId = one.DeviceId.ToString(),
                                DataType = currentTag.DataType,
                                Comment = "",
                                AccessRight = currentTag.AccessRight.ToString(),
                                AttributeType = "1"
                            };
                            tag.Add(variableEntity);
                            continue;
                        }
                    }
                    #endregion

                    #region 更新Device
                    // Device-service addresses, handled with the same steps.
                    foreach (var one in service.DeviceService.GetAddresses())
                    {
                        if (one != null && FenviDor.Hmi.Services.HmiServices.ProjectService.CurrentProject.Services.DeviceService.VariableTagDevices.FirstOrDefault(x => x.Id == one.DeviceId) != null && !string.IsNullOrEmpty(one.TagName))
                        {
                            var variableTagEntity = this.CurrentProjectData.FirstOrDefault(x => x.AttributeType == "0" && x.DeviceId == one.DeviceId.ToString() && x.VariableName == one.TagName);
                            if (variableTagEntity != null)
                            {
                                toDelIds.Add(variableTagEntity.Id);
                                continue;
                            }
                            VariableTagItemData currentTag = VariableTagManagerV2.Instance.IsNewVariableTagDriver(one.DeviceId) ?
                                VariableTagManagerV2.Instance.GetVariableTagDataByTagName(one.DeviceId, one.TagName) : VariableTagManager.Instance.GetVariableTagDataByTagName(one.DeviceId, one.TagName);

                            if (currentTag == null)
                            {
                                continue;
                            }
                            string DeviceName = "";
                            var observableDevice = devices.FirstOrDefault(x => x.Id == one.DeviceId) as IObservableDevice;
                            if (observableDevice != null)
                            {
                                DeviceName = observableDevice.Name;
                            }
                            if (tag.FirstOrDefault(x => x.DeviceId == one.DeviceId.ToString() && x.VariableName == currentTag.Name) != null)
                            {
                                continue;
                            }
                            var variableEntity = new IotVariableInfo
                            {
                                VariableName = currentTag.Name,
                                IsArray = currentTag.IsArray,
                                Start = currentTag.Start,
                                End = currentTag.End,
                                OPCUAId = currentTag.OPCUAId,
                                CfgUUID = currentTag.CfgUUID,
                                IPAddrA = currentTag.IPAddrA,
                                IPAaddrB = currentTag.IPAaddrB,
                                ReduFlag = currentTag.ReduFlag,
                                Index_Z = currentTag.Index_Z,
                                BitOffset = currentTag.BitOffset,
                                Offset = currentTag.Offset,
                                DeviceName = DeviceName,
                                DeviceId = one.DeviceId.ToString(),
                                DataType = currentTag.DataType,
                                Comment = "",
                                AccessRight = currentTag.AccessRight.ToString(),
                                AttributeType = "1"
                            };
                            tag.Add(variableEntity);
                            continue;
                        }
                    }
                    #endregion

                    #region 更新标签列表控件
                    // Address-label addresses, handled with the same device, snapshot and
                    // duplicate checks.
                    foreach (var one in service.AddressLabelService.GetAddresses())
                    {
                        if (FenviDor.Hmi.Services.HmiServices.ProjectService.CurrentProject.Services.DeviceService.VariableTagDevices.FirstOrDefault(x => x.Id == one.DeviceId) != null && !string.IsNullOrEmpty(one.TagName))
                        {
                            var variableTagEntity = this.CurrentProjectData.FirstOrDefault(x => x.AttributeType == "0" && x.DeviceId == one.DeviceId.ToString() && x.VariableName == one.TagName);
                            if (variableTagEntity != null)
                            {
                                toDelIds.Add(variableTagEntity.Id);
                                continue;
                            }
                            VariableTagItemData currentTag = VariableTagManagerV2.Instance.IsNewVariableTagDriver(one.DeviceId) ?
                                VariableTagManagerV2.Instance.GetVariableTagDataByTagName(one.DeviceId, one.TagName) : VariableTagManager.Instance.GetVariableTagDataByTagName(one.DeviceId, one.TagName);

                            if (currentTag == null)
                            {
                                continue;
                            }
                            string DeviceName = "";
                            var observableDevice = devices.FirstOrDefault(x => x.Id == one.DeviceId) as IObservableDevice;
                            if (observableDevice != null)
                            {
                                DeviceName = observableDevice.Name;
                            }
                            if (tag.FirstOrDefault(x => x.DeviceId == one.DeviceId.ToString() && x.VariableName == currentTag.Name) != null)
                            {
                                continue;
                            }
                            var variableEntity = new IotVariableInfo
                            {
                                VariableName = currentTag.Name,
                                IsArray = currentTag.IsArray,
                                Start = currentTag.Start,
                                End = currentTag.End,
                                OPCUAId = currentTag.OPCUAId,
                                CfgUUID = currentTag.CfgUUID,
                                IPAddrA = currentTag.IPAddrA,
                                IPAaddrB = currentTag.IPAaddrB,
                                ReduFlag = currentTag.ReduFlag,
                                Index_Z = currentTag.Index_Z,
                                BitOffset = currentTag.BitOffset,
                                Offset = currentTag.Offset,
                                DeviceName = DeviceName,
                                DeviceId = one.DeviceId.ToString(),
                                DataType = currentTag.DataType,
                                Comment = "",
                                AccessRight = currentTag.AccessRight.ToString(),
                                AttributeType = "1"
                            };
                            tag.Add(variableEntity);
                            continue;
                        }
                    }
                    #endregion

                    #region 更新视图公式
                    // Formula addresses, handled with the same steps.
                    foreach (var one in service.FormulaService.GetAddresses())
                    {
                        if (one != null && FenviDor.Hmi.Services.HmiServices.ProjectService.CurrentProject.Services.DeviceService.VariableTagDevices.FirstOrDefault(x => x.Id == one.DeviceId) != null && !string.IsNullOrEmpty(one.TagName))
                        {
                            var variableTagEntity = this.CurrentProjectData.FirstOrDefault(x => x.AttributeType == "0" && x.DeviceId == one.DeviceId.ToString() && x.VariableName == one.TagName);
                            if (variableTagEntity != null)
                            {
                                toDelIds.Add(variableTagEntity.Id);
                                continue;
                            }
                            VariableTagItemData currentTag = VariableTagManagerV2.Instance.IsNewVariableTagDriver(one.DeviceId) ?
                                VariableTagManagerV2.Instance.GetVariableTagDataByTagName(one.DeviceId, one.TagName) : VariableTagManager.Instance.GetVariableTagDataByTagName(one.DeviceId, one.TagName);

                            if (currentTag == null)
                            {
                                continue;
                            }
                            string DeviceName = "";
                            var observableDevice = devices.FirstOrDefault(x => x.Id == one.DeviceId) as IObservableDevice;
                            if (observableDevice != null)
                            {
                                DeviceName = observableDevice.Name;
                            }
                            if (tag.FirstOrDefault(x => x.DeviceId == one.DeviceId.ToString() && x.VariableName == currentTag.Name) != null)
                            {
                                continue;
                            }
                            var variableEntity = new IotVariableInfo
                            {
                                VariableName = currentTag.Name,
                                IsArray = currentTag.IsArray,
                                Start = currentTag.Start,
                                End = currentTag.End,
                                OPCUAId = currentTag.OPCUAId,
                                CfgUUID = currentTag.CfgUUID,
                                IPAddrA = currentTag.IPAddrA,
                                IPAaddrB = currentTag.IPAaddrB,
                                ReduFlag = currentTag.ReduFlag,
                                Index_Z = currentTag.Index_Z,
                                BitOffset = currentTag.BitOffset,
                                Offset = currentTag.Offset,
                                DeviceName = DeviceName,
                                DeviceId = one.DeviceId.ToString(),
                                DataType = currentTag.DataType,
                                Comment = "",
                                AccessRight = currentTag.AccessRight.ToString(),
                                AttributeType = "1"
                            };
                            tag.Add(variableEntity);
                            continue;
                        }
                    }
                    #endregion

                    #region 更新宏组件属性
                    // Macro addresses, handled with the same steps.
                    foreach (var one in service.MacroService.GetAddresses())
                    {
                        if (one != null && FenviDor.Hmi.Services.HmiServices.ProjectService.CurrentProject.Services.DeviceService.VariableTagDevices.FirstOrDefault(x => x.Id == one.DeviceId) != null && !string.IsNullOrEmpty(one.TagName))
                        {
                            var variableTagEntity = this.CurrentProjectData.FirstOrDefault(x => x.AttributeType == "0" && x.DeviceId == one.DeviceId.ToString() && x.VariableName == one.TagName);
                            if (variableTagEntity != null)
                            {
                                toDelIds.Add(variableTagEntity.Id);
                                continue;
                            }
                            VariableTagItemData currentTag = VariableTagManagerV2.Instance.IsNewVariableTagDriver(one.DeviceId) ?
                                VariableTagManagerV2.Instance.GetVariableTagDataByTagName(one.DeviceId, one.TagName) : VariableTagManager.Instance.GetVariableTagDataByTagName(one.DeviceId, one.TagName);

                            if (currentTag == null)
                            {
                                continue;
                            }
                            string DeviceName = "";
                            var observableDevice = devices.FirstOrDefault(x => x.Id == one.DeviceId) as IObservableDevice;
                            if (observableDevice != null)
                            {
                                DeviceName = observableDevice.Name;
                            }
                            if (tag.FirstOrDefault(x => x.DeviceId == one.DeviceId.ToString() && x.VariableName == currentTag.Name) != null)
                            {
                                continue;
                            }
                            var variableEntity = new IotVariableInfo
                            {
                                VariableName = currentTag.Name,
                                IsArray = currentTag.IsArray,
                                Start = currentTag.Start,
                                End = currentTag.End,
                                OPCUAId = currentTag.OPCUAId,
                                CfgUUID = currentTag.CfgUUID,
                                IPAddrA = currentTag.IPAddrA,
                                IPAaddrB = currentTag.IPAaddrB,
                                ReduFlag = currentTag.ReduFlag,
                                Index_Z = currentTag.Index_Z,
                                BitOffset = currentTag.BitOffset,
                                Offset = currentTag.Offset,
                                DeviceName = DeviceName,
                                DeviceId = one.DeviceId.ToString(),
                                DataType = currentTag.DataType,
                                Comment = "",
                                AccessRight = currentTag.AccessRight.ToString(),
                                AttributeType = "1"
                            };
                            tag.Add(variableEntity);
                            continue;
                        }
                    }
                    #endregion

                    #region 更新观察窗口
                    // Watch-table addresses, handled with the same steps.
                    foreach (var one in service.WatchAddressTableLocationService.GetAddresses())
                    {
                        if (one != null && FenviDor.Hmi.Services.HmiServices.ProjectService.CurrentProject.Services.DeviceService.VariableTagDevices.FirstOrDefault(x => x.Id == one.DeviceId) != null && !string.IsNullOrEmpty(one.TagName))
                        {
                            var variableTagEntity = this.CurrentProjectData.FirstOrDefault(x => x.AttributeType == "0" && x.DeviceId == one.DeviceId.ToString() && x.VariableName == one.TagName);
                            if (variableTagEntity != null)
                            {
                                toDelIds.Add(variableTagEntity.Id);
                                continue;
                            }
                            VariableTagItemData currentTag = VariableTagManagerV2.Instance.IsNewVariableTagDriver(one.DeviceId) ?
                                VariableTagManagerV2.Instance.GetVariableTagDataByTagName(one.DeviceId, one.TagName) : VariableTagManager.Instance.GetVariableTagDataByTagName(one.DeviceId, one.TagName);

                            if (currentTag == null)
                            {
                                continue;
                            }
                            string DeviceName = "";
                            var observableDevice = devices.FirstOrDefault(x => x.Id == one.DeviceId) as IObservableDevice;
                            if (observableDevice != null)
                            {
                                DeviceName = observableDevice.Name;
                            }
                            if (tag.FirstOrDefault(x => x.DeviceId == one.DeviceId.ToString() && x.VariableName == currentTag.Name) != null)
                            {
                                continue;
                            }
                            var variableEntity = new IotVariableInfo
                            {
                                VariableName = currentTag.Name,
                                IsArray = currentTag.IsArray,
                                Start = currentTag.Start,
                                End = currentTag.End,
                                OPCUAId = currentTag.OPCUAId,
                                CfgUUID = currentTag.CfgUUID,
                                IPAddrA = currentTag.IPAddrA,
                                IPAaddrB = currentTag.IPAaddrB,
                                ReduFlag = currentTag.ReduFlag,
                                Index_Z = currentTag.Index_Z,
                                BitOffset = currentTag.BitOffset,
                                Offset = currentTag.Offset,
                                DeviceName = DeviceName,
                                DeviceId = one.DeviceId.ToString(),
                                DataType = currentTag.DataType,
                                Comment = "",
                                AccessRight = currentTag.AccessRight.ToString(),
                                AttributeType = "1"
                            };
                            tag.Add(variableEntity);
                            continue;
                        }
                    }
                    #endregion

                    #region 生成sql
                    //先将数据库的点位移除
                    string Sql = $"delete FROM IotPlatformVariableInfo where AttributeType=1";
                    // All "1" rows are removed first. Doing this after the UPDATE below would also
                    // delete the rows just relabelled. Earlier reference rows come back only if
                    // they are still found, and then with new Ids.
                    IotPlatformVariableInfoDAL.ExecuteSqlSql(new List<string>() { Sql });// 先清空引用表再添加。            


                    // Relabels referenced "0" rows as "1". For example, toDelIds 3, 3, 9 give "...
                    // Id IN (3,3,9);".
                    string Sql1 = "UPDATE IotPlatformVariableInfo SET AttributeType = 1 WHERE AttributeType=0 and Id IN (";
                    foreach (var item in toDelIds)
                    {
                        Sql1 += $"{item},";
                    }
                    Sql1 = Sql1.TrimEnd(',');
                    Sql1 += ");";
                    SqlParm1.Add(Sql1);

                    // Runs as its own ExecuteSqlSql call, after the delete and before the inserts.
                    IotPlatformVariableInfoDAL.ExecuteSqlSql(SqlParm1);

                    if (tag.Count > 0)
                    {
                        foreach (var item in tag)
                        {
                            bool IsArray = false;
                            bool.TryParse(item.IsArray.ToString(), out IsArray);
                            int Start = 0;
                            int.TryParse(item.Start.ToString(), out Start);
                            int End = 0;
                            int.TryParse(item.End.ToString(), out End);
                            bool IsSafety = false;
                            bool.TryParse(item.IsSafety, out IsSafety);
                            int AccessRight = 0;
                            int.TryParse(item.AccessRight.ToString(), out AccessRight);

                            // Same INSERT layout as in Add. Here every text value, Comment
                            // included, goes through EscapeSqlText.
                            Sql = "insert into IotPlatformVariableInfo(VariableName,IsArray,Start,End,NodeId,OPCUAId,CfgUUID,IPAddrA,IPAaddrB,ReduFlag,Index_Z,BitOffset,Offset,IsSafety,DeviceName,DeviceId,DataType,Comment,AccessRight,AttributeType) " +
                              $"values('{EscapeSqlText(item.VariableName)}','{IsArray}',{Start},{End}," +
                              "'" + EscapeSqlText(item.NodeId) + "'," +
                              "'" + EscapeSqlText(item.OPCUAId) + "'," +
                              "'" + EscapeSqlText(item.CfgUUID) + "'," +
                              "'" + EscapeSqlText(item.IPAddrA) + "'," +
                              "'" + EscapeSqlText(item.IPAaddrB) + "'," +
                              $"'{EscapeSqlText(item.ReduFlag)}','{EscapeSqlText(item.Index_Z)}','{EscapeSqlText(item.BitOffset)}','{EscapeSqlText(item.Offset)}','{IsSafety}'," +
                              $"'{EscapeSqlText(item.DeviceName)}','{EscapeSqlText(item.DeviceId)}','{EscapeSqlText(item.DataType)}','{EscapeSqlText(item.Comment)}',{AccessRight}," +
                              "'" + EscapeSqlText(item.AttributeType) + "')";
                            SqlParm.Add(Sql);
                        }
                        IotPlatformVariableInfoDAL.ExecuteSqlSql(SqlParm);
                    }
                    #endregion


                    // Reloads the current page so that CalculateQuantity reflects the table after
                    // collection before the message reads it.
                    this.GetIotPlatformPageData(CurrentPageIndex, IotPlatformVariableViewModel.ItemCountInPage, Device, Attribute, VariableNameTion);
                }
                // Set after the wait dialog closes, whether or not any row was inserted.
                FenviDor.Project.FsProjectService.IsModifyPublicBuild = true;
                var title = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                int sum = 0;
                // sum is the whole-table row count after the reload. "N/A" fails to parse and
                // leaves 0.
                int.TryParse(CalculateQuantity, out sum);
                // The skip variable holds tag.Count, the number of new "1" rows inserted by this
                // run.
                int skip = Convert.ToInt32(tag.Count);
                // The arguments are the new "1" rows, the remaining rows and the total. For
                // example, 30 new rows in a 120-row table give 30, 90, 120.
                MessageBox.Show(string.Format(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.IoT.The.current.project.has.collected.records}"), skip, sum - skip, sum), title);
            }
        }

        #region ToolTip
        /// <summary>
        /// Row count of the whole table as text, or "N/A" when the table is empty.
        /// </summary>
        private string _calculateQuantity;
        public string CalculateQuantity
        {
            get => _calculateQuantity;
            set
            {
                if (value == _calculateQuantity) return;
                _calculateQuantity = value;
                this.NotifyOfPropertyChange(nameof(CalculateQuantity));
            }
        }
        /// <summary>
        /// Enum-name text for the tip's Visibility. TagCollection shows the tip when CheckIotData
        /// fails and hides it when collection goes ahead.
        /// </summary>
        private string _tipToHideVisibility;
        public string TipToHideVisibility
        {
            get => _tipToHideVisibility;
            set
            {
                if (value == _tipToHideVisibility)
                    return;

                _tipToHideVisibility = value;

                this.NotifyOfPropertyChange(nameof(TipToHideVisibility));
            }
        }
        #endregion

        /// <summary>
        /// 检验IoT数据
        /// </summary>
        /// <returns></returns>
        private bool CheckIotData()
        {
            // The result maps each key to a list of stored tags. A null result passes the check.
            var iotPlatformVariableTags = FenviDor.DAL.IotPlatformVariableInfoDAL.GetAllIotVariableToTypeInfo(0);
            if (iotPlatformVariableTags != null)
            {
                var service = HmiServices.ProjectService.CurrentProject.Services;
                var deviceService = service.DeviceService;
                var variabletagService = service.VariableTagLibraryService;
                foreach (var key in iotPlatformVariableTags.Keys)
                {
                    try
                    {
                        // Fails when a key is empty or is not among the project's devices.
                        if (key.IsEmpty() || !deviceService.Devices.Contains(key))
                        {
                            return false;
                        }
                        // A key found in Devices whose value is null still fails the check.
                        var device = deviceService.Devices.GetValue(key);
                        if (device is null)
                        {
                            return false;
                        }
                        foreach (var varTag in iotPlatformVariableTags[key])
                        {
                            // Fails when any listed tag name no longer exists in the variable tag
                            // library for that device.
                            if (!variabletagService.IsVariableTagNameExists(varTag.Name, device.Id))
                            {
                                return false;
                            }
                        }
                    }
                    catch
                    {
                        // Any exception during the check counts as a failure instead of
                        // propagating.
                        return false;
                    }

                }
            }
            // Reached only when every key and tag passed, or when there was nothing to check.
            return true;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            // Doubles single quotes for SQL string literals, so it's becomes it''s. null stays
            // null, which string concatenation then writes as an empty literal ''.
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion

    }
}
